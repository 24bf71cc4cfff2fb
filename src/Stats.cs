/*
 * Holds one truck's shop data, upgrade ranges and counters, prices and customization choices,
 * which Player.SetValues and other code read. On Awake the three upgrade counters are reloaded
 * from PlayerPrefs.
 */
using UnityEngine;

public class Stats : MonoBehaviour
{
    [Header("Shop stuff")]
    public string Name;
    public int SoftCost;
    public int HardCost;
    public Account.LicenseType licenseRequired;
    public bool Unlocked;
    public bool inUse;
    public bool rewardedTruck;
    public string rewaredTextString;

    [Header("Upgrade values")]
    public float MaxPowerStart;
    public float MaxPowerEnd;

    public float MaxTorqueStart;
    public float MaxTorqueEnd;

    public float TiresStart;
    public float TiresEnd;

    public float EngineInertiaStart;
    public float EngineInertiaEnd;

    public float MaxFuel;

    [Header("Upgrade counters")]
    public bool CanUpgrade = true;
    public int EngineUpgradeCounter;
    public int TiresUpgradeCounter;
    public int ExhaustUpgradeCounter;

    [Header("Costs")]    
    public int EngineSoftPrice;
    public int EngineHardPrice;    
    public int TiresSoftPrice;
    public int TiresHardPrice;    
    public int ExhaustSoftPrice;
    public int ExhaustHardPrice;

    public string BoughtByIAP;
    public AudioClip Horn;
    public int CarHorn;

    public string licensePlate;
    [Header("Customization")]
    public bool CanCustomize = true;
    public int MatteMaterial = -1;
    public int MetalMaterial = -1;
    public int DecalGroup =-1;
    public int DecalID=-1;
    public float GoldMultiplier = 1f;

    private void Awake() {
        LoadPlayerPref();
    }

    public void LoadPlayerPref() {
        // The keys are Name followed by 0, 1 or 2 for engine, tires and exhaust, and a missing key
        // gives level 0. A truck named Rig reads Rig0, Rig1 and Rig2.
        EngineUpgradeCounter = PlayerPrefs.GetInt(Name + 0, 0);
        TiresUpgradeCounter = PlayerPrefs.GetInt(Name + 1, 0);
        ExhaustUpgradeCounter = PlayerPrefs.GetInt(Name + 2, 0);
    }
}
