// Career (legacy) missions: selection in the menu, dailies, driving one in the game scene, the Christmas mission.
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Drives the career menu and the game scene end to end through Play and EngineHost. Tests seed
/// saved values in the Play.Start callback before launch, open a mode, tap cards by path, and check
/// texts, shown objects, PlayerPrefs and GameData state. Taps step one frame and scene changes wait
/// a second, so asserts see the state after the frame that handled them. StopAt moves the truck
/// into a location's zone, which drives pickup and delivery without steering. Clock-based tests
/// write cooldown times in seconds since local midnight, the same scale as Now.
/// </summary>
public class CareerTests
{
  /// <summary>
  /// Inside this class Screen means the mission screen, not UnityEngine.Screen, so the static pixel
  /// size is out of reach here by that name.
  /// </summary>
  static MissionScreen Screen => MissionScreen.instance;
  static GameObject Obj(string path) => Commands.Find(path);
  /// <summary>
  /// Steps one frame after the click so whatever the click sets up is in place before the next
  /// assert.
  /// </summary>
  static void Tap(string path) { Commands.Click(Obj(path)); EngineHost.Step(1); }
  /// <summary>
  /// Seconds since local midnight, the unit the cooldown start times are saved in; at 14:05:30 it
  /// is 14*3600 + 5*60 + 30 = 50730.
  /// </summary>
  static int Now => DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second;

  /// <summary>
  /// Clicks the mode's button by its label, then gives the menu two frames to build the mission
  /// screen.
  /// </summary>
  static void OpenCareer(string mode = "Realistic") { Play.Click(mode); EngineHost.Step(2); }

  [Fact]
  public void RealisticShowsTheJobsOfACategoryAndAcceptStartsTheGameWithTheChosenOne()
  {
    Play.Start();
    OpenCareer();
    Assert.Equal("Pick Up Trailer", Play.Text("MissionSelection/PickUpTrailer/Description"));
    Tap("DeliveryMissionDay");
    Tap("Job1");
    var jobs = GameData.instance.GeneratedMissions.Where(m => m.curCategory == MissionManager.MissionCategory.DeliveryMissionDay).ToList();
    // Job1 is the second card, so the test checks it against the second generated mission of the
    // category.
    var job = jobs[1];
    Assert.Equal("Day Delivery", Play.Text("MissionDescription/Title"));
    Assert.Equal(job.startLocation.name + " - " + job.endLocation.name, Play.Text("Job1/Destination"));
    Assert.Equal(job.Distance + " Kilometer", Play.Text("Job1/Distance"));
    // The sprite name is derived from the cargo class: 0 gives "Class A", 1 gives "Class B".
    Assert.Equal("Class " + (char)('A' + job.CargoClass), Obj("Job1/CargoClass").GetComponent<UnityEngine.UI.Image>().sprite.name);
    Assert.Equal("DeliveryMissionDay", Obj("Job1/MissionTitleImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
    // Only the tapped card shows its Selected marker.
    Assert.True(Shown("Job1/Selected") && !Shown("Job0/Selected"));
    Assert.Equal("Pick up the cargo in <color=orange>" + job.cargoLocation.name + "</color>", Play.Text("MissionDescription/PickupGoal"));
    Assert.Equal(job.Reward + ",-", Play.Text("MissionDescription/CashReward"));
    Assert.Equal(job.XPReward + " XP", Play.Text("MissionDescription/XPReward"));
    Assert.False(Shown("MissionDescription/BonusObject"));

    Tap("MissionDescription/Accept");
    // The accept loads the game scene, and a second of waiting lets GameManager come up.
    EngineHost.Wait(1f);
    Assert.True(GameManager.instance != null);
    Assert.Same(job, GameData.instance.curMission);
    Assert.Equal(GameData.GameState.Realistic, GameData.instance.gameState);
    // The cargo waits at its location, whose zone is open for the pickup.
    Assert.NotNull(job.curTrailer);
    // Before the pickup only the cargo zone is open, and the end zone stays shut.
    Assert.True(job.cargoLocation.myDropOff.gameObject.activeSelf);
    Assert.False(job.endLocation.myDropOff.gameObject.activeSelf);
  }

  static MissionManager.Mission AcceptFirst(string card)
  {
    // The card is tapped first so the description panel holds its mission when Accept is pressed.
    Tap(card);
    Tap("MissionDescription/Accept");
    EngineHost.Wait(1f);
    // The accepted mission is read back from GameData, where the game scene keeps it.
    return GameData.instance.curMission;
  }

  /// <summary>Stops the truck in a location's zone, the zone just behind it.</summary>
  static void StopAt(Location location)
  {
    var truck = GameData.instance.curPlayer.transform;
    // A known heading makes the +3 z offset land the truck the same way in every run.
    truck.rotation = Quaternion.identity;
    truck.position = location.transform.position + new Vector3(0, 0, 3);
    // Five frames let the zone's triggers and the mission logic react to the new position.
    EngineHost.Step(5);
  }

  [Fact]
  public void TheCargoIsPickedUpAtItsLocationAndDeliveredAtTheEndForTheRewardAndTheEndScreen()
  {
    Play.Start(dir => PlayerPrefs.SetInt(GameData.Tutorial_Save_key, 1));
    OpenCareer();
    var job = AcceptFirst("DeliveryMissionDay");
    Assert.Equal(job.startLocation.transform.position, GameData.instance.curPlayer.transform.position);
    int cash = Account.instance.SoftCurrency, xp = Account.instance.Experience;
    StopAt(job.endLocation);
    // Reaching the end before the pickup does not finish the job.
    Assert.False(Shown("EndScreen"));
    StopAt(job.cargoLocation);
    // After the pickup, the mission's trailer becomes the game's current trailer.
    Assert.Same(job.curTrailer.GetComponent<Trailer>(), GameData.instance.curTrailer);
    Assert.False(job.cargoLocation.myDropOff.gameObject.activeSelf);
    Assert.True(job.endLocation.myDropOff.gameObject.activeSelf);
    // The GPS route now runs from the pickup block to the end block.
    Assert.Equal(job.cargoLocation.myBlock, GPS.instance.Route.First());
    Assert.Equal(job.endLocation.myBlock, GPS.instance.Route.Last());

    StopAt(job.endLocation);
    Assert.Equal(cash + job.Reward, Account.instance.SoftCurrency);
    // The cash and XP are saved at delivery, not just held in Account.
    Assert.Equal(cash + job.Reward, PlayerPrefs.GetInt("SoftCurrency"));
    Assert.Equal(xp + job.XPReward, PlayerPrefs.GetInt("Experience"));
    Assert.Equal("Cargo delivered to " + job.endLocation.name + "!", Play.Text("EndScreen/Title"));
    Assert.Equal(job.Reward + ",-", Play.Text("EndScreen/CashReward"));
    // The end screen stops game time.
    Assert.Equal(0f, Time.timeScale);
    Tap("EndScreen/BackToMenu");
    EngineHost.Wait(1f);
    Assert.True(Shown("Canvas/MainMenu"));
    // Compared with == so that a destroyed trailer counts as null.
    Assert.True(job.curTrailer == null);
    // A second job of the launch, at stops the first one switched off with the truck inside.
    OpenCareer();
    job = AcceptFirst("DeliveryMissionDay");
    cash = Account.instance.SoftCurrency;
    StopAt(job.cargoLocation);
    StopAt(job.endLocation);
    Assert.Equal(cash + job.Reward, Account.instance.SoftCurrency);
  }

  [Fact]
  public void ATowingTruckCouplesTheTrailerStandingInThePickupZoneWhichOpensTheEnd()
  {
    // Saved before launch so that the chosen truck is the one driven in this test.
    Play.Start(dir => PlayerPrefs.SetInt("CurrentTruck", 2));
    OpenCareer();
    var job = AcceptFirst("PickUpTrailer");
    StopAt(job.cargoLocation);
    // Three seconds give the towing truck time to couple the trailer.
    EngineHost.Wait(3f);
    Assert.Same(job.curTrailer.GetComponent<Trailer>(), GameData.instance.curTrailer);
    // A CharacterJoint on the player is the sign the trailer is coupled.
    Assert.NotNull(GameData.instance.curPlayer.GetComponent<CharacterJoint>());
    Assert.True(job.endLocation.myDropOff.gameObject.activeSelf);
    Assert.Equal(job.endLocation.myBlock, GPS.instance.Route.Last());
  }

  [Fact]
  public void DeliveringADailyPaysItsRewardAndStartsItsSavedCooldown()
  {
    Play.Start();
    OpenCareer();
    Tap("DailiesTab");
    Tap("Daily0");
    Tap("MissionDescription/Accept");
    EngineHost.Wait(1f);
    var job = GameData.instance.curMission;
    Assert.True(job.isDaily);
    int cash = Account.instance.SoftCurrency;
    StopAt(job.cargoLocation);
    StopAt(job.endLocation);
    // Daily0 pays 2000, the same reward the cooldown test reads from the generated dailies.
    Assert.Equal(cash + 2000, Account.instance.SoftCurrency);
    Assert.Equal(1, PlayerPrefs.GetInt("Daily0CooldownStarted"));
    Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("Daily0CooldownStartDay"));
    // The saved start time lies within five seconds before now, in seconds since midnight.
    Assert.InRange(Now - PlayerPrefs.GetInt("Daily0CooldownStartTime"), 0, 5);
  }

  [Theory]
  [InlineData(12 * 60, "DeliveryMissionDay", "DeliveryMissionNight")]
  [InlineData(22 * 60, "DeliveryMissionNight", "DeliveryMissionDay")]
  public void OnlyTheDeliveryCardOfTheSavedClocksTimeOfDayOpens(int minutes, string open, string locked)
  {
    // Minutes of the saved clock: 12*60 = 720 is noon, and 22*60 = 1320 is ten at night.
    Play.Start(dir => PlayerPrefs.SetInt("CurrentTime", minutes));
    OpenCareer("Arcade");
    Assert.True(Shown(locked + "/Locked"));
    Assert.False(Shown(open + "/Locked"));
    Tap(locked);
    // A locked card opens no description.
    Assert.False(Shown("MissionScreen/MissionDescription"));
    Tap(open);
    Assert.True(Shown("MissionScreen/MissionDescription"));
    // The title is looked up by the category's enum value, parsed from the card's name.
    Assert.Equal(Constants.instance.CategoryTitles[(int)Enum.Parse<MissionManager.MissionCategory>(open)], Play.Text("MissionDescription/Title"));
  }

  [Fact]
  public void EveryCategoryGetsItsJobsBetweenThreeDifferentStopsPaidByDistance()
  {
    Play.Start();
    OpenCareer();
    var missions = GameData.instance.GeneratedMissions;
    // Sixteen missions at four per category mean the enum has four categories.
    Assert.Equal(16, missions.Count);
    foreach (MissionManager.MissionCategory cat in Enum.GetValues(typeof(MissionManager.MissionCategory)))
      Assert.Equal(4, missions.Count(m => m.curCategory == cat));
    foreach (var m in missions)
    {
      Assert.Equal(3, new[] { m.startLocation, m.cargoLocation, m.endLocation }.Distinct().Count());
      // The reward grows by a quarter per category step; at distance 10 in category 2 it is
      // round(10*150*1.5) = 2250, and the XP is 10*20 = 200.
      Assert.Equal(Mathf.RoundToInt(m.Distance * 150 * (1 + 0.25f * (int)m.curCategory)), m.Reward);
      Assert.Equal(m.Distance * 20, m.XPReward);
      // No cargo class above the player's licence is handed out.
      Assert.InRange(m.CargoClass, 0, (int)Account.instance.License);
    }
  }

  [Fact]
  public void WithFewerThanThreeStopsNoJobIsMade()
  {
    Play.Start();
    // Only two stops are kept, one short of the three different stops a job needs.
    foreach (var stop in UnityEngine.Object.FindObjectsOfType<Location>().Skip(2)) UnityEngine.Object.Destroy(stop.gameObject);
    // One frame lets the destroyed stops go away before the missions are generated.
    EngineHost.Step(1);
    OpenCareer();
    Assert.Empty(GameData.instance.GeneratedMissions);
    Assert.Empty(GameData.instance.GeneratedDailyMissions);
  }

  [Fact]
  public void ATruckWithAGoldMultiplierShowsItsBonusCash()
  {
    Play.Start();
    // A 1.5 multiplier adds half the reward, so a 1000 reward shows "+ 500 Bonus cash!" after the
    // int cast.
    Database.instance.AllTrucks[0].myStats.GoldMultiplier = 1.5f;
    OpenCareer();
    Tap("Fragile");
    var job = Screen.categoryCards[0].curMission;
    Assert.True(Shown("MissionDescription/BonusObject"));
    Assert.Equal("+ " + (int)(job.Reward * 0.5f) + " Bonus cash!", Play.Text("BonusObject/CashBonusReward"));
  }

  [Fact]
  public void APickupWithTruckZeroOffersARentedTruckAtHalfTheRewardUntilTheRentEnds()
  {
    Play.Start();
    OpenCareer();
    Tap("PickUpTrailer");
    var job = Screen.categoryCards[0].curMission;
    int reward = job.Reward;
    Tap("MissionDescription/Accept");
    // With truck 0 the pickup does not start; it offers the rental first.
    Assert.True(Shown("MissionDescription/RentATruck"));
    Tap("RentATruck/Rent");
    Assert.Equal(1, Account.instance.CurrentTruck);
    // Integer halving, so an odd reward of 2251 becomes 1125.
    Assert.Equal(reward / 2, job.Reward);
    Assert.True(MissionManager.instance.truckRented);
    EngineHost.Wait(1f);
    Assert.Same(job, GameData.instance.curMission);
    Assert.Equal("Truck 1(Clone)", GameData.instance.curPlayer.name);
    // Called directly, without tapping, to leave the game for the menu.
    GameManager.instance.endScreen.BackToMenu();
    EngineHost.Wait(1f);
    Assert.Equal(0, Account.instance.CurrentTruck);
    Assert.Equal(0, PlayerPrefs.GetInt("CurrentTruck"));
    Assert.False(MissionManager.instance.truckRented);
  }

  [Fact]
  public void QuittingARentedPickupFromThePauseReportsItsCategoryAndEndsTheRental()
  {
    Play.Start(dir => PlayerPrefs.SetInt(GameData.Tutorial_Save_key, 1));
    OpenCareer();
    Tap("PickUpTrailer");
    Tap("MissionDescription/Accept");
    Tap("RentATruck/Rent");
    EngineHost.Wait(4f);                              // the loading screen, then the ignition's hint
    Play.Click("Ignition");
    Play.Click("HUD/PauseButton");
    EngineHost.Wait(1f);
    // Cleared so that the assert below sees only events logged by the quit.
    GoogleAnalyticsV3.Logged.Clear();
    Play.Click("World/Pause/Quit");
    Assert.Contains("Analytics event Mission/Quit: PickUpTrailer", GoogleAnalyticsV3.Logged);
    // Quitting sets the saved truck back to 0 at once, before the menu scene loads.
    Assert.Equal(0, PlayerPrefs.GetInt("CurrentTruck"));
    EngineHost.Wait(1f);
    Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
  }

  [Fact]
  public void DailiesNeedTheirLicenceAndAPlayedOneCoolsDownForAnHourWithACountdown()
  {
    Play.Start(dir => {
      PlayerPrefs.SetInt("Daily0CooldownStarted", 1);
      PlayerPrefs.SetInt("Daily0CooldownStartDay", DateTime.Now.DayOfYear);
      // The cooldown started half an hour ago, so about 30 minutes remain.
      PlayerPrefs.SetInt("Daily0CooldownStartTime", Now - 1800);
    });
    OpenCareer();
    Tap("DailiesTab");
    Assert.Equal(3, GameData.instance.GeneratedDailyMissions.Count);
    Assert.Equal(2000, GameData.instance.GeneratedDailyMissions[0].Reward);
    EngineHost.Step(2);
    // Shows 0:29 or 0:30 depending on whether a second has passed since the start was saved.
    Assert.Matches(@"New reward in: \n 0:(29|30):\d\d", Play.Text("Daily0/Timer"));
    Assert.False(Shown("Daily1/Timer"));
    // On cooldown, and above the licence (class A), nothing opens.
    foreach (var daily in new[] { "Daily0", "Daily1", "Daily2" }) Tap(daily);
    Assert.False(Shown("MissionScreen/MissionDescription"));
    // With a class B licence, Daily1 opens and shows its 4000 reward.
    Account.instance.License = Account.LicenseType.ClassB;
    Tap("Daily1");
    Assert.True(Shown("MissionScreen/MissionDescription") && Shown("MissionDescription/DailyJob"));
    Assert.Equal("4000,-", Play.Text("MissionDescription/CashReward"));
  }

  [Fact]
  public void ACooldownEndsAfterAnHourOrOnAnotherDayAndTheEndIsSaved()
  {
    Play.Start(dir => {
      for (int i = 0; i < 2; i++) PlayerPrefs.SetInt("Daily" + i + "CooldownStarted", 1);
      PlayerPrefs.SetInt("Daily0CooldownStartDay", DateTime.Now.DayOfYear);
      // Exactly an hour ago, the point at which the cooldown ends.
      PlayerPrefs.SetInt("Daily0CooldownStartTime", Now - 3600);
      // Yesterday at the current time, which ends the cooldown through the day change alone.
      PlayerPrefs.SetInt("Daily1CooldownStartDay", DateTime.Now.DayOfYear - 1);
      PlayerPrefs.SetInt("Daily1CooldownStartTime", Now);
    });
    OpenCareer();
    Tap("DailiesTab");
    EngineHost.Step(2);
    Assert.False(Database.instance.AllDailies[0].cooldownStarted || Database.instance.AllDailies[1].cooldownStarted);
    // Both ended cooldowns are cleared in PlayerPrefs as well, not only in memory.
    Assert.Equal(0, PlayerPrefs.GetInt("Daily0CooldownStarted") + PlayerPrefs.GetInt("Daily1CooldownStarted"));
    Tap("Daily0");
    Assert.True(Shown("MissionScreen/MissionDescription"));
  }

  [Fact]
  public void WithoutThePackTheChristmasCardAsksToBuyItAndBillingLeavesItLocked()
  {
    Play.Start();
    OpenCareer();
    Assert.True(Shown("ChristmasCard/NotPurchased"));
    Assert.False(Shown("ChristmasCard/Purchased") || Shown("ChristmasCard/Locked"));
    Tap("ChristmasCard");
    EngineHost.Wait(1f);
    // Without the pack no game scene loads.
    Assert.True(GameManager.instance == null);
    Assert.False(GameData.instance.ChristmasMission.isChristmas);
    // The purchase attempt saves neither the pack nor a cooldown.
    Assert.Equal(0, PlayerPrefs.GetInt("e34_pack_santatruck"));
    Assert.Equal(0, PlayerPrefs.GetInt("ChristmasCooldownStarted"));
  }

  [Fact]
  public void WithThePackTheChristmasMissionStartsAndThenCoolsDownForADay()
  {
    Play.Start(dir => PlayerPrefs.SetInt("e34_pack_santatruck", 1));
    OpenCareer();
    Assert.True(Shown("ChristmasCard/Purchased"));
    Tap("ChristmasCard");
    // The cooldown is saved at the tap, before the scene loads.
    Assert.Equal(1, PlayerPrefs.GetInt("ChristmasCooldownStarted"));
    EngineHost.Wait(1f);
    Assert.True(GameManager.instance != null);
    Assert.True(GameData.instance.curMission.isChristmas);
    Assert.Same(GameData.instance.ChristmasMission, GameData.instance.curMission);
    // The Christmas mission swaps the road atlas for its Christmas texture.
    Assert.Equal("Roads Christmas", WorldManager.instance.RoadAtlas.mainTexture.name);

    // A relaunch keeps PlayerPrefs, so the saved cooldown carries over to the new run.
    Play.Relaunch();
    OpenCareer();
    Assert.True(Shown("ChristmasCard/Locked"));
    EngineHost.Step(2);
    var toMidnight = 24 * 3600 - (int)System.DateTime.Now.TimeOfDay.TotalSeconds; // where the day change ends it
    // The hour digit is the whole hours left to midnight; at 10:00 that is 50400/3600 = 14.
    Assert.Matches(@"New mission in: \n " + toMidnight / 3600 + @":\d\d:\d\d", Play.Text("ChristmasCard/Timer"));
    Tap("ChristmasCard");
    EngineHost.Wait(1f);
    // A locked Christmas card starts no game.
    Assert.True(GameManager.instance == null);
  }
}
