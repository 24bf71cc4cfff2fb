/*
 * Links the Toggle on this object to one control type: each time the toggle turns on, the pause
 * menu is told to use that control type.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsControllerSetup : MonoBehaviour {

    public Account.ControlType controlType;
    Toggle toggle;
    public Pause pause;

    public event System.Action OnClick;

    void OnEnable()
    {
        // The Toggle is looked up on the first enable and reused afterwards.
        if (toggle == null)
        {
            toggle = GetComponent<Toggle>();
        }
        toggle.onValueChanged.AddListener(SetToggle);
    }

    void SetToggle (bool isTrue)
    {
        // Reads the toggle's own state rather than the argument, and turning it off does nothing.
        if (toggle.isOn) {
            pause.SetControlType ((int)controlType);
        }
    }

    void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(SetToggle);
    }
}
