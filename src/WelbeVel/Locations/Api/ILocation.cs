using System;
using UnityEngine;

namespace WelbeVel.Locations.Api
{
    /// <summary>
    /// Component of a spawned route point; reports its type when the player's truck reaches it.
    /// </summary>
    public interface ILocation
    {
        event Action<LocationType> OnTriggered;

        GameObject GameObject { get; }

        void Instantiation(LocationData data);

        void SetEnabled(bool state);
    }
}
