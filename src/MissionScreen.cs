/*
 * Runs the mission selection screen, with tabs for regular missions, daily missions and
 * achievements. OpenMissionSelection regenerates missions and dailies and opens a tab. Picking a
 * category fills the category cards from GameData's generated missions, and picking a card or
 * daily fills the shared description panel through SelectMission. AcceptMission hands the current
 * mission to GameData and starts the game, sending trailer pickups with truck 0 to the rent offer
 * first. While the daily tab is open, FixedUpdate counts down each daily's one-hour cooldown on
 * its card.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class MissionScreen : MonoBehaviour
{
    #region Variables

    public static MissionScreen instance;

    public GameObject CategoryBar;
    public Sprite selectedCategoryImage;
    public Sprite normalCategoryImage;
    /// <summary>
    /// Tab shown now; when it is null, the next SelectCategory hides all three tabs first.
    /// </summary>
    private GameObject curCategoryScreen;

    [Header("Mission Selection:")]
    public GameObject MissionSelection;
    public GameObject MissionDescription;

    [Header("Daily Mission Selection:")]
    public GameObject DailyMissionSelection;
    public MissionCard curDailyCard;

    [Header("Achievement Selection:")]
    public GameObject AchievementSelection;


    [Space(10f)]
    public Text Title;
    public Text Description;
    public Text StartGoal;
    public Text PickupGoal;
    public Text DeliverGoal;
    public Text CashReward;
    public Text XPReward;
    public Text CashBonusReward;
    public GameObject BonusObject;
    /// <summary>
    /// Mission being viewed; AcceptMission and RentTruck act on it.
    /// </summary>
    MissionManager.Mission curMission;
    MissionCard curCard;
    public GameObject RentATruck;

    public List<Image> CategoryButtons = new List<Image>();
    public List<MissionCard> missionCards = new List<MissionCard>();
    public List<MissionCard> categoryCards = new List<MissionCard>();
    public List<DailyMissionCard> dailyMissionCards = new List<DailyMissionCard>();

    public List<Sprite> ClassSprites = new List<Sprite>();
    public List<Sprite> CategorySprites = new List<Sprite>();

    /// <summary>
    /// Set from the account's recorded time; decides whether day or night delivery missions can be
    /// chosen.
    /// </summary>
    bool isDay = true;

    #endregion

    public void Init()
    {
        if (instance != null)
            return;
        instance = this;

        gameObject.SetActive(false);
    }


    void FixedUpdate()
    {
        // Daily i uses dailyMissionCards[i], so the card list must follow the order of AllDailies
        // and cover its count.
        if(DailyMissionSelection.activeSelf)
        {
            for (int i = 0; i < Database.instance.AllDailies.Count; i++)
            {
                if(Database.instance.AllDailies[i].cooldownStarted)
                {
                    DailyMission mission = Database.instance.AllDailies[i];
                    // A cooldown started on another day of the year counts as finished.
                    if (Math.Abs(DateTime.Now.DayOfYear - mission.cooldownStartDay) > 0)
                        TimerCompleted(mission, i);
                    else
                    {
                        // One hour in seconds, compared against seconds since midnight. For
                        // example, with a start of 37800 (10:30:00) and a current time of
                        // 10:45:00, curTime is 38700, remainingTime is 2700 and the card shows
                        // 0:45:00.
                        int cooldownTimer = 3600;
                        int curTime = DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second;
                        int remainingTime = mission.cooldownStartTime + cooldownTimer - curTime;
                        if (mission.cooldownStartTime + cooldownTimer <= curTime)
                            TimerCompleted(mission, i);
                        else
                        {
                            dailyMissionCards[i].Timer.gameObject.SetActive(true);
                            dailyMissionCards[i].Timer.text = 
                                "New reward in: \n " +
                                String.Format("{0:0}:{1:00}:{2:00}",
                                Mathf.Floor(remainingTime / 3600),
                                Mathf.Floor(remainingTime % 3600 / 60),
                                Mathf.Floor(remainingTime % 3600 % 60));
                        }
                    }
                }
            }
        }
    }

    void TimerCompleted(DailyMission mission, int index)
    {
        // Clears the cooldown, hides the timer and saves the dailies through Database.
        mission.cooldownStarted = false;
        dailyMissionCards[index].Timer.gameObject.SetActive(false);
        Database.instance.SaveDailies();
    }


    //FIRST OPEN
    public void OpenMissionSelection(int toCategory = 0)
    {
        // An index of -1 returns without generating or opening anything.
        if (toCategory == -1)
        {
            Debug.Log("CHristmas!");
            return;
        }
        else
            MissionManager.instance.GenerateMissions();

        MissionManager.instance.GenerateDailies();

        SetLabels();
        MissionSelection.SetActive(true);
        DailyMissionSelection.SetActive(false);
        AchievementSelection.SetActive(false);
        CategoryBar.SetActive(true);

        SelectCategory(toCategory);

        // It is day when the recorded time divided by 60 is 6 through 18; e.g. 420 gives 7, which
        // is day. Card 0 is locked at night and card 1 by day, matching the checks in
        // SelectMissionType.
        int time = Account.instance.lastRecordedTime / 60;
        if(time > 5 && time < 19)
            isDay = true;
        else
            isDay = false;
        missionCards[0].SetLocked(!isDay);
        missionCards[1].SetLocked(isDay);

        MissionDescription.SetActive(false);
        FadeManager.instance.DoFade(null, GetComponent<CanvasGroup>());
    }

    public void SetLabels()
    {
        // missionCards must hold at least one card per category, since card i is labelled from
        // category i.
        int num = Enum.GetValues(typeof(MissionManager.MissionCategory)).Length;

        for (int i = 0; i < num; i++)
        {
            MissionManager.MissionCategory cat = (MissionManager.MissionCategory)i;

            string description = cat.ToString();
            var charArray = description.ToCharArray();
            var offset = 0;
            // Inserts a space before each inner capital, so DeliveryMissionDay becomes Delivery
            // Mission Day. offset counts the spaces already inserted, because j indexes the
            // unmodified characters.
            for (var j = 1; j < charArray.Length; j++) {
                if (char.IsUpper(charArray[j])) {
                  description = description.Insert(j + offset, " ");
                  offset++;
                }
            }
            missionCards[i].Description.text = description;
        }
    }

    public void SelectCategory(int index)
    {
        foreach (var sprite in CategoryButtons)
        {
            sprite.sprite = normalCategoryImage;
        }

        GameObject goalCategoryScreen = null;

        if (!curCategoryScreen)
        {
            MissionSelection.SetActive(false);
            DailyMissionSelection.SetActive(false);
            AchievementSelection.SetActive(false);
        }
        
        // Tab 0 is missions and 1 is dailies; 2 is achievements, which also opens the achievement
        // menu.
        if(index == 0)
            goalCategoryScreen = MissionSelection;
        else if (index == 1)
            goalCategoryScreen = DailyMissionSelection;
        else if (index == 2)
        {
            goalCategoryScreen = AchievementSelection;
            AchievementMenu.instance.OpenAchievementMenu();
        }

        if(curCategoryScreen)
            curCategoryScreen.SetActive(false);

        goalCategoryScreen.SetActive(true);
        curCategoryScreen = goalCategoryScreen;

        // The button index matches the tab index.
        CategoryButtons[index].sprite = selectedCategoryImage;

    }

    public void SelectMissionType(int index)
    {
        MissionManager.MissionCategory category = (MissionManager.MissionCategory)index;

        if (category == MissionManager.MissionCategory.DeliveryMissionDay && !isDay)
            return;

        if (category == MissionManager.MissionCategory.DeliveryMissionNight && isDay)
            return;

        List<MissionManager.Mission> missionsToList = new List<MissionManager.Mission>();

        // Matching missions fill categoryCards in order, so there must be at least as many cards
        // as matches; the first match becomes current.
        foreach (MissionManager.Mission mission in GameData.instance.GeneratedMissions)
        {
            if (mission.curCategory == category)
                missionsToList.Add(mission);
        }

        for (int i = 0; i < missionsToList.Count; i++)
        {
            categoryCards[i].SetMission(missionsToList[i]);
            if (i == 0)
            {
                curCard = categoryCards[i];
                curMission = missionsToList[i];
            }
        }

        Title.text = Constants.instance.CategoryTitles[index];
        Description.text = Constants.instance.CategoryDescriptions[index];

        // All category cards are shown and deselected, and the single daily card is hidden, before
        // SelectMission(0) highlights the first card.
        foreach (MissionCard card in categoryCards)
        {
            card.gameObject.SetActive(true);
            card.SetSelected(false);
        }

        curDailyCard.gameObject.SetActive(false);

        SelectMission(0);
        CategoryBar.SetActive(false);

        FadeManager.instance.DoFade(MissionSelection.GetComponent<CanvasGroup>(), MissionDescription.GetComponent<CanvasGroup>());
    }

    public void GoBack()
    {
        // A daily description goes back to the daily list and a mission description to the mission
        // list; with no description open, the whole screen fades out.
        if (curCategoryScreen == DailyMissionSelection && MissionDescription.gameObject.activeSelf)
        {
            CategoryBar.SetActive(true);
            FadeManager.instance.DoFade(MissionDescription.GetComponent<CanvasGroup>(), DailyMissionSelection.GetComponent<CanvasGroup>());
        }
        else if (MissionDescription.activeSelf)
        {
            CategoryBar.SetActive(true);
            FadeManager.instance.DoFade(MissionDescription.GetComponent<CanvasGroup>(), MissionSelection.GetComponent<CanvasGroup>());
        }
        else
        {
            FadeManager.instance.DoFade(gameObject.GetComponent<CanvasGroup>(), null);
        }

        // Cleared so the next SelectCategory hides all tabs before showing its target.
        curCategoryScreen = null;
    }

    public void SelectMission(int index)
    {
        // Deselects the previous card before selecting the one at index.
        curCard.SetSelected(false);
        curCard = categoryCards[index];
        curCard.SetSelected(true);
        curMission = curCard.curMission;
        SelectMission(curMission);
    }

    public void SelectDailyMission(int index)
    {
        // Dailies on cooldown, or needing a higher license than the account holds (by LicenseType
        // order), are ignored.
        if (Database.instance.AllDailies[index].cooldownStarted)
            return;

        curMission = GameData.instance.GeneratedDailyMissions[index];

        if (Account.instance.License < curMission.curDaily.licenseRequired)
            return;

        // A daily uses the single daily card instead of the category cards, and borrows the title
        // and description of category index 0.
        foreach (MissionCard card in categoryCards)
        {
            card.gameObject.SetActive(false);
        }

        curDailyCard.gameObject.SetActive(true);

        Title.text = Constants.instance.CategoryTitles[0];
        Description.text = Constants.instance.CategoryDescriptions[0];

        curDailyCard.SetMission(curMission);
        SelectMission(curMission);
        CategoryBar.SetActive(false);

        FadeManager.instance.DoFade(DailyMissionSelection.GetComponent<CanvasGroup>(), MissionDescription.GetComponent<CanvasGroup>());
    }

    public void SelectMission(MissionManager.Mission curMission)
    {

        StartGoal.text = "Start in <color=orange>" + curMission.startLocation.gameObject.name + "</color>";
        PickupGoal.text = "Pick up the cargo in <color=orange>" + curMission.cargoLocation.gameObject.name + "</color>";
        DeliverGoal.text = "Deliver the cargo to <color=orange>" + curMission.endLocation.gameObject.name + "</color>";

        Debug.Log("SELECT MISSION");
        if(BonusObject != null)
        BonusObject.SetActive(false);
        // A truck GoldMultiplier above 1 adds a bonus line; e.g. a Reward of 1000 with 1.25 shows
        // "+ 250 Bonus cash!".
        if(Database.instance.AllTrucks[Account.instance.CurrentTruck].myStats.GoldMultiplier > 1f)
        {
            BonusObject.SetActive(true);
            CashBonusReward.text = "+ " + ((int)(curMission.Reward * (Database.instance.AllTrucks[Account.instance.CurrentTruck].myStats.GoldMultiplier - 1f))).ToString() + " Bonus cash!";
        }
        XPReward.text = curMission.XPReward.ToString() + " XP";
        CashReward.text = curMission.Reward.ToString() + ",-";
    }

    public void RentTruck()
    {
        MissionManager.instance.truckRented = true;
        // Renting switches to truck 1 and halves both rewards with integer division, so 1001
        // becomes 500.
        Account.instance.CurrentTruck = 1;
        curMission.Reward = curMission.Reward / 2;
        curMission.VideoReward = curMission.VideoReward / 2;
        Debug.Log("renttruck called");
        AcceptMission();
    }

    public void AcceptMission()
    {
        // A trailer pickup with truck 0 selected shows the rent offer instead; RentTruck then sets
        // truck 1 and calls back in here.
        if (curMission.curCategory == MissionManager.MissionCategory.PickUpTrailer && Account.instance.CurrentTruck == 0)
        {
            RentATruck.SetActive(true);
            Debug.Log("accept RETURN");
            return;
        }
        // The mission goes to GameData before the game scene is loaded.
        GameData.instance.UpdateMission(curMission);
        MenuManager.instance.StartGame();
        gameObject.SetActive(false);


    }
}
