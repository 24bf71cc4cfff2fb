/*
 * Serializable UnityEvent carrying the radio's new on/off state, raised by ChangeDeviceState.
 */
using System;
using UnityEngine.Events;

namespace WelbeVel.Audio.Radio
{
    [Serializable]
    public class DeviceStateChangedEvent : UnityEvent<bool>
    {
    }
}
