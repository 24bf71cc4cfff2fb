/*
 * Inspector data for one daily mission: its cooldown state, rewards, required licence and the
 * truck to use.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyMission : MonoBehaviour
{
    public int CurrentDay;
    public int cooldownStartTime;
    public int cooldownStartDay;
    public bool cooldownStarted;
    public List<int> Rewards = new List<int>();
    public Account.LicenseType licenseRequired;
    public GameObject TruckToUse;
}
