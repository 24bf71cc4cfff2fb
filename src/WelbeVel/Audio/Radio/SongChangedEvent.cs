/*
 * Serializable UnityEvent carrying the new song; ChangeSong raises it unless events are
 * suppressed.
 */
using System;
using UnityEngine.Events;

namespace WelbeVel.Audio.Radio
{
    [Serializable]
    public class SongChangedEvent : UnityEvent<Song>
    {
    }
}
