/*
 * Plays whole sessions in the game scene the way a player reaches it: each test seeds saved
 * preferences, starts at the menu, taps Free Ride, then works the HUD by path with Play's click,
 * hold and release commands while EngineHost advances frames or game seconds. The tests read the
 * GameData, Account and InterfaceManager singletons and the current player, and sometimes set them
 * directly to reach a case quickly, such as a fragile mission, a fast fuel rate or a trailer
 * placed behind the truck. Most tests call Drive and then EngineOn, because the World HUD stays
 * inactive until the ignition starts the engine.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class SessionTests
{
  /// <summary>
  /// The player object of the running session; it is only set once Drive has reached the game
  /// scene, and it is null again after a quit to the menu.
  /// </summary>
  static Player Truck => GameData.instance.curPlayer;
  static GameObject Find(string path) => Example.Commands.Find(path);
  /// <summary>
  /// Reads the current count of the first achievement of that type; First throws if the manager
  /// holds none of it.
  /// </summary>
  static int Achieved(AchievementManager.AchievementType type) =>
    AchievementManager.instance.Achievements.First(a => a.achievementType == type).curAmount;

  /// <summary>From the menu's Free Ride button (tutorial done), with what the save holds.</summary>
  static void Drive(System.Action before = null)
  {
    // The tutorial key is set before the caller's hook, so the tap on Free Ride goes straight to
    // the game, and a hook can still overwrite any key it likes.
    Play.Start(dir => { PlayerPrefs.SetInt(GameData.Tutorial_Save_key, 1); before?.Invoke(); });
    Play.Click("FreeRide");
    while (GameManager.instance == null) EngineHost.Step();
    // Frames go on until the game manager exists, then two more are run so the scene's start-up
    // has run before a test reads the HUD.
    EngineHost.Step(2);
  }

  /// <summary>
  /// The ignition ignores taps for roughly the first 3.2 seconds of a session, as the ignition test
  /// shows, so this wait comes before the click that starts the engine.
  /// </summary>
  static void EngineOn() { EngineHost.Wait(3.2f); Play.Click("Ignition"); }

  static void Pedal(string pedal, bool down) => Play.Run((down ? "hold HUD/" : "release HUD/") + pedal);

  static Trailer TrailerBehind(float angle = 0)
  {
    // A fresh mission is needed because the spawned trailer is stored on the current mission.
    GameData.instance.curMission = new MissionManager.Mission();
    // The offset is 12 units along world minus z, turned by the angle about the vertical axis. At
    // 0 the trailer sits straight behind a truck facing plus z; at 30 it sits off to one side.
    var at = Truck.transform.position + Quaternion.Euler(0, angle, 0) * new Vector3(0, 0, -12);
    var trailer = Object.Instantiate((GameObject)EngineHost.FindAsset("Trailer 0", typeof(GameObject)), at, Truck.transform.rotation);
    GameData.instance.curMission.curTrailer = trailer;
    // Two frames let the trailer's components start so the HUD can notice it behind the truck.
    EngineHost.Step(2);
    return trailer.GetComponent<Trailer>();
  }

  [Fact]
  public void SessionStartsWithTheSavedClockTheUpgradedTruckAndTheFreeRideCount()
  {
    // The saved clock is 605 minutes and the first truck's saved upgrade level is 2; the values
    // checked below come from both.
    Drive(() => { PlayerPrefs.SetInt("CurrentTime", 10 * 60 + 5); PlayerPrefs.SetInt("Truck 00", 2); });
    Assert.Equal("10:05", Play.Text("HUD/TimeLabel"));
    // 605 minutes out of the 1440 of a day is 151.25 degrees of turn, minus 90, so the sun's x
    // angle is 61.25 with a fixed y of minus 30.
    Assert.Equal(Quaternion.Euler(605 / 1440f * 360 - 90, -30, 0), Find("Sun").transform.rotation);
    Assert.Equal(380f, Truck.myDriveTrain.maxPower);
    Assert.Equal(200f, GameData.instance.MaxFuel);
    // Stats are hidden in a free ride; the HUD test shows the cases that show them.
    Assert.False(Find("HUD/Stats").activeSelf);
    Assert.Equal(1, Achieved(AchievementManager.AchievementType.FreeRide));
    // One real second moves the clock by one minute, from 10:05 to 10:06.
    EngineHost.Wait(1f);
    Assert.Equal("10:06", Play.Text("HUD/TimeLabel"));
  }

  [Fact]
  public void HudShowsTheStatsInRealisticAndFragileArcadeJobsAndTheControlsOfTheSetting()
  {
    Drive();
    var hud = InterfaceManager.instance;
    // By default the HUD offers the arrow buttons rather than the steering wheel.
    Assert.True(hud.LeftArrow.gameObject.activeSelf && !hud.SteeringWheel.gameObject.activeSelf);
    GameData.instance.curMission = new MissionManager.Mission { curCategory = MissionManager.MissionCategory.Fragile };
    GameData.instance.gameState = GameData.GameState.Arcade;
    Account.instance.myControlType = Account.ControlType.SteeringWheel;
    // The HUD reads the mission, mode and control setting only when SetInterface runs, so each
    // change is followed by a call before the check.
    hud.SetInterface();
    Assert.True(hud.Stats.activeSelf);
    Assert.True(hud.SteeringWheel.gameObject.activeSelf && !hud.LeftArrow.gameObject.activeSelf);
    // In Arcade, a night delivery hides the stats that a fragile job shows.
    GameData.instance.curMission.curCategory = MissionManager.MissionCategory.DeliveryMissionNight;
    hud.SetInterface();
    Assert.False(hud.Stats.activeSelf);
    // In Realistic the stats show even for that night delivery.
    GameData.instance.gameState = GameData.GameState.Realistic;
    hud.SetInterface();
    Assert.True(hud.Stats.activeSelf);
  }

  [Fact]
  public void ClockTurnsOverMidnight()
  {
    // 23:59 is 1439 minutes; one more minute gives 1440, which wraps round to 00:00.
    Drive(() => PlayerPrefs.SetInt("CurrentTime", 23 * 60 + 59));
    EngineHost.Wait(1f);
    Assert.Equal("00:00", Play.Text("HUD/TimeLabel"));
  }

  [Fact]
  public void IgnitionIsEnabledAfterTheStartDelayAndTurnsTheEngineOnAndOff()
  {
    Drive();
    EngineHost.Wait(1f);
    // A tap one second in is too early and leaves the World HUD off.
    Play.Click("Ignition");
    Assert.False(Find("World/HUD").activeSelf);
    EngineHost.Wait(2.2f);
    // While the engine is off the truck's body stays kinematic, so physics does not move it.
    Assert.True(Truck.GetComponent<Rigidbody>().isKinematic);
    Assert.True(Shown("Ignition/IgnitionHint/Start"));
    Play.Click("Ignition");
    Assert.True(Find("World/HUD").activeSelf);
    Assert.False(Truck.GetComponent<Rigidbody>().isKinematic);
    // A second tap turns the engine off again and freezes the truck.
    Play.Click("Ignition");
    Assert.False(Find("World/HUD").activeSelf);
    Assert.True(Truck.GetComponent<Rigidbody>().isKinematic);
  }

  [Fact]
  public void PedalsDriveTheTruckAndItsReportsReachTheGauges()
  {
    Drive();
    EngineOn();
    Pedal("GasButton", true);
    EngineHost.Wait(2f);
    Assert.True(GameData.instance.Speed > 20);
    Assert.Equal(GameData.instance.Gear.ToString(), Play.Text("HUD/Gear"));
    // The speedometer shows the speed in miles per hour, rounded to a whole number after the
    // prefix.
    Assert.Equal("MPH: " + Mathf.Round(GameData.instance.GetSpeedinMiles()), Play.Text("HUD/SideBar/Speedometer"));
    Assert.NotEqual(0f, Find("HUD/SpeedNeedle/targetGraphic").transform.localEulerAngles.z);
    Pedal("GasButton", false);
    // Brake lights come on as soon as the pedal goes down.
    Pedal("BrakeButton", true);
    Assert.True(Truck.BrakeLights.activeSelf);
    // Holding the brake for two seconds stops the truck and then backs it up, in gear R, with the
    // reverse beeper playing.
    EngineHost.Wait(2f);
    Assert.Equal("R", Play.Text("HUD/Gear"));
    Assert.True(GameData.instance.Speed > 5);
    Assert.True(Truck.ReverseBeeping.isPlaying);
    Pedal("BrakeButton", false);
    Assert.False(Truck.BrakeLights.activeSelf);
  }

  [Fact]
  public void ArrowsRampTheSteeringAndLetItGoBackTiltFollowsTheDevice()
  {
    Drive();
    EngineOn();
    Play.Run("hold HUD/RightArrow");
    EngineHost.Wait(0.5f);
    // Half a second on the right arrow ramps the steering to about 0.5 rather than jumping to full
    // lock.
    Assert.InRange(GameData.instance.SteerInput, 0.45f, 0.55f);
    Play.Run("hold HUD/LeftArrow");
    Play.Run("release HUD/RightArrow");
    EngineHost.Wait(0.5f);
    // Switching to the left arrow for the same half second ends near minus 0.5.
    Assert.InRange(GameData.instance.SteerInput, -0.6f, -0.4f);
    Play.Run("release HUD/LeftArrow");
    EngineHost.Wait(0.5f);
    // After the release, the input returns to exactly zero within half a second.
    Assert.Equal(0f, GameData.instance.SteerInput);

    Account.instance.myControlType = Account.ControlType.Tilt;
    UnityEngine.InputHost.Acceleration = new Vector3(0.25f, 0, 0);
    EngineHost.Wait(0.5f); // eased in, and as fast early in the session as later
    // A sideways tilt of 0.25 gives a steer input between 0.45 and 0.5 after half a second.
    Assert.InRange(GameData.instance.SteerInput, 0.45f, 0.5f);
  }

  [Fact]
  public void AStoppedHudAnimationStaysStopped()
  {
    Drive();
    var animation = new GameObject("Throttle hint").AddComponent<BaseAnimation>();
    animation.OnStarted = new UnityEngine.Events.UnityEvent(); // as the inspector has them
    animation.OnCompleted = new UnityEngine.Events.UnityEvent();
    animation.OnRestart = new UnityEngine.Events.UnityEvent();
    int completed = 0;
    animation.OnCompleted.AddListener(() => completed++);
    // The animation runs for one second; it is stopped halfway, then given a full second more,
    // which would be enough to finish had the stop not held.
    animation.StartAnimation(1f);
    EngineHost.Wait(0.5f);
    animation.StopAnimation();
    EngineHost.Wait(1f);
    Assert.Equal(0, completed);
    // Progress stays where the stop left it, near 0.5.
    Assert.InRange(animation.Progress, 0.4f, 0.6f);
  }

  [Fact]
  public void HudTogglesWorkTheLightsIndicatorsHazardsHornAndCamera()
  {
    Drive();
    EngineOn();
    Play.Click("Lights");
    Assert.True(Truck.FrontLights.activeSelf);
    // The dashboard's light icon follows the headlights.
    Assert.True(InterfaceManager.instance.DashboardManager.LightIcon.gameObject.activeSelf);
    Play.Click("IndicatorLeft");
    // The indicator blinks: its state half a second later differs from the state right after the
    // tap.
    bool first = Truck.IndicatorLeft.activeSelf;
    EngineHost.Wait(0.5f);
    Assert.NotEqual(first, Truck.IndicatorLeft.activeSelf);
    // The right indicator clears the left one.
    Play.Click("IndicatorRight");
    Assert.False(Find("HUD/IndicatorLeft").GetComponent<UnityEngine.UI.Toggle>().isOn);
    Assert.False(Truck.IndicatorLeft.activeSelf);
    // This second tap turns the right indicator off again before the hazard lights are tested.
    Play.Click("IndicatorRight");
    Play.Click("Hazard");
    // The hazard lights run both indicators at once.
    Assert.True(Truck.IndicatorLeft.activeSelf && Truck.IndicatorRight.activeSelf);
    Play.Click("Horn");
    Assert.True(Truck.HornSound.isPlaying);
    // The start camera is 2, so the button for 3 is the one shown; it hides the dashboard.
    Assert.Equal("Camera 2", GameManager.instance.mainCamera.target.name);
    Play.Click("HUD/Camera 3");
    Assert.Equal("Camera 3", GameManager.instance.mainCamera.target.name);
    Assert.False(Find("HUD/Dashboard").activeSelf);
    Assert.True(Shown("HUD/Camera 0"));
  }

  [Fact]
  public void RunningDryOpensThePopupWhoseVideoFillsTheTanks()
  {
    Drive();
    EngineOn();
    // At 150 a second, the 200 litres of a full tank last under two seconds of throttle, so the
    // two-second wait ends with the tank empty.
    Truck.myDriveTrain.fuelPerSecond = 150;
    Pedal("GasButton", true);
    EngineHost.Wait(2f);
    Assert.True(Shown("OutOfFuel"));
    // The out-of-fuel popup stops game time by setting the time scale to zero.
    Assert.Equal(0f, Time.timeScale);
    Assert.Equal(0f, Find("HUD/Fuel").GetComponent<UnityEngine.UI.Image>().fillAmount);
    Play.Click("OutOfFuel/WatchVideo");     // no ad network answers: the video error shows
    Assert.True(Shown("OutOfFuel") && Shown("World/VideoError"));
    Play.Click("VideoError/Close");
    EngineHost.Wait(0.4f);
    Assert.False(Shown("World/VideoError"));
    // From here the ad reports a finished video, which pays the refill.
    Advertisement.TestOnlyResult = ShowResult.Finished;
    // The gas pedal is released first; once time runs again, a held pedal at this fuel rate would
    // drain the refill straight away.
    Pedal("GasButton", false);
    Play.Click("OutOfFuel/WatchVideo");
    Assert.False(Shown("OutOfFuel"));
    Assert.Equal(1f, Time.timeScale);
    // One frame lets the fuel gauge catch up with the refilled tanks.
    EngineHost.Step(1);
    Assert.Equal(200f, GameData.instance.Fuel);
    Assert.Equal(1f, Find("HUD/Fuel").GetComponent<UnityEngine.UI.Image>().fillAmount);
  }

  [Fact]
  public void OutOfFuelPopupCanReturnToTheMenu()
  {
    Drive();
    EngineOn();
    Truck.myDriveTrain.fuelPerSecond = 150;
    Pedal("GasButton", true);
    EngineHost.Wait(2f);
    Play.Click("OutOfFuel/BackToMenu");
    // The menu scene takes a little over half a second to load.
    EngineHost.Wait(0.6f);
    Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    // Leaving through the popup restores the time scale that the popup had set to zero.
    Assert.Equal(1f, Time.timeScale);
    Assert.False(GameData.instance.IsMissionActive);
    Assert.False(GameData.instance.GameStarted);
    // Leaving also saves the clock, which must be past noon, that is past 720 minutes.
    Assert.True(PlayerPrefs.GetInt("CurrentTime") > 720);
  }

  [Fact]
  public void HalfTankVideoAddsHalfOfTheSecondTankToEachTank()
  {
    Drive();
    EngineOn();
    // Each tank holds 100 litres, a full load being 200, so 10 litres each leaves 90 of room in
    // each.
    foreach (var t in Truck.myDriveTrain.fuelTanks) t.currentFuel = 10;
    Find("FuelShop").SetActive(true);
    Advertisement.TestOnlyResult = ShowResult.Finished;
    Play.Click("FuelShop/HalfTank");
    // The half-tank video adds 50 litres, half of one tank, to each: 10 plus 50 makes 60 in each
    // tank, 120 in all.
    Assert.Equal(new[] { 60f, 60f }, Truck.myDriveTrain.fuelTanks.Select(t => t.currentFuel));
    Assert.Equal(120f, GameData.instance.Fuel);
  }

  [Fact]
  public void StoppingAtAGasStationOpensTheFuelShopOnEngineOffAndBuyingFillsTheTanks()
  {
    Drive(() => PlayerPrefs.SetInt("SoftCurrency", 1000));
    EngineOn();
    foreach (var t in Truck.myDriveTrain.fuelTanks) t.currentFuel = 20;
    // At 40 on the x axis the truck stands in a gas station's area; the station object hides while
    // the truck is there.
    Truck.transform.position = new Vector3(40, 0, 0);
    EngineHost.Step(3);
    Assert.False(Find("Gas Station").activeSelf);
    Play.Click("Ignition");
    Assert.True(Shown("FuelShop"));
    // 40 litres is 10.57 gallons and the 200-litre capacity is 52.83, both shown rounded as 11 and
    // 53.
    Assert.Equal("11 GL OF 53 GL", Play.Text("FuelShop/FuelLeft"));
    Play.Run("call FuelShop Refuel Tank");
    EngineHost.Wait(1f);
    Play.Run("call FuelShop Refuel StopTank");
    float gallons = float.Parse(Play.Text("FuelShop/AmountWant"), System.Globalization.CultureInfo.InvariantCulture);
    int price = (int)float.Parse(Play.Text("FuelShop/Price"), System.Globalization.CultureInfo.InvariantCulture);
    // Price per gallon falls between 4 and 5, with a margin of one to allow for truncation.
    Assert.InRange(price, (int)(gallons * 4) - 1, (int)(gallons * 5));
    Play.Click("FuelShop/Buy");
    Assert.Equal(1000 - price, Account.instance.SoftCurrency);
    // Bought gallons become litres at 3.78541 each and are split evenly over the two tanks, so
    // each of the 20-litre tanks gains half.
    Assert.Equal(20 + gallons * 3.78541f / 2, Truck.myDriveTrain.fuelTanks[0].currentFuel, 3);
    Assert.Equal(40 + gallons * 3.78541f, GameData.instance.Fuel, 3);
    Assert.Equal(1, Achieved(AchievementManager.AchievementType.Refuel));
    Play.Click("FuelShop/Close");
    Assert.False(Shown("FuelShop"));
    // After the shop closes, the station shows again about five seconds later.
    EngineHost.Wait(5.1f);
    Assert.True(Find("Gas Station").activeSelf);
    Play.Click("Ignition");
    Assert.True(Find("World/HUD").activeSelf);
  }

  [Fact]
  public void FuelShopSellsNoMoreThanTheTanksHoldNorMoreThanTheMoneyPays()
  {
    Drive(() => PlayerPrefs.SetInt("SoftCurrency", 20));
    EngineOn();
    foreach (var t in Truck.myDriveTrain.fuelTanks) t.currentFuel = 95;
    // UpdateFuel brings the total in GameData in line with the tanks just set by hand.
    GameData.instance.UpdateFuel(190);
    Find("FuelShop").SetActive(true);
    Play.Run("call FuelShop Refuel Tank");
    EngineHost.Wait(4f);
    // 10 litres of room are 2.64 gallons.
    Assert.InRange(float.Parse(Play.Text("FuelShop/AmountWant"), System.Globalization.CultureInfo.InvariantCulture), 2.5f, 2.8f);
    // Emptying both tanks and turning the shop off and on again starts a fresh fill, with 200
    // litres of room but only 20 coins to pay.
    foreach (var t in Truck.myDriveTrain.fuelTanks) t.currentFuel = 0;
    GameData.instance.UpdateFuel(0);
    Find("FuelShop").SetActive(false);
    Find("FuelShop").SetActive(true);
    Play.Run("call FuelShop Refuel Tank");
    EngineHost.Wait(6f);
    // Six seconds of filling would cost more than 20 coins, so the price stops at what the money
    // pays, between 19 and 20.5.
    Assert.InRange(float.Parse(Play.Text("FuelShop/Price"), System.Globalization.CultureInfo.InvariantCulture), 19f, 20.5f);
  }

  [Fact]
  public void BackingOntoATrailerShowsCoupleWhichHooksItWithItsHealth()
  {
    Drive();
    EngineOn();
    // With no trailer behind the truck, the Couple button stays hidden.
    Assert.False(Shown("HUD/Couple"));
    var trailer = TrailerBehind();
    Assert.True(Shown("HUD/Couple"));
    Play.Click("HUD/Couple");
    Assert.Equal(trailer, GameData.instance.curTrailer);
    // Hooking puts a character joint on the truck and switches the trailer's physics on.
    Assert.NotNull(Truck.GetComponent<CharacterJoint>());
    // A hooked trailer starts at full health: 200 out of 200, so the health bar is full.
    Assert.Equal(200f, GameData.instance.Health);
    Assert.Equal(1f, Find("HUD/Health").GetComponent<UnityEngine.UI.Image>().fillAmount);
    Assert.False(trailer.GetComponent<Rigidbody>().isKinematic);
    Play.Click("Lights");
    // One frame carries the truck's light state over to the trailer's back lights.
    EngineHost.Step(1);
    Assert.True(trailer.BackLights.activeSelf);
    Assert.True(Shown("HUD/Decouple"));
    Play.Click("HUD/Decouple");
    Assert.Null(GameData.instance.curTrailer);
    // An unhooked trailer is made kinematic again, so it stays where it was left.
    Assert.True(trailer.GetComponent<Rigidbody>().isKinematic);
    Assert.True(Shown("HUD/Couple"));
    Play.Click("HUD/Couple");   // within 3 s of the unhook: refused
    // Decouple stays hidden, so the hook was refused.
    Assert.False(Shown("HUD/Decouple"));
  }

  [Fact]
  public void HookIsRefusedAtAnAngleAndWithinThreeSecondsOfAnUnhook()
  {
    Drive();
    EngineOn();
    var trailer = TrailerBehind(30);
    // HookTrailer is called directly here, without the button; with the trailer 30 degrees off to
    // the side the hook is refused.
    Truck.HookTrailer(trailer);
    Assert.Null(GameData.instance.curTrailer);
    trailer.transform.position = Truck.transform.position + new Vector3(0, 0, -12);
    Truck.HookTrailer(trailer);
    Assert.Equal(trailer, GameData.instance.curTrailer);
    // The unhook goes through the HUD's own handler so that the three-second block starts.
    Play.Run("call HUD InterfaceManager Unhook");
    trailer.transform.position = Truck.transform.position + new Vector3(0, 0, -12);
    Truck.HookTrailer(trailer);
    Assert.Null(GameData.instance.curTrailer);
    // After 3.1 seconds the same hook succeeds.
    EngineHost.Wait(3.1f);
    Truck.HookTrailer(trailer);
    Assert.Equal(trailer, GameData.instance.curTrailer);
  }

  /// <summary>
  /// A 10 by 4 by 1 box collider, placed the given distance along world plus z from where the truck
  /// is at the time of the call, in the path of a truck given plus-z velocity.
  /// </summary>
  void Wall(float ahead)
  {
    var wall = new GameObject("Wall").AddComponent<BoxCollider>();
    wall.size = new Vector3(10, 4, 1);
    wall.transform.position = Truck.transform.position + new Vector3(0, 0, ahead);
  }

  [Fact]
  public void CollisionsWithATrailerHookedCostHealthInRealisticOnly()
  {
    Drive();
    EngineOn();
    var trailer = TrailerBehind();
    Truck.HookTrailer(trailer);
    Truck.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
    Wall(6);
    // The first hit happens in a free ride and costs no health.
    EngineHost.Wait(0.3f);
    Assert.Equal(200f, GameData.instance.Health);   // free ride
    GameData.instance.gameState = GameData.GameState.Realistic;
    // Only the second wall is hit in Realistic.
    Wall(10);
    EngineHost.Wait(1f);
    // 10 per hit × 10²/150
    Assert.Equal(200f - 10f * 100f / 150f, GameData.instance.Health, 3);
    // The health bar shows health over the 200 maximum.
    Assert.Equal(GameData.instance.Health / 200f, Find("HUD/Health").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
  }

  [Fact]
  public void ArcadeFragileJobsHalveTheTrailerHealthAndOnlyTheyTakeDamage()
  {
    Drive();
    EngineOn();
    GameData.instance.gameState = GameData.GameState.Arcade;
    var trailer = TrailerBehind();
    GameData.instance.curMission.curCategory = MissionManager.MissionCategory.Fragile;
    Truck.HookTrailer(trailer);
    // A fragile job in Arcade halves the trailer's health from 200 to 100.
    Assert.Equal(100f, GameData.instance.MaxHealth);
    // The category is switched to a day delivery before the first crash, so that crash is free.
    GameData.instance.curMission.curCategory = MissionManager.MissionCategory.DeliveryMissionDay;
    Truck.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
    Wall(6);
    EngineHost.Wait(0.3f);
    Assert.Equal(100f, GameData.instance.Health);
    GameData.instance.curMission.curCategory = MissionManager.MissionCategory.Fragile;
    Wall(10);
    EngineHost.Wait(1f);
    // Back on a fragile job the next hit costs 10 times 100 over 150, about 6.67, leaving about
    // 93.33.
    Assert.Equal(100f - 10f * 100f / 150f, GameData.instance.Health, 3);
  }

  [Fact]
  public void ResetPutsAFlippedTruckBackOnItsWheels()
  {
    Drive();
    EngineOn();
    var start = Truck.transform.position;
    // Rolled 180 degrees about z, the truck is upside down, and it is spinning.
    Truck.transform.rotation = Quaternion.Euler(0, 90, 180);
    Truck.GetComponent<Rigidbody>().angularVelocity = new Vector3(1, 0, 0);
    Play.Click("HUD/Reset");
    // Reset lifts the truck 1.5 units above where it was, zeroes its roll and stops its spin.
    Assert.Equal(start + new Vector3(0, 1.5f, 0), Truck.transform.position);
    Assert.Equal(0f, Truck.transform.eulerAngles.z, 3);
    Assert.Equal(Vector3.zero, Truck.GetComponent<Rigidbody>().angularVelocity);
  }

  [Fact]
  public void WorldResetsATruckOffItsWheelsForTwoSecondsWhenNearlyStopped()
  {
    Drive();
    EngineOn();
    var start = Truck.transform.position;
    // Two hops with a landing between are not one stop off the wheels.
    foreach (float hop in new[] { 1.5f, 0.6f }) { Truck.myDriveTrain.onGround = false; EngineHost.Wait(hop); Truck.myDriveTrain.onGround = true; EngineHost.Wait(1f); }
    // The two hops last 1.5 and 0.6 seconds, 2.1 in all, but each is under two seconds, so nothing
    // is reset.
    Assert.Equal(start, Truck.transform.position);
    Truck.transform.rotation = Quaternion.Euler(0, 90, 180);
    Truck.myDriveTrain.onGround = false;
    EngineHost.Wait(1.5f);
    // 1.5 seconds off the wheels is still too short.
    Assert.Equal(start, Truck.transform.position);
    EngineHost.Wait(0.7f);
    // At 2.2 seconds the world resets the truck just as the Reset button does.
    Assert.Equal(start + new Vector3(0, 1.5f, 0), Truck.transform.position);
    Assert.Equal(0f, Truck.transform.eulerAngles.z, 3);
  }

  [Fact]
  public void PauseStopsTimeAndSoundResumeGoesOnQuitSavesTheClockAndLoadsTheMenu()
  {
    Drive(() => PlayerPrefs.SetInt("CurrentTime", 8 * 60));
    EngineOn();
    Play.Click("HUD/PauseButton");
    // One second gives the pause panel time to appear.
    EngineHost.Wait(1f);
    Assert.True(Shown("World/Pause"));
    Assert.Equal(0f, Time.timeScale);
    Assert.True(AudioListener.pause);
    // Pausing shows the banner ad at the top; resuming hides it.
    Assert.True(AdmobAd.Instance().Visible && AdmobAd.Instance().Layout == AdmobAd.AdLayout.Top);
    Play.Click("World/Pause/Resume");
    Assert.False(AdmobAd.Instance().Visible);
    Assert.Equal(1f, Time.timeScale);
    Assert.False(AudioListener.pause);
    EngineHost.Wait(0.5f);
    Assert.False(Shown("World/Pause"));
    // Escape opens the pause panel just as the button does.
    Play.Run("key Escape");
    EngineHost.Wait(1f);
    Assert.True(Shown("World/Pause"));
    // Quitting from the pause panel must not log an exception while the menu loads.
    Assert.DoesNotContain("Exception", Play.Console(() => { Play.Click("World/Pause/Quit"); EngineHost.Wait(0.6f); }));
    Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    Assert.Null(GameData.instance.curPlayer);
    Assert.False(GameData.instance.GameStarted);
    // The clock began at 8:00 and runs one minute per real second while time flows, so a few
    // seconds of play leave between 8:03 and 8:06 saved.
    Assert.InRange(PlayerPrefs.GetInt("CurrentTime"), 8 * 60 + 3, 8 * 60 + 6);
  }
}
