/*
 * Runs the in-game tutorial by linking a TutorialMissionsDatabase, the mission loader and
 * TutorialManager. Start skips everything when GameData says the tutorial is done; otherwise it
 * asks the database for the next mission, and the database's OnCurrentMission event loads it
 * through MissionMediationLayer. When a mission completes, the first reward amount is paid out,
 * TutorialManager continues from the current window and the mission journal is updated for the
 * step tutIndex counts. Window 7 requests the following mission, and OnCompleted returns to the
 * menu scene.
 */
using UnityEngine;
using WelbeVel.Missions;
using WelbeVel.Missions.Impl;
using WelbeVel.Missions.Persistence;
using WelnoliaLoadingScreen;
using UnityEngine.SceneManagement;

public class TutorialMediationLayer : MonoBehaviour 
{
	public TutorialMissionsDatabase Database;
	public MissionMediationLayer MissionMediationLayer;
	public WelbeVel.Missions.Impl.MissionManager MissionManager;
    public Tutorial.TutorialManager TutorialManager;
    public WelbeVel.Missions.UI.MissionHub hub;

    /// <summary>
    /// Window IDs that OnShowWindow treats specially; 5 only becomes the window to continue from,
    /// while 7 also loads the next mission.
    /// </summary>
    public const int Event1WindowID = 5;
    public const int Event2WindowID = 7;

    private int _currentWindow;
    private int tutIndex = 0;
	/// <summary>
	/// Handlers are added on enable and removed on disable, so a disabled layer receives no mission
	/// events.
	/// </summary>
	void OnEnable()
	{
		Database.OnCurrentMission += OnCurrentMission;
		MissionManager.OnCompleted += MissionManager_OnCompleted;
	}

	void OnDisable()
	{
		Database.OnCurrentMission -= OnCurrentMission;
		MissionManager.OnCompleted -= MissionManager_OnCompleted;
	}

	void Start()
	{
        // isTutorial is set before the completion check and cleared again when the tutorial is
        // already done.
        InterfaceManager.instance.hudButtons.isTutorial = true;
		if (GameData.instance.IsTutorialCompleted)
		{
            InterfaceManager.instance.hudButtons.isTutorial = false;
            gameObject.SetActive(false);
			return;
		}
        InterfaceManager.instance.hudButtons.isTutorial = true;
        // Otherwise load the mission
        Next();
	}

    private void UpdateJournal()
    {
        // Only the first completed mission uses this journal layout; every later one shows the
        // Midland to Odessa delivery and turns off tutorial mode on the HUD.
        if (tutIndex == 0)
        {
            InterfaceManager.instance.missionJournal.SetMissionJournalScreen("Tutorial", "Midland", "Midland", "Delivery", 0, false);
            hub.SetActiveLocations("Midland 1", "Midland 1");
            InterfaceManager.instance.missionJournal.UpdateProgress(0);
        }
        else
        {
            hub.SetActiveLocations("Midland 1", "Odessa 2");
            InterfaceManager.instance.hudButtons.isTutorial = false;
            InterfaceManager.instance.missionJournal.SetMissionJournalScreen("Tutorial", "Midland", "Odessa", "Delivery", 0, false);
            InterfaceManager.instance.missionJournal.UpdateProgress(1);
        }
    }

	public void Next()
	{
		Database.Next();
	}

    public void OnShowWindow(int windowID)
    {
        switch(windowID)
        {
            case Event1WindowID: _currentWindow = Event1WindowID;
                break;
            case Event2WindowID: _currentWindow = Event2WindowID;
                Next();
                break;
            default:
                break;
        }
    }

    void MissionManager_OnCompleted(WelbeVel.Missions.Impl.MissionInfo missionInfo, WelbeVel.Missions.Api.MissionResult missionResult)
    {
        if (missionInfo != null)
        {
            if (missionInfo.Rewards != null && missionInfo.Rewards.Length != 0)
            {
                MissionReward reward = missionInfo.Rewards[0];
                Account.instance.GainSoftCurrency(reward.Amount);
            }
        }

        // TutorialManager continues from _currentWindow, which stays 0 until OnShowWindow records
        // window 5 or 7.
        TutorialManager.OnContinue(_currentWindow);
        UpdateJournal();
        // tutIndex is raised after UpdateJournal, so the first completion still uses the tutIndex
        // 0 layout.
        tutIndex++;
    }

    public void OnCompleted()
    {
        Debug.Log("On Tutorial Completed");
        // The active mission flag is cleared before the menu scene is loaded.
        GameData.instance.IsMissionActive = false;
        PlayerPrefs.SetInt("overidead", 1);
        LoadingScreen.Instance.Load("Menu");
    }
    #region Events

    void OnCurrentMission(MissionData missionData)
	{
        // A tutorial mission keeps the HUD in tutorial mode; UpdateJournal ends it after the last one.
        InterfaceManager.instance.hudButtons.isTutorial = true;
		MissionMediationLayer.LoadMission(missionData, true);
	}

	#endregion
}
