using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The empire's trucker roster: employee slots (bought, then hired), the trucker picked for a job
/// or a truck, the trucks they drive, and the roster's save in PlayerPrefs. Loading the roster
/// also loads the running jobs (JobManager.Load).
/// </summary>
public class EmployeeManager : MonoBehaviour
{
    #region singleton
    public static EmployeeManager instance;
    void Awake()
    {
        Init();
    }
    public void Init()
    {
        if (instance != null)
            return;
        instance = this;
    }
    #endregion

    public GameObject TruckerSlotPrefab;
    public RectTransform slotContainer;

    // Views of the employees window: the roster, a trucker's job offers, the trucks to pick from.
    public GameObject myEmployeesView;
    public GameObject jobsView;
    public GameObject trucksView;

    public List<VehicleSlot> vehicleSlots = new List<VehicleSlot>();
    public Color busyColor = Color.grey;
    // Speed (km/h) of a trucker without a truck; with one, its VehicleSlot.avrgSpeed.
    public float baseSpeed = 40f;

    public List<TruckerSlot> OwnedTruckers = new List<TruckerSlot>();
    public TruckerSlot currSelectedSlot;

    void Start()
    {
        Load();
    }

    /// <summary>
    /// Adds one employee slot with a random trucker waiting to be hired.
    /// </summary>
    public void AddEployeeSlots()
    {
        TruckerSlot slot = NewSlot();
        TruckerData data = new TruckerData();
        data.randomize();
        slot.SetState(SlotState.ForHire);
        slot.SetData(data);
        Save();
    }

    TruckerSlot NewSlot()
    {
        GameObject newSlot = Instantiate(TruckerSlotPrefab, slotContainer, false);
        TruckerSlot slot = newSlot.GetComponent<TruckerSlot>();
        OwnedTruckers.Add(slot);
        return slot;
    }

    /// <summary>
    /// Gives the trucker the truck (-1 takes his truck away). A truck driven by a trucker is in use.
    /// </summary>
    public void EquipTruck(int truckIndex, TruckerData data)
    {
        if (data.truckIndex != -1)
            Database.instance.AllTrucks[data.truckIndex].myStats.inUse = false;
        data.truckIndex = truckIndex;
        data.myTruck = "";
        if (truckIndex != -1)
        {
            Stats truck = Database.instance.AllTrucks[truckIndex].myStats;
            truck.inUse = true;
            data.myTruck = truck.Name;
        }
        data.mySlot.SetData(data);
        Save();
        toMyEmployees();
    }

    public float AverageSpeed(int truckIndex)
    {
        VehicleSlot vehicle = vehicleSlots.Find(v => v.truckIndex == truckIndex);
        return truckIndex != -1 && vehicle != null ? vehicle.avrgSpeed : baseSpeed;
    }

    // A truck out on a job is greyed in the truck list.
    public void SetUnavailable(int truckIndex)
    {
        SetTruckColor(truckIndex, busyColor);
    }

    public void SetAvailable(int truckIndex)
    {
        SetTruckColor(truckIndex, Color.white);
    }

    void SetTruckColor(int truckIndex, Color color)
    {
        foreach (VehicleSlot vehicle in vehicleSlots)
            if (vehicle.truckIndex == truckIndex && truckIndex != -1)
                vehicle.Background.color = color;
    }

    public void toMyEmployees()
    {
        ShowView(myEmployeesView);
    }

    /// <summary>
    /// Selects the trucker and lists his job offers.
    /// </summary>
    public void ShowJobs(TruckerSlot slot)
    {
        currSelectedSlot = slot;
        JobManager.instance.ShowTheseJobs(slot.myData.myCustomJobs);
        ShowView(jobsView);
    }

    /// <summary>
    /// Selects the trucker and lists the trucks (VehicleSlot.AssignTruck equips one).
    /// </summary>
    public void ShowTrucks(TruckerSlot slot)
    {
        currSelectedSlot = slot;
        ShowView(trucksView);
    }

    void ShowView(GameObject view)
    {
        myEmployeesView.SetActive(view == myEmployeesView);
        jobsView.SetActive(view == jobsView);
        trucksView.SetActive(view == trucksView);
    }

    /// <summary>
    /// After the jobs are loaded: a hired trucker whose job is gone is idle again, idle truckers
    /// without offers get three, and trucks out on a job are marked.
    /// </summary>
    public void CheckEmployees()
    {
        foreach (TruckerSlot slot in OwnedTruckers)
        {
            TruckerData data = slot.myData;
            if (slot.state != SlotState.Hired)
                continue;
            if (data.onJob != -1 && !JobManager.instance.jobExecutions.Exists(j => j != null && j.truckerIndex == data.onJob))
                data.onJob = -1;
            if (data.onJob == -1)
            {
                SetAvailable(data.truckIndex);
                if (data.myCustomJobs.Count == 0)
                    JobManager.instance.StartCoroutine(JobManager.instance.GiveThreeJobs(data));
            }
            else
                SetUnavailable(data.truckIndex);
            slot.SetData(data);
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt("EmployeeCount", OwnedTruckers.Count);
        for (int i = 0; i < OwnedTruckers.Count; i++)
        {
            TruckerData data = OwnedTruckers[i].myData;
            PlayerPrefs.SetInt("TruckerState" + i, (int)OwnedTruckers[i].state);
            PlayerPrefs.SetString("TruckerName" + i, data.humanName);
            PlayerPrefs.SetInt("TruckerMale" + i, data.hasPenis ? 1 : 0);
            PlayerPrefs.SetInt("TruckerImage" + i, data.imgIndex);
            PlayerPrefs.SetInt("TruckerXP" + i, data.myXP);
            PlayerPrefs.SetInt("TruckerLevel" + i, data.myLevel);
            PlayerPrefs.SetInt("TruckerTruck" + i, data.truckIndex);
            PlayerPrefs.SetInt("TruckerOnJob" + i, data.onJob);
            PlayerPrefs.SetInt("TruckerCity" + i, data.CurrentLocation == null ? -1 : data.CurrentLocation.cityIndex);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Rebuilds the roster from the save, then the running jobs.
    /// </summary>
    public void Load()
    {
        int count = PlayerPrefs.GetInt("EmployeeCount", 0);
        for (int i = 0; i < count; i++)
        {
            TruckerSlot slot = NewSlot();
            TruckerData data = new TruckerData();
            data.humanName = PlayerPrefs.GetString("TruckerName" + i, "");
            data.hasPenis = PlayerPrefs.GetInt("TruckerMale" + i, 1) == 1;
            data.imgIndex = PlayerPrefs.GetInt("TruckerImage" + i, 0);
            data.truckerImage = TruckerDatabase.instance.Face(data.hasPenis, data.imgIndex);
            data.myXP = PlayerPrefs.GetInt("TruckerXP" + i, 0);
            data.myLevel = PlayerPrefs.GetInt("TruckerLevel" + i, 0);
            data.truckIndex = PlayerPrefs.GetInt("TruckerTruck" + i, -1);
            data.onJob = PlayerPrefs.GetInt("TruckerOnJob" + i, -1);
            int city = PlayerPrefs.GetInt("TruckerCity" + i, -1);
            data.CurrentLocation = city == -1 ? null : CityDatabase.instance.cityDataList[city];
            if (data.truckIndex != -1)
            {
                Stats truck = Database.instance.AllTrucks[data.truckIndex].myStats;
                truck.inUse = true;
                data.myTruck = truck.Name;
            }
            slot.SetState((SlotState)PlayerPrefs.GetInt("TruckerState" + i, 0));
            slot.SetData(data);
        }
        JobManager.instance.Load();
    }
}
