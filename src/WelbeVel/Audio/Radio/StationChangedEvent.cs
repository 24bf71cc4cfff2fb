/*
 * Serializable UnityEvent carrying the new station, raised by ChangeStation when events are
 * enabled.
 */
using System;
using UnityEngine.Events;

namespace WelbeVel.Audio.Radio
{
    [Serializable]
    public class StationChangedEvent : UnityEvent<Station>
    {
    }
}
