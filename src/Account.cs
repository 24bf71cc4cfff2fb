/*
 * Holds the player's saved profile as one shared instance: currencies, fuel, licence, control
 * scheme, profit and cost tallies, level and experience, empire progress, tutorial flags and sound
 * setting. Awake registers the first Account as Account.instance and fills its fields from
 * PlayerPrefs. Save writes the fields back under the same keys, on level-up and on application
 * quit. Currency changes also update the running tallies and refresh the top bar or menu.
 * CheckExperience turns experience into levels and hard-currency rewards.
 */
using UnityEngine;

public class Account : MonoBehaviour
{

    public static Account instance;

    public int SoftCurrency;
    public int HardCurrency;
    public int Fuel;
    public LicenseType License = LicenseType.None;
    public ControlType myControlType = ControlType.Arrows;
    public int NoAds;

    /// <summary>
    /// Running tallies: totalCashEarned and monthleyProfit grow with every soft-currency gain, and
    /// monthleyCosts grows with every soft or hard loss. No code here resets them.
    /// </summary>
    public int totalCashEarned;
    public int monthleyProfit;
    public int monthleyCosts;

    public int BusinessRange;
    public int LastLocation;

    public int Experience;

    public int PlayerLevel;
    public int MaxLevel;

    public int CurrentTruck;

    public int BaseLocation;

    /// <summary>
    /// These numbers are stored as ints in PlayerPrefs, so renumbering a member changes the meaning
    /// of existing saves. The same holds for ControlType.
    /// </summary>
    public enum LicenseType
    {
        None = -1, ClassA = 0, ClassB = 1, ClassC = 2
    }

    public enum ControlType
    {
        SteeringWheel = 0, Arrows = 1, Tilt = 2
    }

    public int EmpireStage;
    public int empireUnlocked = 0;

    // TUTORIAL STUFFS
    public int TutorialCompleted = 0;
    public int EmpireTutorialCompleted = 0;
    public int lastRecordedTime;

    public int SoundMuted;
    // Use this for initialization
    void Awake()
    {
        // Only the first Account registers and loads. A later one returns here and keeps its
        // inspector values.
        if (Account.instance != null)
        {
            return;
        }

        Account.instance = this;
        Load();
    }


    void Start()
    {
    }

    public void GainSoftCurrency(int amount)
    {
        instance.SoftCurrency += amount;
        totalCashEarned += amount;
        monthleyProfit += amount;
        TopBar.instance.UpdateTopBar();
    }

    /// <summary>
    /// The subtraction has no floor, so callers must check the balance first.
    /// </summary>
    public void LoseSoftCurrency(int amount)
    {
        instance.SoftCurrency -= amount;
        monthleyCosts += amount;
        TopBar.instance.UpdateTopBar();
    }

    public void GainHardCurrency(int amount)
    {
        instance.HardCurrency += amount;

        MenuManager.instance.RefreshUI();
    }

    public void LoseHardCurrency(int amount)
    {
        instance.HardCurrency -= amount;

        monthleyCosts += amount;
        MenuManager.instance.RefreshUI();
    }

    /// <summary>
    /// Grants at most one level per call and carries the surplus: Experience 130 with target 100
    /// gives one level and leaves Experience 30. Reaching MaxLevel pays 10 hard currency and any
    /// other level pays 2. The reward is added directly, without the menu refresh that
    /// GainHardCurrency does.
    /// </summary>
    public void CheckExperience(int target)
    {
        if (Experience >= target)
        {
            PlayerLevel += 1;
            Experience -= target;

            int reward = (PlayerLevel == MaxLevel ? 10 : 2);
            HardCurrency += reward;

            EmpireManager.instance.UnlockButtons();

            // The new level and reward are saved before the UI and analytics calls run.
            Save();

            MenuManager.instance.topBar.UpdateTopBar();
            MenuManager.instance.ShowLevelUp(PlayerLevel, reward);

            AnalyticsManager.instance.CreateEvent("Level", "Level up to " + PlayerLevel);
        }
    }

    public void Save()
    {


        // for account
        PlayerPrefs.SetInt("SoftCurrency", SoftCurrency);
        PlayerPrefs.SetInt("HardCurrency", HardCurrency);
        PlayerPrefs.SetInt("Fuel", Fuel);
        PlayerPrefs.SetInt("Experience", Experience);
        PlayerPrefs.SetInt("NoAds", NoAds);
        PlayerPrefs.SetInt("totalCashEarned", totalCashEarned);
        PlayerPrefs.SetInt("monthleyProfit", monthleyProfit);
        PlayerPrefs.SetInt("monthleyCosts", monthleyCosts);
        PlayerPrefs.SetInt("licenseType", (int)License);
        PlayerPrefs.SetInt("BusinessRange", BusinessRange);
        PlayerPrefs.SetInt("controlType", (int)myControlType);

        PlayerPrefs.SetInt("BaseLocation", BaseLocation);
        PlayerPrefs.SetInt("empireIsUnlocked", empireUnlocked);
        PlayerPrefs.SetInt("EmpireStageLevel", EmpireStage);
        PlayerPrefs.SetInt("PlayerLevel", PlayerLevel);
        PlayerPrefs.SetInt("CurrentTruck", CurrentTruck);

        // The in-game clock is saved as minutes since midnight and read back into
        // lastRecordedTime; outside a session the clock is the one last recorded.
        PlayerPrefs.SetInt("CurrentTime", GameData.instance.GameStarted ? GameData.instance.Hour * 60 + GameData.instance.Minute : lastRecordedTime);

        PlayerPrefs.SetInt("SoundMuted", SoundMuted);
        PlayerPrefs.SetInt("TutorialCompleted", TutorialCompleted);

        PlayerPrefs.SetInt("EmpTutorialCompleted", EmpireTutorialCompleted);

        // Flushes the values to disk now instead of waiting for Unity to write them.
        PlayerPrefs.Save();
    }

    public void Load()
    {
        SoftCurrency = PlayerPrefs.GetInt("SoftCurrency", 0);
        HardCurrency = PlayerPrefs.GetInt("HardCurrency", 0);
        Fuel = PlayerPrefs.GetInt("Fuel", 0);
        Experience = PlayerPrefs.GetInt("Experience", 0);
        NoAds = PlayerPrefs.GetInt("NoAds", 0);
        totalCashEarned = PlayerPrefs.GetInt("totalCashEarned", 0);
        monthleyProfit = PlayerPrefs.GetInt("monthleyProfit", 0);
        monthleyCosts = PlayerPrefs.GetInt("monthleyCosts", 0);
        License = (LicenseType)PlayerPrefs.GetInt("licenseType", 0);
        BusinessRange = PlayerPrefs.GetInt("BusinessRange", 0);
        myControlType = (ControlType)PlayerPrefs.GetInt("controlType", 1);

        BaseLocation = PlayerPrefs.GetInt("BaseLocation", 0);
        empireUnlocked = PlayerPrefs.GetInt("empireIsUnlocked", 0);
        EmpireStage = PlayerPrefs.GetInt("EmpireStageLevel", 0);
        // Read after BaseLocation so that a missing key falls back to the base just loaded.
        LastLocation = PlayerPrefs.GetInt("LastLocation", BaseLocation);

        PlayerLevel = PlayerPrefs.GetInt("PlayerLevel", 0);
        CurrentTruck = PlayerPrefs.GetInt("CurrentTruck", 0);

        // The default 12 * 60 is 720 minutes, which is noon.
        lastRecordedTime = PlayerPrefs.GetInt("CurrentTime", 12 * 60);

        SoundMuted = PlayerPrefs.GetInt("SoundMuted", 0);

        TutorialCompleted = PlayerPrefs.GetInt("TutorialCompleted", 0);

        EmpireTutorialCompleted = PlayerPrefs.GetInt("EmpTutorialCompleted", 0);
    }

    void OnApplicationQuit()
    {
        Save();
    }

}
