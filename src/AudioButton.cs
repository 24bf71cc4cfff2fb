/*
 * Binds a child Slider to one audio channel. On each enable it reapplies the saved volume to that
 * channel's mixer and shows it on the slider, and SetVolume writes slider values back through the
 * shared AudioSettings asset.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioButton : MonoBehaviour
{
    [Header("Audio Manager")]
    [SerializeField] private AudioSettings _settings;
    [SerializeField] [Header("Audio Type")] private AudioType _audioType;

    private Slider _slider;

    private void OnEnable()
    {
        if (_slider == null)
        {
            // The slider is looked up only once, so the first enable needs a Slider somewhere
            // under this object.
            _slider = GetComponentInChildren<Slider>();
        }
        
        _slider.value = GetVolume();
    }

    public void SetVolume( float volume)
    {
        _settings.SetVolume(volume, _audioType);
    }

    private float GetVolume()
    {
        _settings.Load(_audioType);
        switch (_audioType)
        {
            case AudioType.Music:
                return _settings.MusicVolume;
            case AudioType.Sound:
                return _settings.SoundVolume;
        }

        // Any AudioType other than Music or Sound shows as zero.
        return 0;
    }
}
