/*
 * Runs one hired trucker's timed job on the empire map using real clock time. EndJob stamps the
 * start and end as day of year plus seconds, saves the job and employee managers, and schedules
 * preEndingCall with Invoke. After a reload, GetChecked either ends the job at once or lets
 * ContinueJob schedule the remaining time. preEndingCall announces the finish and shows the reward
 * popup, then EndingCall applies the job, frees the trucker and destroys the avatar, popup and
 * this object. ShowJobProgress places the avatar along the route in proportion to elapsed time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class JobFunctions : MonoBehaviour
{
    public int startDay;
    public int startTime;

    public int endDay;
    public int endTime;

    RectTransform MapContainer;
    public RectTransform myAvatar;

    public RectTransform popUp;
    public Text truckerName;

    public int truckerIndex;
    public Text xpBonus;
    public Text moneyBonus;

    public Text xpReward;
    public Text moneyReward;

    public GameObject lvlUp;

    public TruckerData myTruckData;
    public TruckerSlot mySlot;
    public JobData myJob;

    public IEnumerator EndJob(JobData newJob)
    {
        Debug.Log("THIS IS THE END");
        myJob = newJob;
        myTruckData = myJob.myTrucker;
        mySlot = myTruckData.mySlot;

        // Times are kept as day of year plus seconds since that day's midnight.
        startDay = DateTime.Now.DayOfYear;
        startTime = DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second;
        // endTime is not wrapped at 86400, so endDay stays the start day: starting at 82800 s
        // (23:00) with a 7200 s job, endTime reads 90000, 01:00 the next day.
        endDay = startDay;
        endTime = startTime + (int)myJob.timeAmount;

        myJob.timeEnd = endTime; 
        
        SetAvatar();
        JobManager.instance.Save();
        EmployeeManager.instance.Save();

        // waitFor counts seconds until the end.
        float waitFor = (endTime - startTime) + ((endDay - startDay) * 86400);
        Debug.Log(waitFor);
        yield return 0;
        Invoke("preEndingCall", waitFor);
    }

    /// <summary>
    /// Computes the seconds left from now. With endDay 100 and endTime 90000, at 00:30 on day 101
    /// total is -86400 + 88200 = 1800.
    /// </summary>
    public IEnumerator ContinueJob()
    {
        float total = ((endDay - DateTime.Now.DayOfYear) * 86400) +
                      ((endTime - (DateTime.Now.Hour*3600 + DateTime.Now.Minute*60 + DateTime.Now.Second)));
        // Skipped if preEndingCall is already pending, so repeated checks never schedule the end
        // twice.
        if (!IsInvoking("preEndingCall"))
        {
            Invoke("preEndingCall", total);
        }
        yield return 0;
    }

    public void SetAvatar()
    {
        // worldPositionStays false keeps the avatar's local layout under the map container;
        // ShowJobProgress then places it.
        MapContainer = JobManager.instance.MapContainer;
        myAvatar.SetParent(MapContainer, false);
        ShowJobProgress();
    }

    public void GetChecked()
    {
        int timeNow = DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second;
        // endTime runs past 86400 for a job past midnight, so the job ends endTime / 86400 days
        // after endDay, at the clock time endTime % 86400.
        int daysPastEnd = DateTime.Now.DayOfYear - (endDay + endTime / 86400);

        // Example: endDay 100 with endTime 90000 ends on day 101 at 3600 s. On day 101 at 4000 s
        // daysPastEnd is 0 and 4000 >= 3600, so the job ends now. On day 102 it ends through this
        // first branch.
        if (daysPastEnd > 0)
        {
            Debug.Log(daysPastEnd);
            preEndingCall();
            return;
        }
        else if (daysPastEnd == 0 && timeNow >= endTime % 86400)
        {
            preEndingCall();
            return;
        }

        // The job is not yet due, so the remaining time is scheduled.
        StartCoroutine("ContinueJob");
        return;
    }

    /// <summary>
    /// Sends a native notification, moves the reward popup under the shared popup parent, and fills
    /// the popup with the trucker's name and the job's money and experience.
    /// </summary>
    private void preEndingCall()
    {
        // The flag on the trucker data only picks the pronoun in the message text.
        if (myTruckData.hasPenis)
        {
            Dictionary<string, string> extras = new Dictionary<string, string>();
            NativeNotification.CreateNotification(
                    123,
                    null,
                    null,
                    "A trucker has finshed his job",
                    "assign a new one to build up your empire!",
                    extras,
                    false,
                    new Color(0f, 0f, 0f, 0f),
                    true,
                   null,
                    true,
                    (3 * 3600));
        }
        else { 
        Dictionary<string, string> extras = new Dictionary<string, string>();

            NativeNotification.CreateNotification(
                    123,
                    null,
                    null,
                    "A trucker has finshed her job",
                    "assign a new one to build up your empire!",
                    extras,
                    false,
                    new Color(0f, 0f, 0f, 0f),
                    true,
                    null,
                    true,
                    (3 * 3600));
        }

        if (popUp) { 
            popUp.SetParent(UIManager.instance.PopupParent, false);
        }
        popUp.anchoredPosition = UIManager.instance.PopupParent.anchoredPosition;
        popUp.gameObject.SetActive(true);
        // While GameData.GameStarted holds, time is paused until EndingCall sets it back to 1.
        // Otherwise time is set to run.
        if (GameData.instance.GameStarted) { 
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }

        truckerName.text = myTruckData.humanName;

        moneyReward.text = myJob.moneyAmount.ToString();
        xpReward.text = myJob.xpAmount.ToString();

        // The loop bound grows with lvlToReach, so it climbs while total XP exceeds 700 *
        // 1.2^level. Example: myXP 500 plus xpAmount 400 gives 900, which beats 700 and then 840
        // but not 1008, so lvlToReach ends at 2.
        int lvlToReach = 0;
        for (int i = 0; i <= lvlToReach; i++)
        {
            if (myTruckData.myXP + myJob.xpAmount > (Mathf.Pow(1.2f, lvlToReach)) * 700f)
            {
                lvlToReach += 1;
            }
        }

        // The level-up marker shows only when the reached level is above the trucker's current
        // one.
        if (lvlToReach > myTruckData.myLevel)
        {
            lvlUp.SetActive(true);
        }
    }

    /// <summary>
    /// Re-checks the job's end, then refreshes the slot's countdown only if the slot is active,
    /// because a coroutine cannot start on an inactive object.
    /// </summary>
    public void updateTime()
    {
        GetChecked();
        if (mySlot.gameObject.activeInHierarchy) { 
            mySlot.StartCoroutine("UpdateTimeLeft", myJob);
        }
    }

    public void startVideo()
    {
        VideoAdHandler.instance.ShowAdvertisement(VideoReward);
    }

    /// <summary>
    /// The bonus text shows half the job's values, truncated, to match the 1.5 multiplier: xpAmount
    /// 75 shows + 37.
    /// </summary>
    public void VideoReward()
    {
        myTruckData.multiplier= 1.5f;

        xpBonus.text = "+ " + ((int)(myJob.xpAmount * 0.5f)).ToString();
        moneyBonus.text = "+ " + ((int)(myJob.moneyAmount * 0.5f)).ToString();

        AnalyticsManager.instance.CreateEvent("Video Reward", "Truck Job");
    }

    /// <summary>
    /// The job is processed before the slot is refreshed, so the slot shows the updated trucker.
    /// Time scale returns to 1 to undo any pause set by preEndingCall.
    /// </summary>
    public void EndingCall()
    {
        myTruckData.ProcessJob(myJob);


        mySlot.SetData(myTruckData);
        JobManager.instance.StartCoroutine(JobManager.instance.GiveThreeJobs(myTruckData));

        mySlot.AssignJobRect.GetComponent<Button>().interactable = true;
        mySlot.AssignTruckRect.gameObject.SetActive(true);
      
        Time.timeScale = 1f;

        Debug.Log(myTruckData.truckIndex);
        // Only the slot's countdown is refreshed: checking the ended job again (updateTime) would
        // show the popup, pause time and send the notification once more.
        if (mySlot.gameObject.activeInHierarchy) { 
            mySlot.StartCoroutine("UpdateTimeLeft", myJob);
        }

        EmployeeManager.instance.SetAvailable(myTruckData.truckIndex);

        // This object leaves the manager's list before it, its avatar and its popup are destroyed
        // and both managers save. Destroy takes effect at the end of the frame, so the method
        // still finishes.
        JobManager.instance.jobExecutions.Remove(this);
        Destroy(myAvatar.gameObject);
        Destroy(popUp.gameObject);
        JobManager.instance.Save();
        EmployeeManager.instance.Save();
        Destroy(gameObject);
    }

    /// <summary>
    /// Example: at a quarter of timeAmount elapsed, timePercent is 25, so on a 400-long route
    /// avatarDistance is 100. With roads 60 and 80 long, the avatar lies on the second road at (100
    /// - 60) * (100 / 80) = 50 percent, halfway between routeNode[0] and routeNode[1]. Once
    /// avatarDistance reaches the summed road length, no road matches and the avatar does not move.
    /// </summary>
    public void ShowJobProgress()
    {
        if (myAvatar == null)
        {
            return;
        }
        // Elapsed time is the seconds since startDay's midnight minus startTime, so it keeps
        // growing past midnight.
        int timeNow = (DateTime.Now.DayOfYear - startDay) * 86400 + DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second;

        int totalDistance = (int)myJob.myRoute.totalLength;
        float slope = 100 / myJob.timeAmount;
        float timePercent = (timeNow - startTime) * slope;
        float avatarDistance = totalDistance * (timePercent / 100);

        float walkedLength = 0;
        for (int i = 0; i < myJob.myRoute.routeRoad.Count; i++)
        {
            walkedLength += myJob.myRoute.routeRoad[i].Length;
            if (avatarDistance < walkedLength)
            {
                // roadPercent is the percentage covered within the current road.
                float roadPercent = (avatarDistance - (walkedLength - myJob.myRoute.routeRoad[i].Length)) * (100 / myJob.myRoute.routeRoad[i].Length);
                MapNode fromNode = null;
                MapNode toNode = null;
                // The first road starts at the job's locA node; each later road starts at the
                // previous route node.
                if (i == 0)
                {
                    fromNode = myJob.locA.myNode;
                }
                else
                {
                    fromNode = myJob.myRoute.routeNode[i - 1];
                }
                toNode = myJob.myRoute.routeNode[i];
                Vector2 point = Vector2.Lerp(fromNode.GetComponent<RectTransform>().position, toNode.GetComponent<RectTransform>().position, roadPercent / 100);
                myAvatar.anchoredPosition = point;
                myAvatar.position = point;
                break;
            }
        }
    }

    /// <summary>
    /// Repositions the avatar first. When highlighting, it then tints the avatar and opens the map
    /// inspector for this job; otherwise it resets the tint to white.
    /// </summary>
    public void HighlightProgress(bool highlight = true)
    {
        ShowJobProgress();
        if (myAvatar)
        {
            if (highlight)
            {
                MapManager.instance.mapInspector.SetTruckerJobInspector(myJob, myTruckData);
                myAvatar.GetComponent<Image>().color = JobManager.instance.selectedColor;
            }
            else
            {
                myAvatar.GetComponent<Image>().color = Color.white;
            }
        }
    }

    /// <summary>
    /// Opens the employees window in empire mode and hides the empire button. During a running
    /// session the game is also muted.
    /// </summary>
    public void AssignNewMission()
    {
        MenuManager.instance.SetEmpire(true);
        UIManager.instance.CloseAll();
        UIManager.instance.OpenSpecific(UIManager.instance.EmployeesWindow);
        TopBar.instance.gameObject.SetActive(true);
        TopBar.instance.EmpireBtn.gameObject.SetActive(false);
        if (GameData.instance.GameStarted) { 
            GameManager.instance.Mute(true);
        }

    }
}
