/*
 * Builds and runs the mission board. AddCampaigns turns campaign categories into company tabs and
 * mission cards, and each tab change shows that campaign's cards and its progress bar. When a
 * campaign's progress reaches 1, the board unlocks the next campaign and asks for a reward popup.
 * Clicking a card parses its description into start and end locations, which are placed on a map
 * image with an arrow, and during an active mission the truck's position is placed there too.
 * OnEnable and OnDisable pair the button listeners and progress subscriptions, and the lists
 * campaigns, campaignCats and campaignProgress are read by the same index in UpdateProgress and
 * CreateCards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel.Missions.Impl;
using WelbeVel.Missions.Persistence;

namespace WelbeVel.Missions.UI {
    public class MissionHub : MonoBehaviour {

        /// <summary>
        /// Tab sprites per company; CreateCards reads entry i for campaign i, so the array needs at
        /// least as many entries as there are campaigns.
        /// </summary>
        [Serializable]
        public class CompanyIcons {
            public string name;
            public Sprite iconActive;
            public Sprite iconBasic;
        }

        /// <summary>
        /// Links one campaign category to its tab toggle and the cards built for it; AddCampaigns
        /// creates the entry and CreateCards fills the toggle and card list.
        /// </summary>
        [Serializable]
        public class CompanyMission {
            public Toggle activeButton;
            public CampaignCategory campaignCat;
            public List<MissionInfoCard> missionCards = new List<MissionInfoCard>();
        }

        [Serializable]
        public class Locations {
            public string name;
            public LocationPoints locationpoint;
        }

        public UnityEvent OnMissionAccept;
        public UnityEvent InUnityGame;
        public MissionCompleteRewardPopup missionRewardPopup;

        public CompanyIcons[] CompIcons;
        public Locations[] locations;

        public CategorySpriteFactory SpriteFactory;
        public UnityEvent OnTruckButtonPressed, OnCancelMission;

        public event Action OnBackButtonPressed,
        OnHomeButtonPressed,
        OnAchievementsButtonPressed,
        OnShopButtonPressed,
        OnSettingsButtonPressed,
        OnGoldShopButtonPressed,
        OnTruckStoreButtonPressed,
        OnEnableBanner,
        OnDisableBanner;
        /// <summary>
        /// Raised by OnMissionActivated only after locationOne, locationTwo, beginID and endID have
        /// been set from the clicked card, so handlers can read them.
        /// </summary>
        public event Action<CampaignMissionData> OnCardClicked;

        /// <summary>
        /// One entry appended per category by AddCampaigns, in the same order as campaignCats, so
        /// campaigns[i] and campaignCats[i] describe the same campaign.
        /// </summary>
        private List<CompanyMission> campaigns = new List<CompanyMission>();

        [Header("Prefabs")]

        public MissionInfoCard MissionInfoCard;
        public GameObject compPrefab;

        [Header("UI Elements")]

        public Sprite[] spritesToUnlock;
        public Image unlockSprite;
        public Transform missionCardParent, companyParent;
        public GameObject LockedPopup;

        public Image startImage, finishImage;
        public GameObject ArrowPivot;
        public Image truckSprite;

        public Image FuelParent, DamageParent, FuelTank, DamageTruck;
        public Image ProgressSlider;
        public Text progressLabel, titleLabel, goldLabel, moneyLabel;

        public List<CampaignCategory> campaignCats;
        public List<CampaignProgress> campaignProgress;
        /// <summary>
        /// Trailing numbers parsed from the start and end sides of the clicked card's description;
        /// both stay 1 until a card is clicked.
        /// </summary>
        private int beginID = 1;
        private int endID = 1;

        [Header("Buttons")]
        public Button BackButton;
        public Button HomeButton;
        public Button TruckButton;
        public Button AchievementsButton;
        public Button ShopButton;
        public Button SettingsButton;
        public Button GoldShopButton;
        public Button TruckStoreButton;
        public Button TestButton;

        [Header("Other")]
        public Image bannerLoc;
        public Sprite NullSprite;
        /// <summary>
        /// SetValues stores these, but the fuel and damage fill amounts are computed from GameData,
        /// and money and gold are reloaded from Account in SetHealthFuel.
        /// </summary>
        private float curFuel, maxFuel, curHealth, maxHealth;
        private int money, gold;
        public bool missionHubIsActive;

        public Image mapBg;
        public LocationWorldPositions locWorldPos;

        /// <summary>
        /// Place names without their trailing number, cut to at most the first two words, set when
        /// a card is clicked.
        /// </summary>
        [HideInInspector]
        public string locationOne, locationTwo;
        /// <summary>
        /// Full trimmed sides of the clicked card's description, number included; UpdateMap passes
        /// them back to SetActiveLocations, which returns early while they are still null.
        /// </summary>
        private string wholeLocOne, wholeLocTwo;

        /// <summary>
        /// Starts the hub hidden; if the object was active, deactivating it also runs OnDisable and
        /// drops its listeners.
        /// </summary>
        public void Init() {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the board; in the menu the main menu comes back, in a game the drive goes on.
        /// </summary>
        public void CloseHub() {
            gameObject.SetActive(false);
            if (OnDisableBanner != null) {
                OnDisableBanner();
            }
            if (!GameData.instance.GameStarted && MenuManager.instance != null) {
                MenuManager.instance.MainMenu.SetActive(true);
            }
        }

        public void CancelMission() {
            if (OnCancelMission != null) {
                OnCancelMission.Invoke();
            }
        }

        /// <summary>
        /// Runs each time the hub is shown; every listener and OnCompleted subscription added here
        /// is removed in OnDisable, so repeated show and hide cycles do not stack handlers.
        /// </summary>
        private void OnEnable() {
            // Route markers stay hidden until SetActiveLocations places them, either from a card
            // toggle or from UpdateMap below.
            startImage.gameObject.SetActive(false); finishImage.gameObject.SetActive(false);

            BackButton.onClick.AddListener(BackButtonPressed);
            HomeButton.onClick.AddListener(HomeButtonPressed);
            TruckButton.onClick.AddListener(TruckButtonPressed);
            AchievementsButton.onClick.AddListener(AchievementsButtonPressed);
            ShopButton.onClick.AddListener(ShopButtonPressed);
            SettingsButton.onClick.AddListener(SettingsButtonPressed);
            GoldShopButton.onClick.AddListener(GoldShopButtonPressed);
            TruckStoreButton.onClick.AddListener(TruckStoreButtonPressed);

            // Refreshes fill bars and currency labels before the readouts are shown or hidden
            // below.
            SetHealthFuel();

            // Fuel and damage readouts and the mission journal button appear only while a game is
            // running; in the menu they are hidden.
            if (GameData.instance.GameStarted) {
                FuelParent.gameObject.SetActive(true);
                DamageParent.gameObject.SetActive(true);
                FuelTank.gameObject.SetActive(true);
                DamageTruck.gameObject.SetActive(true);
                InterfaceManager.instance.hudButtons.SetMissionJournal(true);
            } else {
                FuelParent.gameObject.SetActive(false);
                DamageParent.gameObject.SetActive(false);
                FuelTank.gameObject.SetActive(false);
                DamageTruck.gameObject.SetActive(false);
                if (InterfaceManager.instance != null) {
                    InterfaceManager.instance.hudButtons.SetMissionJournal(false);
                }
            }

            missionHubIsActive = true;

            if (OnEnableBanner != null) {
                OnEnableBanner();
            }

            if (InUnityGame != null) {
                InUnityGame.Invoke();
            }

            // Mirrors the unsubscribe loop in OnDisable so completion is tracked only while the
            // hub is visible.
            if (campaignProgress != null && campaignProgress.Count > 0) {
                foreach (var c in campaignProgress) {
                    c.OnCompleted += Progress_OnCompleted;
                }
            }

            // Sorts completed cards to the bottom and shows the selected campaign's progress.
            SetFinishedCards();

            // The truck and route are drawn only while a mission runs, using the locations of the
            // last clicked card.
            if (GameData.instance.IsMissionActive) {
                UpdateMap();
            }

            moneyLabel.text = "$" + Account.instance.SoftCurrency.ToString("#,0", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Undoes every subscription made in OnEnable, in the same set.
        /// </summary>
        private void OnDisable() {
            missionHubIsActive = false;

            BackButton.onClick.RemoveListener(BackButtonPressed);
            HomeButton.onClick.RemoveListener(HomeButtonPressed);
            TruckButton.onClick.RemoveListener(TruckButtonPressed);
            AchievementsButton.onClick.RemoveListener(AchievementsButtonPressed);
            ShopButton.onClick.RemoveListener(ShopButtonPressed);
            SettingsButton.onClick.RemoveListener(SettingsButtonPressed);
            GoldShopButton.onClick.RemoveListener(GoldShopButtonPressed);
            TruckStoreButton.onClick.RemoveListener(TruckStoreButtonPressed);

            if (campaignProgress != null && campaignProgress.Count > 0) {
                foreach (var c in campaignProgress) {
                    c.OnCompleted -= Progress_OnCompleted;
                }
            }
        }

        /// <summary>
        /// For each category at position i this appends a CompanyMission, a CampaignProgress built
        /// with i, and the category itself. campaignCats is replaced by a new list on every call,
        /// while campaigns and campaignProgress are appended to. It then subscribes completions and
        /// builds the tabs and cards; a null array throws on Length.
        /// </summary>
        public void AddCampaigns(CampaignCategory[] CampaignCategory) {

            campaignCats = new List<CampaignCategory>();
            for (int i = 0; i < CampaignCategory.Length; i++) {
                var c = CampaignCategory[i];

                CompanyMission comMis = new CompanyMission();
                {
                    comMis.campaignCat = c;
                }
                campaigns.Add(comMis);

                // The index i given here is the category's position in campaignCats, which
                // Progress_OnCompleted uses to look the category up from the id it receives.
                campaignProgress.Add(new CampaignProgress(c, i));
                campaignCats.Add(c);

            }

            foreach (var c in campaignProgress) {
                c.OnCompleted += Progress_OnCompleted;
            }

            CreateCards();
        }

        /// <summary>
        /// Marks the category at position id as completed; id must be a valid index into
        /// campaignCats.
        /// </summary>
        void Progress_OnCompleted(int id) {
            CampaignCategory c = campaignCats[id];

            c.IsCompleted = true;

            Debug.LogError("This company is completed! : " + id);
        }

        /// <summary>
        /// Recomputes the progress of every campaign, in list order.
        /// </summary>
        public void CheckCampaignProgress() {
            foreach (var c in campaignProgress) {
                c.UpdateProgress();
            }
        }

        /// <summary>
        /// The money and gold passed in are replaced by the Account balances inside SetHealthFuel,
        /// so the labels always show Account values.
        /// </summary>
        public void SetValues(float curFuel, float maxFuel, float curHealth, float maxHealth, int money, int gold) {
            this.curFuel = curFuel;
            this.maxFuel = maxFuel;
            this.curHealth = curHealth;
            this.maxHealth = maxHealth;
            this.money = money;
            this.gold = gold;
            SetHealthFuel();
        }

        /// <summary>
        /// Toggles only the two readout parents; the FuelTank and DamageTruck images keep their own
        /// active state.
        /// </summary>
        public void TurnOnOffIcons(bool setActive) {
            DamageParent.gameObject.SetActive(setActive);
            FuelParent.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Builds one tab per campaign under companyParent and one card per mission whose category
        /// is not "Pickup". Only tab 0 starts on, and every tab joins companyParent's ToggleGroup,
        /// so turning one on turns the others off. Incomplete cards are parented as they come and
        /// completed ones after them, so within a campaign completed cards come last. Cards start
        /// hidden, and the ToggleCardGroup(0, true) call after each campaign leaves campaign 0's
        /// cards visible with its progress shown.
        /// </summary>
        private void CreateCards() {
            for (int i = 0; i < campaigns.Count; i++) {
                Debug.Log("-------what happening ");
                GameObject compTab = Instantiate(compPrefab);
                compTab.transform.SetParent(companyParent);

                compTab.name = campaigns[i].campaignCat.Name;
                compTab.gameObject.transform.localScale = new Vector3(1, 1, 1);
                CompanyTab comComp = compTab.GetComponent<CompanyTab>();
                comComp.BasicSprite.sprite = CompIcons[i].iconBasic;
                comComp.ActiveSprite.sprite = CompIcons[i].iconActive;

                {
                    comComp.Toggle.isOn = false;
                    if (i == 0) {                        
                        comComp.Toggle.isOn = true;
                    } else {
                        comComp.Toggle.isOn = false;
                    }
                    comComp.Toggle.group = companyParent.GetComponent<ToggleGroup>();
                    comComp.ID = i;
                    campaigns[i].activeButton = comComp.Toggle;

                    // Tab state changes switch the visible cards and the progress bar to the ID
                    // stored on that tab.
                    comComp.OnStateChanged += ToggleCardGroup;
                    comComp.ID = i;
                }
                CampaignCategory data = campaigns[i].campaignCat;
                comComp.Toggle.interactable = true;

                Dictionary<MissionInfoCard, CampaignMissionData> cardsDatas = new Dictionary<MissionInfoCard, CampaignMissionData>();

                for (int j = 0; j < data.Missions.Length; j++) {
                    var mis = data.Missions[j];

                    // Pickup missions get no card, so a campaign can have fewer cards than its
                    // Missions length.
                    if (mis.MissionInfo.MissionCategory != "Pickup") {
                        MissionInfoCard comCard = Instantiate(MissionInfoCard);
                        comCard.toggle.group = missionCardParent.GetComponent<ToggleGroup>();
                        comCard.SetCard(mis, SpriteFactory, data.IsLocked);
                        comCard.OnClicked += OnMissionActivated;
                        if (mis.IsCompleted) {
                            // Completed missions are held back and parented after the loop, which
                            // places them after every incomplete card of this campaign.
                            cardsDatas.Add(comCard, mis);
                        } else {
                            CreateCards(comCard, mis, i);
                        }
                    }
                }

                foreach (var item in cardsDatas) {
                    CreateCards(item.Key, item.Value, i);
                }

                ToggleCardGroup(0, true);
            }
        }

        /// <summary>
        /// Parents the card under missionCardParent, hides it until its campaign's tab is selected,
        /// and routes its toggle to SetActiveLocations; the Contains check keeps a card from being
        /// listed twice for campaign index.
        /// </summary>
        private void CreateCards(MissionInfoCard card, CampaignMissionData mission, int index) {
            card.transform.SetParent(missionCardParent);
            card.gameObject.transform.localScale = new Vector3(1, 1, 1);
            card.gameObject.name = mission.MissionInfo.Name;
            card.gameObject.SetActive(false);
            card.ToggleLocations += SetActiveLocations;
            if (!campaigns[index].missionCards.Contains(card)) {
                campaigns[index].missionCards.Add(card);
            }
        }

        /// <summary>
        /// Returns early before any campaign exists. Each completed card is moved to the end in
        /// list order, so completed cards end up after all incomplete ones and keep their order
        /// among themselves.
        /// </summary>
        public void SetFinishedCards() {
            if (campaigns.Count <= 0) {
                return;
            }
            for (int i = 0; i < campaigns.Count; i++) {
                CompanyMission campaign = campaigns[i];
                for (int ii = 0; ii < campaign.missionCards.Count; ii++) {
                    MissionInfoCard card = campaigns[i].missionCards[ii];
                    if (card._missionData.IsCompleted) {
                        card.transform.SetAsLastSibling();
                    }
                }
            }
            // The selected tab's campaign, or campaign 0 while no tab is on.
            UpdateProgress(Math.Max(0, campaigns.FindIndex(c => c.activeButton.isOn)));
        }

        /// <summary>
        /// Shows the cards of campaign ID and hides all others, then updates the progress bar; for
        /// example, with three campaigns and ID 1, campaign 1's cards are shown and those of 0 and
        /// 2 are hidden.
        /// </summary>
        private void ToggleCardGroup(int ID, bool state) {
            if (ID <= campaigns.Count) {
                for (int i = 0; i < campaigns.Count; i++) {
                    for (int ii = 0; ii < campaigns[i].missionCards.Count; ii++) {
                        if (i == ID) {
                            campaigns[i].missionCards[ii].gameObject.SetActive(true);
                        } else {
                            campaigns[i].missionCards[ii].gameObject.SetActive(false);
                        }
                    }
                }
            }
            UpdateProgress(ID);
        }

        /// <summary>
        /// Fills the bar with Progress and writes Value and MaxValue truncated to whole numbers;
        /// for example, 3.0 of 8.0 gives "3/8". Only when Progress is exactly 1 does it unlock the
        /// next category and its cards, and ask for the reward popup if GameData reports this ID's
        /// reward as not yet taken. ID must be valid for campaignProgress and spritesToUnlock.
        /// </summary>
        private void UpdateProgress(int ID) {
            float value = GetCampaignProgress(ID);
            ProgressSlider.fillAmount = value;
            int maxValue = GetCampaignMax(ID);
            int curValue = GetCampaignValue(ID);
            progressLabel.text = string.Format("{0}/{1}", curValue, maxValue);

            if (value == 1) {
                // The last campaign has no next one to unlock.
                if (ID + 1 < campaignCats.Count) {
                    campaignCats[ID + 1].IsLocked = false;
                    // SetLockedState only stores the flag; the cards show the unlocked look on
                    // their next UpdateCard, which runs when they are enabled.
                    campaigns[ID + 1].missionCards.ForEach(card => card.SetLockedState(false));
                }
                // The popup is requested every time this runs for a finished campaign while
                // GetCatReward(ID) still returns false.
                if (!GameData.instance.GetCatReward(ID)) {
                    missionRewardPopup.SetPopup(ID);
                    Debug.Log("--- Reward this reward!  " + ID);
                }
            }
            unlockSprite.sprite = spritesToUnlock[ID];
        }

        private int GetCampaignMax(int id) {
            return (int)campaignProgress[id].MaxValue;
        }

        private int GetCampaignValue(int id) {
            return (int)campaignProgress[id].Value;
        }

        private void UpdateCampaignProgress(int id) {
            campaignProgress[id].UpdateProgress();
        }

        /// <summary>
        /// A null entry yields an empty bar instead of throwing here.
        /// </summary>
        private float GetCampaignProgress(int id) {
            return campaignProgress[id] == null ? 0 : campaignProgress[id].Progress;
        }

        /// <summary>
        /// Fill amounts change only when the player, drivetrain, at least one fuel tank and both
        /// images exist, and only the first tank is read. The currency labels are updated in every
        /// case, so Account.instance must exist.
        /// </summary>
        private void SetHealthFuel() {
            if (GameData.instance != null && GameData.instance.curPlayer != null && GameData.instance.curPlayer.myDriveTrain != null &&
                GameData.instance.curPlayer.myDriveTrain.fuelTanks.Length > 0 && FuelTank != null && DamageTruck != null) {

                // For example, 30 fuel in the first tank with a maximum of 120 gives a fill of
                // 0.25.
                FuelTank.fillAmount = GameData.instance.curPlayer.myDriveTrain.fuelTanks[0].currentFuel / GameData.instance.curPlayer.GetMaxFuel();
                DamageTruck.fillAmount = GameData.instance.Health / GameData.instance.MaxHealth;
            }
            
            gold = Account.instance.HardCurrency;
            money = Account.instance.SoftCurrency;
            goldLabel.text = gold.ToString();
            // The "#,0" format groups thousands by the current culture; for example, 1234567
            // becomes "$1,234,567" under en-US.
            moneyLabel.text = "$" + money.ToString("#,0", CultureInfo.CurrentCulture);            
        }

        /// <summary>
        /// Parses a description of the form "&lt;start&gt; &gt; &lt;end&gt;", where each side ends
        /// in a number. For example, "Port 7 &gt; Old Town 3" gives locationOne "Port", beginID 7,
        /// locationTwo "Old Town" and endID 3. It then raises OnCardClicked.
        /// </summary>
        private void OnMissionActivated(CampaignMissionData missionData) {
            Debug.Log(missionData.MissionInfo.ID);
            // The description must contain '>' and each side must end in an integer; otherwise the
            // indexing or int.Parse throws.
            string[] locParts = missionData.MissionInfo.Description.Split('>');

            string locOne = locParts[0];
            string locTwo = locParts[1];

            locOne = locOne.TrimEnd(' ');
            wholeLocOne = locOne;
            string[] OneID = locOne.Split(' ');

            locOne = OneID[0];

            // A name longer than two words keeps only the first two; for example, "A B C 4" gives
            // "A B".
            if (OneID.Length > 2) {
                locOne = OneID[0] + " " + OneID[1];
            }

            beginID = int.Parse(OneID[OneID.Length - 1]);

            locTwo = locTwo.TrimStart(' ');
            wholeLocTwo = locTwo;
            string[] TwoID = locTwo.Split(' ');

            locTwo = TwoID[0];

            if (TwoID.Length > 2) {
                locTwo = TwoID[0] + " " + TwoID[1];
            }

            endID = int.Parse(TwoID[TwoID.Length - 1]);

            Debug.LogWarning(string.Format("@@@@@@@@---------- HUB:  {0} > {1}   id: {2} > {3}", locOne, locTwo, beginID, endID));
            locationOne = locOne; locationTwo = locTwo;

            if (OnCardClicked != null) {
                OnCardClicked.Invoke(missionData);
            }
        }

        /// <summary>
        /// Looks up both names in locWorldPos, ignoring case; a later match overwrites an earlier
        /// one, and a name with no match stays at the world origin, which is still mapped and
        /// shown. Callers pass whole description sides, so the compared names include the trailing
        /// number.
        /// </summary>
        public void SetActiveLocations(string start, string end) {
            if (start == null || end == null) {
                return;
            }

            Vector3 startLocPos = Vector3.zero; Vector3 endLocPos = Vector3.zero;

            for (int i = 0; i < locWorldPos.worldLoc.Count; i++) {
                Debug.Log(locWorldPos + " <--> " + start);
                if (start.ToLower() == locWorldPos.worldLoc[i].locName.ToLower()) {
                    startLocPos = locWorldPos.worldLoc[i].locPos;
                }
                if (end.ToLower() == locWorldPos.worldLoc[i].locName.ToLower()) {
                    endLocPos = locWorldPos.worldLoc[i].locPos;
                }
            }

            // Both markers are shown even if neither name matched.
            startImage.gameObject.SetActive(true); finishImage.gameObject.SetActive(true);

            Vector2 start2dPos = WorldToLocalPos(startLocPos);
            Vector2 end2dPos = WorldToLocalPos(endLocPos);

            startImage.rectTransform.anchoredPosition = start2dPos;
            finishImage.rectTransform.anchoredPosition = end2dPos;

            // Uses world-space positions after the markers have moved, so the arrow points from
            // its pivot along the finish direction.
            Vector3 point = finishImage.transform.position;
            Vector3 pivot = ArrowPivot.transform.position;

            Vector3 vector3 = point - pivot;

            // The angle is that of the finish-to-pivot direction; with the finish straight right
            // of the pivot, Atan2(0, -d) gives 180 degrees, and with it straight above, Atan2(-d,
            // 0) gives -90 degrees.
            float angle = Mathf.Atan2(-vector3.y, -vector3.x) * Mathf.Rad2Deg;

            ArrowPivot.transform.localEulerAngles = new Vector3(0, 0, angle);
        }

        private void UpdateMap() {
            SetActiveLocations(wholeLocOne, wholeLocTwo);
            // Only the player's x and z are used; height is ignored.
            Vector2 playerVec = new Vector2(GameData.instance.curPlayer.transform.position.x, GameData.instance.curPlayer.transform.position.z);
            Vector2 truckMapPos = WorldToLocalPos(new Vector3(playerVec.x, 0, playerVec.y));
            Debug.Log(truckMapPos);
            truckMapPos = new Vector2(truckMapPos.x, truckMapPos.y);
            Debug.Log(truckMapPos);

            if (truckSprite != null) {
                truckSprite.gameObject.SetActive(true);
                truckSprite.rectTransform.anchoredPosition = truckMapPos;
            }
        }

        /// <summary>
        /// Maps a world point into the map rect, treating the world as a 25000 by 25000 square. For
        /// example, with a 500 by 500 rect, the scale is 0.02, and world x 5000, z 10000 gives 500
        /// - 100 = 400 and 500 - 200 = 300. After the fixed 10 and 30 offsets below, the result is
        /// (390, 270).
        /// </summary>
        private Vector2 WorldToLocalPos(Vector3 currentpos) {
            Vector2 rectSize = new Vector2(mapBg.rectTransform.sizeDelta.x, mapBg.rectTransform.sizeDelta.y);
            Vector2 worldSize = new Vector2(25000f, 25000f);

            float proportionX = rectSize.x / worldSize.x; // Convert X
            float proportionY = rectSize.y / worldSize.y; // Convert z

            // Coordinates are subtracted from the rect size, so larger world x and z land closer
            // to the rect's origin.
            var map2DPos = new Vector2(rectSize.x - currentpos.x * proportionX, rectSize.x - currentpos.z * proportionY); // Vector where truck should be on map

            Debug.Log(map2DPos);

            return new Vector2(map2DPos.x - 10f, map2DPos.y - 30f);
        }

        /// <summary>
        /// Raises only the back event; unlike most handlers below, it does not raise
        /// OnDisableBanner.
        /// </summary>
        private void BackButtonPressed() {
            if (OnBackButtonPressed != null) {
                OnBackButtonPressed();
            }
            Debug.Log("1");
        }

        /// <summary>
        /// Raises the home event first and then OnDisableBanner; the truck, shop, settings, gold
        /// shop and truck store handlers below follow the same order.
        /// </summary>
        private void HomeButtonPressed() {
            if (OnHomeButtonPressed != null) {
                OnHomeButtonPressed();
            }
            Debug.Log("2");

            if (OnDisableBanner != null) {
                OnDisableBanner();
            }
        }

        private void TruckButtonPressed() {
            if (OnTruckButtonPressed != null) {
                OnTruckButtonPressed.Invoke();
            }
            Debug.Log("3");

            if (OnDisableBanner != null) {
                OnDisableBanner();
            }
        }
        
        /// <summary>
        /// Like the back button, it leaves the banner as it is.
        /// </summary>
        private void AchievementsButtonPressed() {
            if (OnAchievementsButtonPressed != null) {
                OnAchievementsButtonPressed();
            }
            Debug.Log("4");
        }

        private void ShopButtonPressed() {
            if (OnShopButtonPressed != null) {
                OnShopButtonPressed();
            }
            Debug.Log("5");

            if (OnDisableBanner != null) {
                OnDisableBanner();
            }
        }

        private void SettingsButtonPressed() {
            if (OnSettingsButtonPressed != null) {
                OnSettingsButtonPressed();
            }
            Debug.Log("6");

            if (OnDisableBanner != null) {
                OnDisableBanner();
            }
        }

        private void GoldShopButtonPressed() {
            if (OnGoldShopButtonPressed != null) {
                OnGoldShopButtonPressed();
            }
            Debug.Log("7");

            if (OnDisableBanner != null) {
                OnDisableBanner();
            }
        }

        private void TruckStoreButtonPressed() {
            if (OnTruckStoreButtonPressed != null) {
                OnTruckStoreButtonPressed();
            }
            Debug.Log("8");

            if (OnDisableBanner != null) {
                OnDisableBanner();
            }
        }
        /// <summary>
        /// Raises the same event as the back button, without touching the banner.
        /// </summary>
        private void TestButtonPressed() {
            if (OnBackButtonPressed != null) {
                OnBackButtonPressed();
            }
        }

        /// <summary>
        /// Hides the garage button; no code in this class shows it again.
        /// </summary>
        public void HideGarageButton() {
            TruckButton.gameObject.SetActive(false);
        }
    }
}
