/*
 * Connects the in-app store and the rewarded-video reward to the game. Awake initialises
 * Unibiller, caches its items and sets which screens may show banners. OnEnable and OnDisable
 * subscribe to and unsubscribe from purchase completion. Watching up to three videos starts a
 * three-hour cooldown. The cooldown's start time, start day and video count are stored in
 * PlayerPrefs so they survive restarts. While the cooldown runs, CheckTime updates the countdown
 * on both reward screens and ends it when time runs out.
 */
using UnityEngine;
using Unibill;
using UnityEngine.UI;
using System.Collections.Generic;

public class UnibillManager : MonoBehaviour
{
	#region Public Variables
	public static UnibillManager instance;
	#endregion

	#region Private Variables
	PurchasableItem[] items;
	UnibillPack curPack;
	bool shopOpen;
	
	public GameObject VideoRewardDisabled;
	public Button VideoRewardButton;
	public Text LockedTime;

	public GameObject ShortOnFundsVideoRewardDisabled;
	public Button ShortOnFundsVideoRewardButton;
	public Text ShortOnFundsLockedTime;

	bool cooldownStarted;
	int cooldownStartTime;
	int cooldownStartDay;

	int clicksPerHourCounter;
    #endregion
    public bool TestMode;

    void Awake()
	{
        Unibiller.Initialise();
        items = Unibiller.AllPurchasableItems;
        // The screens that may show a banner.
        BannerAdHandler.Instantiation(new Dictionary<BannerAdHandler.BannerLocation, bool> {
            { BannerAdHandler.BannerLocation.MainMenu, true }, { BannerAdHandler.BannerLocation.MissionHub, true },
            { BannerAdHandler.BannerLocation.MissionJournal, false }, { BannerAdHandler.BannerLocation.Settings, false },
            { BannerAdHandler.BannerLocation.Garage, true }, { BannerAdHandler.BannerLocation.InGame, true },
            { BannerAdHandler.BannerLocation.MoreGames, true } });
		Init();
	}

	void OnEnable()
	{
		Debug.Log("Unibill add Listener");
		// Subscribing on enable and removing on disable stops a re-enabled object from handling
		// each purchase twice.
		Unibiller.onPurchaseCompleteEvent += onPurchased;
	}

	void OnDisable()
	{
		Debug.Log("Unibill remove Listener");
		Unibiller.onPurchaseCompleteEvent -= onPurchased;
	}

	#region Initialisation
	public void Init()
	{
		if (instance != null)
			return;
		
		instance = this;



		// The cooldown state is read back from PlayerPrefs, so a lock started in an earlier
		// session still applies.
		cooldownStarted = System.Convert.ToBoolean(PlayerPrefs.GetInt("cooldownStarted", 0));
		cooldownStartTime = PlayerPrefs.GetInt("cooldownStartTime", 0);
		cooldownStartDay = PlayerPrefs.GetInt("cooldownStartDay", 0);
		clicksPerHourCounter = PlayerPrefs.GetInt("clicksPerHourCounter", 0);

		if (cooldownStarted == true)
		{
			CheckTime();
			if (clicksPerHourCounter >= 3)
			{
				LockButton();
			}
		}


	}

	void FixedUpdate()
	{
		if (cooldownStarted)
		{
			// The countdown is only recomputed while one of the two screens showing it is open.
			if (shopOpen || ConfirmPurchase.instance.NotEnoughCurrencyScreen.activeSelf == true)
			{
				CheckTime();
			}
		}
	}

	void SetTime()
	{
		// Stored as seconds since midnight; for example, 14:05:30 gives 14×3600 + 5×60 + 30 =
		// 50730.
		cooldownStartTime = System.DateTime.Now.Hour * 60 * 60 + System.DateTime.Now.Minute * 60 + System.DateTime.Now.Second;
		cooldownStartDay = System.DateTime.Now.DayOfYear;
		// The video that starts the cooldown counts as the first of the three.
		clicksPerHourCounter = 1;
		cooldownStarted = true;

        var userData = new Dictionary<string, string>();

        // The last argument, 60*60*3 = 10800, matches the cooldown length used in CheckTime.
        NativeNotification.CreateNotification(123, null, null, "There are still companies that need your assistent, come back and help them for a big shiny new truck", "Do you accept this mission?", userData, false, new Color(0, 0, 0, 0), true, null, true, 60*60*3);

		PlayerPrefs.SetInt("cooldownStarted", System.Convert.ToInt32(cooldownStarted));
		PlayerPrefs.SetInt("cooldownStartTime", cooldownStartTime);
		PlayerPrefs.SetInt("cooldownStartDay", cooldownStartDay);
		PlayerPrefs.SetInt("clicksPerHourCounter", clicksPerHourCounter);
	}

	void CheckTime()
	{
		// Any change of day ends the cooldown at once, since seconds-since-midnight values cannot
		// be compared across days.
		if (Mathf.Abs(System.DateTime.Now.DayOfYear - cooldownStartDay) > 0)
		{
			TimerCompleted();
			return;
		}

		int cooldown = 60*60 * 3;
		int currentTime = (System.DateTime.Now.Hour * 60 * 60) + (System.DateTime.Now.Minute * 60) + (System.DateTime.Now.Second);

		int timer = (cooldownStartTime + cooldown) - currentTime;


		if (cooldownStartTime + cooldown <= currentTime)
		{
			TimerCompleted();
		}
		else
		{
			// Integer division happens before Mathf.Floor. For example, with start 50730 and now
			// 55000 the timer is 60930 − 55000 = 5930 seconds, shown as 1:38:50.
			string clock = string.Format("{0:0}:{1:00}:{2:00}", Mathf.Floor(timer / (60*60)), Mathf.Floor((timer % (60*60)) / 60), Mathf.Floor((timer % (60*60)) % 60));
			LockedTime.text = clock;
			ShortOnFundsLockedTime.text = clock;
		}
	}

	/// <summary>
	/// Start time and day are not rewritten, because they are only read while cooldownStarted is
	/// true.
	/// </summary>
	void TimerCompleted()
	{
		cooldownStarted = false;
		VideoRewardDisabled.SetActive(false);
		VideoRewardButton.interactable = true;
		ShortOnFundsVideoRewardDisabled.SetActive(false);
		ShortOnFundsVideoRewardButton.interactable = true;
		clicksPerHourCounter = 0;
		PlayerPrefs.SetInt("cooldownStarted", System.Convert.ToInt32(cooldownStarted));
		PlayerPrefs.SetInt("clicksPerHourCounter", clicksPerHourCounter);
	}

	public void LockButton()
	{
		VideoRewardDisabled.SetActive(true);
		VideoRewardButton.interactable = false;
		ShortOnFundsVideoRewardDisabled.SetActive(true);
		ShortOnFundsVideoRewardButton.interactable = false;
	}
	#endregion

	#region Buying
	public void OpenShop()
	{
		// The time is checked at once so the label is current before the next FixedUpdate.
		shopOpen = true;
		CheckTime();
	}

	public void CloseShop()
	{
		shopOpen = false;
	}

	public void BuyPack(UnibillPack pack)
	{
		// curPack is kept so the asynchronous purchase event knows which pack to complete.
		// TestMode skips the store and completes the pack directly.
		curPack = pack;

        if (!TestMode)
        {
            Unibiller.initiatePurchase(Unibiller.GetPurchasableItemById(pack.ID), string.Empty);
        }
        else
        {
            curPack.CompletePurchase();
        }
	}

	public void WatchVideoForGold()
    {
        VideoAdHandler.instance.ShowAdvertisement(OnVideoCompleted);
    }

	public void OnVideoCompleted()
	{
        // Each finished video gives 5 hard currency. The third video in a cooldown window (counter
        // 1, 2, then 3) locks both buttons.
        Account.instance.HardCurrency += 5;
        Account.instance.Save();
        MenuManager.instance.topBar.UpdateTopBar();

		if (cooldownStarted == false)
		{
			SetTime();
		}
		else
		{
			clicksPerHourCounter++;
			PlayerPrefs.SetInt("clicksPerHourCounter", clicksPerHourCounter);
			if (clicksPerHourCounter >= 3)
			{
				LockButton();
			}
		}

		AnalyticsManager.instance.CreateEvent("Video Reward", "Free Gold Shop");
	}

	void onPurchased(Unibill.PurchaseEvent e)
	{
		if (MenuManager.instance != null)
		{
			MenuManager.instance.RefreshSpecialOffers(curPack);
		}
		// Turning the shop off and on again re-runs the OnEnable of its children, which refreshes
		// the displayed packs.
		shop.SetActive(false);
		shop.SetActive(true);
		curPack.CompletePurchase ();
		curPack = null;
		AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.BuyIAP, 1);
	}

#endregion

	public GameObject shop;


}
