// Stand-in for UnityEngine's audio (AudioSource, AudioClip, AudioListener) and UnityEngine.Audio mixers: no sound, only playback state and time.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true;
        bool _playing, _seeked;
        float _time;
        public bool isPlaying => _playing;
        public float time
        {
            get => _time;
            set { _time = clip == null ? 0 : value < 0 ? 0 : value > clip.length ? clip.length : value; _seeked = true; }
        }
        // Starts at 0, or where time was set since the last Play.
        public void Play()
        {
            if (clip == null) return;
            if (!_seeked) _time = 0;
            _seeked = false; _playing = true;
        }
        public void Stop() { _playing = _seeked = false; _time = 0; }
        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();
        void Update()
        {
            if (!_playing || AudioListener.pause) return;
            float len = clip == null ? 0 : clip.length;
            _time += Time.deltaTime * pitch;
            _seeked = false;
            if (_time < len) return;
            if (loop && len > 0) _time %= len;
            else { _playing = false; _time = 0; }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _params = new Dictionary<string, float>();
        readonly Dictionary<string, AudioMixerSnapshot> _snapshots = new Dictionary<string, AudioMixerSnapshot>();
        public AudioMixerSnapshot activeSnapshot { get; internal set; }
        /// <summary>
        /// Any name is stored and reported as set, whereas Unity returns false for a name the mixer
        /// does not expose; GetFloat finds only values set through here.
        /// </summary>
        public bool SetFloat(string name, float value) { _params[name] = value; return true; }
        public bool GetFloat(string name, out float value) => _params.TryGetValue(name, out value);
        // A mixer asset's snapshots are not authored here, so a snapshot is made on first lookup by its name.
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!_snapshots.TryGetValue(name, out var s)) _snapshots[name] = s = new AudioMixerSnapshot { name = name, audioMixer = this };
            return s;
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        /// <summary>
        /// Switches at once and ignores timeToReach, where Unity blends into the snapshot over that
        /// many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.activeSnapshot = this; }
    }
}
