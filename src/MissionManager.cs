using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Legacy career missions: builds the jobs of each category and the dailies from the scene's
/// Locations into GameData, and keeps the truck rental. Not WelbeVel.Missions.Impl.MissionManager.
/// </summary>
public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Order matters: MissionScreen shows one card per value, and cards 0 and 1 are day and night.
    /// </summary>
    public enum MissionCategory
    {
        DeliveryMissionDay,
        DeliveryMissionNight,
        PickUpTrailer,
        Fragile
    }

    [Serializable]
    public class Mission
    {
        public MissionCategory curCategory;
        public bool isDaily;
        public bool isChristmas;
        public DailyMission curDaily;
        public Location startLocation;
        public Location cargoLocation;
        public Location endLocation;
        public GameObject curTrailer;
        public int Reward;
        public int VideoReward;
        public int XPReward;
        public int CargoClass;
        public int Distance;
    }

    public static MissionManager instance;

    public bool truckRented;
    public int MissionsPerCategory = 4;
    // Cash and XP per kilometre of route; each category after the first pays 25% more.
    public int RewardPerKilometer = 150;
    public int XPPerKilometer = 20;

    void Awake()
    {
        if (instance != null)
            return;
        instance = this;
    }

    public void GenerateMissions()
    {
        List<Mission> missions = GameData.instance.GeneratedMissions;
        missions.Clear();
        foreach (MissionCategory category in Enum.GetValues(typeof(MissionCategory)))
            for (int i = 0; i < MissionsPerCategory; i++)
            {
                Mission mission = CreateMission(category);
                if (mission == null)
                    return;
                missions.Add(mission);
            }
    }

    /// <summary>
    /// One mission per daily, in the order of Database.AllDailies (MissionScreen pairs them by
    /// index). The reward is the daily's reward for its current day.
    /// </summary>
    public void GenerateDailies()
    {
        List<Mission> dailies = GameData.instance.GeneratedDailyMissions;
        dailies.Clear();
        foreach (DailyMission daily in Database.instance.AllDailies)
        {
            Mission mission = CreateMission(MissionCategory.DeliveryMissionDay);
            if (mission == null)
                return;
            mission.isDaily = true;
            mission.curDaily = daily;
            if (daily.Rewards.Count > 0)
                mission.Reward = mission.VideoReward = daily.Rewards[Mathf.Clamp(daily.CurrentDay, 0, daily.Rewards.Count - 1)];
            dailies.Add(mission);
        }
    }

    /// <summary>
    /// Called once the holiday pack is owned (ChristmasMission checks it): starts a delivery in the
    /// holiday world.
    /// </summary>
    public void StartChristmasMission()
    {
        Mission mission = CreateMission(MissionCategory.DeliveryMissionDay);
        if (mission == null)
            return;
        mission.isChristmas = true;
        GameData.instance.ChristmasMission = mission;
        GameData.instance.UpdateMission(mission);
        MenuManager.instance.StartGame();
    }

    /// <summary>
    /// Gives the rented truck back (MissionScreen.RentTruck switched to truck 1 from truck 0).
    /// </summary>
    public void endRent()
    {
        if (!truckRented)
            return;
        truckRented = false;
        Account.instance.CurrentTruck = 0;
        Account.instance.Save();
    }

    /// <summary>
    /// Start, cargo and end are three different Locations; null when the scene has fewer.
    /// </summary>
    Mission CreateMission(MissionCategory category)
    {
        List<Location> locations = new List<Location>(FindObjectsOfType<Location>());
        if (locations.Count < 3)
        {
            Debug.LogWarning("MissionManager: at least three Locations are needed for a mission.");
            return null;
        }

        Mission mission = new Mission();
        mission.curCategory = category;
        mission.startLocation = Take(locations);
        mission.cargoLocation = Take(locations);
        mission.endLocation = Take(locations);

        float meters = Vector3.Distance(mission.startLocation.transform.position, mission.cargoLocation.transform.position)
            + Vector3.Distance(mission.cargoLocation.transform.position, mission.endLocation.transform.position);
        mission.Distance = Mathf.Max(1, Mathf.RoundToInt(meters / 1000f));
        mission.Reward = Mathf.RoundToInt(mission.Distance * RewardPerKilometer * (1f + 0.25f * (int)category));
        mission.VideoReward = mission.Reward;
        mission.XPReward = mission.Distance * XPPerKilometer;
        // Cargo class follows the licence: class A drivers only get class A cargo.
        mission.CargoClass = UnityEngine.Random.Range(0, Mathf.Max(1, (int)Account.instance.License + 1));
        return mission;
    }

    static Location Take(List<Location> locations)
    {
        int index = UnityEngine.Random.Range(0, locations.Count);
        Location location = locations[index];
        locations.RemoveAt(index);
        return location;
    }
}
