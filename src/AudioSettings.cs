/*
 * Keeps music and sound volumes as 0–1 values in PlayerPrefs and maps each one to decibels on its
 * own mixer's exposed "Volume" parameter. SetVolume stores a volume and applies it, while Load
 * only reapplies what is stored. Each mixer also has its On and Off snapshots cached by name when
 * the asset is enabled.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSettings : ScriptableObject
{
    public const string SNAPSHOT_ON_NAME = "Snapshot - On";
    public const string SNAPSHOT_OFF_NAME = "Snapshot - Off";
    private const string MUSIC_KEY = "Music_Volume_Key";
    private const string SOUND_KEY = "Sound_Volume_Key";
    /// <summary>
    /// These are decibel bounds for the mixer parameter; stored volumes use the 0–1 range instead.
    /// </summary>
    private const float MAX_VALUE = 15;
    private const float MIN_VALUE = -80;
    private const string EXPOSED_PARAMETER_NAME = "Volume";
    [Header("Mixers")] public AudioMixer MusicMixer;
    public AudioMixer SoundMixer;
    [Header("Visible for debugging")] [SerializeField] private AudioMixerSnapshot _musicOn;
    [SerializeField] private AudioMixerSnapshot _musicOff;
    [SerializeField] private AudioMixerSnapshot _soundOn;
    [SerializeField] private AudioMixerSnapshot _soundOff;

    public float MusicVolume
    {
        // If no value is saved yet, music defaults to 0.8 and sound to 0.94. Setters clamp to 0–1
        // before saving.
        get { return PlayerPrefs.GetFloat(MUSIC_KEY, 0.8f); }
        set { PlayerPrefs.SetFloat(MUSIC_KEY, ClampVolume(value)); }
    }

    public float SoundVolume
    {
        get { return PlayerPrefs.GetFloat(SOUND_KEY, 0.94f); }
        set { PlayerPrefs.SetFloat(SOUND_KEY, ClampVolume(value)); }
    }

    public void SetVolume(float volume, AudioType audioType)
    {
        switch (audioType)
        {
            case AudioType.Music:

                // The clamped value is read back through the property, so the mixer gets what was
                // stored: passing 1.5 stores 1 and sets 15 dB.
                MusicVolume = volume;
                SetAudioMixer(MusicVolume, MusicMixer);
                break;

            case AudioType.Sound:

                SoundVolume = volume;
                SetAudioMixer(SoundVolume, SoundMixer);
                break;
        }
    }

    public void Load()
    {
        Debug.Log("Load The Audio Settings");
        Load(AudioType.Music);
        Load(AudioType.Sound);
    }

    public void Load(AudioType audioType)
    {
        switch (audioType)
        {
            case AudioType.Music:
                SetAudioMixer(MusicVolume, MusicMixer);
                break;

            case AudioType.Sound:
                SetAudioMixer(SoundVolume, SoundMixer);
                break;
        }
    }
    
    /// <summary>
    /// Each mixer must expose a parameter named "Volume".
    /// </summary>
    private void SetAudioMixer(float newVolume, AudioMixer audioMixer)
    {
        audioMixer.SetFloat(EXPOSED_PARAMETER_NAME, ConvertVolumeToDB(newVolume));
    }
    
    /// <summary>
    /// Both mixers must be assigned before the asset is enabled, or these lookups throw.
    /// </summary>
    private void OnEnable()
    {
        _musicOn = MusicMixer.FindSnapshot(SNAPSHOT_ON_NAME);
        _musicOff = MusicMixer.FindSnapshot(SNAPSHOT_OFF_NAME);
        _soundOn = SoundMixer.FindSnapshot(SNAPSHOT_ON_NAME);
        _soundOff = SoundMixer.FindSnapshot(SNAPSHOT_OFF_NAME);
    }
    
    private float ClampVolume(float volume)
    {
        return volume > 1 ? 1 : volume < 0 ? 0 : volume;
    }

    /// <summary>
    /// For v in 0–1 this gives 80v − 65 dB: 0 gives −65, the 0.8 music default gives −1, the 0.94
    /// sound default gives 10.2, and 1 gives 15.
    /// </summary>
    private float ConvertVolumeToDB(float value)
    {
        float db = (Mathf.Abs(MIN_VALUE * value) - Mathf.Abs(MIN_VALUE) + MAX_VALUE);
        return ClampDB(db);
    }

    private float ClampDB(float db)
    {
        return db > MAX_VALUE ? MAX_VALUE : db < MIN_VALUE ? MIN_VALUE : db;
    }
}
