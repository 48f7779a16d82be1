using UnityEngine;

/// <summary>
/// Plays the menu and in-game music on one AudioSource and the button click on another. The click
/// plays only while PlayerPrefs "sound" is 1, the flag that UiController.Sound_Btn stores.
/// </summary>
public class SoundController : MonoBehaviour
{
    public AudioSource MusicSource;
    public AudioSource ButtonSource;
    public AudioClip MenuMusic;
    public AudioClip IngameMusic;

    public void MenuMusicPlay()
    {
        MusicSource.clip = MenuMusic;
        MusicSource.Play();
    }

    public void IngameMusicPlay()
    {
        MusicSource.clip = IngameMusic;
        MusicSource.Play();
    }

    public void ButtonSoundPlay()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            ButtonSource.Play();
        }
    }
}
