/*
 * Singleton that, on Start, pushes both saved volumes from its AudioSettings asset into their
 * mixers.
 */
using UnityEngine;
using WelbeVel.Common;

public class AudioManager : Singleton<AudioManager>
{
    [SerializeField]
    [Header("Audio Settings")]
    private AudioSettings _audioSettings;

    private void OnEnable()
    {

    }
    
    private void Start()
    {
        _audioSettings.Load();
    }
}
