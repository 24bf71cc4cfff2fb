/*
 * Registers a shared instance and forwards events and screen views to GoogleAnalyticsV3.
 * CreateEvent sends the category and name with an empty label and a value of 0.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{

    public static AnalyticsManager instance;

    void Awake()
    {
        if (AnalyticsManager.instance != null)
        {
            return;
        }

        AnalyticsManager.instance = this;
    }

    // Create an event
    public void CreateEvent(string Category, string Name)
    {
        GoogleAnalyticsV3.instance.LogEvent(Category, Name, string.Empty, 0);
    }

    public void CreateScreen(string Name)
    {
        GoogleAnalyticsV3.instance.LogScreen(Name);
    }

}
