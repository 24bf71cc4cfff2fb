/*
 * Keeps the pause panel's control settings in sync with the account. While the panel is enabled it
 * turns off the main-menu quit handler and turns it back on when the panel closes. On start it
 * marks the toggle for the saved control type, and the toggle and mute callbacks write the
 * player's choice back through the account and game managers.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{

	public Toggle MuteMusic;
	public Toggle Tilt;
	public Toggle Steering;
	public Toggle Arrows;
	bool isSet;

	public OnMainMenuQuit menuQuit;

	void OnEnable()
	{
		if (menuQuit != null)
		{
			menuQuit.Disable();
		}
	}

	void OnDisable()
	{
		if (menuQuit != null)
		{
			menuQuit.Enable();
		}
	}

	void Start()
	{
		SetToggles();
	}

	public void MutePressed(bool state)
	{
		GameManager.instance.DisableSounds(state);
	}

	/// <summary>
	/// The int is cast straight to Account.ControlType, so the toggle callbacks must pass the
	/// enum's underlying values. The choice is saved before the interface is told to switch, and
	/// InterfaceManager is skipped when it does not exist in the current scene.
	/// </summary>
	public void SetControlType(int type)
	{
		Account.instance.myControlType = (Account.ControlType)type;
		Account.instance.Save();
		if (InterfaceManager.instance != null)
		{
			InterfaceManager.instance.SetControlType();
		}
		Debug.Log(((Account.ControlType)type).ToString());
		AnalyticsManager.instance.CreateEvent("Controltype", ((Account.ControlType)type).ToString());
	}

	void SetToggles()
	{

		// Only the matching toggle is turned on; the others are left as they are, and an unmatched
		// type changes no toggle.
		switch (Account.instance.myControlType)
		{
			case Account.ControlType.SteeringWheel:
				Steering.isOn = true;
				break;
			case Account.ControlType.Arrows:
				Arrows.isOn = true;
				break;
			case Account.ControlType.Tilt:
				Tilt.isOn = true;
				break;
			default:

				break;
		}
	}


}
