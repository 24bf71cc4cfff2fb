/*
 * Controls a once-per-day mission card whose state lives in PlayerPrefs. SetCard, run on every
 * enable, reloads the cooldown flag, start day, start time and purchase flag, and shows the
 * locked, purchased or not-purchased panels. PlayMission either starts a purchase through myPack
 * or, once bought, starts the mission and records the cooldown through PlayedMission. FixedUpdate
 * then shows the time left until midnight and unlocks the card when the day of year changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChristmasMission : MonoBehaviour {
    public GameObject NotPurchased;
    public GameObject Purchased;
    public GameObject Locked;
    public Text Timer;
    int cooldownStartTime = 0;
    int cooldownStartDay = 0;
    int cooldownStarted = 0;
    int hasPurchased = 0;

    public UnibillPack myPack;

    void OnEnable()
    {
        SetCard();
    }

    public void SetCard()
    {
        cooldownStarted = PlayerPrefs.GetInt("ChristmasCooldownStarted", 0);
        cooldownStartDay = PlayerPrefs.GetInt("ChristmasCooldownStartDay", 0);
        cooldownStartTime = PlayerPrefs.GetInt("ChristmasCooldownStartTime", 0);

        // The locked overlay follows only the stored flag; FixedUpdate clears it once the day has
        // changed.
        Locked.SetActive(cooldownStarted == 1);

        // A stored 1 means the pack was bought; a value other than 0 or 1 leaves both panels
        // hidden.
        hasPurchased = PlayerPrefs.GetInt("e34_pack_santatruck", 0);
        NotPurchased.SetActive(hasPurchased == 0);
        Purchased.SetActive(hasPurchased == 1);
    }

    void FixedUpdate () {
        if(cooldownStarted == 1)
        {
            // Any difference in day of year ends the cooldown, including across a year boundary,
            // where day 365 and day 1 differ by 364.
            if (Mathf.Abs(System.DateTime.Now.DayOfYear - cooldownStartDay) > 0)
            {
                CompleteTimer();
            }
            else
            {
                // Time is seconds since midnight; for example, 13:05:10 is 47110, and the cooldown
                // would end at 133510, which is not reached on the same day. The timer counts down
                // to midnight, where the day change above ends it.
                int oneDay = 60 * 60 * 24;
                int timeNow = System.DateTime.Now.Hour * 3600 + System.DateTime.Now.Minute * 60 + System.DateTime.Now.Second;
                // Seconds left until midnight; for example at 20:00:00 timeNow is 72000 and
                // timeLeft 14400, shown as 4:00:00.
                int timeLeft = oneDay - timeNow;

                if (cooldownStartTime + oneDay <= timeNow)
                {
                    CompleteTimer();
                }                
                else
                {
                    Timer.text = "New mission in: \n " + string.Format("{0:0}:{1:00}:{2:00}", Mathf.Floor((timeLeft / (60 * 60))), Mathf.Floor((timeLeft % (60 * 60)) / 60), Mathf.Floor(timeLeft % (60 * 60) % 60));
                }
            }
        }
	}

    /// <summary>
    /// Clears the flag only in memory; PlayerPrefs still holds 1, so the next SetCard locks the
    /// card again until FixedUpdate sees the changed day.
    /// </summary>
    void CompleteTimer()
    {
        cooldownStarted = 0;
        Locked.SetActive(cooldownStarted == 1);
    }

    public void PlayedMission()
    {
        cooldownStartDay = System.DateTime.Now.DayOfYear;
        // Stored as seconds since midnight so FixedUpdate can compare it with the current time in
        // the same unit.
        cooldownStartTime = System.DateTime.Now.Hour * 3600 + System.DateTime.Now.Minute * 60 +System.DateTime.Now.Second ;
        cooldownStarted = 1;
        PlayerPrefs.SetInt("ChristmasCooldownStarted", cooldownStarted);
        PlayerPrefs.SetInt("ChristmasCooldownStartDay", cooldownStartDay);
        PlayerPrefs.SetInt("ChristmasCooldownStartTime", cooldownStartTime);
        PlayerPrefs.Save();
    }

    public void PlayMission()
    {
        if (cooldownStarted == 1)
            return;

        // The purchase flag is read only in SetCard, so a completed purchase counts once the card
        // is next enabled or SetCard is called.
        if(hasPurchased == 0)
        {
            myPack.InitiatePurchase();
        }
        else
        {
            MissionManager.instance.StartChristmasMission();
            PlayedMission();
        }
    }
    
}
