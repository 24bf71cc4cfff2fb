using System.Linq;
using UnityEngine;

/// <summary>
/// Game-wide tuning set in the inspector: XP per level and the mission category texts, indexed by
/// MissionManager.MissionCategory.
/// </summary>
public class Constants : MonoBehaviour
{
    private static Constants _instance;
    // Screens may ask before this object's Awake has run, so a missing instance is looked up.
    public static Constants instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<Constants>();
            return _instance;
        }
    }

    // XP needed to leave level i (levels count from 0).
    public int[] ExperienceRequired = Enumerable.Range(0, 50).Select(level => 100 + level * 50).ToArray();

    public string[] CategoryTitles = { "Day Delivery", "Night Delivery", "Pick Up Trailer", "Fragile Cargo" };
    public string[] CategoryDescriptions =
    {
        "Deliver the cargo before nightfall.",
        "Deliver the cargo through the night.",
        "Pick up a trailer and bring it to its destination.",
        "Handle with care: the cargo breaks easily."
    };

    void Awake()
    {
        if (_instance == null)
            _instance = this;
    }
}
