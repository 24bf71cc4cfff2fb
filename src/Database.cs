using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Catalogue of trucks, trailers, dailies, paints and horns. The trucks' unlocked state and paint
/// and the dailies' cooldowns are kept in PlayerPrefs.
/// </summary>
public class Database : MonoBehaviour
{
    public static Database instance;

    public List<Player> AllTrucks = new List<Player>();
    public List<GameObject> AllTrailers = new List<GameObject>();
    public List<DailyMission> AllDailies = new List<DailyMission>();
    public List<Material> CarMetalMaterials = new List<Material>();
    public List<AudioClip> HornSounds = new List<AudioClip>();

    void Awake()
    {
        // First instance wins; it loads the saved state.
        if (instance != null)
            return;
        instance = this;
        Load();
    }

    /// <summary>
    /// Keys follow Stats: the truck Name plus "Unlocked" / "MetalMaterial".
    /// </summary>
    public void Save()
    {
        foreach (Player truck in AllTrucks)
        {
            PlayerPrefs.SetInt(truck.myStats.Name + "Unlocked", truck.myStats.Unlocked ? 1 : 0);
            PlayerPrefs.SetInt(truck.myStats.Name + "MetalMaterial", truck.myStats.MetalMaterial);
        }
        SaveDailies();
        PlayerPrefs.Save();
    }

    public void Load()
    {
        // Missing keys keep the inspector values, so a truck unlocked by default stays so.
        foreach (Player truck in AllTrucks)
        {
            truck.myStats.Unlocked = PlayerPrefs.GetInt(truck.myStats.Name + "Unlocked", truck.myStats.Unlocked ? 1 : 0) == 1;
            truck.myStats.MetalMaterial = PlayerPrefs.GetInt(truck.myStats.Name + "MetalMaterial", truck.myStats.MetalMaterial);
        }
        for (int i = 0; i < AllDailies.Count; i++)
        {
            AllDailies[i].cooldownStarted = PlayerPrefs.GetInt("Daily" + i + "CooldownStarted", 0) == 1;
            AllDailies[i].cooldownStartTime = PlayerPrefs.GetInt("Daily" + i + "CooldownStartTime", 0);
            AllDailies[i].cooldownStartDay = PlayerPrefs.GetInt("Daily" + i + "CooldownStartDay", 0);
        }
    }

    public void SaveDailies()
    {
        for (int i = 0; i < AllDailies.Count; i++)
        {
            PlayerPrefs.SetInt("Daily" + i + "CooldownStarted", AllDailies[i].cooldownStarted ? 1 : 0);
            PlayerPrefs.SetInt("Daily" + i + "CooldownStartTime", AllDailies[i].cooldownStartTime);
            PlayerPrefs.SetInt("Daily" + i + "CooldownStartDay", AllDailies[i].cooldownStartDay);
        }
    }

    public void SetMetalMaterial(int truckIndex, int materialIndex, bool save)
    {
        AllTrucks[truckIndex].myStats.MetalMaterial = materialIndex;
        if (save)
            Save();
    }
}
