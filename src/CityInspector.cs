using UnityEngine;
using UnityEngine.UI;

public enum MapType { BaseMap, SelectBase, WorldMap, WorkProgress }

/// <summary>
/// Info panel of the empire map: the button to place the headquarters, and the job of a trucker
/// whose map avatar is selected.
/// </summary>
public class CityInspector : MonoBehaviour
{
    public Button PlaceEmpireBtn;

    public Text titleText;
    public Text truckerText;
    public Text routeText;
    public Text timeText;

    public void SetTruckerJobInspector(JobData job, TruckerData trucker)
    {
        gameObject.SetActive(true);
        titleText.text = job.missionName;
        truckerText.text = trucker.humanName;
        routeText.text = job.AlocationName + " - " + job.BlocationName;
        timeText.text = string.Format("{0:0}:{1:00}:{2:00}", Mathf.Floor(job.timeAmount / 3600), Mathf.Floor((job.timeAmount % 3600) / 60), Mathf.Floor(job.timeAmount % 60));
    }
}
