// The menu scene's profile part: top bar buttons, level-up, garage with its previews, upgrades and paint,
// licence shop, achievements (cards and popup), settings, quit confirm and the social buttons.
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
  public static partial class Scenes
  {
    /// <summary>
    /// Adds a Button named name under parent with a persistent click listener that calls method by
    /// name on target, passing arg when given. Callers pass "true" or "false" to pick soft or hard
    /// currency and "-1" or "1" as browse steps, always as strings.
    /// </summary>
    static Button Tap(Transform parent, string name, Object target, string method, string arg = null)
    {
      var b = Add<Button>(name, parent);
      b.onClick.AddPersistentListener(target, method, arg);
      return b;
    }

    /// <summary>
    /// Builds a panel object, inactive unless active is true, and gives it a CanvasGroup. The quit
    /// confirm, level-up, licence shop, achievement popup and not-enough-currency screen are all
    /// made here.
    /// </summary>
    static GameObject Panel(string name, Transform parent, bool active = false)
    {
      var go = Make(name, parent, active);
      go.AddComponent<CanvasGroup>();
      return go;
    }

    /// <summary>
    /// Adds a Text under parent, empty unless text is given. The callers nest these in buttons as
    /// price labels and in cards as fields.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "") { var t = Add<Text>(name, parent); t.text = text; return t; }

    /// <summary>A graphic stretched over its parent: drawn after its siblings, it takes their taps.</summary>
    static GameObject Cover(Graphic graphic)
    {
      var rect = graphic.gameObject.AddComponent<RectTransform>();
      rect.anchorMin = Vector2.zero; rect.anchorMax = Vector2.one;
      return graphic.gameObject;
    }

    // An inspector value of a private serialized field.
    static void Inspector(object target, string field, object value) =>
      target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    /// <summary>
    /// Used below for the sound controller, AudioListener and AudioSource that each truck is given.
    /// </summary>
    static T Need<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

    /// <summary>
    /// Builds one achievement with one stage per goal. Goals and Rewards are filled in the given
    /// order, so stage i pairs goals[i] with rewards[i]. Each title is the name plus i+1 letters I;
    /// for example, goals {1, 5, 20} give "Free Rider I", "Free Rider II" and "Free Rider III".
    /// </summary>
    static AchievementManager.Achievement Achievement(string name, AchievementManager.AchievementType type, string text, int[] goals, int[] rewards)
    {
      var a = new AchievementManager.Achievement { Name = name, achievementType = type, Description = text, Stages = goals.Length };
      a.Goals.AddRange(goals); a.Rewards.AddRange(rewards);
      for (int i = 0; i < goals.Length; i++) a.Titles.Add(name + " " + new string('I', i + 1));
      return a;
    }

    /// <summary>
    /// Fills in the data on the Managers object that the profile screens read, but only where it is
    /// still missing, so data already set up is kept. MenuProfile calls it before building any UI.
    /// </summary>
    static void ProfileAssets()
    {
      var managers = GameObject.Find("Managers");
      // Levels index the experience table, so a table of 21 entries gives a MaxLevel of 20.
      managers.GetComponent<Account>().MaxLevel = managers.GetComponent<Constants>().ExperienceRequired.Length - 1; // the table's last level
      var db = managers.GetComponent<Database>();
      // Only an empty list gets the four plain Standard materials named after their colours; a
      // filled list is left alone.
      if (db.CarMetalMaterials.Count == 0)
        foreach (var paint in new[] { "White", "Red", "Blue", "Black" }) db.CarMetalMaterials.Add(new Material(Shader.Find("Standard")) { name = paint });
      // What the garage switches off in a preview and the body the paint goes on.
      for (int i = 0; i < db.AllTrucks.Count; i++)
      {
        var truck = db.AllTrucks[i].gameObject;
        var stats = db.AllTrucks[i].myStats; // a truck for sale has a price in both currencies
        // Only locked trucks are priced, and the hard price is derived first. A locked truck with
        // SoftCost 25000 and no HardCost gets 25, and the next line then sees a non-zero SoftCost
        // and leaves it. With both prices at zero, both stay zero.
        if (!stats.Unlocked && stats.HardCost == 0) stats.HardCost = stats.SoftCost / 1000;
        if (!stats.Unlocked && stats.SoftCost == 0) stats.SoftCost = stats.HardCost * 1000;
        // Need adds each of these only when GetComponent finds none on the truck.
        Need<TruckControls.SoundController>(truck); Need<AudioListener>(truck); Need<AudioSource>(truck);
        // A truck that already has a MaterialModifier keeps its renderers. Otherwise the new
        // modifier's only body renderer is a fresh MeshRenderer on a child named Body.
        if (truck.GetComponent<MaterialModifier>() == null)
          truck.AddComponent<MaterialModifier>().BodyRenderers = new Renderer[] { Add<MeshRenderer>("Body", truck.transform) };
      }
      var achievements = managers.GetComponent<AchievementManager>();
      // The eleven default achievements go in only when the list is empty; a list that already has
      // entries is kept as it is.
      if (achievements.Achievements.Count == 0)
        achievements.Achievements.AddRange(new[] {
          Achievement("Collector", AchievementManager.AchievementType.BuyTruck, "Buy % trucks", new[] { 1, 3 }, new[] { 1000, 5000 }),
          Achievement("Tuner", AchievementManager.AchievementType.FullyUpgradeTruck, "Fully upgrade % truck", new[] { 1 }, new[] { 10000 }),
          Achievement("Licensed", AchievementManager.AchievementType.GetLicense, "Get % licences", new[] { 1, 2 }, new[] { 2000, 8000 }),
          Achievement("Big Spender", AchievementManager.AchievementType.SpendGold, "Spend % gold", new[] { 50, 200 }, new[] { 1000, 4000 }),
          Achievement("Free Rider", AchievementManager.AchievementType.FreeRide, "Drive free ride % times", new[] { 1, 5, 20 }, new[] { 500, 2000, 6000 }),
          Achievement("Refueler", AchievementManager.AchievementType.Refuel, "Refuel % times", new[] { 1, 10 }, new[] { 500, 3000 }),
          Achievement("Supporter", AchievementManager.AchievementType.BuyIAP, "Buy % packs in the store", new[] { 1 }, new[] { 5000 }),
          Achievement("Graduate", AchievementManager.AchievementType.TutorialComplete, "Finish the driving lesson", new[] { 1 }, new[] { 1000 }),
          Achievement("Entrepreneur", AchievementManager.AchievementType.EmpireStart, "Start your business", new[] { 1 }, new[] { 2000 }),
          Achievement("Tycoon", AchievementManager.AchievementType.EmpireUpgrade, "Level up the headquarters % times", new[] { 1, 3 }, new[] { 3000, 9000 }),
          Achievement("Boss", AchievementManager.AchievementType.HireTrucker, "Hire % truckers", new[] { 1, 5 }, new[] { 1000, 5000 }),
        });
      // The AudioManager and its settings are created together, and only when Managers has no
      // AudioManager yet.
      if (managers.GetComponent<AudioManager>() == null)
      {
        // CreateInstance with nonPublic set to true can call a non-public parameterless
        // constructor of AudioSettings.
        var settings = (AudioSettings)System.Activator.CreateInstance(typeof(AudioSettings), true);
        settings.name = "AudioSettings";
        settings.MusicMixer = EngineHost.Asset("MusicMixer", new AudioMixer());
        settings.SoundMixer = EngineHost.Asset("SoundMixer", new AudioMixer());
        // The private OnEnable runs by reflection after both mixers are assigned, so it already
        // sees them.
        typeof(AudioSettings).GetMethod("OnEnable", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(settings, null);
        // Registered under the name "AudioSettings", which MenuProfile looks up later for the
        // volume buttons.
        EngineHost.Asset("AudioSettings", settings);
        // The manager's private _audioSettings field gets the same instance, as an inspector
        // reference would.
        Inspector(managers.AddComponent<AudioManager>(), "_audioSettings", settings);
      }
    }

    /// <summary>
    /// Builds the profile screens under the menu and wires their buttons. Order matters where one
    /// part reads another: the quit confirm must exist before MenuQuit takes it, the purchase
    /// confirm before the paint panel takes it, and the settings panel before the top bar's
    /// settings button opens it.
    /// </summary>
    static partial void MenuProfile(MenuManager menu)
    {
      // Runs first so the audio settings asset it registers can be found when the volume buttons
      // are built.
      ProfileAssets();
      var ui = menu.transform;
      var top = menu.topBar;
      var main = menu.MainMenu.transform;

      // Quit confirm, level-up, social buttons.
      menu.QuitConfirm = Panel("QuitConfirm", ui);
      // Yes calls the menu's Quit and No calls its CloseQuitConfirm; the panel starts hidden.
      Tap(menu.QuitConfirm.transform, "Yes", menu, "Quit");
      Tap(menu.QuitConfirm.transform, "No", menu, "CloseQuitConfirm");
      var levelUp = menu.levelUpScreen = Panel("LevelUp", ui).AddComponent<LevelUpScreen>();
      levelUp.LevelText = Label("Level", levelUp.transform);
      levelUp.RewardText = Label("Reward", levelUp.transform);
      // Close is wired to the LevelUpScreen itself, not to the menu.
      Tap(levelUp.transform, "Close", levelUp, "CloseLevelUp");
      menu.FacebookButton = Tap(main, "Facebook", menu, "Facebook").gameObject;
      menu.InstagramButton = Tap(main, "Instagram", menu, "Instagram").gameObject;

      // Paying: every purchase goes through the confirm, which shows "not enough" when short.
      var pay = menu.confirmPurchase = Add<ConfirmPurchase>("ConfirmPurchase", ui);
      // This screen is a child of the purchase confirm and starts active. Its Close button hides
      // it by calling SetActive with the string "false".
      pay.NotEnoughCurrencyScreen = Panel("NotEnoughCurrency", pay.transform, true);
      Label("Text", pay.NotEnoughCurrencyScreen.transform, "Not enough currency!");
      Tap(pay.NotEnoughCurrencyScreen.transform, "Close", pay.NotEnoughCurrencyScreen, "SetActive", "false");

      // Garage: one slot per truck for its preview, browse, buy/equip, upgrade rows.
      menu.MenuTrucks = Make("MenuTrucks", ui);
      var garage = menu.garage = Add<Garage>("Garage", ui);
      var g = garage.transform;
      // Places four preview slots in a row along x, 20 units apart (Slot0 at 0, Slot3 at 60), and
      // adds them to garage.Trucks in that order. The count is fixed here and does not follow
      // db.AllTrucks.
      for (int i = 0; i < 4; i++) { var slot = Make("Slot" + i, menu.MenuTrucks.transform); slot.transform.position = new Vector3(20 * i, 0, 0); garage.Trucks.Add(slot.transform); }
      garage.TruckCamera = Make("TruckCamera", menu.MenuTrucks.transform).transform;
      garage.garageManager = Add<GarageManager>("Money", g);
      garage.garageManager.SoftCurrency = Label("Soft", garage.garageManager.transform);
      garage.garageManager.HardCurrency = Label("Hard", garage.garageManager.transform);
      garage.Name = Label("Name", g);
      Tap(g, "Prev", garage, "ChangeTruck", "-1");
      Tap(g, "Next", garage, "ChangeTruck", "1");
      garage.Equipped = Make("Equipped", g);
      Label("Text", garage.Equipped.transform, "Equipped");
      var notEquipped = garage.NotEquipped = Make("NotEquipped", g);
      // Buy, Equip, the licence notice, the store-only note, the IAP pack and the reward text all
      // sit under NotEquipped.
      garage.BuyButton = Make("Buy", notEquipped.transform);
      // Both buy buttons call BuyTruck, with "true" on the soft button and "false" on the hard
      // one. Each price label is a child of its button.
      garage.BuySoftPrice = Label("Price", Tap(garage.BuyButton.transform, "BuySoft", garage, "BuyTruck", "true").transform);
      garage.BuyHardPrice = Label("Price", Tap(garage.BuyButton.transform, "BuyHard", garage, "BuyTruck", "false").transform);
      garage.EquipButton = Tap(notEquipped.transform, "Equip", garage, "EquipTruck").gameObject;
      // The licence notice is drawn over the buy buttons, which stay in sight under it.
      garage.LicenseRequired = Cover(Add<Image>("LicenseRequired", notEquipped.transform));
      garage.LicenseText = Label("Text", garage.LicenseRequired.transform);
      garage.IAPbutton = Make("StoreOnly", notEquipped.transform);
      Label("Text", garage.IAPbutton.transform, "Not for sale");
      // The IAP pack starts inactive, and its Buy button calls the pack's own OnClick.
      garage.IAPPack = Add<UnibillMenuItem>("IAPPack", notEquipped.transform, false);
      Tap(garage.IAPPack.transform, "Buy", garage.IAPPack, "OnClick");
      garage.rewardText = Label("RewardText", notEquipped.transform);
      garage.GoldBonus = Make("GoldBonus", g);
      garage.GoldTextBonus = Label("Text", garage.GoldBonus.transform);

      // Upgrades: a toggle per track (greyed out at the cap) shows its panel, whose buttons pay.
      var upgrades = garage.BuyUpgradesButtons = Make("Upgrades", g);
      var rows = garage.statContainerGroup = Add<StatContainerGroup>("Stats", upgrades.transform);
      rows.bought = Color.green; rows.active = Color.yellow; rows.empty = Color.gray;
      // Each row is a child holding seven Images, Block0 to Block6; the three rows are handling,
      // weight and horse power.
      Image[] Blocks(string name) { var row = Make(name, rows.transform); var b = new Image[7]; for (int i = 0; i < 7; i++) b[i] = Add<Image>("Block" + i, row.transform); return b; }
      rows.handlingBlocks = Blocks("HandlingBlocks"); rows.Weightblocks = Blocks("WeightBlocks"); rows.HorsePowerblocks = Blocks("HorsePowerBlocks");
      rows.amountHandlingText = Label("Handling", rows.transform); rows.amountWeightText = Label("Weight", rows.transform); rows.amountHorsePowerText = Label("HorsePower", rows.transform);
      var tracks = Add<ToggleGroup>("Tracks", upgrades.transform);
      // With allowSwitchOff, every track can be off at once, which hides all the upgrade panels.
      tracks.allowSwitchOff = true;
      // Builds one toggle and one panel per UpgradeType value, so a new enum value gets its own
      // pair.
      foreach (Garage.UpgradeType type in System.Enum.GetValues(typeof(Garage.UpgradeType)))
      {
        var toggle = Add<Toggle>(type.ToString(), tracks.transform);
        Inspector(toggle.gameObject.AddComponent<CheckStat>(), "_upgradeType", type);
        // The panel starts inactive and follows its toggle, because the toggle's bool goes
        // straight to SetActive.
        var panel = Add<StatContainerValue>(type + "Upgrade", upgrades.transform, false);
        panel.upgradeValue = type; panel.garage = garage;
        toggle.onValueChanged.AddPersistentListener(panel.gameObject, "SetActive");
        toggle.group = tracks;
        // Only the Engine track starts switched on.
        toggle.isOn = type == Garage.UpgradeType.Engine;
        var soft = Label("Price", Tap(panel.transform, "UpgradeSoft", garage, "UpgradeSelected", "true").transform);
        var hard = Label("Price", Tap(panel.transform, "UpgradeHard", garage, "UpgradeSelected", "false").transform);
        // Price labels are stored by track: Engine fills the handling fields, Tires the weight
        // fields, and any other type the horse power fields.
        if (type == Garage.UpgradeType.Engine) { rows.handlingSoftPrice = soft; rows.handlingHardPrice = hard; }
        else if (type == Garage.UpgradeType.Tires) { rows.weightSoftPrice = soft; rows.weightHardPrice = hard; }
        else { rows.horsePowerSoftPrice = soft; rows.horsePowerHardPrice = hard; }
      }

      // Paint: a colour toggle previews, the buy buttons pay; Back leaves through ValidateSetup.
      var paint = Add<CustomizationHandler>("Customization", ui, false);
      // The Customization sits on the same inactive panel as its handler and uses the shared
      // purchase confirm.
      var custom = paint.customization = paint.gameObject.AddComponent<Customization>();
      custom.confirmPurchase = pay;
      // One click opens the paint panel and then hides the garage; the two listeners are added in
      // that order.
      garage.CustomizeButton = Tap(g, "Customize", paint.gameObject, "SetActive", "true");
      garage.CustomizeButton.onClick.AddPersistentListener(garage.gameObject, "SetActive", "false");
      garage.CustomizeButton.gameObject.AddComponent<CanvasGroup>();
      var colours = Add<ToggleGroup>("Colors", paint.transform);
      colours.allowSwitchOff = true;
      for (int i = 0; i < 4; i++)
      {
        var toggle = Add<Toggle>("Color" + i, colours.transform);
        // The colour index, 0 to 3, goes on the ColorButton. The StatsContainer's Upgrade is the
        // toggle's hidden Selected child.
        toggle.gameObject.AddComponent<ColorButton>().Color = i;
        toggle.gameObject.AddComponent<WelbeVel.TruckControls.StatsContainer>().Upgrade = Make("Selected", toggle.transform, false);
        toggle.group = colours;
      }
      // Each paint buy button has two listeners: first the currency call (BuyWithSoft or
      // BuyWithHard), then BuyColor.
      var buySoft = Tap(paint.transform, "BuySoft", custom, "BuyWithSoft");
      buySoft.onClick.AddPersistentListener(custom, "BuyColor");
      // The shown paint prices are fixed text: 3.000 soft and 300 hard.
      Label("Price", buySoft.transform, "3.000");
      var buyHard = Tap(paint.transform, "BuyHard", custom, "BuyWithHard");
      buyHard.onClick.AddPersistentListener(custom, "BuyColor");
      Label("Price", buyHard.transform, "300");

      // Licences B and C, opened from the licence on the top bar.
      var licence = menu.licenseUpgrade = Panel("LicenseUpgrade", ui, true).AddComponent<LicenseUpgrade>();
      // Unlike the other panels, the licence shop starts active.
      licence.BSoftCost = 20000; licence.BHardCost = 20; licence.CSoftCost = 50000; licence.CHardCost = 50;
      foreach (var c in new[] { "B", "C" })
      {
        var row = Make(c + "License", licence.transform).transform;
        // The method name is built from the letter, giving BuyBLicense or BuyCLicense, with "true"
        // for soft and "false" for hard.
        var soft = Label("Price", Tap(row, "BuySoft", licence, "Buy" + c + "License", "true").transform);
        var hard = Label("Price", Tap(row, "BuyHard", licence, "Buy" + c + "License", "false").transform);
        // The owned mark and the lock are drawn over the whole row, its buy buttons too.
        var owned = Cover(Label("Purchased", row, "Owned"));
        // The required levels exist here only as label text: 5 for B and 15 for C.
        var locked = Cover(Label("Locked", row, "Level " + (c == "B" ? 5 : 15) + " required"));
        if (c == "B") { licence.BLocked = locked; licence.BPurchased = owned; licence.BSoftPrice = soft; licence.BHardPrice = hard; }
        else { licence.CLocked = locked; licence.CPurchased = owned; licence.CSoftPrice = soft; licence.CHardPrice = hard; }
      }
      Tap(licence.transform, "Close", licence, "CloseLicenseUpgrade");

      // Achievements: a card per achievement (stars, progress, reward, claim) and the popup.
      var cards = menu.achievementMenu = Add<AchievementMenu>("Achievements", ui);
      // Twelve cards, each starting inactive and added to AchievementCards in order.
      for (int i = 0; i < 12; i++)
      {
        var card = Add<AchievementCard>("Card" + i, cards.transform, false);
        cards.AchievementCards.Add(card);
        var t = card.transform;
        card.Title = Label("Title", t); card.Goal = Label("Goal", t); card.Amount = Label("Amount", t);
        card.Reward = Label("Reward", Make("RewardBox", t).transform);
        card.GoalSlider = Add<Slider>("Progress", t);
        card.ClaimButton = Tap(t, "Claim", card, "Claim").gameObject;
        // Each card has three star slots; Stars holds the "*" labels inside the slots, not the
        // slots themselves.
        for (int s = 0; s < 3; s++) card.Stars.Add(Label("Star", Make("StarSlot" + s, t).transform, "*").gameObject);
      }
      // The popup starts hidden, and its Open button calls the menu's OpenAchievementMenu.
      menu.AchievementPopup = Panel("AchievementPopup", ui);
      Label("Text", menu.AchievementPopup.transform, "Achievement reached!");
      Tap(menu.AchievementPopup.transform, "Open", menu, "OpenAchievementMenu");

      // Settings: volumes and control type (sound is on the top bar).
      var settings = Add<Pause>("Settings", ui, false);
      // MenuQuit sits under the main menu, not under the settings, and shares the quit confirm
      // built at the start.
      var quit = settings.menuQuit = Add<OnMainMenuQuit>("MenuQuit", main);
      quit.QuitConfirm = menu.QuitConfirm;
      var controls = Add<ToggleGroup>("Controls", settings.transform);
      // One toggle per ControlType value. SteeringWheel and Arrows get their own fields, and every
      // other value is stored as Tilt.
      foreach (Account.ControlType type in System.Enum.GetValues(typeof(Account.ControlType)))
      {
        var toggle = Add<Toggle>(type.ToString(), controls.transform);
        toggle.group = controls;
        var setup = toggle.gameObject.AddComponent<SettingsControllerSetup>();
        setup.controlType = type; setup.pause = settings;
        if (type == Account.ControlType.SteeringWheel) settings.Steering = toggle;
        else if (type == Account.ControlType.Arrows) settings.Arrows = toggle;
        else settings.Tilt = toggle;
      }
      // Found by the name that ProfileAssets registered it under.
      var audioSettings = (AudioSettings)EngineHost.FindAsset("AudioSettings", typeof(AudioSettings));
      foreach (var type in new[] { AudioType.Music, AudioType.Sound })
      {
        var volume = Add<AudioButton>(type + "Volume", settings.transform);
        // Each volume button gets the shared settings and its audio type through private fields,
        // and its slider value goes to SetVolume.
        Inspector(volume, "_settings", audioSettings); Inspector(volume, "_audioType", type);
        Add<Slider>("Slider", volume.transform).onValueChanged.AddPersistentListener(volume, "SetVolume");
      }
      // Close hides the settings panel, which the top bar's SettingsBtn shows again.
      Tap(settings.transform, "Close", settings.gameObject, "SetActive", "false");

      // Top bar: Back, sound, garage, licence shop, settings.
      top.BackBtn = Tap(top.transform, "BackBtn", top, "Back");
      // The music toggle's bool goes to the top bar's MutePressed.
      top.MuteMusic = Add<Toggle>("MuteMusic", top.transform);
      top.MuteMusic.onValueChanged.AddPersistentListener(top, "MutePressed");
      Tap(top.transform, "GarageBtn", top, "OpenGarage");
      // The licence button calls the menu, not the top bar.
      Tap(top.transform, "LicenseBtn", menu, "OpenUpgradeLicense");
      Tap(top.transform, "SettingsBtn", settings.gameObject, "SetActive", "true");
    }
  }
}
