/*
 * Runs two step-driven tutorials: a driving tutorial whose index tutState selects a window in
 * TutorialWindows, and an empire tutorial whose index EmpiretutState selects a window in
 * EmpireTutorial. Opening a step fades its window in through FadeManager, then a switch on the
 * step places triggers, spawns a trailer, pauses time or locks and unlocks buttons. Closing a
 * window advances the index without showing the next one, which waits for a game event such as
 * loading, hooking a trailer or hiring a trucker. The CloseAndNext variants advance and show at
 * once. Completion flags are saved on the account.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {
	public static TutorialManager instance;
	/// <summary>
	/// Set by StartTutorial and StartTutorialAfterLoading; HookTrailer does nothing while it is
	/// false.
	/// </summary>
	private bool isActive = false;
    [Header("World stuff")]
    public GameObject TutorialWorld;
    public Transform PlayerSpawn;
    public RoadBlock StartBlock;
    public RoadBlock EndBlock;
    [Header("Locations")]
    public Transform LearnParkLocation;
    public Transform CargoSpawnLocation;
    public Transform CargoDropLocation;

    public GameObject ParkingTrigger;
    public GameObject CargoTrigger;
    public GameObject FuelTrigger;
    public GameObject DropInstructionTrigger;

    [Header("Interface stuff")]
    public GameObject GPSMap;
    public GameObject Viewports;
    public GameObject TimeWindow;
    public GameObject Stats;
    

    /// <summary>
    /// The window most recently opened by either tutorial; fades out start from it, and a fade-in
    /// during a running transition deactivates it directly, so it must already be set.
    /// </summary>
    private GameObject curTutorialWindow;
    public List<GameObject> TutorialWindows = new List<GameObject>();
    public List<GameObject> EmpireTutorial = new List<GameObject>();
    private int EmpiretutState = 0;
    private int tutState = 0;
    /// <summary>
    /// Raised by the CloseAndNext variants so the next open cross-fades out of the current window
    /// instead of only fading the new one in; every open and close resets it.
    /// </summary>
    private bool closeCurWindow = false;

    void OnEnable () {
        Init();
	}

	public void Init() {
		// Only the first instance registers; a later one returns here and leaves its windows as
		// they are.
		if(instance != null)
			return;
		

		Debug.Log("Set new tutorial instance");
		instance = this;
        gameObject.SetActive(true);
        ResetUI();
	}

    public void Awake() {


    }

    public void Reset() {
        // Clears the tutorial flag, so callers that go on with a tutorial, such as
        // StartEmpireTutorial and SetTutorial, set it again afterwards; the world and triggers are
        // hidden only once a session has started.
        GameData.instance.IsTutorial = false;
        if (GameData.instance.GameStarted) {
            TutorialWorld.SetActive(false);
            ParkingTrigger.SetActive(false);
            CargoTrigger.SetActive(false);
            FuelTrigger.SetActive(false);
            DropInstructionTrigger.SetActive(false);
        }
        GameData.instance.curMission = new MissionManager.Mission();
        ResetUI();
    }

    public void ResetUI() {
        foreach (var tut in TutorialWindows) {
            if (tut != null) {
                tut.SetActive(false);
            }
        }
        foreach (var tut in EmpireTutorial) {
            if (tut != null) {
                tut.SetActive(false);
            }
        }
    }

    public void StartTutorial() {
        Debug.Log("StartTutorial");
        Reset();
        // Begins at step 0; closing its window makes tutState 1, whose case in CloseTutorialWindow
        // calls SetTutorial to set the tutorial flag and start the game.
        tutState = 0;
		isActive = true;
		foreach (GameObject tut in TutorialWindows) {
			tut.SetActive(false);
		}
        ShowNextTutorial();
        AnalyticsManager.instance.CreateEvent("Tutorial", "Start");
        AnalyticsManager.instance.CreateScreen("Tutorial");
    }
    public void StartEmpireTutorial() {
        // cancel tut if it has been played
        if (Account.instance.EmpireTutorialCompleted == 1) {
            return;
        }
        Debug.Log("StartEmpireTutorial");
        Reset();
        EmpireManager.instance.removeHeadquarters();
        EmpiretutState = 0;
        GameData.instance.IsTutorial = true;
        foreach (GameObject tut in EmpireTutorial) {
            tut.SetActive(false);
        }
        showNextEmpireTut();
    }

    public void QuitTutorial() {
        Debug.Log("QuitTutorial");
        CancelInvoke("CloseAndNext");
        foreach (GameObject tut in TutorialWindows) {
            tut.SetActive(false);
        }
    }

    public void ShowNextTutorial() {
        ResetUI();
        OpenTutorialWindow(TutorialWindows[tutState]);
    }
    public void showNextEmpireTut() {
        ResetUI();
        OpenEmpireTutorial(EmpireTutorial[EmpiretutState]);
    }

	public int GetTutState(){ return tutState; }

    private void OpenTutorialWindow(GameObject tut) {
        // Three fade cases: while a fade is running, the current window is hidden at once and the
        // new one fades in alone; otherwise closeCurWindow chooses between a cross-fade and a
        // plain fade-in.
        if (FadeManager.instance.inTransition) {
            curTutorialWindow.SetActive(false);
            FadeManager.instance.DoFade(null, tut.GetComponent<CanvasGroup>());
        } else {
            if (closeCurWindow) {
                 FadeManager.instance.DoFade(curTutorialWindow.GetComponent<CanvasGroup>(), tut.GetComponent<CanvasGroup>());
            } else {
                 FadeManager.instance.DoFade(null, tut.GetComponent<CanvasGroup>());
            }
        }
        curTutorialWindow = tut;
        closeCurWindow = false;
        switch (tutState) {
            case 0:
                break;
            case 1:
                break;
            // The parking trigger is reused: step 2 places it at LearnParkLocation, steps 5 and 7
            // move it to CargoDropLocation, and steps 3, 6 and 8 hide it.
            case 2: //learn to park
                ParkingTrigger.transform.position = LearnParkLocation.position;
                ParkingTrigger.transform.rotation = LearnParkLocation.rotation;
                ParkingTrigger.SetActive(true);
                break;
            case 3: // learn to pickup cargo
                ParkingTrigger.SetActive(false);
                // Spawns the tutorial trailer at CargoSpawnLocation and makes it the current
                // mission's trailer, with the cargo trigger placed on the same spot.
                GameObject newTrailer = Instantiate(Database.instance.AllTrailers[8], Vector3.zero, Quaternion.identity) as GameObject;
                newTrailer.transform.position = CargoSpawnLocation.position;
                newTrailer.transform.rotation = CargoSpawnLocation.rotation;
                if(GameData.instance.curMission.curTrailer == null) {
                GameData.instance.curMission = new MissionManager.Mission();
                }
                GameData.instance.curMission.curTrailer = newTrailer;
                CargoTrigger.transform.position = CargoSpawnLocation.position;
                CargoTrigger.transform.rotation = CargoSpawnLocation.rotation;
                CargoTrigger.SetActive(true);
                break;
            case 4: // send on a mission
                Viewports.SetActive(true);
                break;
            case 5: // get new mission and end in cargo destination
                CargoTrigger.SetActive(false);
                // Steps 5 and 7 pause and mute the game while their window is shown;
                // CloseTutorialWindow restores time scale and sound when it advances to 6, 7 or 8.
                Time.timeScale = 0;
                GameManager.instance.Mute(true);
                ParkingTrigger.transform.position = CargoDropLocation.position;
                ParkingTrigger.transform.rotation = CargoDropLocation.rotation;
                ParkingTrigger.SetActive(true);
                DropInstructionTrigger.SetActive(false);
                break;
            case 6: // Done with drop
                ParkingTrigger.SetActive(false);
                break;
            case 7: // Describe statistics
                Time.timeScale = 0;
                GameManager.instance.Mute(true);
                ParkingTrigger.transform.position = CargoDropLocation.position;
                ParkingTrigger.transform.rotation = CargoDropLocation.rotation;
                ParkingTrigger.SetActive(true);
                DropInstructionTrigger.SetActive(false);
                
                break;
            case 8: // disable ability to get in car for end tutorial
                ParkingTrigger.SetActive(false);
            break;
            case 10: // learn to refuel
                break;
        }

    }

	public void CloseTutorialWindow() {
        // Ignored while a fade runs, so the step index advances only after the previous fade has
        // finished.
        if (FadeManager.instance.inTransition) { return; }
        FadeManager.instance.DoFade(curTutorialWindow.GetComponent<CanvasGroup>(), null);
        tutState++;
        // Reacts to the new step; for example, closing the step-4 window makes tutState 5 and
        // switches to camera 4, and closing the step-5 window makes it 6, switches to camera 0 and
        // unpauses.
        switch (tutState) {
            case 1:
                SetTutorial();
                break;
            case 5:
                InterfaceManager.instance.SwitchCamera(4);
                break;
            case 6:
                InterfaceManager.instance.SwitchCamera(0);
                Time.timeScale = 1;
                GameManager.instance.Mute(false);
                break;
            case 7:
                Time.timeScale = 1;
                GameManager.instance.Mute(false);
                break;
            case 8:
                Time.timeScale = 1;
                GameManager.instance.Mute(false);
                break;
        }
        closeCurWindow = false;
	}
    public void CloseEmpireWindow() {
        if (FadeManager.instance.inTransition) { return; }
        // Advances EmpiretutState without showing anything; HireATrucker or SendOnMission later
        // shows the window at the already advanced index.
        FadeManager.instance.DoFade(curTutorialWindow.GetComponent<CanvasGroup>(), null);
        EmpiretutState++;
        closeCurWindow = false;
    }

    public void CloseAndNext() {
        // Skips the switch in CloseTutorialWindow, so steps passed this way get no camera or
        // time-scale changes when they close.
        if (FadeManager.instance.inTransition) { return; }
        tutState++;
        closeCurWindow = true;
        ShowNextTutorial();

    }
    public void EmpireCloseAndNext() {
        if (FadeManager.instance.inTransition) { return; }
        EmpiretutState++;
        closeCurWindow = true;
        showNextEmpireTut();
    }

    private void OpenEmpireTutorial(GameObject tut) {
        if (FadeManager.instance.inTransition) {
            curTutorialWindow.SetActive(false);
            FadeManager.instance.DoFade(null, tut.GetComponent<CanvasGroup>());
        } else {
            if (closeCurWindow) {
                FadeManager.instance.DoFade(curTutorialWindow.GetComponent<CanvasGroup>(), tut.GetComponent<CanvasGroup>());
            } else {
                FadeManager.instance.DoFade(null, tut.GetComponent<CanvasGroup>());
            }
        }
        curTutorialWindow = tut;
        closeCurWindow = false;
        switch (EmpiretutState) {
            case 0: // disable ability to claim all new trucks/
                foreach (TruckerSlot slot in EmployeeManager.instance.OwnedTruckers) {
                    slot.AssignJobRect.GetComponent<Button>().interactable = false;
                }
                break;
            case 1: // open up the trucking HQ buttons
                UIManager.instance.CloseAll();
                UIManager.instance.OpenSpecific(MapManager.instance.myWindow);
                break;
            case 2:
                break;
            case 3:
                UIManager.instance.CloseAll();
                UIManager.instance.OpenSpecific(UIManager.instance.allMainWindows[2]);
                break;
            // With no truckers owned, slots are added and the tutorial waits on step 4; with some
            // already owned, it jumps to step 5 by calling itself, which repeats the fade logic
            // with the step-4 window as current.
            case 4: // ADD NEW SLOT AND PAUSE TUTORIAL TILL NOW
                if (EmployeeManager.instance.OwnedTruckers.Count == 0) {
                    EmployeeManager.instance.AddEployeeSlots();
                } else {
                    EmpiretutState = 5;
                    OpenEmpireTutorial(EmpireTutorial[EmpiretutState]);
                }
                
                break;
            case 5: // open up the ability to claim all new trucks
                Debug.Log("unlock TUT");
                foreach (TruckerSlot slot in EmployeeManager.instance.OwnedTruckers) {
                    slot.AssignJobRect.GetComponent<Button>().interactable = true;
                }
                break;
            case 6:
                break;
            case 7: // final last step bring out it into the empire
                // The final step unlocks the back button and the empire, returns to the main menu,
                // levels the headquarters and saves the account.
                TopBar.instance.BackBtn.interactable = true;
                Account.instance.empireUnlocked = 1;
                UIManager.instance.CloseAll();
                UIManager.instance.OpenSpecific(UIManager.instance.MainMenuWindow);
                EmpireManager.instance.OnLevelHq();
                Account.instance.Save();
                break;
        }
    }
	public void SetTutorial ()
	{
		// The flag is set before the game starts, so the loaded session runs in tutorial mode,
		// where WorldManager spawns no traffic and forces the start block before step 4.
		GameData.instance.IsTutorial = true;
		MenuManager.instance.StartGame ();
	}

	//after loading change current things
	public void StartTutorialAfterLoading ()
	{
        // Hides the GPS map, viewports, time window and stats for the first steps; step 4 shows
        // the viewports again and TutorialCompleted restores all four.
        TutorialWorld.SetActive(true);
        GPSMap.SetActive(false);
        Viewports.SetActive(false);
        TimeWindow.SetActive(false);
        Stats.SetActive(false);
        // Resumes at step 1 once the game has loaded, opening its window directly.
        tutState = 1; isActive = true;
        ShowNextTutorial();
	}

	public void HookTrailer(){
		if (!isActive) {
			return;
		}
		
		// Only at step 5, reached by closing the step-4 window, does hooking a trailer open the
		// next window, which also pauses the game.
		if (tutState != 5) {
			return;
		}
        OpenTutorialWindow(TutorialWindows[tutState]);
	}

    

    public void TutorialCompleted() {
        Debug.Log("Completed");
        AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.TutorialComplete, 1);
		Account.instance.TutorialCompleted = 1;
		Account.instance.Save();
        Reset();
        GameData.instance.IsTutorial = false;
        GPSMap.SetActive(true);
        Viewports.SetActive(true);
        TimeWindow.SetActive(true);
        Stats.SetActive(true);
        AnalyticsManager.instance.CreateEvent("Tutorial", "Finish");
        GameManager.instance.QuitGame();
    }
    public void HireATrucker() {
        if (Account.instance.EmpireTutorialCompleted == 1) {
            return;
        }
        // Shows the window at the current empire step without advancing it, because
        // CloseEmpireWindow has already advanced the index.
        showNextEmpireTut();
    }
    public void SendOnMission() {
        if (Account.instance.EmpireTutorialCompleted == 1) {
            return;
        }
        showNextEmpireTut();
    }
    public void EndEmpireTut() {
        AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.EmpireStart, 1);
        AnalyticsManager.instance.CreateEvent("Tutorial", "Finish Empire");
        // Once this flag is 1 and saved, StartEmpireTutorial, HireATrucker and SendOnMission
        // return immediately.
        Account.instance.EmpireTutorialCompleted = 1;
        Account.instance.Save();
        Reset();
    }
}
