/*
 * Shows the end-of-mission results. Enabling it marks no mission active, pauses the game with
 * Time.timeScale 0 and shows the ad button. SetValues totals the mission's money rewards and adds
 * a bonus by parking difficulty unless parking was skipped; SetWindow then shows the figures and
 * credits the total to the account. Watching a video ad credits that total once more. The Done
 * button may show a rating prompt before handing over to the mission hub.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common;
using WelbeVel.Missions.Api;
using WelbeVel.Missions.Impl;
using WelbeVel.Missions.UI;
using WelbeVel.Rateme;

public class MissionCompleteWindow : MonoBehaviour {

    public Button doneButton;

    public Button showAddButton;

    public MissionHub missionHub;

    public Text difficultyEnumLabel;
    public Text baseEarnings;
    public Text moneyDifficulty;
    public Text totalEarnings;
    public Text currentMoney;
    public Text doubleText;

    /// <summary>
    /// Base reward plus difficulty bonus; after a video reward it holds the doubled figure.
    /// </summary>
    int totalMoneyEarned;

    int timeUsed;
    int moneyEarned;
    bool skippedParking;
    int moneyDifficultyValue;

    bool showAdd;

    public ParkingMissionDifficulty difficulty;
    public void OnEnable()
    {
        GameData.instance.IsMissionActive = false;
        doneButton.onClick.AddListener(OpenMissionHub);
        Time.timeScale = 0;
        showAddButton.onClick.AddListener(ShowAd);
        showAdd = false;
        showAddButton.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        showAdd = false;
        Time.timeScale = 1;
        doneButton.onClick.RemoveListener(OpenMissionHub);
        showAddButton.onClick.RemoveListener(ShowAd);
    }

    public void SetValues(int time, MissionInfo missionInfo, bool skippedParking)
    {
        timeUsed = time;
        var rewards = missionInfo.Rewards;
        int reward = 0;
        // Only Money rewards count, so money rewards of 300 and 200 give 500.
        foreach (var rewardItem in rewards)
        {
            if (rewardItem.RewardType == MissionRewardType.Money)
            {
                reward = reward + rewardItem.Amount;
            }
        }

        string s = string.Format("Mission id: {0}    Name: {1}   Descr: {2}    Reward: {3}", missionInfo.ID, missionInfo.Name, missionInfo.Description, reward);
        Debug.LogError(s);
        moneyEarned = reward;
        // When parking was skipped the bonus is not set here; SetWindow sets it to 0 instead.
        if (!skippedParking)
        {
            switch (difficulty)
            {
                case ParkingMissionDifficulty.Easy: moneyDifficultyValue = 100;
                    break;
                // With a base of 500 on Medium, the bonus is 250 and the credited total is 750.
                case ParkingMissionDifficulty.Medium: moneyDifficultyValue = 250;
                    break;
                case ParkingMissionDifficulty.Hard: moneyDifficultyValue = 500;
                    break;
            }
        }
        this.skippedParking = skippedParking;
        
        // SetWindow credits the account, so each SetValues call pays the reward once.
        SetWindow();
    }

    void ShowAd()
    {
        startVideo();
    }

    public void startVideo()
    {
        // VideoReward is the callback, so the extra credit arrives only if the ad handler calls
        // it.
        VideoAdHandler.instance.ShowAdvertisement(VideoReward);
    }

    public void VideoReward()
    {
        AnalyticsManager.instance.CreateEvent("Video Reward", "Mission Complete");
        showAdd = true;
        // Hiding the button prevents a second ad reward until the window is enabled again.
        showAddButton.gameObject.SetActive(false);
        Account.instance.GainSoftCurrency(totalMoneyEarned);
        Account.instance.Save();
        // For example, a total of 750 is credited again, so 750 more is added and both labels show
        // 1500.
        moneyEarned = totalMoneyEarned * 2;

        baseEarnings.text = "" + moneyEarned;

        totalEarnings.text = "" + moneyEarned;
        currentMoney.text = "" + Account.instance.SoftCurrency;
        totalMoneyEarned = moneyEarned;
    }

    public void OpenMissionHub()
    {
        // The rating prompt appears unless the handler reports itself disabled, and it comes
        // before the hub is refreshed and shown.
        if (!Singleton<RatemeHandler>.Instance.IsDisabled())
        {
            Singleton<RatemeHandler>.Instance.ShowNow();
        }

        missionHub.CheckCampaignProgress();
        missionHub.SetFinishedCards();
        missionHub.gameObject.SetActive(true);
        // Deactivating this window runs OnDisable, which sets Time.timeScale back to 1.
        this.gameObject.SetActive(false);
    }

    void SetWindow()
    {
        if (skippedParking)
        {
            difficultyEnumLabel.text = "Skipped";
            moneyDifficultyValue = 0;
        }
        else
        {
            difficultyEnumLabel.text = difficulty.ToString();
        }
        baseEarnings.text = "" + moneyEarned;
        moneyDifficulty.text = "" + moneyDifficultyValue;
        totalEarnings.text = "" + (moneyEarned + moneyDifficultyValue);
        totalMoneyEarned = moneyEarned + moneyDifficultyValue;
        Account.instance.GainSoftCurrency(totalMoneyEarned);
        Account.instance.Save();
        currentMoney.text = "" + Account.instance.SoftCurrency;

        // Shows the amount a video reward would add, for example "+750".
        doubleText.text = "+" + totalMoneyEarned;

    }
}
