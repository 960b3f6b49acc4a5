/*
 * Plays one of four clips through a single AudioSource. PlayOneShot lets sounds overlap without
 * cutting each other off or stopping the source's own clip.
 */
using UnityEngine;

public class SoundsEngineController : MonoBehaviour
{
    public AudioSource AudioSourceRef;
    public AudioClip ThudClip;
    public AudioClip ThrowingClip;
    public AudioClip JumpClip;
    public AudioClip FloatClip;

    public void PlayThudSound()
    {
        AudioSourceRef.PlayOneShot(ThudClip);
    }

    public void PlayThrowingSound()
    {
        AudioSourceRef.PlayOneShot(ThrowingClip);
    }

    public void PlayJumpSound()
    {
        AudioSourceRef.PlayOneShot(JumpClip);
    }

    public void PlayFloatSound()
    {
        AudioSourceRef.PlayOneShot(FloatClip);
    }
}
