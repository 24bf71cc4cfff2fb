using System;
using UnityEngine;
using WelbeVel.Common;

/// <summary>
/// Shown at a campaign mission's destination: the player picks a parking challenge or skips it.
/// </summary>
public class ParkingSpotScreen : MonoBehaviour
{
    public event Action OnSkip;

    [HideInInspector]
    public WelbeVel.Missions.MissionMediationLayer missionMediation;

    /// <summary>
    /// Button, 0 Easy, 1 Medium, 2 Hard: CompanyManager shows that parking spot of the destination
    /// company and hands it to missionMediation.
    /// </summary>
    public void SelectDifficulty(int difficulty)
    {
        CompanyManager company = Singleton<CompanyManager>.Instance;
        company.parkspotScreen = this;
        company.ToggleDifficulty((ParkingMissionDifficulty)difficulty);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Button: ends the mission without the parking bonus.
    /// </summary>
    public void Skip()
    {
        gameObject.SetActive(false);
        if (OnSkip != null)
            OnSkip();
    }
}
