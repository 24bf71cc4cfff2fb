using UnityEngine;

/// <summary>
/// In-game clock: while a session runs it advances GameData's hour and minute (one game minute per
/// SecondsPerMinute of scaled time) and turns the sun to match the hour.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public static TimeManager instance;

    public Light Sun;
    public float SecondsPerMinute = 1f;
    public float SunYaw = -30f;

    private float _timer;

    void Awake()
    {
        if (instance != null)
            return;
        instance = this;
    }

    /// <summary>
    /// Shows the clock restored into GameData and sets the sun for it.
    /// </summary>
    public void InitSun()
    {
        _timer = 0f;
        GameData.instance.UpdateTime(GameData.instance.Hour, GameData.instance.Minute);
        SetSun();
    }

    void Update()
    {
        if (GameData.instance == null || !GameData.instance.GameStarted)
            return;
        _timer += Time.deltaTime;
        if (_timer < SecondsPerMinute)
            return;
        _timer -= SecondsPerMinute;

        int hour = GameData.instance.Hour;
        int minute = GameData.instance.Minute + 1;
        if (minute == 60)
        {
            minute = 0;
            hour = (hour + 1) % 24;
        }
        GameData.instance.UpdateTime(hour, minute);
        SetSun();
    }

    void SetSun()
    {
        if (Sun == null)
            return;
        // 6:00 on the horizon, noon straight up, midnight straight down.
        float dayFraction = (GameData.instance.Hour * 60 + GameData.instance.Minute) / 1440f;
        Sun.transform.rotation = Quaternion.Euler(dayFraction * 360f - 90f, SunYaw, 0f);
    }
}
