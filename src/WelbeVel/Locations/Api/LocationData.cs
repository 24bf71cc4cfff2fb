using System;
using UnityEngine;

namespace WelbeVel.Locations.Api
{
    public enum LocationType { Begin, Waypoint, End }

    /// <summary>
    /// One point of a route. Name is "&lt;city&gt; &lt;company id&gt;", e.g. "Midland 1"; Prefab
    /// is spawned there and must carry an ILocation.
    /// </summary>
    [Serializable]
    public class LocationData
    {
        public string Name;
        public Vector3 Position;
        public Vector3 RotationInEuler;
        public GameObject Prefab;
        public LocationType LocationType;
    }

    /// <summary>
    /// A route: Begin first, then waypoints, End last.
    /// </summary>
    [Serializable]
    public class LocationCollectionData
    {
        public int ID;
        public LocationData[] Locations;

        public LocationCollectionData() { }

        public LocationCollectionData(LocationData[] locations)
        {
            Locations = locations;
        }
    }
}
