/*
 * Toggles game-wide sound through AudioListener.volume; the static mute flag outlives any one
 * button, so Start shows or hides the icon to match it.
 */
using UnityEngine;

public class SoundBtn : MonoBehaviour
{
    public GameObject soundImg;
    private static bool isMuted = false;

    void Start()
    {
        if (isMuted)
        {
            soundImg.SetActive(false);
        }
        else
        {
            soundImg.SetActive(true);
        }
    }

    public void Pressed()
    {
        isMuted = !isMuted;
        if (isMuted)
        {
            AudioListener.volume = 0;
            soundImg.SetActive(false);
        }
        else
        {
            AudioListener.volume = 1;
            soundImg.SetActive(true);
        }
    }
}
