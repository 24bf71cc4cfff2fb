using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Card of one daily mission on the mission screen. Timer shows the cooldown countdown that
/// MissionScreen writes while the daily is on cooldown.
/// </summary>
public class DailyMissionCard : MonoBehaviour
{
    public Text Timer;
}
