/*
 * Shows the score and multiplier labels and a difficulty indicator made of two images and a text,
 * all three faded through one shared _difficultyAlpha field. Start hides the indicator at once.
 * FadeChangeDifficultyOut sets the alpha to 1 and starts the fade. Update then lowers the alpha
 * each frame and writes it to all three elements until it reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;


public class InGameHud : MonoBehaviour 
{
    public Text ScoreLabel;
    public Text MultiplierLabel;

    public Image DifficultyOuter;
    public Image DifficultyInner;
    public Text DifficultyText;

    /// <summary>
    /// The inspector slider limits the fade speed to between 0 and 1 alpha unit per second, so a
    /// full fade takes at least one second.
    /// </summary>
    [Range(0,1)]
    public float DifficultyFadeOutSpeed;

    protected bool _fadeDifficultyIn;
    protected bool _fadeDifficultyOut;

    protected float _difficultyAlpha;

    #region Monobehaviour
	// Use this for initialization
	public void Start () 
    {
        HideDifficlty();
	}
	
	// Update is called once per frame
	public void Update () 
    {
        if(_fadeDifficultyOut)
        {
            // The speed is in alpha per second, so at 0.5 a fade from 1 takes two seconds.
            _difficultyAlpha -= (Time.deltaTime * DifficultyFadeOutSpeed);

            // Clamping at 0 ends the fade, and the writes below still run this frame so the
            // elements end at exactly 0.
            if (_difficultyAlpha < 0)
            {
                _fadeDifficultyOut = false;
                _difficultyAlpha = 0;
            }

            SetImageAlpha(ref DifficultyOuter, _difficultyAlpha);
            SetImageAlpha(ref DifficultyInner, _difficultyAlpha);
            SetTextAlpha(ref DifficultyText, _difficultyAlpha);

        }


	}

    #endregion Monobehaviour

    public void HideDifficlty()
    {
        _difficultyAlpha = 0;
        SetImageAlpha(ref DifficultyOuter, _difficultyAlpha);
        SetImageAlpha(ref DifficultyInner, _difficultyAlpha);
        SetTextAlpha(ref DifficultyText, _difficultyAlpha);
    }

    public void FadeChangeDifficultyOut()
    {
        _difficultyAlpha = 1;
        _fadeDifficultyOut = true;
    }

    protected void SetImageAlpha(ref Image image, float alpha)
    {
        Color color = image.color;
        color.a = _difficultyAlpha;
        image.color = color;
    }

    protected void SetTextAlpha(ref Text text, float alpha)
    {
        Color color = text.color;
        color.a = alpha;
        text.color = color;
    }
}
