// Stand-ins for NativeNotification (local notifications: kept in a list and logged) and GoogleAnalyticsV3 (events: kept in a list and logged).
using System.Collections.Generic;
using UnityEngine;

public static class NativeNotification
{
    public class Scheduled { public int Id; public string Title, Message; public float DelaySeconds; }
    public static readonly List<Scheduled> Notifications = new List<Scheduled>();

    public static void CreateNotification(int id, string smallIcon, string largeIcon, string title, string message, Dictionary<string, string> extras,
        bool autoCancel, Color color, bool vibrate, string sound, bool showTime, float delaySeconds)
    {
        Notifications.Add(new Scheduled { Id = id, Title = title, Message = message, DelaySeconds = delaySeconds });
        Debug.Log("Notification " + id + " in " + delaySeconds + "s: " + title);
    }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
    static GoogleAnalyticsV3 current;
    public static readonly List<string> Logged = new List<string>();

    public static GoogleAnalyticsV3 instance
    {
        get
        {
            if (current == null)
            {
                var go = new GameObject("GAv3");
                DontDestroyOnLoad(go);
                current = go.AddComponent<GoogleAnalyticsV3>();
            }
            return current;
        }
    }

    void Awake() { if (current == null) current = this; }

    /// <summary>
    /// Only category and action reach Logged and nothing is sent, whereas the real plugin sends
    /// category, action, label and value to Google Analytics.
    /// </summary>
    public void LogEvent(string category, string action, string label, long value) => Add("Analytics event " + category + "/" + action);
    public void LogScreen(string screen) => Add("Analytics screen " + screen);
    static void Add(string line) { Logged.Add(line); Debug.Log(line); }
}
