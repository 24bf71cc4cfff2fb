using System;
using UnityEngine;
using WelbeVel.Locations.Api;

namespace WelbeVel.Locations.Impl
{
    /// <summary>
    /// The ILocation of the "Location - Begin/End/Waypoint" prefabs: placed from its data, it
    /// reports its type once the player's truck enters one of its trigger colliders while enabled.
    /// It starts disabled (LocationCollection enables the current one); disabling turns off its
    /// colliders and renderers but leaves the object findable by name.
    /// </summary>
    public class LocationTrigger : MonoBehaviour, ILocation
    {
        public event Action<LocationType> OnTriggered;

        public LocationData Data { get; private set; }

        private bool _enabled = true;

        public GameObject GameObject { get { return gameObject; } }

        public void Instantiation(LocationData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            Data = data;
            transform.position = data.Position;
            transform.eulerAngles = data.RotationInEuler;
            SetEnabled(false);
        }

        public void SetEnabled(bool state)
        {
            _enabled = state;
            foreach (Collider c in GetComponentsInChildren<Collider>(true)) c.enabled = state;
            foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) r.enabled = state;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!_enabled || Data == null || other.GetComponentInParent<Player>() == null) return;
            if (OnTriggered != null) OnTriggered(Data.LocationType);
        }
    }
}
