/*
 * Plays one-shot sounds through the AudioSource on the same object and keeps a stored sound
 * setting that defaults to on. Awake publishes the instance and fetches the AudioSource, so it
 * must run before any PlaySound. SetSound flips the setting, and UpdateSoundButton shows it as a
 * sprite on the given button.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public const string KEY_SOUND_ON = "KEY_SOUND_ON";

    public AudioClip clickSound;

    public Sprite soundOnSprite;

    public Sprite soundOffSprite;

    private AudioSource audioSource;

    private static AudioManager sInstance = null;

    public static AudioManager Instance
    {
        get
        {
            return sInstance;
        }
    }

    private bool soundOn
    {
        get
        {
            return GamePlayerPrefs.GetInt(KEY_SOUND_ON, 1) == 1;
        }
    }

    private void Awake()
    {
        // A later AudioManager's Awake replaces the earlier one as Instance.
        sInstance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(AudioClip clip)
    {
        if (soundOn)
        {
            audioSource.PlayOneShot(clip);
        }
    }

    public void PlayClickSound()
    {
        PlaySound(clickSound);
    }

    public void SetSound(Button button)
    {
        // A stored 1 becomes 0, and anything else becomes 1.
        GamePlayerPrefs.SetInt(KEY_SOUND_ON, soundOn ? 0 : 1);
        UpdateSoundButton(button);
    }

    public void UpdateSoundButton(Button button)
    {
        button.image.sprite = soundOn ? soundOnSprite : soundOffSprite;
    }
}
