/*
 * Connects the mission manager to the location route, GPS, spawner and journal, and drives a
 * mission from loading to the completion window. On enable it subscribes to route and mission
 * events, sets up culling and loads the saved current mission. LoadMission(MissionData) builds the
 * route, starts the mission, places the truck at the first location and aims the GPS one second
 * later. Mission descriptions take the form "begin > end", where each side is a name of one or two
 * words followed by a numeric ID. At the route's end, a tutorial mission wins at once, a Pickup
 * chains into a Delivery leg from its destination, and any other mission opens the parking screen,
 * where skipping or parking wins.
 */
using System;
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

using WelbeVel.Locations.Impl;
using WelbeVel.Locations.Api;
using WelbeVel.Locations.Persistence;
using WelbeVel.Missions.Api;
using WelbeVel.Missions.Impl;
using WelbeVel.Common;
using WelbeVel.Missions.Persistence;
using WelbeVel.Missions.UI;
using WelbeVel.Randomise.Impl;

namespace WelbeVel.Missions
{
    public class MissionMediationLayer : MonoBehaviour
    {
        public MissionsDatabase Database;
        public LocationCollection Collection;
        public WelbeVel.Missions.Impl.MissionManager MissionManager;
        public Spawner Spawner;
        public ParkingSpotScreen ParkingSpotScreen;
        public LocationDatabase locDatabase;
        public Database _Database;
        public BaseGps GPS;
        public CampaignDatabase CampaignDatabase;
        public MissionHub Hub;

        public CullingSystem CullingSystem;

        /// <summary>
        /// End location of the most recently loaded route; it serves as the fallback begin and end
        /// when a Pickup's next leg is built.
        /// </summary>
        private LocationData _curEndLocationData;
        /// <summary>
        /// Holds the end location for Pickup routes and the begin location otherwise.
        /// </summary>
        private LocationData loadedLocation;

        public void CancelCurrentMission()
        {
            MissionManager.CancelMission();
        }

        #region Load

        public void LoadMission()
        {
            // Unassigned databases are loaded from Resources by path, and a missing asset leaves
            // the field null.
            if (Database == null)
            {
                Database = (MissionsDatabase)Resources.Load("MissionsDatabase");
            }

            if (locDatabase == null)
            {
                locDatabase = (LocationDatabase)Resources.Load("Settings/LocationDatabase");
            }

            if (CampaignDatabase == null)
            {
                CampaignDatabase = (CampaignDatabase)Resources.Load("CampaignDatabase");
            }

            if (Database != null)
            {
                // Without saved game data there is no current mission to read, so nothing loads.
                if (GameData.instance == null)
                {
                    return;
                }

                // The saved mission loads here only after the tutorial. The journal is filled from
                // its name, category and the two trimmed description halves before the route is
                // built.
                if (GameData.instance.IsTutorialCompleted)
                {
                    int curMissionID = GameData.instance.CurrentMissionID;
                    MissionData missionData = Database.GetMissionData(curMissionID);
                    string description = missionData.MissionInfo.Description;
                    string beginName = ReturnBeginNameLocation(description);
                    string endName = ReturnEndNameLocation(description);
                    missionJournalScreen.SetMissionJournalScreen(missionData.MissionInfo.Name, beginName, endName, missionData.MissionInfo.MissionCategory, 0, false);
                    LoadMission(missionData);
                }
            }
            
        }

        #endregion

        public MissionJournalScreen missionJournalScreen;

       

        #region Start mission

        /// <summary>
        /// Subscriptions come before the LoadMission call at the end, so events raised while the
        /// mission loads and starts already reach these handlers.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (Collection != null)
            {
                Collection.OnStartLocationTriggered += this.Collection_OnStartLocationTriggered;
                Collection.OnEndLocationTriggered += this.Collection_OnEndLocationTriggered;
                Collection.OnWaypointLocationTriggered += this.Collection_OnWaypointLocationTriggered;
            }
            if (this.MissionManager != null)
            {
                this.MissionManager.OnStarted += this.Mission_OnStarted;
                this.MissionManager.OnCancelled += this.Mission_OnCancelled;
                this.MissionManager.OnCompleted += this.Mission_OnCompleted;
            }

            ParkingSpotScreen.OnSkip += Win;
            GPS = BaseGps.Instance;

            if (CullingSystem == null)
            {
                CullingSystem = FindObjectOfType<CullingSystem>();
            }

            if (CullingSystem != null)
            {
                // During the tutorial, culling loads with argument 6 and starts with full mode
                // off. Invoke then calls EnableFullMode by name after 60 seconds, so renaming that
                // method breaks the switch.
                if (!GameData.instance.IsTutorialCompleted)
                {
                    CullingSystem.Load(6);
                    CullingSystem.SetEnabledState(true);
                    CullingSystem.SetFullMode(false);
                    Invoke("EnableFullMode", 60f);
                }

                if (GameData.instance.IsTutorialCompleted)
                {
                    CullingSystem.SetEnabledState(true);
                }

               
            }

            LoadMission();
        }

        private void EnableFullMode()
        {
            CullingSystem.SetFullMode(true);
        }
        protected virtual void OnDisable()
        {
            if (this.Collection != null)
            {
                this.Collection.OnStartLocationTriggered -= this.Collection_OnStartLocationTriggered;
                this.Collection.OnEndLocationTriggered -= this.Collection_OnEndLocationTriggered;
                this.Collection.OnWaypointLocationTriggered -= this.Collection_OnWaypointLocationTriggered;

                ParkingSpotScreen.OnSkip -= Win;
            }
            if (this.MissionManager != null)
            {
                this.MissionManager.OnStarted -= this.Mission_OnStarted;
                this.MissionManager.OnCancelled -= this.Mission_OnCancelled;
                this.MissionManager.OnCompleted -= this.Mission_OnCompleted;
            }
        }

       

        protected virtual void Collection_OnStartLocationTriggered()
        {
            Debug.Log("Collection_OnStartLocationTriggered");

            string name = MissionManager.CurrentMission.Description;

            // Each side of the '>' yields a name and an ID. The name is the first word, or the
            // first two words when there are more than two tokens, and the ID is the last token.
            // For example, "Port A 3 > Mill 5" gives begin "Port A" with 3 and end "Mill" with 5.
            string[] description = name.Split('>');
            string beginDescription = description[0];
            int beginLocationID = 0;

            beginDescription = beginDescription.TrimEnd(' ');

            string[] beginData = beginDescription.Split(' ');
            beginDescription = beginData[0];

            if (beginData.Length > 2)
            {
               beginDescription = beginData[0] + " " + beginData[1];
            }
            beginLocationID = int.Parse(beginData[beginData.Length-1]);
            
            

            string endDescription = description[1];
            int endLocationID = 0;

            endDescription = endDescription.TrimStart(' ');

            string[] endData = endDescription.Split(' ');
            endDescription = endData[0];

            if (endData.Length > 2)
            {
                endDescription = endData[0] + " " + endData[1];
            }
            // Only leading spaces are trimmed on this side, so a trailing space after the end ID
            // leaves an empty last token and int.Parse throws.
            endLocationID = int.Parse(endData[endData.Length-1]);


            missionJournalScreen.SetMissionJournalScreen(MissionManager.CurrentMission.Name, beginDescription, endDescription, MissionManager.CurrentMission.MissionCategory, 1, false);

            Debug.LogError(" " + endDescription + "  " + endLocationID);
            // The company is chosen by the end name and ID parsed above.
            Singleton<CompanyManager>.Instance.SetCompany(endDescription, endLocationID);
        }

        /// <summary>
        /// Returns the text before the first '&gt;' with spaces trimmed and the ID kept, so "Port A
        /// 3 &gt; Mill 5" gives "Port A 3". A description without '&gt;' throws when description[1]
        /// is read.
        /// </summary>
        string ReturnBeginNameLocation(string oldString)
        {
            string[] description = oldString.Split('>');
            string beginDescription = description[0];
            string endDescription = description[1];


            string newDescription = beginDescription;

            newDescription = newDescription.Trim(' ');
            return newDescription;
        }

        /// <summary>
        /// Same split, returning the trimmed text between the first '&gt;' and any second one, for
        /// example "Mill 5".
        /// </summary>
        string ReturnEndNameLocation(string oldString)
        {
            string[] description = oldString.Split('>');
            string beginDescription = description[0];
            string endDescription = description[1];


            string newDescription = endDescription;

            newDescription = newDescription.Trim(' ');
            return newDescription;
        }

        protected virtual void Collection_OnWaypointLocationTriggered()
        {
            Debug.Log("Collection_OnWaypointLocationTriggered");
        }
        #endregion

        #region End mission

        protected virtual void Collection_OnEndLocationTriggered()
        {
            if (!GameData.instance.IsTutorialCompleted)
            {
                this.MissionManager.EndMission(MissionResult.Win);
            }
            else
            {
               
                // A finished Pickup loads a new two-location route from its destination as a
                // Delivery mission, so the next end reaches the parking branch instead.
                if (this.MissionManager.CurrentMission.MissionCategory == "Pickup")
                {
                    //Choose random
                    LocationCollectionData data = GenerateNewEndLocation();
                    MissionData newMission = CreateNewMission(data);
                    missionJournalScreen.SetJournalPickup(data.Locations[1].Name, 2);
                    Debug.LogError("@@@@@@@@@@@@--------- I've set new quest log " + data.Locations[1].Name);
                    // Assigned here because CreateNewMission only sets MissionInfo, while
                    // LoadMission reads the route from LocationCollectionData.
                    newMission.LocationCollectionData = data;

                    LoadMission(newMission);

                }
                else
                {
                    Debug.Log("Collection_OnEndLocationTriggered");

                    ParkingSpotScreen.gameObject.SetActive(true);

                    ParkingSpotScreen.missionMediation = this;
                }
                
            }
        }



        /// <summary>
        /// Builds the next leg. Index 1 is an end location generated at easy distance from the
        /// current end, chosen from all End locations. Index 0 is the Begin location at the current
        /// destination.
        /// </summary>
        LocationCollectionData GenerateNewEndLocation()
        {
            string oldString = MissionManager.CurrentMission.Description;
            string next = ReturnEndNameLocation(oldString);

            LocationData[] locations = new LocationData[2];
            GenerationRules rules = new GenerationRules(GenerationRules.AllowedRewardTypes.XpAndMoney);
            WelbeVel.Missions.Impl.MissionGenerator generator = new WelbeVel.Missions.Impl.MissionGenerator(Database, locDatabase, rules);

            // The current end, unless an end location matches by exact Name against the trimmed end
            // part of the description.
            LocationData end = _curEndLocationData;

            foreach (var endLocation in locDatabase.EndLocations)
            {
                if (endLocation.Name == next)
                {
                    end = endLocation;
                    break;
                }
            }

            Group<LocationData> endGroup = new Group<LocationData>();
            foreach (var endLocation in locDatabase.EndLocations)
            {
                endGroup.Add(endLocation);
            }

            if (end != null && endGroup != null)
            {
                locations[1] = generator.GenerateEndLocation(endGroup, end, rules.Distance(WelbeVel.Missions.Api.MissionDifficulty.Easy), false);
            }

            // We're at the destination, so that's the new start location: the same place as a Begin
            // location, so the leg starts rather than ends when the truck is there.
            locations[0] = Array.Find(locDatabase.BeginLocations, l => l.Name == next) ?? _curEndLocationData;
            LocationCollectionData newCollection = new LocationCollectionData(locations);
            return newCollection;
        }

        /// <summary>
        /// Keeps the running mission's name, ID and rewards, so completing the Delivery leg marks
        /// the same campaign mission. The description is rebuilt as "begin &gt; end" from the new
        /// names so that the start handler can parse it again.
        /// </summary>
        private MissionData CreateNewMission(LocationCollectionData collectionData)
        {
            MissionInfo info = MissionManager.CurrentMission;
            return new MissionData
            {
                MissionInfo = new MissionInfo(info.Name, string.Format("{0} > {1}", collectionData.Locations[0].Name, collectionData.Locations[1].Name), info.ID, info.Rewards, "Delivery")
            };
        }

        private bool skipped = false;
        /// <summary>
        /// Skip path from the parking screen: it records the skip for the completion window and
        /// detaches the parking handler, so a later parking no longer calls WinNoSkip.
        /// </summary>
        private void Win()
        {
            Debug.LogError("I WIN SHOW SCREEN WITH DATA>?");
            skipped = true;
            MissionManager.EndMission(MissionResult.Win);

            // parkingSpot is only set by SetParkSpot; a skip before that has no spot to release.
            if (this.parkingSpot != null)
                this.parkingSpot.OnParked -= WinNoSkip;
        }

        private ParkingSpot parkingSpot;

        /// <summary>
        /// Links the parking spot that CompanyManager currently holds; parking there ends the
        /// mission as an unskipped win.
        /// </summary>
        public void SetParkSpot()
        {
            parkingSpot = WelbeVel.Common.Singleton<CompanyManager>.Instance.parkingSpot;

            parkingSpot.OnParked += WinNoSkip;
        }

        private void WinNoSkip()
        {
            MissionManager.EndMission(MissionResult.Win);
        }

        public MissionCompleteWindow missionCompleteWindow;
        /// <summary>
        /// Tutorial completions stop here, so they neither mark campaign progress nor show the
        /// window.
        /// </summary>
        private void Mission_OnCompleted(MissionInfo missionInfo, MissionResult missionResult)
        {
            if (!GameData.instance.IsTutorialCompleted)
            {
                Debug.LogError("TUTORIAL NOT COMPLETED");
                return;
            }

            GameData.instance.IsMissionActive = false;
            Debug.Log("-------------------- I've COMPLETED THIS MISSION!" + missionInfo.ID);

            
            if (parkingSpot != null)
            {
                parkingSpot.gameObject.SetActive(false);

                missionDifficulty = parkingSpot.difficulty;
                missionCompleteWindow.difficulty = missionDifficulty;
            }

            // The mission is marked before CheckCampaignProgress runs, so the hub already counts
            // it as done.
            CampaignDatabase.MarkMissionAsCompleted(missionInfo.ID);
            Hub.CheckCampaignProgress();
            missionCompleteWindow.SetValues(0, missionInfo, skipped);
            missionCompleteWindow.gameObject.SetActive(true);
        }

        /// <summary>
        /// Difficulty of the last parking spot used, copied to the completion window.
        /// </summary>
        private ParkingMissionDifficulty missionDifficulty;
        private void Mission_OnCancelled(MissionInfo missionInfo)
        {
            Debug.Log("Mission_OnCancelled : " + missionInfo.ID);
            GameData.instance.IsMissionActive = false;
        }

        private void Mission_OnStarted(MissionInfo missionInfo)
        {
            Debug.Log("Mission_OnStarted : " + missionInfo.ID);
            GameData.instance.IsMissionActive = true;
        }
        #endregion

        public List<GameObject> spawnedTrailers = new List<GameObject>();
        #region Mission loader

        /// <summary>
        /// The data needs at least two locations: index 0 is where the truck spawns, and index 1
        /// becomes the current end.
        /// </summary>
        public virtual void LoadMission(MissionData missionData, bool setTrailers = true)
        {
            LocationCollectionData data = missionData.LocationCollectionData;
            MissionInfo missionInfo = missionData.MissionInfo;

            if (this.Collection == null) throw new NullReferenceException("Collection");
            if (this.MissionManager == null) throw new NullReferenceException("Mission");

            Debug.Log("Length off locationData : " + data.Locations.Length);
            // A new run starts unskipped, so its parking bonus counts again.
            skipped = false;
            string type = missionInfo.MissionCategory;

            // Instantiation rebuilds the route and resets it to its first location, replacing any
            // route left from a previous mission.
            this.Collection.Instantiation(data);
            this.MissionManager.Instantiation(missionInfo);
            this.MissionManager.StartMission();

            LocationData begin = data.Locations[0];
            _curEndLocationData = data.Locations[1];

            Vector3 beginPos = begin.Position;
            Vector3 beginRot = begin.RotationInEuler;

            Spawner.SpawnOrTeleport(beginPos, beginRot, false);

            string location = begin.Name;

            loadedLocation = _curEndLocationData;
            if (type != "Pickup")
            {
                loadedLocation = begin;
            }

            // compID takes the trailing number of the begin name, for example 3 from "Port A 3",
            // and int.Parse throws if the name does not end in a number.
            string idString = location;
            int compID = 1;

            idString = idString.TrimEnd(' ');

            string[] comp = idString.Split(' ');
            idString = comp[0];

            if (comp.Length > 2)
            {
                idString = comp[0] + " " + comp[1];
            }
            compID = int.Parse(comp[comp.Length-1]);

            // Both delayed calls fire after one second in this order: the begin target first, then
            // the end target through the trailer call.
            DOVirtual.DelayedCall(1f, SetGPSToBeginLocation, false);

            if (setTrailers)
            {
                // With setTrailers false, only the begin target is set, so the GPS stays on the
                // begin location.
                DOVirtual.DelayedCall(1f, () =>
                {
                    SpawnTrailers(compID);
                }, false);
            }
        }

        public void TrailerHooked()
        {
            SetGPSToEndLocation();
        }

        #region GPS stuff


        /// <summary>
        /// Targets the scene object named "Location - End(Clone)", the name Unity gives an instance
        /// of a prefab named "Location - End". If no such object exists the target is unchanged,
        /// and the log reads _curEndLocationData, which LoadMission sets.
        /// </summary>
        public void SetGPS()
        {
            if (GPS == null)
            {
                GPS = BaseGps.Instance;
            }
            if (GPS != null)
            {
                GameObject p = GameObject.Find("Location - End(Clone)");
                if (p != null)
                {
                    GPS.SetTarget(p.transform);
                }
                Debug.Log("GPS Set Target Position : " + _curEndLocationData.Position);
            }
        }

        /// <summary>
        /// Finds the begin object by its instance name; if it is missing, the GPS target is left as
        /// it was.
        /// </summary>
        private void SetGPSToBeginLocation()
        {
            GameObject location = GameObject.Find("Location - Begin(Clone)");
            if (location != null)
            {
                SetGPS(location.transform);
            }
        }

        private void SetGPSToEndLocation()
        {
            GameObject location = GameObject.Find("Location - End(Clone)");
            if (location != null)
            {
                SetGPS(location.transform);
            }
        }

        /// <summary>
        /// Fetches the GPS singleton again when the field is null, then sets the target only if a
        /// GPS exists.
        /// </summary>
        private void SetGPS(Transform location)
        {
            if (GPS == null)
            {
                GPS = BaseGps.Instance;
            }
            if (GPS != null)
            {
                GPS.SetTarget(location);
            }
        }

        #endregion

        public void SetGPS(Vector3 pos)
        {
        }
        #endregion



        #region Spawn trailers

        /// <summary>
        /// Passes on to TrailerHooked, which moves the GPS target to the end location right after
        /// the begin target was set in the same second.
        /// </summary>
        private void SpawnTrailers(int id)
        {
            TrailerHooked();
        }
        #endregion

    }
}
