/*
 * Walks the menu part of the tutorial through numbered states, each raising its own UnityEvent.
 * Start reads PlayerPrefs: if the game was quit before the tutorial finished, it clears the quit
 * flag, the first-dialog flag and the tutorial missions database progress; if the first dialog was
 * already shown, it skips past it. NextState advances _currentState by one and SwitchState runs
 * it, forcing the end state whenever GameData marks the tutorial complete. OnApplicationQuit
 * records an unfinished tutorial so the next start resets it.
 */
using UnityEngine;
using UnityEngine.Events;
using WelbeVel.Missions.Persistence;

public class TutorialMenuMediationLayer : MonoBehaviour
{
    public Player TutorialTruck;

	public const int STATE_BEGIN_TUTORIAL = 0;
	public const int STATE_GO_TO_GAMESCENE = 1;
	public const int STATE_SHOW_GARAGE = 2;
	public const int STATE_SHOW_MENU = 3;
	public const int STATE_END_TUTORIAL = 4;

    [UnityEngine.Space(20)]
    public UnityEvent OnShowFirstDialog;
    public UnityEvent OnHideFirstDialog;
    public UnityEvent OnShowGarageTutorial;
    public UnityEvent OnShowMenuTutorial;
    public UnityEvent OnTutorialCompleted;

    /// <summary>
    /// Starts at -1 so the first NextState enters STATE_BEGIN_TUTORIAL; Start sets it to 1 when the
    /// first dialog was shown, so that call enters STATE_SHOW_GARAGE instead.
    /// </summary>
    private int _currentState = -1;

    private bool ShowedFirstDialog
    {
        get {
            // Any stored value other than 0 counts as true.
            return PlayerPrefs.GetInt(_PLAYERPREFSKEY, 0) == 0 ? false : true;
        }
        set {
            PlayerPrefs.SetInt(_PLAYERPREFSKEY, value ? 1 : 0);
        }
    }

    private bool IsGameQuitBeforeTutorialFinished
    {
        get
        {
            return PlayerPrefs.GetInt(_PLAYERPREFS_GAMEQUIT, 0) == 0 ? false : true;
        }
        set
        {
            PlayerPrefs.SetInt(_PLAYERPREFS_GAMEQUIT, value ? 1 : 0);
        }
    }

    private const string _PLAYERPREFSKEY = "ShowedFirstDialog";

    private const string _PLAYERPREFS_GAMEQUIT = "GameQuitBeforFinishedTutorialKey";

    public const string ON_QUIT_STRING = "ONQUITTUTORIAL";

    public void NextState()
    {
        _currentState += 1;
        SwitchState(_currentState);
    }
   
	void Start ()
	{
        if(GameData.instance.IsTutorialCompleted == true)
        {
            if (OnTutorialCompleted != null)
                OnTutorialCompleted.Invoke();
        }
        {        
            // Copies ON_QUIT_STRING, which OnApplicationQuit sets to 1 for an unfinished tutorial,
            // into the property's own key before deciding on a reset.
            IsGameQuitBeforeTutorialFinished = (PlayerPrefs.GetInt(ON_QUIT_STRING, 0) == 1) ? true : false;
            Debug.LogError("LETS SEE ----------------------------------  " + IsGameQuitBeforeTutorialFinished);
            if (IsGameQuitBeforeTutorialFinished)
            {
                ResetTutorial();
            }
            if (ShowedFirstDialog)
            {
                _currentState = 1;
            } 
        }
        // Also runs when the tutorial is completed; SwitchState then turns the state into
        // STATE_END_TUTORIAL, so OnTutorialCompleted is raised again here.
        NextState();
	}

    private void ResetTutorial()
    {
        PlayerPrefs.SetInt(ON_QUIT_STRING, 0);
        ShowedFirstDialog = false;
        // The asset is loaded by name from Resources, the same database type
        // TutorialMediationLayer takes its missions from.
        TutorialMissionsDatabase tutorialMissionsDatabase = Resources.Load<TutorialMissionsDatabase>("TutorialMissionsDatabase");
        tutorialMissionsDatabase.ResetProgress();
    }

    private void SwitchState(int state)
    {
        // A completed tutorial overrides any requested state, so no tutorial dialog reopens once
        // GameData marks it done.
        if(GameData.instance.IsTutorialCompleted == true)
        {
            state = STATE_END_TUTORIAL;
        }
        switch(state)
        {
            case STATE_BEGIN_TUTORIAL:
                if (OnShowFirstDialog != null)
                    OnShowFirstDialog.Invoke();
                // The tutorial truck becomes the current player before the next state starts the
                // game.
                GameData.instance.curPlayer = TutorialTruck;
                break;
            case STATE_GO_TO_GAMESCENE:
                if (OnHideFirstDialog != null)
                    OnHideFirstDialog.Invoke();
                // Marked before StartGame, so a later start of the menu skips the first dialog.
                ShowedFirstDialog = true;
                MenuManager.instance.StartGame();
                break;
            case STATE_END_TUTORIAL:
                Debug.Log("TUTORIAL - COMPLETED!!!");
                GameData.instance.IsTutorialCompleted = true;
                if (OnTutorialCompleted != null)
                    OnTutorialCompleted.Invoke();
                break;
            case STATE_SHOW_GARAGE:
                if (OnShowGarageTutorial != null)
                    OnShowGarageTutorial.Invoke();
                break;
            case STATE_SHOW_MENU:
                if (OnShowMenuTutorial != null)
                    OnShowMenuTutorial.Invoke();
                break;
        }
    }

    private void OnApplicationQuit()
    {
        // Start reads back only ON_QUIT_STRING and copies it into the property's key, which lets
        // the next Start reset the tutorial.
        if(GameData.instance.IsTutorialCompleted == false)
        {
            IsGameQuitBeforeTutorialFinished = true;
            Debug.Log("------------ nt completed set int! 1");
            PlayerPrefs.SetInt(ON_QUIT_STRING, 1);
        }
        // A completed tutorial clears the property's key, but ON_QUIT_STRING keeps its stored
        // value.
        if(GameData.instance.IsTutorialCompleted == true)
        {
            IsGameQuitBeforeTutorialFinished = false;
        }
    }
}
