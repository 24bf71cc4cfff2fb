/*
 * Holds the begin, end and waypoint location prefabs and a list of location names as an asset;
 * IsSetup is true only when all three prefabs are assigned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.Locations.Persistence
{
    public class LocationSettings : ScriptableObject
    {
        public GameObject BeginLocationPrefab;
        public GameObject EndLocationPrefab;
        public GameObject WaypointLocationPrefab;

        public bool IsSetup
        {
            get
            {
                return this.BeginLocationPrefab != null && this.EndLocationPrefab != null && this.WaypointLocationPrefab != null;
            }
        }
        public List<string> LocationNames = new List<string>();
    }
}
