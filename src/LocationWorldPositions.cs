/*
 * Keeps a serialized list of named world positions. AddCompany appends one entry per call without
 * checking existing names, so a repeated name produces a duplicate entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocationWorldPositions : MonoBehaviour {

    public List<LocationsWorld> worldLoc = new List<LocationsWorld>();

    [Serializable]
    public class LocationsWorld
    {
        public string locName;
        public Vector3 locPos;
    }

    public void AddCompany(string location, Vector3 position)
    {
        LocationsWorld locations = new LocationsWorld();
        locations.locName = location;
        locations.locPos = position;
        worldLoc.Add(locations);
    }
}
