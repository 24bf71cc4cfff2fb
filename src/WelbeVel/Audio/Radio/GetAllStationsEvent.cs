/*
 * Serializable UnityEvent passing the station array, invoked whenever CarRadio's Setup runs.
 */
using System;
using UnityEngine.Events;

namespace WelbeVel.Audio.Radio
{
    [Serializable]
    public class GetAllStationsEvent : UnityEvent<Station[]>
    {
    }
}
