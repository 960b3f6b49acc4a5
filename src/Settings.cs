/*
 * Settings window that loads the saved "GameVolume" into VolumeSlider when shown, and in SetVolume
 * writes the slider value back to the audio listener and PlayerPrefs. MainMenu reads the same key
 * on Start.
 */
using UnityEngine;
using UnityEngine.UI;


public class Settings : MonoBehaviour 
{
    public AudioListener AudioListener;
    public Slider VolumeSlider;
    public GameObject ShowAddsButton;
    public Toggle LeavesOn;
    public GameObject Leaves;

    #region Monobehaviour
	// Use this for initialization
	public void Start () 
    {
	  
	}

   
    #endregion
    public void Show()
    {
        gameObject.SetActive(true);


        // With no saved key the slider shows 0.5, the same default MainMenu applies at startup.
        if(PlayerPrefs.HasKey("GameVolume"))
        {
            VolumeSlider.value = PlayerPrefs.GetFloat("GameVolume", AudioListener.volume);
        }
        else
        {
            VolumeSlider.value = 0.5f;
        }
       
    }   

    public void Hide()
    {
        gameObject.SetActive(false);
    }


    public void SetVolume()
    {
        AudioListener.volume = VolumeSlider.value;
        PlayerPrefs.SetFloat("GameVolume", AudioListener.volume);
        // Save writes the preferences to disk immediately instead of waiting for the application
        // to quit.
        PlayerPrefs.Save();
    }

    public void AddsCallback(string itemID)
    {
        // The item ID is not read, and any call hides the ads button.
        ShowAddsButton.SetActive(false);
    }


}
