/*
 * Stores location routes as an asset and keeps three lookup arrays derived from them: every Begin
 * location, every End location, and one begin-to-end name pair per route. The arrays are rebuilt
 * by the context-menu commands or, when requested, after adding or removing a route; otherwise
 * they keep their last contents even if Collections changes. AddLocationCollection gives routes
 * their IDs, and GetLocationNamesByID and UpdateLocationCollectionData find routes by those IDs.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Locations.Api;

namespace WelbeVel.Locations.Persistence
{
    public class LocationDatabase : ScriptableObject
    {
        /// <summary>
        /// Each route's Locations mix Begin, Waypoint and End entries, and the derived arrays
        /// filter them by LocationType.
        /// </summary>
        public List<LocationCollectionData> Collections = new List<LocationCollectionData>();

	    [Header("Self managed")]
        public LocationData[] BeginLocations;
        public LocationData[] EndLocations;
        public LocationNames[] LocationNames;

        /// <summary>
        /// With overrideArray set, the list is copied into BeginLocations, and a null or empty list
        /// returns and keeps the old array. Without it, the list is ignored and the array is
        /// rebuilt from Collections.
        /// </summary>
        public void SetBeginLocations(bool overrideArray, List<LocationData> list)
        {
            if (overrideArray)
            {
                if (list == null || list.Count == 0) return;
                BeginLocations = null;
                BeginLocations = new LocationData[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    BeginLocations[i] = list[i];
                }
            }
            else
            {
                SetBeginLocations();
            }
        }

        public void SetEndLocations(bool overrideArray, List<LocationData> list)
        {
            if (overrideArray)
            {
                if (list == null || list.Count == 0) return;
                EndLocations = null;
                EndLocations = new LocationData[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    EndLocations[i] = list[i];
                }
            }
            else
            {
                SetEndLocations();
            }
        }

        

        [ContextMenu("Set Begin Locations")]
        public void SetBeginLocations()
        {
            BeginLocations = GetLocationDataByLocationType(LocationType.Begin);
        }

        [ContextMenu("Set End Locations")]
        public void SetEndLocations()
        {
            EndLocations = GetLocationDataByLocationType(LocationType.End);
        }

        [ContextMenu("Set Names")]
        public void SetNames()
        {
            // One entry per route, in Collections order. A route with several Begin or End entries
            // keeps the name of the last one, and a missing type leaves an empty string.
            LocationNames = new LocationNames[Collections.Count];

            for (int i = 0; i < Collections.Count; i++)
            {
                LocationCollectionData singleData = Collections[i];

                int id = singleData.ID;
                string begin = string.Empty;
                string end = string.Empty;

                LocationData[] localData = singleData.Locations;
                foreach (LocationData locationData in localData)
                {
                    if (locationData.LocationType.Equals(LocationType.Begin))
                    {
                        begin = locationData.Name;
                    }
                    if (locationData.LocationType.Equals(LocationType.End))
                    {
                        end = locationData.Name;
                    }
                }

                LocationNames[i] = new LocationNames(id, begin, end);
            }
        }

        public void UpdateLocationCollectionData(LocationCollectionData collectionData)
        {
            Debug.Log("Collection Data : " + collectionData.ID);

            int id = collectionData.ID;

            foreach (var locationData in collectionData.Locations)
            {
                Debug.Log("Location : " + locationData.Position);
            }

            for (int i = 0; i < Collections.Count; i++)
            {
                LocationCollectionData data = Collections[i];
                // Replaces every route with this ID, not only the first; if none matches, the data
                // is not added.
                if (data.ID.Equals(id))
                {
                    Collections[i] = collectionData;
                }
            }
        }

        public LocationNames GetLocationNamesByID(int id)
        {
            // The first match wins, and null comes back when no entry has this ID, so callers must
            // check the result.
            foreach (var locationName in LocationNames)
            {
                if (locationName.ID.Equals(id)) return locationName;
            }

            return null;
        }

        public void AddLocationCollection(LocationCollectionData collectionData)
        {
            AddLocationCollection(collectionData, false);
        }

        public void AddLocationCollection(LocationCollectionData collectionData, bool autoFillArrays)
        {
            // IDs are one above the highest in use, so after a removal no ID is given twice,
            // e.g. IDs 1,2,3, remove 2, add gives 4.
            int id = 1;
            foreach (LocationCollectionData data in Collections)
            {
                if (data.ID >= id) id = data.ID + 1;
            }

            // The caller's object is changed in place and stored, not copied.
            collectionData.ID = id;
            Collections.Add(collectionData);

            if (autoFillArrays) { AutoFillArrays(); }
        }

        public void RemoveLocationCollection(LocationCollectionData collectionData)
        {
            RemoveLocationCollection(collectionData, false);
        }

        public void RemoveLocationCollection(LocationCollectionData collectionData, bool autoFillArrays)
        {
            // Removes only the first entry equal to the argument; with no match the list stays as
            // it was.
            Collections.Remove(collectionData);
            if (autoFillArrays) { AutoFillArrays(); }
        }

        /// <summary>
        /// Rebuilds all three arrays. With Collections empty the first step throws, so removing the
        /// last route with autoFillArrays set ends in an exception.
        /// </summary>
        private void AutoFillArrays()
        {
            SetBeginLocations();
            SetEndLocations();
            SetNames();
        }

        private LocationData[] GetLocationDataByLocationType(LocationType locationType)
        {
            if (Collections == null || Collections.Count == 0) throw new System.ArgumentNullException("Collections");

            List<LocationData> locations = new List<LocationData>();

            foreach (LocationCollectionData collection in Collections)
            {
                foreach (LocationData location in collection.Locations)
                {
                    if (location.LocationType.Equals(locationType))
                    {
                        locations.Add(location);
                    }
                }
            }

            // Order follows the routes, then the locations within each route.
            return locations.ToArray();
        }

        [ContextMenu("Check Distance")]
        public void CheckDistance()
        {
            // Logs one line per begin and end pair, so 4 begins and 5 ends give 20 lines.
            foreach (var begin in BeginLocations)
            {
                Vector3 beginPos = begin.Position;

                foreach (var end in EndLocations)
                {
                    Vector3 endPos = end.Position;
                    float distance = Vector3.Distance(beginPos, endPos);

                    Debug.Log("Distance between " + begin.Name + " and " + end.Name + " is " + distance);
                }
            }
        }
	}

    [System.Serializable]
    public class LocationNames
    {
        public int ID;
        public string Begin;
        public string End;

        public LocationNames(int id, string begin, string end)
        {
            ID = id;
            Begin = begin;
            End = end;
        }

        public override string ToString()
        {
            // For example, ID 3 with Begin "Port" and End "Mill" gives "ID : 3 || Port > Mill".
            return string.Format("ID : {0} || {1} > {2}", ID, Begin, End);
        }
    }
}
