/*
 * Controls the main menu scene and registers itself as a static singleton in Awake, where it also
 * initialises the sub-screens it references. Other screens reach it through instance to fade
 * panels, format money and refresh the top bar. SetMenu resets the menu each time it shows,
 * handling rating prompts, level-up checks, social buttons, special offers and pending achievement
 * popups. The Play methods set the game mode and lead into mission selection or straight to the
 * game scene. CheckCurrentScreen is the back-button path, and SetEmpire swaps between menu and
 * empire views behind a fake loading screen.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using WelbeVel.Missions.UI;

public class MenuManager : MonoBehaviour
{

    public static MenuManager instance;

    public GameObject Background;
    public GameObject MainMenu;
    public MissionScreen missionScreen;
    public TopBar topBar;
    public Garage garage;
    public MissionHub hub;
    public ConfirmPurchase confirmPurchase;
    public GameObject Shop;
    public GameObject QuitConfirm;
    public LevelUpScreen levelUpScreen;
    public LicenseUpgrade licenseUpgrade;
    public AchievementMenu achievementMenu;
    public GameObject AchievementPopup;
    public CustomizationHandler customization;
    public TutorialManager tutorialManager;
    public GameObject VideoError;
    public ChristmasPopup christmasPopup;
    public Canvas topCanvas;
    public Canvas mainCanvas;

    public GameObject MenuCamera;
    public GameObject MenuTrucks;
    public GameObject MenuAudio;
    public GameObject FacebookButton;
    public GameObject InstagramButton;
    public UnibillMenuItem SpecialTruckOffer;
    /// <summary>
    /// Candidate packs for the special truck offer; one eligible pack is picked at random for
    /// display.
    /// </summary>
    public UnibillPack[] SpecialOffers = new UnibillPack[0];

    public Toggle CareerToggle;
    public RectTransform CareerPopup;
    Tween careerTween;
    public GameObject CareerTooltip;

    public int AdAfterGarageClicks = 3;
    private int garageAdCounter = 3;

    public bool AskToRate;

    // Set in the game scene, read when the menu shows again.
    public static bool NewAchievement;

    public AudioSource AchievementSound;

    public Color MenuAmbientLight;
    public Color GameAmbientLight;

    /// <summary>
    /// Target of the pending empire switch, read by CallbackSetEmpire once the fake load finishes.
    /// </summary>
    bool toEmpire;

    /// <summary>
    /// Subscribers are invoked by RefreshUI; with none subscribed, RefreshUI does nothing.
    /// </summary>
    public Action OnRefresh;

    void Awake()
    {
        // A second MenuManager returns here without registering or initialising anything.
        if (instance != null)
            return;
        instance = this;
        // Sub-screens are initialised in Awake so their singletons exist before Start calls
        // SetMenu; the FadeManager is found in the scene rather than referenced by a field.
        topBar.Init();
        garage.Init();
        hub.Init();
        missionScreen.Init();
        confirmPurchase.Init();
        licenseUpgrade.Init();
        achievementMenu.Init();
        VideoError.SetActive(false);
        MenuTrucks.SetActive(false);
        FindObjectOfType<FadeManager>().Init();
    }

    public void RefreshUI()
    {
        if (OnRefresh != null)
            OnRefresh();
    }

    void Start()
    {
        SetMenu();
    }

    public void SetMenu()
    {
        MainMenu.SetActive(true);
        topBar.gameObject.SetActive(true);
        QuitConfirm.SetActive(false);

        CareerTooltip.SetActive(false);
        // Parks the career popup one full height below its open position (y 0), which is also
        // where ToggleCareer slides it when closing.
        CareerPopup.transform.localPosition = new Vector3(0, -CareerPopup.sizeDelta.y, 0);
        CareerToggle.isOn = false;

        CheckAskForRating();
        CheckLevelUp();

        MenuAudio.SetActive(true);

        // Social buttons stay hidden once their reward has been claimed, as recorded by Facebook
        // and Instagram.
        if (PlayerPrefs.GetInt("LikedOnFacebook", 0) == 1)
            FacebookButton.SetActive(false);

        if (PlayerPrefs.GetInt("LikedOnInstagram", 0) == 1)
            InstagramButton.SetActive(false);


        // Special offers are only rolled after the tutorial is completed.
        if (GameData.instance.IsTutorialCompleted)
            SetSpecialOffers();

        // OpenAchievementPopup clears the flag, so each pending announcement shows only once.
        if (NewAchievement)
        {
            OpenAchievementPopup();
        }
        AnalyticsManager.instance.CreateScreen("Main Menu");
        garageAdCounter = 3;
    }
    
    public void StartGame()
    {        
        // Switches to the game's ambient colour before the loading screen loads the game scene.
        RenderSettings.ambientSkyColor = GameAmbientLight;
        WelnoliaLoadingScreen.LoadingScreen.Instance.Load("GameScene");
    }

    /// <summary>
    /// Runs after a purchase to reroll the offer without repeating the pack just bought. A pack is
    /// eligible if it is consumable or its ID has no PlayerPrefs flag set. If nothing else is
    /// eligible, the last bought pack is reused when still eligible. For example, with A
    /// non-consumable and owned and B consumable and just bought, the loop yields nothing and B is
    /// offered again.
    /// </summary>
    public void RefreshSpecialOffers(UnibillPack packLastBought)
    {
        List<UnibillPack> availableOffers = new List<UnibillPack>();
        foreach (var pack in SpecialOffers)
        {
            if (PlayerPrefs.GetInt(pack.ID, 0) == 0 || !pack.NonConsumable)
            {
                if (pack != packLastBought)
                    availableOffers.Add(pack);
            }
        }


        if (availableOffers.Count == 0)
        {
            if (PlayerPrefs.GetInt(packLastBought.ID, 0) == 0 || !packLastBought.NonConsumable)
                availableOffers.Add(packLastBought);
        }

        if (availableOffers.Count != 0)
        {
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to Count -
            // 1.
            SpecialTruckOffer.myPack = availableOffers[UnityEngine.Random.Range(0, availableOffers.Count)];
            SpecialTruckOffer.SetPack();
            SpecialTruckOffer.gameObject.SetActive(true);
        }
        else
            SpecialTruckOffer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same eligibility rule as RefreshSpecialOffers, without excluding a last bought pack.
    /// </summary>
    public void SetSpecialOffers()
    {
        List<UnibillPack> availableOffers = new List<UnibillPack>();
        foreach (var pack in SpecialOffers)
        {
            if (PlayerPrefs.GetInt(pack.ID, 0) == 0 || !pack.NonConsumable)
                availableOffers.Add(pack);
        }
        if (availableOffers.Count == 0)
        {
            SpecialTruckOffer.gameObject.SetActive(false);
        }
        else
        {
            SpecialTruckOffer.myPack = availableOffers[UnityEngine.Random.Range(0, availableOffers.Count)];
            SpecialTruckOffer.SetPack();
            SpecialTruckOffer.gameObject.SetActive(true);
        }

    }
    
    public void SetEmpire(bool state)
    {
        // The target is stored because the switch happens later, in the callback given to
        // LoadFake.
        toEmpire = state;
        WelnoliaLoadingScreen.LoadingScreen.Instance.LoadFake(CallbackSetEmpire);
    }

    void CallbackSetEmpire()
    {
        topCanvas.gameObject.SetActive(true);
        // mainCanvas follows toEmpire, while topCanvas is always shown.
        mainCanvas.gameObject.SetActive(toEmpire);

        if (toEmpire)
        {
            EmpireManager.instance.UpdateMonthTime();
            AnalyticsManager.instance.CreateScreen("Empire");
            // An empire opened during a running game freezes game time with timeScale 0; opened
            // from the menu, time keeps running.
            if (GameData.instance.GameStarted)
                Time.timeScale = 0f;
            else
                Time.timeScale = 1f;
        }
        else
        {
            // Returning to a running game restores time, shows the empire button and hides the
            // menu top bar. Returning from the menu runs the back-button handling, which closes
            // the topmost screen.
            if (GameData.instance.GameStarted)
            {
                topBar.EmpireBtn.gameObject.SetActive(true);
                Time.timeScale = 1f;
                topBar.gameObject.SetActive(false);
            }
            else
                instance.CheckCurrentScreen();
        }
    }

    public void SetGame()
    {
        MainMenu.SetActive(false);
        topBar.gameObject.SetActive(false);
        MenuAudio.SetActive(false);
        GameManager.instance.Mute(false);
        RenderSettings.ambientSkyColor = GameAmbientLight;

    }

    //---Audio en muziek---//

    public void DisableSounds(bool state)
    {
        // The choice is persisted as 1 or 0 before being applied, because Mute reads it back.
        Account.instance.SoundMuted = state ? 1 : 0;
        Account.instance.Save();

        Mute(state);
    }

    public void Mute(bool state)
    {
        // A stored mute wins: unmute requests are ignored while SoundMuted is 1, but muting always
        // goes through.
        if (state == false && Account.instance.SoundMuted == 1)
            return;

        // AudioListener.pause pauses all audio in the scene at once.
        AudioListener.pause = state;

    }

    //---Achievement---//

    public void OpenAchievementPopup()
    {
        // Cleared first so SetMenu will not show the same popup again.
        NewAchievement = false;
        FadeManager.instance.DoFade(null, AchievementPopup.GetComponent<CanvasGroup>());
        AchievementSound.Play();
        // Closes itself after 3 seconds, invoked by method name; OpenAchievementMenu cancels this
        // pending call.
        Invoke("CloseAchievementPopup", 3f);
    }

    public void CloseAchievementPopup()
    {
        FadeManager.instance.DoFade(AchievementPopup.GetComponent<CanvasGroup>(), null);
    }

    public void OpenAchievementMenu()
    {
        CancelInvoke("CloseAchievementPopup");
        // Hidden at once instead of faded, then the mission screen opens on its achievement tab
        // (category 2).
        AchievementPopup.SetActive(false);
        missionScreen.OpenMissionSelection(2);
    }



    //---Main Menu---//

    #region Main Menu

    public void PlayCareer()
    {
        missionScreen.OpenMissionSelection(0);
        CareerTooltip.SetActive(false);
        CareerPopup.transform.localPosition = new Vector3(0, -CareerPopup.sizeDelta.y, 0);
        CareerToggle.isOn = false;
    }

    public void ToggleCareer(bool state)
    {
        // Until the tutorial is completed, turning the toggle on starts the tutorial instead of
        // opening the popup.
        if (state && Account.instance.TutorialCompleted == 0)
            TutorialManager.instance.StartTutorial();
        else
        {
            // Any running slide is killed first, so an opening and a closing tween never move the
            // popup at the same time.
            if (careerTween != null)
                careerTween.Kill();
            if (state)
                careerTween = CareerPopup.DOLocalMoveY(0f, 1f).OnComplete(SetCareerTooltip);
            else
            {
                careerTween = CareerPopup.DOLocalMoveY(-CareerPopup.sizeDelta.y, 1f);
                CareerTooltip.SetActive(false);
            }
        }
    }

    public void SetCareerTooltip()
    {
        FadeManager.instance.DoFade(null, CareerTooltip.GetComponent<CanvasGroup>());
    }

    public void PlayRealistic()
    {
        // Realistic and Arcade only set the mode and go on to mission selection; FreeRide skips
        // missions and loads the game directly.
        GameData.instance.gameState = GameData.GameState.Realistic;
        PlayCareer();
    }
    public void PlayArcade()
    {
        GameData.instance.gameState = GameData.GameState.Arcade;
        PlayCareer();
    }
    public void PlayFreeRide()
    {
        GameData.instance.gameState = GameData.GameState.FreeRide;
        StartGame();
    }

    public void OpenVideoError()
    {
        FadeManager.instance.DoFade(null, VideoError.GetComponent<CanvasGroup>());
    }

    public void CloseVideoError()
    {
        FadeManager.instance.DoFade(VideoError.GetComponent<CanvasGroup>(), null);
    }

    public void OpenUpgradeLicense()
    {
        licenseUpgrade.OpenLicenseUpgrade();
    }

    public void CheckLevelUp()
    {
        // ExperienceRequired is indexed by the current level to get the XP needed to advance; at
        // MaxLevel or above no check is made.
        if (Account.instance.PlayerLevel >= Account.instance.MaxLevel)
            return;
        int RequiredXP = Constants.instance.ExperienceRequired[Account.instance.PlayerLevel];
        Account.instance.CheckExperience(RequiredXP);
    }

    public void ShowLevelUp(int level, int reward)
    {
        levelUpScreen.ShowLevelUp(level, reward);
    }


    public void OpenGarage()
    {
        garage.OpenGarage();
    }

    public void GarageAfterAd()
    {
        Debug.Log("Garage open!");
        garage.OpenGarage();
    }

    public void OpenShop()
    {
        // Returns early when the shop is already showing, so the fade and shop opening run only
        // once.
        if (Shop.activeSelf)
            return;

        FadeManager.instance.DoFade(null, Shop.GetComponent<CanvasGroup>());
        UnibillManager.instance.OpenShop();
        AnalyticsManager.instance.CreateScreen("Shop");
    }

    public void OpenMissionHub()
    {
        hub.gameObject.SetActive(true);
        instance.MainMenu.SetActive(false);
    }

    /// <summary>
    /// Back-button handling. Only the topmost open screen is closed, in this priority order. If
    /// none is open, a running game is left.
    /// </summary>
    public void CheckCurrentScreen()
    {
        // The popup destroys itself when closed.
        if (MenuManager.instance.christmasPopup != null && MenuManager.instance.christmasPopup.gameObject.activeSelf)
            MenuManager.instance.christmasPopup.Close();
        else if (hub.gameObject.activeSelf)
            hub.CloseHub();
        else if (garage.gameObject.activeSelf)
            garage.CloseGarage();
        else if (missionScreen.gameObject.activeSelf)
            missionScreen.GoBack();
        else if (GameData.instance.GameStarted)
            CloseToMenu();
    }
    public void CloseShop()
    {
        FadeManager.instance.DoFade(Shop.GetComponent<CanvasGroup>(), null);
        UnibillManager.instance.CloseShop();
        CheckCurrentScreen();
    }

    public void CloseToMenu()
    {
        // Tutorial quits log a plain event and free ride logs none. Missions log either the
        // daily's day and license class, e.g. "Quit: Daily: 3, Class: ClassB", or the category
        // name.
        if (GameData.instance.IsTutorial)
            AnalyticsManager.instance.CreateEvent("Tutorial", "Quit");
        else if (GameData.instance.gameState != GameData.GameState.FreeRide)
            AnalyticsManager.instance.CreateEvent("Mission", "Quit: " + (GameData.instance.curMission.isDaily ? "Daily: " +
                GameData.instance.curMission.curDaily.CurrentDay + ", Class: " + GameData.instance.curMission.curDaily.licenseRequired :
                GameData.instance.curMission.curCategory.ToString()));

        // The rental is ended before the game is quit.
        MissionManager.instance.endRent();
        GameManager.instance.QuitGame();
    }

    public void OpenQuitConfirm()
    {
        FadeManager.instance.DoFade(null, QuitConfirm.GetComponent<CanvasGroup>());
    }

    public void CloseQuitConfirm()
    {
        FadeManager.instance.DoFade(QuitConfirm.GetComponent<CanvasGroup>(), null);
    } 

    public void Quit()
    {
        // Both stores are saved before the application exits.
        Database.instance.Save();
        Account.instance.Save();
        Application.Quit();
    }

    public void Facebook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
        // Opening the page grants 2 hard currency at once and sets LikedOnFacebook, so SetMenu
        // keeps the button hidden on later visits.
        Account.instance.HardCurrency += 2;
        Account.instance.Save();
        PlayerPrefs.SetInt("LikedOnFacebook", 1);
        FacebookButton.SetActive(false);
        instance.topBar.UpdateTopBar();
        AnalyticsManager.instance.CreateEvent("Social", "Facebook");
    }

    public void Instagram()
    {
        Application.OpenURL("https://instagram.com/examplestudio/");
        // Same reward and flag handling as Facebook, stored under LikedOnInstagram.
        Account.instance.HardCurrency += 2;
        Account.instance.Save();
        PlayerPrefs.SetInt("LikedOnInstagram", 1);
        InstagramButton.SetActive(false);
        instance.topBar.UpdateTopBar();
        AnalyticsManager.instance.CreateEvent("Social", "Instagram");

    }

    #endregion

    #region Rate

    public void CheckAskForRating()
    {
        // Prompts only while AskToRate is set and the player has not rated, which Rate records as
        // NoRate = 1.
        if (PlayerPrefs.GetInt("NoRate", 0) == 0 && AskToRate)
            OpenRate();
    }

    public void OpenRate()
    {
        // Shows the prompt only when the RatemeHandler singleton reports itself enabled.
        if (!WelbeVel.Common.Singleton<WelbeVel.Rateme.RatemeHandler>.Instance.IsDisabled())
            WelbeVel.Common.Singleton<WelbeVel.Rateme.RatemeHandler>.Instance.ShowNow();
    }

    public void Rate()
    {
        Application.OpenURL("market://details?id=" + vg_interstitial.GBundleId);
        PlayerPrefs.SetInt("NoRate", 1);
        AskToRate = false;
        AnalyticsManager.instance.CreateEvent("RateGame", string.Empty);
        CloseRate();
        AnalyticsManager.instance.CreateEvent("Social", "Rate");
    }
    public void CloseRate()
    {
        AskToRate = false;
    }

    #endregion


    public string ConvertToMoney(int money)
    {
        // The "C" format follows the current culture. Under one that gives $12,500.00 for 12500,
        // the steps yield $12,500, then $12.500, then 12.500: dots as thousands separators, with
        // no symbol or decimals.
        string s = money.ToString("C");
        s = s.Replace(".00", string.Empty);
        s = s.Replace(",", ".");
        s = s.Replace("$", string.Empty);

        return s;
    }
}
