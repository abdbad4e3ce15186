/*
 * Drives the background loop from a volume slider and a mute button, using the mute icon's current
 * sprite as the mute state, and puts the loop's pitch back to 1 whenever the game object is
 * inactive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AudioControl : MonoBehaviour
{
    public Slider Volume;
    public GameObject Game;
    public AudioSource SurroundedLoop;

    public Image muteImage;
    public Sprite muteSprite;
    public Sprite unmuteSprite;

    private void Start()
    {
        SurroundedLoop.volume = 0.5f;
        muteImage.sprite = unmuteSprite;
    }

    public void OnVolumeEdit()
    {
        // A zero slider pauses the loop instead of setting its volume to zero, so the source keeps
        // its last nonzero volume for Mute to restore.
        if (Volume.value != 0)
        {
            SurroundedLoop.UnPause();
            SurroundedLoop.volume = Volume.value;
            muteImage.sprite = unmuteSprite;
        }
        else
        {
            SurroundedLoop.Pause();
            muteImage.sprite = muteSprite;
        }
    }

    public void Mute()
    {
        if (muteImage.sprite == muteSprite)
        {
            SurroundedLoop.UnPause();
            muteImage.sprite = unmuteSprite;
            Volume.value = SurroundedLoop.volume;
        }
        else
        {
            SurroundedLoop.Pause();
            muteImage.sprite = muteSprite;
            Volume.value = 0;
        }
    }

    private void Update()
    {
        if (!Game.activeInHierarchy)
        {
            if (SurroundedLoop.pitch != 1)
            {
                SurroundedLoop.pitch = 1;
            }
        }
    }
}
