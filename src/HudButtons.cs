/*
 * Drives a mission banner that is parked 400 units left of its laid-out position.
 * UpdateMissionInfo sets the text. After 2 seconds the banner slides in over 1.5 seconds, waits 2
 * seconds, then slides back out over 3 seconds. Invoke delays and tween completion callbacks chain
 * these steps.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HudButtons : MonoBehaviour {
    [HideInInspector]
    public bool setMissionInfo = false;

    public Image missionInfo;
    public Text missionInfoText;

    float missionEndPos;
    float missionStartPos;
    private Button cancelButton;

    public Button               missionJournal;

    [HideInInspector]
    public bool isTutorial;

    void Awake()
    {
        missionEndPos = missionInfo.transform.localPosition.x;
        // The laid-out x is the shown position and the hidden one is 400 less, so 120 becomes
        // -280.
        missionStartPos = missionEndPos -400;
        missionInfo.transform.DOLocalMoveX(missionStartPos, 0.1f);
    }

    public void SetMissionJournal(bool toggle)
    {
        missionJournal.interactable = toggle;
    }

    public void UpdateMissionInfo(string newMission)
    {
        // The text is only updated when setMissionInfo or isTutorial is true.
        if (!setMissionInfo && !isTutorial)
        {
            return;
        }
        missionInfoText.text = newMission;
        // Invoke counts scaled time, so this delay does not advance while Time.timeScale is 0.
        Invoke("ShowUpdatedMissionInfo", 2.0f);
    }

    void ShowUpdatedMissionInfo()
    {
        if (missionInfo != null)
        {
            missionInfo.transform.DOLocalMoveX(missionEndPos, 1.5f).OnComplete(() =>
            {
                Invoke("HideMissionInfo", 2.0f);
            });
        }
    }

    void HideMissionInfo()
    {
        Debug.LogWarning("Remove sliding info");
        missionInfo.transform.DOLocalMoveX(missionStartPos, 3.0f);
    }
}
