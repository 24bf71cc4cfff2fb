using UnityEngine;

/// <summary>
/// A delivery job offered to a hired trucker: from his city along one of its routes to another
/// city. Distance comes from the route, time from the truck's average speed, pay from both the
/// distance and the trucker's level.
/// </summary>
public class JobData
{
    public JobSlot mySlot;
    public TruckerData myTrucker;

    public string missionName;
    public float distanceAmount;
    public float timeAmount;   // seconds
    public int timeEnd;
    public int onJob = -1;

    public string AlocationName;
    public string BlocationName;
    public CityData locA;
    public CityData locB;
    public Route myRoute;

    public int xpAmount;
    public int moneyAmount;

    static readonly string[] cargos = { "Wood", "Steel", "Food", "Fuel", "Cars", "Furniture", "Grain", "Machines" };
    const float moneyPerKm = 2f;
    const float xpPerKm = 0.5f;

    public void randomize(JobSlot slot, TruckerData t)
    {
        myTrucker = t;
        if (t.CurrentLocation == null)
            t.CurrentLocation = EmpireManager.instance.HeadquarterLocation ?? CityDatabase.instance.cityDataList[0];
        locA = t.CurrentLocation;
        locB = locA;
        if (locA.routes.Count > 0)
        {
            myRoute = locA.routes[Random.Range(0, locA.routes.Count)];
            locB = CityDatabase.instance.GetCity(myRoute.endNode);
            distanceAmount = Mathf.Round(myRoute.totalLength);
        }
        AlocationName = locA.cityName;
        BlocationName = locB.cityName;
        missionName = cargos[Random.Range(0, cargos.Length)] + " to " + BlocationName;
        timeAmount = Mathf.Round(distanceAmount / EmployeeManager.instance.AverageSpeed(t.truckIndex) * 3600f);
        moneyAmount = (int)(distanceAmount * moneyPerKm * (1f + 0.1f * t.myLevel));
        xpAmount = (int)(distanceAmount * xpPerKm);
        slot.SetValues(this);
    }

    public void SetSlot(JobSlot slot)
    {
        mySlot = slot;
    }
}
