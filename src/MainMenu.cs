/*
 * Drives the main menu panel. On Start it sets the global audio volume from the saved "GameVolume"
 * preference and shows up to three gold stars from Globals.StarsToDisplay. It also switches
 * between itself and the settings, tutorial, leaderboard and credits windows. Each Show* method
 * first calls CloseAll, which hides every child window and the menu itself, so only the window
 * opened next stays visible. StartGame hands control to GameController and hides the menu, but
 * only while the ninja is at its start position.
 */
using UnityEngine;
using UnityEngine.UI;





public class MainMenu : MonoBehaviour 
{
    public Image FirstStar;
    public Image SecondStar;
    public Image ThirdStar;

    public Sprite GoldStar;
    public Sprite BlackStar;

    public GameController GameController;

    public Settings Settings;
    public LeaderBoard LeaderBoard;
    public Tutorial TutorialWindow;
    public CreditsWindow CreditsWindow;

    public Ninja NinjaRef;
    #region Monobehaviour
	// Use this for initialization
	public void Start () 
    {
        DisplayStars();

        // With no saved volume the listener starts at half volume, the same default the Settings
        // slider shows.
        if (PlayerPrefs.HasKey("GameVolume"))
        {
            float gameVolume = PlayerPrefs.GetFloat("GameVolume");

            AudioListener.volume = gameVolume;
        }
        else
        {
            //Default to 50%
            AudioListener.volume = 0.5f;
        }


	}

    #endregion Monobehaviour

    /// <summary>
    /// CloseAll runs first, since it hides the menu too; Show then brings the menu back alone.
    /// </summary>
    public void Reset()
    {
        CloseAll();
        Show();
        DisplayStars();
    }

    public void StartGame()
    {
        // If the ninja has not reached its start position the call does nothing and the menu stays
        // up.
        if (NinjaRef.IsAtStartPos())
        {
            GameController.StartGame();
            gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);

        DisplayStars();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void DisplayStars()
    {
        // Each star turns gold once the count reaches its rank. For example, 2 gives gold, gold,
        // black, 0 or less gives all black, and more than 3 gives all gold.
        int displayStars = Globals.StarsToDisplay;

        if (displayStars >= 1)
        {
            FirstStar.sprite = GoldStar;
        }
        else
        {
            FirstStar.sprite = BlackStar;
        }

        if (displayStars >= 2)
        {
            SecondStar.sprite = GoldStar;
        }
        else
        {
            SecondStar.sprite = BlackStar;
        }

        if (displayStars >= 3)
        {
            ThirdStar.sprite = GoldStar;
        }
        else
        {
            ThirdStar.sprite = BlackStar;
        }
    }


    public void ShowSettings()
    {
        CloseAll();
        Settings.Show();
    }

    public void ShowHelp()
    {
        CloseAll();
        TutorialWindow.Show();
    }

    public void ShowLeaderboard()
    {
        CloseAll();
        LeaderBoard.Show();


    }

	public void ShowCredits()
	{
		CloseAll();
		CreditsWindow.Show();
	}

    /// <summary>
    /// Leaves every panel hidden, including this menu, so each caller must open whatever should
    /// appear next.
    /// </summary>
    protected void CloseAll()
    {
        Settings.Hide();
        TutorialWindow.Hide();
        LeaderBoard.Hide();
        CreditsWindow.Hide();
        Hide();
    }
}
