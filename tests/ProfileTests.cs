/*
 * Drives the menu scene end to end through the Play helpers. Each test starts on its own fresh
 * save folder and seeds PlayerPrefs in the launch callback, so the menu reads those values at
 * start. It then clicks objects by name or path and checks the text on screen, the saved prefs and
 * the state of the Account, Garage and AchievementManager singletons. Relaunch keeps the save
 * folder, so a value written before it must come back after it. A test that changes truck stats on
 * the shared database puts them back in a finally block, so later tests see the prefab values
 * again.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Example;
using Xunit;
using static Play;

// The menu's profile jobs: level-up, garage, trucks, upgrades, paint, licences, achievements,
// settings, top bar and Back, social buttons.
public class ProfileTests
{
  /// <summary>
  /// Returns the dump that the "show" command prints for an object; the tests search its lines for
  /// texts, sliders, toggles and child objects.
  /// </summary>
  static string Show(string path) => Play.Run("show " + path);
  /// <summary>
  /// Truck i is its position in Database's AllTrucks list, and the garage names and prefs keys
  /// follow the same index: "Truck 1" in the garage, "Truck 1Unlocked" in prefs.
  /// </summary>
  static Stats Truck(int i) => Database.instance.AllTrucks[i].myStats;
  static AchievementManager.Achievement Achievement(string name) => AchievementManager.instance.Achievements.Find(a => a.Name == name);

  /// <summary>
  /// Seeds both currencies before launch so the menu and top bar read them at start, then opens the
  /// garage from the main menu on truck 0.
  /// </summary>
  static void OpenGarage(int soft = 0, int hard = 0)
  {
    Play.Start(dir => { PlayerPrefs.SetInt("SoftCurrency", soft); PlayerPrefs.SetInt("HardCurrency", hard); });
    Play.Click("MainMenu/Garage");
  }

  [Fact]
  public void XpAtTheThresholdLevelsUpWhenTheMenuShowsAndClosingChecksAgain()
  {
    // 260 experience at launch covers two level-ups in a row: the first window shows at once, and
    // closing it checks again and shows the second. The two levels use 250 and leave 10 of the
    // next 200. PlayerLevel is saved one below the level shown, so a saved 2 reads "Level 3", and
    // each level here pays 2 gold, 0 → 2 → 4.
    Play.Start(dir => PlayerPrefs.SetInt("Experience", 260));
    Assert.Equal("Level 2", Play.Text("LevelUp/Level"));
    Assert.Equal("+2", Play.Text("LevelUp/Reward"));
    Assert.Equal("Level 2", Play.Text("TopBar/Level"));
    Assert.Equal("2", Play.Text("TopBar/HardCurrency"));
    Play.Click("LevelUp/Close");
    EngineHost.Wait(1f);
    Assert.Equal("Level 3", Play.Text("LevelUp/Level"));
    Assert.True(Shown("LevelUp"));
    Assert.Equal("Level 3", Play.Text("TopBar/Level"));
    Assert.Contains("[slider 10/200] TopBar/LevelFill", Show("TopBar"));
    Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));
    Assert.Equal(10, PlayerPrefs.GetInt("Experience"));
    Assert.Equal(4, PlayerPrefs.GetInt("HardCurrency"));
  }

  [Fact]
  public void BelowTheThresholdNothingHappensAndTheTopLevelPaysTen()
  {
    // 99 experience stays below the first threshold, so no window opens and the bar keeps Level 1.
    Play.Start(dir => PlayerPrefs.SetInt("Experience", 99));
    Assert.False(Shown("LevelUp"));
    Assert.Equal("Level 1", Play.Text("TopBar/Level"));

    // A saved 48 shows as Level 49; rising to 49 (shown as Level 50) reaches the top level, which
    // pays 10 gold instead of 2, even though 100000 experience would cover more levels.
    Play.Start(dir => { PlayerPrefs.SetInt("PlayerLevel", 48); PlayerPrefs.SetInt("Experience", 100000); });
    Assert.Equal("+10", Play.Text("LevelUp/Reward"));
    Play.Click("LevelUp/Close");
    Assert.Equal(49, Account.instance.PlayerLevel); // no further check at the top level
    Play.Relaunch(); // nor when the menu opens
    Assert.Equal("Level 50", Play.Text("TopBar/Level"));
    Assert.Equal(10, Account.instance.HardCurrency);
  }

  [Fact]
  public void GarageBrowsesTheTrucksWithTheirButtonsAndClosesBackToTheMenu()
  {
    // The soft balance is printed with a dot as the thousands separator, so 1500 reads "1.500".
    OpenGarage(1500, 7);
    Assert.Equal("Truck 0", Play.Text("Garage/Name"));
    Assert.Equal("1.500", Play.Text("Money/Soft"));
    Assert.Equal("7", Play.Text("Money/Hard"));
    Assert.True(Shown("Garage/Equipped") && Shown("Garage/Upgrades"));
    Assert.Contains("Garage/Upgrades/EngineUpgrade/UpgradeSoft/Price: \"1.000\"", Show("Garage"));
    Assert.False(Shown("MainMenu"));
    // Truck 1 is not owned, so it shows buy prices in both currencies and hides the upgrade panel.
    Play.Click("Garage/Next");
    Assert.Equal("Truck 1", Play.Text("Garage/Name"));
    Assert.Equal("25.000", Play.Text("BuySoft/Price"));
    Assert.Equal("25", Play.Text("BuyHard/Price"));
    Assert.False(Shown("Garage/Upgrades") || Shown("LicenseRequired"));
    // Two Prevs from truck 1 go 1 → 0 → 3, so the list wraps to its last truck; truck 3 is the one
    // that needs a licence.
    Play.Click("Garage/Prev"); Play.Click("Garage/Prev");
    Assert.Equal("Truck 3", Play.Text("Garage/Name")); // wraps below the first
    Assert.Equal("ClassC License required", Play.Text("LicenseRequired/Text"));
    Play.Click("Garage/Next");
    Assert.Equal("Truck 0", Play.Text("Garage/Name")); // and past the last
    // Only the selected truck's preview clone is active; the other clones stay in the scene,
    // hidden.
    Assert.True(Commands.Find("Truck 0(Clone)").activeSelf && !Commands.Find("Truck 3(Clone)").activeSelf);

    // Back hides the garage and its preview trucks at once, but the clones are gone only one frame
    // later, which is why Find throws only after the Step.
    Play.Click("TopBar/BackBtn");
    Assert.True(Shown("MainMenu"));
    Assert.False(Shown("Canvas/Garage") || Shown("MenuTrucks"));
    EngineHost.Step(1);
    Assert.Throws<System.ArgumentException>(() => Commands.Find("Truck 0(Clone)"));
    Play.Click("TopBar/GarageBtn");
    Assert.True(Shown("Canvas/Garage"));
  }

  [Fact]
  public void StoreOnlyTrucksAndTheGoldBonusShowTheirNotes()
  {
    // The stats changed here live on shared database objects, so the finally block puts the prefab
    // values back even when an assertion fails.
    OpenGarage();
    try { StoreOnly(); }
    finally { Truck(2).BoughtByIAP = "truck2_pack"; Truck(1).Unlocked = false; } // prefab values
  }

  static void StoreOnly()
  {
    // Truck 2 is store-only: it shows the "Not for sale" note and its gold bonus note, and has
    // neither Buy nor Equip.
    Garage.instance.SetTruckTo(2);
    Assert.Equal("Not for sale", Play.Text("StoreOnly/Text"));
    Assert.Equal("25% more Cash!", Play.Text("GoldBonus/Text"));
    Assert.False(Shown("Garage/NotEquipped/Buy") || Shown("Garage/NotEquipped/Equip"));

    // With its pack in the open shop, the pack is offered; a locked truck has no Equip.
    Truck(1).Unlocked = true;
    Truck(2).BoughtByIAP = "e34_pack_santatruck";
    Play.Click("TopBar/BackBtn");
    Play.Click("MainMenu/Shop");
    Play.Click("TopBar/GarageBtn");
    // Truck 1 is now unlocked but not equipped, so Equip shows for it.
    Garage.instance.SetTruckTo(1);
    Assert.True(Shown("Garage/NotEquipped/Equip"));
    Play.Click("Garage/Next");
    Assert.True(Shown("IAPPack"));
    Assert.False(Shown("Garage/NotEquipped/Equip") || Shown("StoreOnly"));
    // Relaunch sets Unibiller.TestOnlyPaid to false, so buying the pack does not unlock truck 2.
    Play.Click("IAPPack/Buy");
    Assert.False(Truck(2).Unlocked); // the store answers unpaid
  }

  [Fact]
  public void BuyingATruckPaysUnlocksEquipsSavesAndCountsTheAchievement()
  {
    // Truck 1 costs 25000 soft, so 30000 leaves 5000. The purchase also equips the truck
    // (CurrentTruck 1), saves "Truck 1Unlocked" and counts one towards Collector, whose popup
    // shows.
    OpenGarage(30000);
    Play.Click("Garage/Next");
    Play.Click("BuySoft");
    Assert.Equal(5000, Account.instance.SoftCurrency);
    Assert.Equal("5.000", Play.Text("TopBar/SoftCurrency"));
    Assert.Equal(1, PlayerPrefs.GetInt("CurrentTruck"));
    Assert.Equal(1, PlayerPrefs.GetInt("Truck 1Unlocked"));
    Assert.True(Shown("Garage/Equipped"));
    Assert.Equal(1, Achievement("Collector").curAmount);
    Assert.True(Shown("AchievementPopup"));

    // Equipping truck 0 again writes CurrentTruck 0 at once. After Relaunch, the unlock of truck 1
    // is read back from prefs and truck 2 stays locked.
    Play.Click("Garage/Prev");
    Play.Click("Garage/NotEquipped/Equip");
    Assert.Equal(0, PlayerPrefs.GetInt("CurrentTruck"));
    Play.Relaunch();
    Assert.True(Truck(1).Unlocked);
    Assert.False(Truck(2).Unlocked);
  }

  [Fact]
  public void WithoutEnoughCurrencyTheShortScreenShowsAndNothingChanges()
  {
    // Each balance is one short of truck 1's price of 25000 soft or 25 gold, so both buttons open
    // the short-of-money screen and no currency, unlock, equip or achievement changes.
    OpenGarage(24999, 24);
    Play.Click("Garage/Next");
    Play.Click("BuySoft");
    Assert.True(Shown("NotEnoughCurrency"));
    Play.Click("NotEnoughCurrency/Close");
    Play.Click("BuyHard");
    Assert.True(Shown("NotEnoughCurrency"));
    Assert.Equal(24999, Account.instance.SoftCurrency);
    Assert.Equal(24, Account.instance.HardCurrency);
    Assert.False(Truck(1).Unlocked);
    Assert.Equal(0, Account.instance.CurrentTruck);
    Assert.Equal(0, Achievement("Collector").curAmount);
  }

  [Fact]
  public void UpgradesCostTheSquareOfTheNextLevelAreSavedAndReachTheDrivingTruck()
  {
    // Moving an upgrade to level n costs 1000 × n² soft or 10 × n² gold, so the first engine
    // upgrade takes 1000 (5000 → 4000) and the next shows "4.000". Each level is saved under
    // "Truck 0" plus the upgrade's index: the engine at 0, the tires at 1.
    OpenGarage(5000, 100);
    Play.Click("EngineUpgrade/UpgradeSoft");
    Assert.Equal(4000, Account.instance.SoftCurrency);
    Assert.Equal(1, PlayerPrefs.GetInt("Truck 00"));
    Assert.Equal("4.000", Play.Text("EngineUpgrade/UpgradeSoft/Price"));
    Assert.Equal("340", Play.Text("Stats/Handling"));
    Play.Click("EngineUpgrade/UpgradeHard");
    Assert.Equal(60, Account.instance.HardCurrency); // 10 * 2²
    // Big Spender counts the gold spent, 40 here.
    Assert.Equal(40, Achievement("Big Spender").curAmount);
    Play.Click("Upgrades/Tracks/Tires");
    // The first tires upgrade takes 800 here (4000 → 3200); afterwards the first weight block
    // shows green and the second yellow.
    Play.Click("TiresUpgrade/UpgradeSoft");
    Assert.Equal(3200, Account.instance.SoftCurrency);
    Assert.Equal(1, PlayerPrefs.GetInt("Truck 01"));
    Assert.Equal(Color.green, Commands.Find("WeightBlocks/Block0").GetComponent<Image>().color);
    Assert.Equal(Color.yellow, Commands.Find("WeightBlocks/Block1").GetComponent<Image>().color);

    Play.Click("TopBar/BackBtn");
    // Sets the tutorial save key before Free Ride; the drive below then reads the engine level
    // bought in the garage from the player's drive train.
    PlayerPrefs.SetInt(GameData.Tutorial_Save_key, 1);
    Play.Click("MainMenu/FreeRide");
    EngineHost.Wait(1f);
    var drive = GameData.instance.curPlayer.myDriveTrain;
    Assert.Equal(380f, drive.maxPower, 3); // 300 + (500 - 300) / 5 * 2
  }

  [Fact]
  public void UpgradesStopAtTheCapAndAllFourCountTheFullUpgrade()
  {
    // Seeds a large balance and saved upgrade levels so that a single exhaust click is enough for
    // Tuner to count 1.
    Play.Start(dir => {
      PlayerPrefs.SetInt("SoftCurrency", 1000000);
      PlayerPrefs.SetInt("Truck 00", 4); PlayerPrefs.SetInt("Truck 01", 4); PlayerPrefs.SetInt("Truck 02", 3);
    });
    Play.Click("MainMenu/Garage");
    Play.Click("Upgrades/Tracks/Exhaust");
    Play.Click("ExhaustUpgrade/UpgradeSoft");
    Assert.Equal(1, Achievement("Tuner").curAmount);
    // Three more clicks bring the counter to 7. The exhaust tab then ends disabled and switched
    // off with its panel hidden, while the engine tab stays usable.
    for (int i = 0; i < 3; i++) Play.Click("ExhaustUpgrade/UpgradeSoft");
    Assert.Equal(7, Truck(0).ExhaustUpgradeCounter);
    var toggle = Commands.Find("Upgrades/Tracks/Exhaust").GetComponent<Toggle>();
    Assert.False(toggle.interactable || toggle.isOn);
    Assert.False(Shown("ExhaustUpgrade"));
    Assert.True(Commands.Find("Upgrades/Tracks/Engine").GetComponent<Toggle>().interactable);
  }

  /// <summary>
  /// The material on the body of the garage's truck 0 preview; its name tells which paint is on.
  /// </summary>
  static Material Paint() => Commands.Find("Truck 0(Clone)/Body").GetComponent<Renderer>().sharedMaterial;

  [Fact]
  public void PaintPreviewsRevertsWhenLeftAndIsSavedWhenBought()
  {
    // Picking Color2 only previews it: Escape leaves customization for the garage and brings back
    // the saved White.
    OpenGarage(10000, 300);
    Play.Click("Garage/Customize");
    Assert.False(Shown("Canvas/Garage"));
    Play.Click("Colors/Color2");
    Assert.Equal("Blue", Paint().name);
    Play.Run("key Escape");
    Assert.True(Shown("Canvas/Garage") && !Shown("Customization"));
    Assert.Equal("White", Paint().name);

    Play.Click("Garage/Customize");
    // Color1 costs 3000 soft (10000 → 7000) and Color3 all 300 gold. The last paint bought, 3, is
    // saved both as curcolor and as truck 0's own metal material.
    Play.Click("Colors/Color1");
    Play.Click("Customization/BuySoft");
    Assert.Equal(7000, Account.instance.SoftCurrency);
    Play.Click("Colors/Color3");
    Play.Click("Customization/BuyHard");
    Assert.Equal(0, Account.instance.HardCurrency);
    Play.Run("key Escape");
    Assert.Equal("Black", Paint().name);
    Assert.Equal(3, PlayerPrefs.GetInt("curcolor"));
    Assert.Equal(3, PlayerPrefs.GetInt("Truck 0MetalMaterial"));

    // With no gold left, buying Color2 opens the short-of-money screen and curcolor stays 3.
    Play.Click("Garage/Customize");
    Play.Click("Colors/Color2");
    Play.Click("Customization/BuyHard");
    Assert.True(Shown("NotEnoughCurrency"));
    Assert.Equal(3, PlayerPrefs.GetInt("curcolor"));
    PlayerPrefs.SetInt("curcolor", 1);   // as when another truck was painted red last
    EngineHost.Wait(1f);
    Play.Run("key Escape");
    // The truck still shows Black after leaving, so the revert uses the truck's own saved material
    // and not curcolor.
    Assert.Equal("Black", Paint().name);
  }

  [Fact]
  public void LicencesShowTheirLocksAndBuyingOneSavesItAndRefreshesTheGarage()
  {
    // A saved level 4 shows as Level 5, and 20000 soft is exactly the class B price.
    Play.Start(dir => { PlayerPrefs.SetInt("SoftCurrency", 20000); PlayerPrefs.SetInt("PlayerLevel", 4); });
    Play.Click("MainMenu/Garage");
    Garage.instance.SetTruckTo(3);
    Assert.True(Shown("LicenseRequired"));
    // The click command reports which object covers a button instead of clicking it, so a blocked
    // Buy returns "covered by" and the name of the overlay.
    Assert.Contains("covered by LicenseRequired", Play.Run("click Buy/BuySoft"));
    Play.Click("TopBar/LicenseBtn");
    // At this level class B is neither locked nor bought, while class C is locked.
    Assert.False(Shown("BLicense/Locked") || Shown("BLicense/Purchased"));
    Assert.True(Shown("CLicense/Locked"));
    Assert.Equal("20.000", Play.Text("BLicense/BuySoft/Price"));
    Play.Click("BLicense/BuySoft");
    // The licence is saved as its enum number, so ClassB is stored as 1.
    Assert.Equal(Account.LicenseType.ClassB, Account.instance.License);
    Assert.Equal(1, PlayerPrefs.GetInt("licenseType"));
    Assert.True(Shown("BLicense/Purchased"));
    Assert.Contains("covered by Purchased", Play.Run("click BLicense/BuySoft"));
    Assert.Equal("ClassB License", Play.Text("TopBar/License"));
    Assert.True(Shown("LicenseRequired"));   // the truck needs class C
    Assert.Equal(1, Achievement("Licensed").curAmount);
    Assert.Contains("covered by Locked", Play.Run("click CLicense/BuySoft"));   // level 5 of the 15 it needs
    // The locked button never reached its handler, so no short-of-money screen opens and the
    // licence stays ClassB.
    Assert.False(Shown("NotEnoughCurrency"));
    Assert.Equal(Account.LicenseType.ClassB, Account.instance.License);
    Play.Click("LicenseUpgrade/Close");
    EngineHost.Wait(1f);
    Assert.False(Shown("LicenseUpgrade"));
  }

  [Fact]
  public void AStageShowsThePopupAndTheCardWhoseClaimPaysAndMovesOn()
  {
    // 30000 - 25000 leaves 5000, and claiming Collector I's reward of 1000 makes 6000, which is
    // saved at once.
    OpenGarage(30000);
    Play.Click("Garage/Next");
    Play.Click("BuySoft");
    Assert.True(Shown("AchievementPopup"));
    // The popup hides by itself within four seconds.
    EngineHost.Wait(4f);
    Assert.False(Shown("AchievementPopup"));

    Play.Click("TopBar/BackBtn");
    Play.Click("Realistic");
    EngineHost.Wait(1f);
    Play.Click("AchievementsTab");
    var card = Show("Card0");
    Assert.Contains("Card0/Title: \"Collector I\"", card);
    Assert.Contains("Card0/Amount: \"1/1\"", card);
    Assert.Contains("Card0/RewardBox/Reward: \"1.000\"", card);
    // Before the claim the card has no stars. After it the card moves to stage II at 1 of 3, with
    // one star and no Claim button.
    Assert.DoesNotContain("Star", card);
    Play.Click("Card0/Claim");
    Assert.Equal(6000, Account.instance.SoftCurrency);
    Assert.Equal(6000, PlayerPrefs.GetInt("SoftCurrency"));
    Assert.Equal(0, PlayerPrefs.GetInt("CollectorUnclaimedReward"));
    card = Show("Card0");
    Assert.Contains("Card0/Title: \"Collector II\"", card);
    Assert.Contains("[slider 1/3] Card0/Progress", card);
    Assert.Contains("Card0/StarSlot0/Star", card);
    Assert.False(Shown("Card0/Claim"));
    Play.Click("TopBar/BackBtn");
    EngineHost.Wait(1f);
    Assert.False(Shown("Card0"));
  }

  [Fact]
  public void AStagePassedWhileOneIsUnclaimedWaitsForItsClaimAndADoneCardShowsItsLastTitle()
  {
    // Tuner is saved as completed at stage 1, and Collector is raised twice, past both its first
    // and second stages.
    Play.Start(dir => { PlayerPrefs.SetInt("TunerCompleted", 1); PlayerPrefs.SetInt("TunercurStage", 1); });
    AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.BuyTruck, 1);
    AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.BuyTruck, 2);
    Play.Click("Realistic");
    EngineHost.Wait(1f);
    Play.Click("AchievementsTab");
    Assert.Equal("Collector I", Play.Text("Card0/Title"));
    Assert.Equal("Tuner I", Play.Text("Card1/Title"));
    // The first claim pays 1000 (0 → 1000) and moves on to stage II, which is already reached, so
    // a second claim pays 5000 more (→ 6000).
    Play.Click("Card0/Claim");
    Assert.Equal(1000, Account.instance.SoftCurrency);
    Assert.Equal("Collector II", Play.Text("Card0/Title"));
    Play.Click("Card0/Claim");
    Assert.Equal(6000, Account.instance.SoftCurrency);
  }

  [Fact]
  public void AColorModifierTintsWithThePaintOfItsIndex()
  {
    Play.Start();
    // A lone renderer with a Standard material lets the modifier be checked apart from any truck.
    var renderer = new GameObject("Preview").AddComponent<MeshRenderer>();
    renderer.sharedMaterial = new Material(Shader.Find("Standard"));
    var modifier = renderer.gameObject.AddComponent<ColorModifier>();
    modifier.Objects = new Renderer[] { renderer };
    // SetColor(1) puts the color of Database's CarMetalMaterials[1] into _Color and sets
    // _AmbientColor to mid grey.
    modifier.SetColor(1);
    Assert.Equal(Database.instance.CarMetalMaterials[1].color, renderer.material.GetColor("_Color"));
    Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), renderer.material.GetColor("_AmbientColor"));
  }

  [Fact]
  public void AnAchievementReachedInTheGameShowsItsPopupBackInTheMenu()
  {
    Play.Start();
    // Free Ride counts Free Rider at once, but its popup shows only when the Menu scene loads
    // again.
    Play.Click("MainMenu/FreeRide");
    EngineHost.Wait(1f);
    Assert.Equal(1, Achievement("Free Rider").curAmount);
    Play.Load("Menu");
    Assert.True(Shown("AchievementPopup"));
  }

  [Fact]
  public void SoundControlsAndVolumesAreSavedAndComeBackAtStart()
  {
    Play.Start();
    // Muting pauses the AudioListener and saves 1. Tilt is saved as controlType 2, and the music
    // slider's value is saved as a float.
    Play.Click("TopBar/MuteMusic");
    Assert.Equal(1, PlayerPrefs.GetInt("SoundMuted"));
    Assert.True(AudioListener.pause);
    Play.Click("TopBar/SettingsBtn");
    Play.Click("Controls/Tilt");
    Assert.Equal(2, PlayerPrefs.GetInt("controlType"));
    Play.Run("set MusicVolume/Slider Slider value 0.25");
    Assert.Equal(0.25f, PlayerPrefs.GetFloat("Music_Volume_Key"));

    // The listener is unpaused by hand before Relaunch, so the pause seen after it can only come
    // from the saved mute.
    AudioListener.pause = false;
    Play.Relaunch();
    Assert.True(AudioListener.pause);
    Assert.Contains("[toggle on] TopBar/MuteMusic", Show("TopBar"));
    var settings = (AudioSettings)EngineHost.FindAsset("AudioSettings", typeof(AudioSettings));
    settings.MusicMixer.GetFloat("Volume", out var music);
    settings.SoundMixer.GetFloat("Volume", out var sound);
    Assert.Equal(-45f, music, 3); // 20 - 80 + 15
    Assert.Equal(10.2f, sound, 3); // the default 0.94: 75.2 - 80 + 15
    Play.Click("TopBar/SettingsBtn");
    // After the relaunch the settings show the saved Tilt and 0.25, and unmuting unpauses the
    // listener.
    Assert.True(Commands.Find("Controls/Tilt").GetComponent<Toggle>().isOn);
    Assert.Contains("[slider 0.25/1] Settings/MusicVolume/Slider", Show("Settings"));
    Play.Click("TopBar/MuteMusic");
    Assert.False(AudioListener.pause);
  }

  [Fact]
  public void BackClosesTheTopmostScreenThenAsksToQuitAndQuitSaves()
  {
    // Escape closes one layer at a time: customization, then the garage, then the missions hub,
    // then the mission screen. The quit prompt comes only once none of these is open.
    OpenGarage();
    Play.Click("Garage/Customize");
    Play.Run("key Escape");
    Assert.True(Shown("Canvas/Garage") && !Shown("QuitConfirm"));
    Play.Run("key Escape");
    Assert.True(Shown("MainMenu") && !Shown("Canvas/Garage") && !Shown("QuitConfirm"));
    Play.Click("MainMenu/Missions");
    Play.Run("key Escape");
    Assert.False(MenuManager.instance.hub.gameObject.activeSelf || Shown("QuitConfirm"));
    Play.Click("MainMenu/Realistic");
    EngineHost.Wait(1f);
    Assert.True(Shown("Canvas/MissionScreen"));
    Play.Run("key Escape");
    EngineHost.Wait(1f);
    Assert.False(Shown("Canvas/MissionScreen"));
    // The Christmas popup may be open at this point; when it is, one Escape closes it before the
    // next one brings up the quit prompt.
    var christmas = MenuManager.instance.christmasPopup;
    if (christmas.gameObject.activeSelf) { Play.Run("key Escape"); Assert.False(christmas); }
    Play.Run("key Escape");
    Assert.True(Shown("QuitConfirm"));
    EngineHost.Wait(1f);
    // No closes the prompt without quitting. Yes then requests a quit and saves the money set just
    // before it.
    Play.Click("QuitConfirm/No");
    EngineHost.Wait(1f);
    Assert.False(Shown("QuitConfirm"));
    Account.instance.SoftCurrency = 77;
    Play.Run("key Escape");
    EngineHost.Wait(1f);
    Play.Click("QuitConfirm/Yes");
    Assert.True(EngineHost.QuitRequested);
    Assert.Equal(77, PlayerPrefs.GetInt("SoftCurrency"));
  }

  [Fact]
  public void SavingInTheMenuKeepsTheSavedClock()
  {
    // The clock is saved as 605 seconds; the Facebook button makes the menu save, and the saved
    // clock must still be 605 afterwards.
    Play.Start(dir => PlayerPrefs.SetInt("CurrentTime", 10 * 60 + 5));
    Play.Click("MainMenu/Facebook");
    Assert.Equal(605, PlayerPrefs.GetInt("CurrentTime"));
  }

  [Fact]
  public void GoldGainedElsewhereRefreshesTheTopBar()
  {
    Play.Start();
    // The gold is added straight through Account, not through a menu button, and the top bar still
    // updates.
    Account.instance.GainHardCurrency(5);
    Assert.Equal("5", Play.Text("TopBar/HardCurrency"));
  }

  [Fact]
  public void ASocialButtonGivesTwoGoldOnceAndStaysHidden()
  {
    // Each social button pays 2 gold and then hides. The hidden state is saved, so neither button
    // comes back after a relaunch and the total stays 4.
    Play.Start();
    Play.Click("MainMenu/Facebook");
    Assert.Equal("2", Play.Text("TopBar/HardCurrency"));
    Assert.False(Shown("MainMenu/Facebook"));
    Play.Click("MainMenu/Instagram");
    Assert.Equal(4, PlayerPrefs.GetInt("HardCurrency"));
    Play.Relaunch();
    Assert.False(Shown("MainMenu/Facebook") || Shown("MainMenu/Instagram"));
    Assert.Equal(4, Account.instance.HardCurrency);
  }
}
