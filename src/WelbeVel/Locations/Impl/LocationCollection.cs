/*
 * Builds a route of scene locations from data and moves through it one location at a time.
 * Instantiation creates one prefab instance per LocationData in order, parents it under this
 * object, subscribes to its trigger and enables only the first. Each later trigger advances
 * CurrentIndex, enables the next location and disables the previous one. The start, waypoint and
 * end events are raised after the current location has changed, so listeners already see the new
 * one.
 */
using System;
using UnityEngine;
using WelbeVel.Locations.Api;

namespace WelbeVel.Locations.Impl
{
    public class LocationCollection : MonoBehaviour
    {
        public event Action OnStartLocationTriggered;
        public event Action OnWaypointLocationTriggered;
        public event Action OnEndLocationTriggered;

        /// <summary>
        /// Route order matches the data's Locations array; the field is null until the first
        /// Instantiation.
        /// </summary>
        private ILocation[] _locations;
        private ILocation CurrentLocation;
        /// <summary>
        /// Index into _locations of the enabled location; both an End trigger and Instantiation
        /// reset it to 0.
        /// </summary>
        public int CurrentIndex;

        public ILocation[] Locations
        {
            get
            {
                return _locations;
            }
        }

        public void Instantiation(LocationCollectionData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            LocationData[] locations = data.Locations;
            if (locations == null) throw new NullReferenceException("locations");
            int count = locations.Length;
            if (count == 0) throw new Exception("location length is 0, so quit.");

            // A second call destroys the previous route's objects first, so the old route is
            // removed rather than kept alongside the new one.
            if (this._locations != null) { this.Clear(); }
            this._locations = new ILocation[count];

            for (int i = 0; i < count; i++)
            {
                LocationData locationData = locations[i];
                if (locationData == null) throw new NullReferenceException("locationData");

                GameObject go = Instantiate(locationData.Prefab);
                ILocation location = go.GetComponent<ILocation>();
                // The prefab's root object must carry a component implementing ILocation, because
                // GetComponent does not search children.
                if (location == null) throw new NullReferenceException("location");

                location.Instantiation(locationData);
                this._locations[i] = location;
                go.transform.SetParent(this.transform);
            }

            // Handlers are attached only after every location is built, so a failure midway leaves
            // none of them subscribed.
            foreach (ILocation location in this._locations)
            {
                location.OnTriggered += LocationOnTriggered;
            }

            // A new route starts at its first location, also when the previous one was left midway.
            this.CurrentIndex = 0;
            this.ChangeCurrentLocation(this.CurrentIndex);
        }

        private void OnDestroy()
        {
            if (this._locations == null) return;
            foreach (ILocation location in this._locations)
            {
                location.OnTriggered -= LocationOnTriggered;
            }
        }

        private void Clear()
        {
            foreach (ILocation location in this._locations)
            {
                Destroy(location.GameObject);
            }
            this._locations = null;
        }

        /// <summary>
        /// For a route of Begin, Waypoint and End at indices 0 to 2, Begin moves to 1 and raises
        /// the start event. Waypoint moves to 2 and raises the waypoint event. End disables index 2
        /// and returns to 0 without enabling anything.
        /// </summary>
        private void LocationOnTriggered(LocationType locationType)
        {
            switch (locationType)
            {
                case LocationType.Begin:
                    this.CurrentIndex++;
                    this.ChangeCurrentLocation(this.CurrentIndex);
                    this.StartLocationTriggered();
                    break;
                case LocationType.Waypoint:
                    this.CurrentIndex++;
                    // A waypoint at the last index steps past the array, so the index is left at
                    // Length and no event is raised.
                    if (this.CurrentIndex != this._locations.Length)
                    {
                        this.ChangeCurrentLocation(this.CurrentIndex);
                        this.WaypointLocationTriggered();
                    }
                    else
                    {
                        // ignore
                    }
                    break;
                case LocationType.End:
                    this.CurrentLocation.SetEnabled(false);
                    this.CurrentIndex = 0;
                    this.EndLocationTriggered();
                    break;
            }
        }

        /// <summary>
        /// Only one location is enabled at a time: the previous one is disabled before the new one
        /// is switched on.
        /// </summary>
        private void ChangeCurrentLocation(int index)
        {
            if (this.CurrentLocation != null)
            {
                this.CurrentLocation.SetEnabled(false);
            }
            this.CurrentLocation = this._locations[index];
            this.CurrentLocation.SetEnabled(true);
        }

        private void StartLocationTriggered()
        {
            if (this.OnStartLocationTriggered != null)
            {
                this.OnStartLocationTriggered();
            }
        }

        private void EndLocationTriggered()
        {
            if (this.OnEndLocationTriggered != null)
            {
                this.OnEndLocationTriggered();
            }
        }

        private void WaypointLocationTriggered()
        {
            if (this.OnWaypointLocationTriggered != null)
            {
                this.OnWaypointLocationTriggered();
            }
        }

    }
}
