/*
 * Tracks staged achievements. Each Achievement is set up in the inspector with a goal and a reward
 * per stage, plus saved progress. Callers report progress by type through IncrementAchievement,
 * which adds the amount to every unfinished achievement of that type. An achievement moves one
 * stage when its goal is met, its reward is flagged as unclaimed, and then everything is saved.
 * Progress lives in PlayerPrefs under keys built from each achievement's Name and is read back in
 * Awake.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour
{

    public enum AchievementType
    {
        None = 0,
        DriveDistance = 1,
        Refuel = 2,
        CompleteMission = 3,
        BuyTruck = 4,
        BuyIAP = 5,
        SpendGold = 6,
        FullyUpgradeTruck = 7,
        GetLicense = 8,
        EmpireUpgrade = 9,
        PlayTime = 10,
        DailyMission = 11,
        EmpireStart = 12,
        HireTrucker = 13,
        FreeRide = 14,
        TutorialComplete = 15
    }

    [Serializable]
    public class Achievement
    {
        public string Name;
        public AchievementType achievementType;
        public string Description;

        public Sprite Icon;

        public int Stages;

        /// <summary>
        /// The number of Goals sets how many stages there are: curStage equal to Goals.Count marks
        /// the achievement Completed.
        /// </summary>
        public List<int> Goals = new List<int>();
        public List<int> Rewards = new List<int>();

        public List<string> Titles = new List<string>();

        public int curStage;
        public int curAmount;
        public bool Completed;
        /// <summary>
        /// While UnclaimedReward is set no further stage is reached. UnclaimedStage names the stage
        /// whose reward is waiting.
        /// </summary>
        public bool UnclaimedReward;
        public int UnclaimedStage;
    }

    public static AchievementManager instance;

    public List<Achievement> Achievements = new List<Achievement>();

    public Color CompletedColor;

    void Awake()
    {
        if (AchievementManager.instance != null)
        {
            return;
        }

        AchievementManager.instance = this;

        // Load runs here, so the Achievements list must already be filled from the inspector. Two
        // achievements with the same Name would share saved values.
        Load();
    }

    public void IncrementAchievement(AchievementType type, int amount)
    {
        foreach (Achievement achievement in Achievements)
        {
            if (!achievement.Completed && achievement.achievementType == type)
            {
                IncrementAchievement(achievement, amount);
            }
        }
        Save();
    }

    public void IncrementAchievement(Achievement ach, int amount)
    {
        if (ach.Completed)
        {
            return;
        }

        ach.curAmount += amount;

        int score = ach.curAmount;
        if (ach.achievementType == AchievementType.PlayTime)
        {
            // PlayTime goals are compared against curAmount divided by 60 with integer division,
            // so curAmount 125 scores 2.
            score /= 60;
        }
        // Goals needs an entry for every stage up to curStage. Completed stops the index from
        // going past the end. While a stage's reward is unclaimed no further stage is reached;
        // AchievementCard.Claim checks again once it is paid.
        if (!ach.UnclaimedReward && ach.Goals[ach.curStage] <= score)
        {
            // Example: with Goals [10, 50] and curStage 0, once curAmount reaches 12 the stage-0
            // reward is marked unclaimed and curStage becomes 1. Later amounts still add to
            // curAmount while the reward waits.
            ach.UnclaimedReward = true;
            ach.UnclaimedStage = ach.curStage;
            ach.curStage += 1;

            if (ach.curStage == ach.Goals.Count)
            {
                ach.Completed = true;
            }

            // In a running session only a flag is raised for the menu; otherwise the popup opens
            // at once.
            if (GameData.instance.GameStarted)
            {
                MenuManager.NewAchievement = true;
            }
            else
            {
                MenuManager.instance.OpenAchievementPopup();
            }

            AnalyticsManager.instance.CreateEvent("Achievement", "Completed: " + ach.Name);
        }
    }

    public void Save()
    {
        foreach (Achievement achievement in Achievements)
        {
            // Only the keys are set here, without PlayerPrefs.Save, so writing to disk is left to
            // a later flush.
            PlayerPrefs.SetInt(achievement.Name + "curStage", achievement.curStage);
            PlayerPrefs.SetInt(achievement.Name + "curAmount", achievement.curAmount);
            PlayerPrefs.SetInt(achievement.Name + "Completed", (achievement.Completed ? 1 : 0));
            PlayerPrefs.SetInt(achievement.Name + "UnclaimedReward", (achievement.UnclaimedReward ? 1 : 0));
            PlayerPrefs.SetInt(achievement.Name + "UnclaimedStage", achievement.UnclaimedStage);
        }
    }

    public void Load()
    {
        foreach (Achievement achievement in Achievements)
        {
            achievement.curStage = PlayerPrefs.GetInt(achievement.Name + "curStage", 0);
            achievement.curAmount = PlayerPrefs.GetInt(achievement.Name + "curAmount", 0);
            achievement.Completed = (PlayerPrefs.GetInt(achievement.Name + "Completed", 0) == 1 ? true : false);
            achievement.UnclaimedReward = (PlayerPrefs.GetInt(achievement.Name + "UnclaimedReward", 0) == 1 ? true : false);
            achievement.UnclaimedStage = PlayerPrefs.GetInt(achievement.Name + "UnclaimedStage", 0);
        }
    }


}
