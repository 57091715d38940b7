using UnityEngine;

/// <summary>
/// Plays the clip set for each sound event unless sound is switched off, and keeps the sound and
/// vibration switches in PlayerPrefs. One instance lives on through scene loads.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundsHandler : MonoBehaviour
{
    public static SoundsHandler instance;

    /// <summary>
    /// One clip per eSoundEventType, in the enum's order.
    /// </summary>
    public AudioClip[] _arrClips;

    private AudioSource mAudioSource;

    private const string mstrPrefNameSoundOn = "SoundOn";
    private const string mstrPrefNameVibrationOn = "VibrationOn";

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        mAudioSource = GetComponent<AudioSource>();
        DontDestroyOnLoad(gameObject);
    }

    public void PlaySound(eSoundEventType soundType)
    {
        int iIndex = (int)soundType;
        if (PlayerPrefs.GetInt(mstrPrefNameSoundOn, 1) == 0 || _arrClips == null || iIndex >= _arrClips.Length)
        {
            return;
        }
        mAudioSource.PlayOneShot(_arrClips[iIndex]);
    }

    public void SetSoundOnOff(bool bOn)
    {
        PlayerPrefs.SetInt(mstrPrefNameSoundOn, bOn ? 1 : 0);
    }

    public void SetVibrationOnOff(bool bOn)
    {
        PlayerPrefs.SetInt(mstrPrefNameVibrationOn, bOn ? 1 : 0);
    }
}
