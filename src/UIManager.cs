/*
 * Keeps the main windows as a singleton. The first instance closes every window in allMainWindows
 * on Awake, and Start opens the main menu. OpenSpecific records the window it opens so
 * CloseCurrentWindow can close it later.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {

	public static UIManager instance;

    public RectTransform PopupParent;


    [Space(10)]
    public StandardWindow MainMenuWindow;
    public StandardWindow EmployeesWindow;
    public StandardWindow WorldmapWindow;
    /// <summary>
    /// Set by OpenSpecific; CloseAll and CloseSpecific leave it unchanged, so it can still point at
    /// a closed window.
    /// </summary>
    public StandardWindow currOpendWindow;
    public List<StandardWindow> allMainWindows = new List<StandardWindow>();
    

	void Awake() {
        Init();
	}

	public void Init() {
		if (instance != null) {
			return;
		}
		instance = this;
        CloseAll();
	}

    public void Start() {
        OpenSpecific(MainMenuWindow);
    }

	public void CloseAll ()
	{
        for (int i = 0; i < allMainWindows.Count; i++) {
            allMainWindows[i].Close();
		}
	}
    //current window stuff
    public void CloseCurrentWindow() {
        currOpendWindow.Close();
    }
    public void CloseSpecific(StandardWindow specific) {
        specific.Close();
    }
    public void OpenSpecific(StandardWindow specific) {
        specific.Open();
        currOpendWindow = specific;
    }
}
