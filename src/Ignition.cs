using UnityEngine;

/// <summary>
/// The ignition key of the driving HUD: each press turns the engine on or off through the game
/// mediation layer. It only answers while enabled, and hints at the next turn while it waits.
/// </summary>
public class Ignition : MonoBehaviour
{
    public GameMediationLayer mediationLayer;
    public IgnitionAnimation hint;

    private bool _enabled;
    private bool _engineOn;

    public void Enable()
    {
        _enabled = true;
        if (hint == null)
            return;
        hint.ResetAnim();
        if (_engineOn)
            hint.ShowStopAnim();
        else
            hint.ShowStartAnim();
    }

    public void Disable()
    {
        _enabled = false;
        if (hint != null)
            hint.KillAllTweens();
    }

    public void Activate()
    {
        if (!_enabled)
            return;
        if (hint != null)
            hint.KillAllTweens();
        _engineOn = !_engineOn;
        // Turning off may open the fuel shop, which disables this key again.
        if (_engineOn)
            mediationLayer.TruckEngineTurnedOn();
        else
            mediationLayer.TruckEngineTurnedOff();
    }
}
