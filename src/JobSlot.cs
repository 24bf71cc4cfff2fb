/*
 * Fills one job card from a JobData and starts that job when the assign button is used. SetValues
 * links the data back to this slot through SetSlot.
 */
using UnityEngine;
using UnityEngine.UI;

public class JobSlot : MonoBehaviour {

    public Text titleLoc;
    public Text distanceLoc;
    public Text timeLoc;
    public Text locALoc;
    public Text locBLoc;
    public Text XPLoc;
    public Text moneyLoc;
    public Button assignJobLoc;

    public RectTransform popUp;

    JobData myData;
    
    public void SetValues(JobData jobdata)
    {
        myData = jobdata;
        titleLoc.text = myData.missionName;
        distanceLoc.text = myData.distanceAmount.ToString();

        if (timeLoc)
        {
            // timeAmount in seconds is printed as h:mm:ss, so 3725 shows 1:02:05.
            timeLoc.text = string.Format("{0:0}:{1:00}:{2:00}", Mathf.Floor(myData.timeAmount / 3600), Mathf.Floor((myData.timeAmount % 3600) / 60), Mathf.Floor((myData.timeAmount % 3600) % 60));
        }

        locALoc.text = myData.AlocationName;
        locBLoc.text = myData.BlocationName;
        XPLoc.text = myData.xpAmount.ToString();
        moneyLoc.text = myData.moneyAmount.ToString();

        if (assignJobLoc) { 
            assignJobLoc.interactable = true;
        }

        myData.SetSlot(this);
    }

    /// <summary>
    /// Moves the popup under the shared popup parent, then shows it.
    /// </summary>
    public void setPopUp()
    {
        if (popUp) { 
            popUp.SetParent(UIManager.instance.PopupParent, false);
        }
        popUp.gameObject.SetActive(true);
    }

    public void AssignTrucker()
    {
        JobManager.instance.StartJob(myData);

        // The tutorial is told only after the job has started.
        TutorialManager.instance.SendOnMission();

    }
}
