/*
 * Shows the quit confirmation when Escape is pressed while key handling is on, raising
 * OnPopupShowed first. Enable and Disable switch this handling, and Start turns it on. Showing
 * more games raises OnPopupHided and then shows the MoreGamesManager singleton.
 */
using UnityEngine;
using WelbeVel.Common;
using UnityEngine.Events;

public class OnMainMenuQuit : MonoBehaviour
{

	bool isEnabled;

	public UnityEvent OnPopupShowed;
	public UnityEvent OnPopupHided;

	public GameObject QuitConfirm;

	public void Enable ()
	{
		isEnabled = true;
		Debug.Log (isEnabled);
	}

	public void Disable ()
	{
		isEnabled = false;
		Debug.Log (isEnabled);
	}

	void Start ()
	{
		isEnabled = true;
	}

	void Update ()
	{
		// Polled every frame.
		if (Input.GetKeyDown (KeyCode.Escape) && isEnabled) {
			ShowQuitPopUp ();
		}
	}

	public void QuitGame ()
	{
		Application.Quit ();
	}

	public void ShowQuitPopUp ()
	{
		PopupShowed ();
		QuitConfirm.SetActive (true);
	}

	public void ShowMoreGames ()
	{
		PopupHided ();
		Singleton<MoreGamesManager>.Instance.Show ();
	}

	void PopupShowed ()
	{
		if (OnPopupShowed != null)
			OnPopupShowed.Invoke ();
	}

	void PopupHided ()
	{
		if (OnPopupHided != null)
			OnPopupHided.Invoke ();
	}
}
