using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WatchVideoHalfTank : MonoBehaviour
{
    #region Fields

    private VideoAdHandler _adHandler;
    private Button _button;

    #endregion

    #region Unity Lifecycle

    private void OnEnable()
    {
        if (_adHandler == null)
        {
            _adHandler = VideoAdHandler.instance;
        }

        if (_button == null)
        {
            _button = GetComponent<Button>();
        }

        // The listener is added on enable and removed on disable, so re-enabling does not stack
        // duplicate click handlers.
        if (_button != null)
        {
            _button.onClick.AddListener(OnClick);
        }
    }

    private void OnDisable()
    {
        if (_button != null)
        {
            _button.onClick.RemoveListener(OnClick);
        }
    }

    #endregion
    
    #region UI Events

    /// <summary>
    /// On button click, try to show an advertisement. It will take care of waiting for a callback.
    /// </summary>
    void OnClick()
    {
        _adHandler.ShowAdvertisement(OnCompleted);
    }

    /// <summary>
    /// Called when the video ad completes; adds half a tank of fuel to each tank.
    /// </summary>
    private void OnCompleted()
    {
        if (GameData.instance == null)
            return;

        // Both tanks gain half of tank 1's capacity; tank 0's own capacity is not used.
        GameData.instance.curPlayer.myDriveTrain.fuelTanks[0].currentFuel += GameData.instance.curPlayer.myDriveTrain.fuelTanks[1].tankCapacity / 2;
        GameData.instance.curPlayer.myDriveTrain.fuelTanks[1].currentFuel += GameData.instance.curPlayer.myDriveTrain.fuelTanks[1].tankCapacity / 2;

        // The UI total is the sum of both tanks after the refill.
        GameData.instance.UpdateFuel(GameData.instance.curPlayer.myDriveTrain.fuelTanks[0].currentFuel + GameData.instance.curPlayer.myDriveTrain.fuelTanks[1].currentFuel);
    }

    #endregion
}
