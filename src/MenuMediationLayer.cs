using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Missions;
using WelbeVel.Missions.Persistence;
using WelbeVel.Missions.UI;

/// <summary>
/// Menu side of the campaign missions: fills the mission hub from the saved campaign database,
/// answers the hub's buttons, starts the chosen mission and leads back to the main menu.
/// </summary>
public class MenuMediationLayer : MonoBehaviour
{
    public MissionHub Hub;
    public CampaignDatabase CampaignDatabase;
    public MissionPopupWarning MissionPopupWarning;
    public LeaveMissionWarning LeaveMissionWarning;
    public GameObject SettingsScreen;
    public BannerAdHelper HubBanner;

    private bool _campaignsAdded;

    void OnEnable()
    {
        Hub.OnCardClicked += OnCardClicked;
        Hub.OnBackButtonPressed += Hub.CloseHub;
        Hub.OnHomeButtonPressed += OnHomeButtonPressed;
        Hub.OnShopButtonPressed += OpenShop;
        Hub.OnGoldShopButtonPressed += OpenShop;
        Hub.OnTruckStoreButtonPressed += OpenGarage;
        Hub.OnSettingsButtonPressed += OpenSettings;
        Hub.OnEnableBanner += HubBanner.Show;
        Hub.OnDisableBanner += HubBanner.Hide;
    }

    void OnDisable()
    {
        Hub.OnCardClicked -= OnCardClicked;
        Hub.OnBackButtonPressed -= Hub.CloseHub;
        Hub.OnHomeButtonPressed -= OnHomeButtonPressed;
        Hub.OnShopButtonPressed -= OpenShop;
        Hub.OnGoldShopButtonPressed -= OpenShop;
        Hub.OnTruckStoreButtonPressed -= OpenGarage;
        Hub.OnSettingsButtonPressed -= OpenSettings;
        Hub.OnEnableBanner -= HubBanner.Show;
        Hub.OnDisableBanner -= HubBanner.Hide;
    }

    /// <summary>
    /// The saved progress is read back before the board is built, once.
    /// </summary>
    void Start()
    {
        if (CampaignDatabase == null)
            CampaignDatabase = (CampaignDatabase)Resources.Load("CampaignDatabase");
        if (_campaignsAdded || CampaignDatabase == null)
            return;
        CampaignDatabase.Load();
        if (Hub.campaignProgress == null)
            Hub.campaignProgress = new List<CampaignProgress>();
        Hub.AddCampaigns(CampaignDatabase.CampaignContainer.Categories);
        _campaignsAdded = true;
    }

    /// <summary>
    /// Switching away from a running mission goes through the warning, which charges for it.
    /// </summary>
    void OnCardClicked(CampaignMissionData missionData)
    {
        int id = missionData.MissionInfo.ID;
        if (GameData.instance.GameStarted && GameData.instance.IsMissionActive)
        {
            MissionPopupWarning.missionToStart = id;
            MissionPopupWarning.gameObject.SetActive(true);
            MissionPopupWarning.OnAccept += StartMission;
        }
        else
            StartMission(id);
    }

    /// <summary>
    /// In the menu the game scene is loaded and its mission layer loads CurrentMissionID; in the
    /// game the running layer reloads it at once.
    /// </summary>
    public void StartMission(int id)
    {
        GameData.instance.CurrentMissionID = id;
        Hub.gameObject.SetActive(false);
        if (GameData.instance.GameStarted)
            FindObjectOfType<MissionMediationLayer>().LoadMission();
        else
            MenuManager.instance.StartGame();
    }

    /// <summary>
    /// The warning leaves at once outside a game, and asks (and charges) during one.
    /// </summary>
    void OnHomeButtonPressed()
    {
        LeaveMissionWarning.gameObject.SetActive(true);
    }

    public void BackToMainMenu()
    {
        LeaveMissionWarning.gameObject.SetActive(false);
        Hub.gameObject.SetActive(false);
        if (GameData.instance.GameStarted)
        {
            GameData.instance.IsMissionActive = false;
            if (MissionManager.instance != null)
                MissionManager.instance.endRent();
            GameManager.instance.QuitGame();
        }
        else
            MenuManager.instance.SetMenu();
    }

    void OpenShop()
    {
        MenuManager.instance.OpenShop();
    }

    void OpenGarage()
    {
        Hub.CloseHub();
        MenuManager.instance.OpenGarage();
    }

    void OpenSettings()
    {
        SettingsScreen.SetActive(true);
    }
}
