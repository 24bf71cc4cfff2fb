/*
 * Shows one mission on a card: the route from start to end location, cargo class and category
 * sprites taken by index from MissionScreen's lists, and the distance in kilometres. It keeps the
 * mission so MissionScreen can read it back when the card is picked. Locked and selected overlays
 * are toggled separately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MissionCard : MonoBehaviour {

    public Image MissionTitleImage;
    public Image MissionImage;
    public Text Destination;
    public Text Distance;
    public Text Description;
    public Image CargoClass;
    public GameObject Selected;
    public GameObject Locked;

    public MissionManager.Mission curMission;

    public void SetMission(MissionManager.Mission mission)
    {
        curMission = mission;
        Destination.text = curMission.startLocation.name + " - " + curMission.endLocation.name;
        CargoClass.sprite = MissionScreen.instance.ClassSprites[mission.CargoClass];
        if (MissionTitleImage != null)
            MissionTitleImage.sprite = MissionScreen.instance.CategorySprites[(int)mission.curCategory];
        Distance.text = mission.Distance + " Kilometer";
    }

    public void SetLocked(bool state)
    {
        Locked.SetActive(state);
    }
    public void SetSelected(bool state)
    {
        Selected.SetActive(state);
    }
}
