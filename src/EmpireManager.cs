using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// The trucking business: the headquarters and its level (Account.EmpireStage), the unlock
/// buttons gated by player level or empire stage, and the month's profit and costs.
/// </summary>
public class EmpireManager : MonoBehaviour
{
    #region singleton
    public static EmpireManager instance;
    void Awake()
    {
        Init();
    }
    public void Init()
    {
        if (instance != null)
            return;
        instance = this;
    }
    #endregion

    public List<UnlockButton> unlockButtons = new List<UnlockButton>();
    public RectTransform hqMarker;

    public Text monthTimeText;
    public Text profitText;
    public Text costsText;

    // The headquarters city, null until the business is set up.
    public CityData HeadquarterLocation { get; private set; }

    void Start()
    {
        // Bought buttons stay used up.
        for (int i = 0; i < unlockButtons.Count; i++)
            unlockButtons[i].isGone = PlayerPrefs.GetInt("EmpireButton" + i, 0) == 1;
        if (Account.instance.empireUnlocked == 1)
            SetHeadquarters();
        UnlockButtons();
    }

    void SetHeadquarters()
    {
        HeadquarterLocation = CityDatabase.instance.cityDataList[Account.instance.BaseLocation];
        hqMarker.gameObject.SetActive(true);
        hqMarker.position = HeadquarterLocation.myNode.transform.position;
    }

    public void removeHeadquarters()
    {
        HeadquarterLocation = null;
        Account.instance.EmpireStage = 0;
        hqMarker.gameObject.SetActive(false);
        Save();
    }

    /// <summary>
    /// The headquarters goes up one level (set up at the base city on the first), which may
    /// unlock buttons.
    /// </summary>
    public void OnLevelHq()
    {
        Account.instance.EmpireStage++;
        SetHeadquarters();
        AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.EmpireUpgrade, 1);
        UnlockButtons();
        Save();
    }

    public void UnlockButtons()
    {
        foreach (UnlockButton button in unlockButtons)
            button.unlock();
    }

    /// <summary>
    /// A new calendar month clears the monthly profit and costs; shows the days left and both
    /// sums.
    /// </summary>
    public void UpdateMonthTime()
    {
        DateTime now = DateTime.Now;
        int month = now.Year * 12 + now.Month;
        if (PlayerPrefs.GetInt("EmpireMonth", month) != month)
        {
            Account.instance.monthleyProfit = 0;
            Account.instance.monthleyCosts = 0;
            Account.instance.Save();
        }
        PlayerPrefs.SetInt("EmpireMonth", month);
        monthTimeText.text = (DateTime.DaysInMonth(now.Year, now.Month) - now.Day) + " days left";
        profitText.text = Account.instance.monthleyProfit.ToString();
        costsText.text = Account.instance.monthleyCosts.ToString();
    }

    public void Save()
    {
        for (int i = 0; i < unlockButtons.Count; i++)
            PlayerPrefs.SetInt("EmpireButton" + i, unlockButtons[i].isGone ? 1 : 0);
        Account.instance.Save();
    }
}
