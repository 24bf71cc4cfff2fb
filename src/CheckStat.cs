/*
 * Keeps a UI Toggle's interactable state in step with whether the Garage allows the upgrade type
 * set in the inspector. On enable it caches the garage and toggle, subscribes to OnUpgraded and
 * checks once. On disable it unsubscribes, so the event stops calling a disabled component.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckStat : MonoBehaviour {

    [SerializeField] private Garage.UpgradeType _upgradeType;

    private Garage _garage;
    private Toggle _toggle;

    private void OnEnable()
    {
        // If Garage.instance is still null, nothing subscribes and the toggle keeps its current
        // state until the next enable.
        if (_garage == null)
            _garage = Garage.instance;

        if (_toggle == null)
            _toggle = this.GetComponent<Toggle>();

        if (_garage != null)
        {
            _garage.OnUpgraded += this.OnUpgraded;

            CheckIfCanUpgrade();
        }
    }

    private void OnDisable()
    {
        if (_garage != null)
        {
            _garage.OnUpgraded -= this.OnUpgraded;
        }
    }

    private void OnUpgraded()
    {
        CheckIfCanUpgrade();
    }

    private void CheckIfCanUpgrade()
    {
        bool canUpgrade = _garage.CheckIfCanUpgrade(_upgradeType);

        if(!canUpgrade)
        {
            DisableToggle();
        }
        if(canUpgrade)
        {
            EnableToggle();
        }
    }

    private void DisableToggle()
    {
        SetToggleState(false);
        // An unavailable upgrade also switches the toggle off, so it cannot stay selected on a
        // locked option.
        _toggle.isOn = false;
    }

    private void EnableToggle()
    {
        // Enabling leaves isOn alone, so an earlier selection is kept.
        SetToggleState(true);

    }

    private void SetToggleState(bool state)
    {
        _toggle.interactable = state;
    }

}
