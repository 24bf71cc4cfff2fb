using UnityEngine;

/// <summary>
/// A legacy career stop (city or company). Its DropOff zone delivers the cargo of the current
/// mission when this is the mission's end.
/// </summary>
public class Location : MonoBehaviour
{
    public RoadBlock myBlock;
    public DropOff myDropOff;
    // Where the trailer waits when this is the mission's cargo location.
    public Transform TrailerSpawn;

    /// <summary>
    /// Prepares this stop for the current mission: the cargo location gets the trailer and opens its
    /// zone as the pickup (a DropOff without a Location hooks the trailer); the end's zone delivers
    /// and stays closed until a trailer is hooked (Player and GameManager open it).
    /// </summary>
    public void SetLocation()
    {
        MissionManager.Mission mission = GameData.instance.curMission;
        if (myDropOff != null)
            myDropOff.myLocation = mission != null && mission.endLocation == this ? this : null;
        SetDropOff(mission != null && mission.cargoLocation == this);
        if (myBlock != null)
            myBlock.myLocation = this;
        // The truck starts the mission here.
        Spawner spawner = FindObjectOfType<Spawner>();
        if (mission != null && mission.startLocation == this && spawner != null)
            spawner.SpawnOrTeleport(transform.position, transform.eulerAngles, false);

        if (mission != null && mission.cargoLocation == this && mission.curTrailer == null && TrailerSpawn != null)
        {
            int index = Mathf.Clamp(mission.CargoClass, 0, Database.instance.AllTrailers.Count - 1);
            mission.curTrailer = Instantiate(Database.instance.AllTrailers[index], TrailerSpawn.position, TrailerSpawn.rotation);
        }
    }

    public void SetDropOff(bool state)
    {
        if (myDropOff != null)
            myDropOff.gameObject.SetActive(state);
    }

    /// <summary>
    /// Called by the DropOff zone once the truck stands still in it. Pays the mission's cash (with
    /// the truck's gold bonus) and XP, starts a daily's cooldown and shows the end screen.
    /// </summary>
    public void DropOffCargo()
    {
        MissionManager.Mission mission = GameData.instance.curMission;
        if (mission == null || mission.endLocation != this || GameData.instance.curTrailer == null)
            return;

        SetDropOff(false);
        float multiplier = Database.instance.AllTrucks[Account.instance.CurrentTruck].myStats.GoldMultiplier;
        int cash = (int)(mission.Reward * Mathf.Max(1f, multiplier));
        Account.instance.GainSoftCurrency(cash);
        Account.instance.Experience += mission.XPReward;
        Account.instance.Save();

        if (mission.isDaily && mission.curDaily != null)
        {
            System.DateTime now = System.DateTime.Now;
            mission.curDaily.cooldownStarted = true;
            mission.curDaily.cooldownStartDay = now.DayOfYear;
            mission.curDaily.cooldownStartTime = now.Hour * 3600 + now.Minute * 60 + now.Second;
            Database.instance.SaveDailies();
        }

        GameData.instance.UpdateLastLocation(this);
        GameManager.instance.endScreen.Show(mission, cash);
    }
}
