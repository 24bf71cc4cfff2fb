using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One hired (or for-hire) trucker. EmployeeManager saves the plain fields in PlayerPrefs; the
/// slot, job offers and city are runtime links.
/// </summary>
[System.Serializable]
public class TruckerData
{
    public string humanName;
    public bool hasPenis;
    public int imgIndex;
    public Sprite truckerImage;

    public int myXP;
    public int myLevel;
    // Reward multiplier for the next finished job (1.5 after the video bonus).
    public float multiplier = 1f;

    public int truckIndex = -1;   // -1: no truck
    public string myTruck = "";
    public int onJob = -1;        // the running job's id, -1: idle

    [System.NonSerialized] public CityData CurrentLocation;
    [System.NonSerialized] public TruckerSlot mySlot;
    [System.NonSerialized] public List<JobData> myCustomJobs = new List<JobData>();

    /// <summary>
    /// A new trucker with a random sex, face and name, at level 0 and without truck, waiting at
    /// the headquarters (or the first city).
    /// </summary>
    public void randomize()
    {
        TruckerDatabase db = TruckerDatabase.instance;
        hasPenis = Random.value < 0.5f;
        List<string> names = hasPenis ? db.maleNames : db.femaleNames;
        humanName = names[Random.Range(0, names.Count)] + " " + db.lastNames[Random.Range(0, db.lastNames.Count)];
        imgIndex = Random.Range(0, (hasPenis ? db.maleTruckerFaces : db.femaleTruckerFaces).Count);
        truckerImage = db.Face(hasPenis, imgIndex);
        myXP = 0;
        myLevel = 0;
        multiplier = 1f;
        truckIndex = -1;
        myTruck = "";
        onJob = -1;
        myCustomJobs.Clear();
        CurrentLocation = EmpireManager.instance.HeadquarterLocation ?? CityDatabase.instance.cityDataList[0];
    }

    /// <summary>
    /// Pays out a finished job (money to the player, XP to the trucker, both times multiplier),
    /// moves the trucker to the job's destination and makes him idle with no offers left.
    /// </summary>
    public void ProcessJob(JobData job)
    {
        Account.instance.GainSoftCurrency((int)(job.moneyAmount * multiplier));
        Account.instance.Save();
        myXP += (int)(job.xpAmount * multiplier);
        myLevel = LevelFor(myXP);
        multiplier = 1f;
        CurrentLocation = job.locB;
        onJob = -1;
        myCustomJobs.Clear();
    }

    /// <summary>
    /// Levels are passed at a total XP above 700 * 1.2^level, as the reward popup counts them.
    /// </summary>
    public static int LevelFor(int xp)
    {
        int level = 0;
        while (xp > Mathf.Pow(1.2f, level) * 700f)
            level++;
        return level;
    }
}
