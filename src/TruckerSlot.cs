using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public enum SlotState { ForHire, Hired }

/// <summary>
/// Roster entry for one trucker: a candidate to hire, or a hired trucker with buttons to pick his
/// next job (AssignJobRect) and his truck (AssignTruckRect) and the time left on his running job.
/// </summary>
public class TruckerSlot : MonoBehaviour
{
    public TruckerData myData;
    public SlotState state;

    public GameObject hireView;
    public GameObject hiredView;
    public RectTransform AssignJobRect;
    public RectTransform AssignTruckRect;

    public Image faceImage;
    public Text nameText;
    public Text levelText;
    public Text truckText;
    public Text locationText;
    public Text timeLeftText;

    int timerRun;

    public void SetState(SlotState newState)
    {
        state = newState;
        hireView.SetActive(state == SlotState.ForHire);
        hiredView.SetActive(state == SlotState.Hired);
    }

    public void SetData(TruckerData data)
    {
        myData = data;
        data.mySlot = this;
        faceImage.sprite = data.truckerImage;
        nameText.text = data.humanName;
        levelText.text = (data.myLevel + 1).ToString();
        truckText.text = data.truckIndex == -1 ? "No truck" : data.myTruck;
        locationText.text = data.CurrentLocation == null ? "" : data.CurrentLocation.cityName;
    }

    // Button: hire the candidate; he gets his first three job offers.
    public void Hire()
    {
        SetState(SlotState.Hired);
        SetData(myData);
        JobManager.instance.StartCoroutine(JobManager.instance.GiveThreeJobs(myData));
        AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.HireTrucker, 1);
        EmployeeManager.instance.Save();
        TutorialManager.instance.HireATrucker();
    }

    // Button on AssignJobRect.
    public void OpenJobs()
    {
        EmployeeManager.instance.ShowJobs(this);
    }

    // Button on AssignTruckRect.
    public void OpenTrucks()
    {
        EmployeeManager.instance.ShowTrucks(this);
    }

    /// <summary>
    /// Shows the time left on the job (H:MM:SS, counted like JobFunctions.ContinueJob) every
    /// frame while the trucker is on it; a newer call replaces an older one.
    /// </summary>
    public IEnumerator UpdateTimeLeft(JobData job)
    {
        int run = ++timerRun;
        JobFunctions execution = JobManager.instance.jobExecutions.Find(j => j != null && j.myJob == job);
        while (run == timerRun && execution != null && job.onJob != -1 && myData.onJob == job.onJob)
        {
            DateTime now = DateTime.Now;
            int left = Mathf.Max(0, (execution.endDay - now.DayOfYear) * 86400 + execution.endTime - (now.Hour * 3600 + now.Minute * 60 + now.Second));
            timeLeftText.text = string.Format("{0:0}:{1:00}:{2:00}", left / 3600, left % 3600 / 60, left % 60);
            yield return null;
        }
        if (run == timerRun)
            timeLeftText.text = "";
    }
}
