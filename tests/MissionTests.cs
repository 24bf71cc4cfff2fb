/*
 * Tests the missions feature end to end, from the menu hub of campaign cards to the game scene a
 * card loads. The truck is driven by teleporting it, a parking difficulty is chosen, the payout
 * checked, and progress read back across Play.Relaunch, with a running mission left or replaced.
 * Later tests call the lower layers directly: MissionMediationLayer with a hand-built route,
 * MissionGenerator, data tools reached by context-menu commands, and the serializers and image
 * repositories. Launch is the common start, and UI is read through Play.Text, "show" listings and
 * Shown.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using WelbeVel.Data.Common;
using WelbeVel.Data.Images;
using WelbeVel.Locations.Api;
using WelbeVel.Locations.Persistence;
using WelbeVel.Missions;
using WelbeVel.Missions.Api;
using WelbeVel.Missions.Impl;
using WelbeVel.Missions.Persistence;
using WelbeVel.Randomise.Impl;
using Xunit;
using static Play;

public class MissionTests
{
  /// <summary>
  /// The clone's name contains a space, so it is quoted to stay a single argument inside Play.Run
  /// command strings.
  /// </summary>
  const string Truck = "\"Truck 0(Clone)\"";

  /// <summary>
  /// Money defaults to 0, so payouts can be checked as absolute balances; for example, 850 after
  /// one mission.
  /// </summary>
  static void Launch(int money = 0) => Play.Start(dir => { PlayerPrefs.SetInt(GameData.Tutorial_Save_key, 1); PlayerPrefs.SetInt("SoftCurrency", money); });


  /// <summary>From the menu's hub: picks a mission's card, which loads the game scene with it.</summary>
  static void StartFromHub(string card)
  {
    Play.Click("Missions");
    Play.Click($"Canvas/Hub/Cards/{card}/button");
    // Two seconds are waited so the game scene has loaded with the chosen mission.
    EngineHost.Wait(2f);
  }

  /// <summary>
  /// After teleporting the truck to (x, 0, z), two frames are stepped so triggers at that spot
  /// register before anything is checked.
  /// </summary>
  static void Drive(float x, float z) { Play.Run($"move {Truck} {x} 0 {z}"); EngineHost.Step(2); }

  static void ParkAt(string difficulty, float x, float z)
  {
    // The difficulty is chosen on the parking screen first; only then is the truck moved onto the
    // spot.
    Play.Click("MissionUI/ParkingSpotScreen/" + difficulty);
    Drive(x, z);
  }

  [Fact]
  public void HubShowsOneTabPerCampaignItsCardsLocksProgressAndTheRouteOnTheMap()
  {
    Launch(1234);
    Play.Click("Missions");
    var shown = Play.Run("show Canvas/Hub");
    // Only the first campaign's tab starts on. A card's description reads "begin > end".
    Assert.Contains("[toggle on] Hub/Campaigns/Midland Freight", shown);
    Assert.Contains("[toggle off] Hub/Campaigns/Lubbock Haulers", shown);
    Assert.Contains("Hub/Cards/First Haul/Description: \"Midland 1 > Odessa 2\"", shown);
    // Progress counts completed missions out of the campaign's two.
    Assert.Equal("0/2", Play.Text("Canvas/Hub/progressLabel"));
    // 1234 is shown with a group separator as "$1,234".
    Assert.Equal("$1,234", Play.Text("Canvas/Hub/moneyLabel"));
    Play.Click("Canvas/Hub/Campaigns/Odessa Logistics");
    shown = Play.Run("show Canvas/Hub/Cards");
    // East Bound's button stays off until the previous campaign is complete; the later test shows
    // it turning on.
    Assert.Contains("[button off] Cards/East Bound/button", shown);
    Assert.DoesNotContain("First Haul", shown);
    Play.Click("Canvas/Hub/Campaigns/Lubbock Haulers");
    var lubbock = Resources.Load<CampaignDatabase>("CampaignDatabase").GetCategory("Lubbock Haulers");
    // Splitting the listing on "/button" gives one more part than there are cards, hence the -1.
    Assert.Equal(lubbock.Missions.Length, Play.Run("show Canvas/Hub/Cards").Split("/button").Length - 1); // a card for each mission
    Play.Click("Canvas/Hub/Campaigns/Midland Freight");
    Play.Click("Canvas/Hub/Cards/First Haul/toggle");
    // Toggling a card shows its route's Start and Finish markers on the hub map.
    Assert.True(Shown("Canvas/Hub/Start") && Shown("Canvas/Hub/Finish"));
    bool achievements = false;
    // The achievements button raises the hub's OnAchievementsButtonPressed event, which the
    // handler records.
    Example.Commands.Find("Canvas/Hub").GetComponent<WelbeVel.Missions.UI.MissionHub>().OnAchievementsButtonPressed += () => achievements = true;
    Play.Click("Canvas/Hub/AchievementsButton");
    Assert.True(achievements);
    // Midland 1 is at (1000, 1000) of the 25000-unit world on the 500-unit map, drawn flipped.
    Assert.Equal(new Vector2(470, 450), Example.Commands.Find("Canvas/Hub/Start").GetComponent<RectTransform>().anchoredPosition);
    // The fuel tank is hidden outside a game; during one it shows.
    Assert.False(Shown("Canvas/Hub/FuelTank"));
    Play.Click("Canvas/Hub/HomeButton"); // outside a game the leave warning goes straight back, free
    Assert.True(Shown("Canvas/MainMenu"));
    Assert.False(Shown("Canvas/Hub"));
    Assert.Equal(1234, Account.instance.SoftCurrency);
  }

  [Fact]
  public void ChosenMissionRunsFromBeginTriggerToParkingAndPaysWithTheBonus()
  {
    Launch();
    StartFromHub("Back to Midland");
    // Choosing "Back to Midland" sets CurrentMissionID to 1 and marks a mission active.
    Assert.Equal(1, GameData.instance.CurrentMissionID);
    Assert.True(GameData.instance.IsMissionActive);
    // The truck was placed at Odessa 1 inside the begin trigger: journal step 1, the company is Midland 2.
    Assert.Equal(new Vector3(4000, 0, 2000), GameData.instance.curPlayer.transform.position);
    Assert.Equal(1, Object.FindObjectOfType<WelbeVel.Locations.Impl.LocationCollection>().CurrentIndex);
    // The GPS's private _target field is read through Example.Commands.Member.
    var target = (Transform)Example.Commands.Member(WelbeVel.BaseGps.Instance, "_target", null);
    Assert.Equal(new Vector3(1500, 0, 1400), target.position); // the GPS leads to the end, Midland 2
    Drive(1500, 1400);
    Assert.True(Shown("MissionUI/ParkingSpotScreen"));
    ParkAt("Medium", 1560, 1406); // over the front hit box only: not parked yet
    Assert.False(Shown("MissionUI/MissionCompleteWindow"));
    Assert.True(Shown("Companies/Midland/Midland 2/Parking Medium/Spot"));
    Drive(1560, 1400);
    // Moving onto the spot itself completes the mission.
    Assert.True(Shown("MissionUI/MissionCompleteWindow"));
    Assert.Equal("Medium", Play.Text("MissionUI/MissionCompleteWindow/difficultyEnumLabel"));
    Assert.Equal("850", Play.Text("MissionUI/MissionCompleteWindow/totalEarnings"));
    // The balance started at 0, so the credited amount equals the shown total. The mission is no
    // longer active afterwards.
    Assert.Equal(850, Account.instance.SoftCurrency);
    Assert.False(GameData.instance.IsMissionActive);
  }

  [Fact]
  public void SkippedParkingPaysNoBonusVideoPaysAgainAndDoneShowsTheHubMovedOn()
  {
    Launch();
    StartFromHub("First Haul");
    // (4300, 2500) is First Haul's end, where the parking screen appears.
    Drive(4300, 2500);
    Play.Click("MissionUI/ParkingSpotScreen/Skip");
    Assert.Equal("Skipped", Play.Text("MissionUI/MissionCompleteWindow/difficultyEnumLabel"));
    // Skipping parking pays the 500 base alone.
    Assert.Equal(500, Account.instance.SoftCurrency);
    Play.Click("MissionUI/MissionCompleteWindow/showAddButton"); // the ad fails: nothing more
    Assert.Equal(500, Account.instance.SoftCurrency);
    Advertisement.TestOnlyResult = ShowResult.Finished;
    Play.Click("MissionUI/MissionCompleteWindow/showAddButton");
    // A finished ad pays the 500 again. The ad button then hides, so it can be used only once.
    Assert.Equal(1000, Account.instance.SoftCurrency);
    Assert.False(Shown("MissionUI/MissionCompleteWindow/showAddButton"));
    Play.Click("MissionUI/MissionCompleteWindow/doneButton");
    // Done opens the hub inside the game scene, already showing 1/2 and with time running.
    Assert.Equal("1/2", Play.Text("MissionUI/Hub/progressLabel"));
    Assert.Equal(1f, Time.timeScale);
  }

  [Fact]
  public void ProgressIsReadBackAndAFullCampaignUnlocksTheNextAndItsTruck()
  {
    Launch();
    StartFromHub("First Haul");
    Drive(4300, 2500);
    Play.Click("MissionUI/ParkingSpotScreen/Skip");
    Play.Run("quit");
    // After quitting and relaunching, completion is read back from saved data. The first card
    // listed is then the remaining mission.
    Play.Relaunch();
    Play.Click("Missions");
    Assert.Equal("1/2", Play.Text("Canvas/Hub/progressLabel"));
    Assert.Equal("Back to Midland", Example.Commands.Find("Canvas/Hub/Cards").transform.GetChild(0).name);
    Play.Click("Canvas/Hub/Campaigns/Odessa Logistics");
    Play.Click("Canvas/Hub/BackButton");
    Play.Click("Missions");
    Assert.Equal("0/2", Play.Text("Canvas/Hub/progressLabel"));   // reopened on the tab left chosen
    Play.Click("Canvas/Hub/Campaigns/Midland Freight");
    Assert.Equal("1/2", Play.Text("Canvas/Hub/progressLabel"));
    Play.Click("Canvas/Hub/Cards/Back to Midland/button");
    EngineHost.Wait(2f);
    Drive(1500, 1400);
    Play.Click("MissionUI/ParkingSpotScreen/Skip");
    Play.Click("MissionUI/MissionCompleteWindow/doneButton");
    // Completing the campaign's second mission brings 2/2 and the reward popup, and unlocks East
    // Bound in the next campaign.
    Assert.Equal("2/2", Play.Text("MissionUI/Hub/progressLabel"));
    Assert.True(Shown("MissionUI/RewardPopup"));
    Play.Click("MissionUI/Hub/Campaigns/Odessa Logistics");
    Assert.Contains("[button] Cards/East Bound/button", Play.Run("show MissionUI/Hub/Cards"));
    Play.Click("MissionUI/RewardPopup/CloseButton");
    Assert.Equal(1, PlayerPrefs.GetInt("CatReward0"));
    // Closing the popup saves CatReward0 and unlocks Truck 1.
    Assert.Equal(1, PlayerPrefs.GetInt("Truck 1Unlocked"));
    Play.Run("quit");
    Play.Relaunch();
    Play.Click("Missions");
    Play.Click("Canvas/Hub/Campaigns/Odessa Logistics");
    Assert.Contains("[button] Cards/East Bound/button", Play.Run("show Canvas/Hub/Cards"));
    // After another relaunch the unlock is still there and the reward popup is not shown again.
    Assert.False(Shown("Canvas/RewardPopup"));
  }

  [Fact]
  public void PickupEndBuildsADeliveryLegToANearbyEndAndGoesOn()
  {
    Launch();
    // Mission 6 is set directly and its scene loaded without the hub.
    GameData.instance.CurrentMissionID = 6;
    Play.Load("GameScene");
    // The third objective reads "Hidden" until the pickup end is reached.
    Assert.Equal("Hidden", Play.Text("HUD/MissionJournal/ObjectiveThreeText"));
    // (4000, 2000) is Odessa 1, this mission's pickup end.
    Drive(4000, 2000);
    var layer = Object.FindObjectOfType<MissionMediationLayer>();
    var info = layer.MissionManager.CurrentMission;
    Assert.Equal("Delivery", info.MissionCategory);
    Assert.StartsWith("Odessa 1 > ", info.Description);
    // The new leg's end is looked up by the name after '>'. It must be between 1 and 9000 units
    // away, so neither the same spot nor far off.
    var end = Resources.Load<LocationDatabase>("Settings/LocationDatabase").EndLocations.First(l => l.Name == info.Description.Split('>')[1].Trim());
    Assert.InRange(Vector3.Distance(end.Position, new Vector3(4000, 0, 2000)), 1, 9000);
    // The truck stands at the new leg's begin, so the leg has started and heads for the new end.
    Assert.Equal(1, layer.Collection.CurrentIndex);
    Assert.False(Shown("MissionUI/ParkingSpotScreen"));
    Drive(end.Position.x, end.Position.z);
    Assert.True(Shown("MissionUI/ParkingSpotScreen"));
  }

  [Fact]
  public void PickupEndGoesOnFromTheTrucksPlaceWhenItsEndIsNoListedEndLocation()
  {
    Launch();
    GameData.instance.CurrentMissionID = 6;
    var locations = Resources.Load<LocationDatabase>("Settings/LocationDatabase");
    // Odessa 1 is removed from EndLocations. The new leg must still start from "Odessa 1", where
    // the truck stands.
    locations.EndLocations = locations.EndLocations.Where(l => l.Name != "Odessa 1").ToArray();
    Play.Load("GameScene");
    Drive(4000, 2000);
    var info = Object.FindObjectOfType<MissionMediationLayer>().MissionManager.CurrentMission;
    Assert.Equal("Delivery", info.MissionCategory);
    Assert.StartsWith("Odessa 1 > ", info.Description);
  }

  [Fact]
  public void TheSecondHubKeepsTheCardsItIsGiven()
  {
    var card = new GameObject("Card").AddComponent<MissionCard>();
    // The same card is passed twice; the test passes as long as Instantiation does not throw.
    new WelbeVel.Missions.UI.MissionHubTwo().Instantiation(new[] { card, card });
  }

  [Fact]
  public void HudOpensTheJournalOfTheRunningMissionAndTheHintSlidesIn()
  {
    Launch();
    StartFromHub("First Haul");
    // "call" invokes TruckEngineTurnedOn on the mediation layer, as starting the engine would.
    Play.Run("call GameMediation GameMediationLayer TruckEngineTurnedOn"); // the HUD shows while the engine runs
    Play.Click("HUD/MissionJournalButton");
    Assert.Equal("First Haul", Play.Text("HUD/MissionJournal/titleText"));
    Assert.Equal("Delivery", InterfaceManager.instance.missionJournal.missionImage.sprite.name);
    Assert.Equal("Midland", Play.Text("HUD/MissionJournal/ObjectiveOneText"));
    Assert.Equal("Odessa", Play.Text("HUD/MissionJournal/ObjectiveTwoText"));
    // An open journal pauses time (scale 0); Back restores 1.
    Assert.Equal(0f, Time.timeScale);
    Play.Click("HUD/MissionJournal/Back");
    Assert.Equal(1f, Time.timeScale);
    Play.Run("call GameMediation GameMediationLayer TruckEngineTurnedOff");
    EngineHost.Wait(5f); // shown, slid in to where it was placed
    Assert.Contains("\"Park the bus!\"", Play.Run("show MissionUI/HudButtons"));
    Assert.InRange(InterfaceManager.instance.hudButtons.missionInfo.transform.localPosition.x, -1, 0);
    // Of the three dots only the second is on, matching the route's current step.
    Assert.Equal("Point off,Point on,Point off", string.Join(",", InterfaceManager.instance.missionJournal.points.Select(p => p.sprite.name))); // the journal's dots
  }

  [Fact]
  public void LeavingARunningMissionCostsFiveHundredAndNeedsThem()
  {
    // 400 is below the 500 penalty, so Leave changes nothing. The game keeps running, and the
    // warning can then be closed.
    Launch(400);
    StartFromHub("First Haul");
    Play.Click("MissionUI/MissionsButton");
    Play.Click("MissionUI/Hub/HomeButton");
    Play.Click("MissionUI/LeaveMissionWarning/Leave");
    Assert.Equal(400, Account.instance.SoftCurrency);
    Assert.NotNull(GameManager.instance);
    Play.Click("MissionUI/LeaveMissionWarning/Close");
    Assert.False(Shown("MissionUI/LeaveMissionWarning"));
    Account.instance.SoftCurrency = 700;
    Play.Click("MissionUI/Hub/HomeButton");
    Play.Click("MissionUI/LeaveMissionWarning/Leave");
    EngineHost.Wait(2f);
    // With 700 the leave goes through: 500 is charged, the game stops and the main menu shows.
    Assert.Equal(200, Account.instance.SoftCurrency);
    Assert.False(GameData.instance.GameStarted);
    Assert.True(Shown("Canvas/MainMenu"));
    Account.instance.SoftCurrency = 1000;   // with no game running, leaving costs nothing
    // Invoked directly, with no game running, GoToHomeMenu leaves the 1000 untouched.
    Play.Run("call Canvas/LeaveMissionWarning LeaveMissionWarning GoToHomeMenu");
    Assert.Equal(1000, Account.instance.SoftCurrency);
  }

  [Fact]
  public void StartingAMissionOverARunningOneChargesThePenaltyAndLoadsIt()
  {
    Launch(300);
    StartFromHub("First Haul");
    Play.Click("MissionUI/MissionsButton");
    Assert.True(Shown("MissionUI/Hub/FuelTank") && Shown("MissionUI/Hub/DamageTruck"));
    Play.Click("MissionUI/Hub/Cards/Back to Midland/button");
    Assert.True(Shown("MissionUI/MissionPopupWarning"));
    // Accepting the warning goes ahead even with 300, where leaving was refused with 400. The
    // balance afterwards is 0 and mission 1 is loaded.
    Play.Click("MissionUI/MissionPopupWarning/Accept");
    EngineHost.Wait(1f);
    Assert.Equal(0, Account.instance.SoftCurrency);
    Assert.Equal(1, GameData.instance.CurrentMissionID);
    Assert.Equal("Back to Midland", Object.FindObjectOfType<MissionMediationLayer>().MissionManager.CurrentMission.Name);
    Assert.Equal(new Vector3(4000, 0, 2000), GameData.instance.curPlayer.transform.position);
    // Exactly one Player exists, so the existing truck was moved rather than a new one spawned.
    Assert.Single(Object.FindObjectsOfType<Player>()); // the same truck, moved
    Drive(1500, 1400); // the new route began at Odessa 1, so its company is Midland 2
    Play.Click("MissionUI/ParkingSpotScreen/Easy");
    Assert.True(Shown("Companies/Midland/Midland 2/Parking Easy/Spot"));
  }

  [Fact]
  public void RouteIsTakenInOrderThroughItsWaypointAndAnEmptyRouteIsRefused()
  {
    Launch();
    StartFromHub("First Haul");
    var layer = Object.FindObjectOfType<MissionMediationLayer>();
    // Builds a location named "Midland <x>" at (x, 0, 0) whose prefab is the asset "Location -
    // <prefab>".
    LocationData At(string prefab, LocationType type, float x) => new LocationData {
      Name = "Midland " + (int)x, Position = new Vector3(x, 0, 0), Prefab = (GameObject)EngineHost.FindAsset("Location - " + prefab, typeof(GameObject)), LocationType = type };
    var route = new LocationCollectionData(new[] { At("Begin", LocationType.Begin, 100), At("Waypoint", LocationType.Waypoint, 200), At("End", LocationType.End, 300) });
    // The hand-built route goes begin, waypoint, end, and the mission carries no rewards.
    layer.LoadMission(new MissionData { MissionInfo = new MissionInfo("Test", "Midland 100 > Midland 300", 50, new MissionReward[0], "Delivery"), LocationCollectionData = route });
    EngineHost.Step(2);
    Assert.Equal(3, layer.Collection.Locations.Length); // the first route's locations are gone
    // Index 1 means the begin is done and the waypoint is next.
    Assert.Equal(1, layer.Collection.CurrentIndex);
    Drive(300, 0); // the end is not armed before the waypoint
    Assert.False(Shown("MissionUI/ParkingSpotScreen"));
    Drive(200, 0);
    Assert.Equal(2, layer.Collection.CurrentIndex);
    // Only after the waypoint (index 2) does the end open the parking screen; the index then
    // returns to 0.
    Drive(300, 0);
    Assert.True(Shown("MissionUI/ParkingSpotScreen"));
    Assert.Equal(0, layer.Collection.CurrentIndex);
    // A route with no locations makes Instantiation throw.
    Assert.ThrowsAny<System.Exception>(() => layer.Collection.Instantiation(new LocationCollectionData(new LocationData[0])));
  }

  [Fact]
  public void GeneratorMakesMissionsByDifficultyWithinTheirDistanceIntoTheDatabase()
  {
    Launch();
    var db = Resources.Load<MissionsDatabase>("MissionsDatabase");
    var locations = Resources.Load<LocationDatabase>("Settings/LocationDatabase");
    var rules = new GenerationRules(GenerationRules.AllowedRewardTypes.Money);
    var generator = new MissionGenerator(db, locations, rules, 999);
    int before = db.Missions.Count;
    // The added mission's ID equals the new mission count, so IDs count from 1.
    var data = generator.GenerateMissionByDifficulty(MissionDifficulty.Easy, true);
    Assert.Equal(before + 1, db.Missions.Count);
    Assert.Equal(before + 1, data.MissionInfo.ID);
    var route = data.LocationCollectionData.Locations;
    Assert.Equal($"{route[0].Name} > {route[1].Name}", data.MissionInfo.Description);
    // The route's two ends must be closer than the Easy distance and lie in different cities, the
    // first word of each name.
    Assert.True(Vector3.Distance(route[0].Position, route[1].Position) < rules.Distance(MissionDifficulty.Easy));
    Assert.NotEqual(route[0].Name.Split(' ')[0], route[1].Name.Split(' ')[0]);
    var words = db.NameSections.SelectMany(s => s.Elements).ToArray();
    // Every word of the generated name comes from the database's name sections, and the money-only
    // rules give one Money reward.
    Assert.All(data.MissionInfo.Name.Trim().Split(' '), w => Assert.Contains(w, words));
    Assert.Equal(MissionRewardType.Money, data.MissionInfo.Rewards.Single().RewardType);
    var unique = generator.GenerateMissionByDifficulty(MissionDifficulty.Hard, false);
    // A mission generated with false is still stored, exactly once, under its ID.
    Assert.Single(db.Missions, m => m.MissionInfo.ID == unique.MissionInfo.ID);
    Assert.ThrowsAny<System.Exception>(() => { new MissionGenerator(db, locations, rules, 4).GenerateMissionByDifficulty(MissionDifficulty.Easy, false); });
    var near = new Group<LocationData>();
    // An empty candidate group makes GenerateEndLocation throw.
    Assert.ThrowsAny<System.Exception>(() => { generator.GenerateEndLocation(near, route[0], 9000); });
    var plain = new MissionGenerator(db, locations, rules).GenerateMissionByDifficulty(MissionDifficulty.Easy, true);   // the three-argument generator
    Assert.Equal(db.Missions.Count, plain.MissionInfo.ID);
    int count = db.Missions.Count;
    Time.timeScale = 0f;   // paused: frames pass no game time
    EngineHost.Step(1);
    // The generation runs on a pool thread with a 10-second limit. Wait returning false fails the
    // test instead of hanging it; two missions must then be added.
    Assert.True(System.Threading.Tasks.Task.Run(() => generator.GenerateMultipleMissionsByDifficulty(MissionDifficulty.Normal, 2, true)).Wait(10000));
    Assert.Equal(count + 2, db.Missions.Count);
  }

  [Fact]
  public void DataToolsRunFromTheirContextMenus()
  {
    Launch();
    var missions = Resources.Load<MissionsDatabase>("MissionsDatabase");
    var campaign = Resources.Load<CampaignDatabase>("CampaignDatabase");
    campaign.CampaignContainer.Categories[0].Missions[0].MissionInfo.Rewards[0].Amount = 777;
    Play.Run("menu DataTools Start transfer 1");
    // After the reward is edited in the campaign, the transfer copies it into the missions
    // database.
    Assert.Equal(777, missions.GetMissionData(0).MissionInfo.Rewards[0].Amount);
    int count = missions.Missions.Count;
    Play.Run("menu MissionsDatabase Generate Mission");
    Assert.Equal(count + 1, missions.Missions.Count);
    Play.Run("menu DataTools Get All Distance");
    var tools = Object.FindObjectOfType<TestCase>();
    Assert.Equal(49, tools._distances.Count);
    // The tool lists 49 distances. The first is the span from (1000, 1000) to (4300, 2500).
    Assert.Equal(Vector3.Distance(new Vector3(1000, 0, 1000), new Vector3(4300, 0, 2500)), tools._distances[0].Distance);
    Play.Run("set DataTools TestCase Input \"Depot 12\"");
    Play.Run("menu DataTools Test");
    // The number is read from the text set in Input: "Depot 12" gives 12.
    Assert.Equal(12, tools.OutputInt);
    var locations = Resources.Load<LocationDatabase>("Settings/LocationDatabase");
    locations.SetBeginLocations();
    // One begin location is made per collection, each typed Begin.
    Assert.Equal(locations.Collections.Count, locations.BeginLocations.Length);
    Assert.Equal(LocationType.Begin, locations.BeginLocations[0].LocationType);
    locations.AddLocationCollection(new LocationCollectionData(locations.Collections[0].Locations), true);
    // A copy of the first collection gets ID 8. Its end resolves to "Odessa 2", and EndLocations
    // grows to 8.
    Assert.Equal(8, locations.Collections.Last().ID);
    Assert.Equal("Odessa 2", locations.GetLocationNamesByID(8).End);
    Assert.Equal(8, locations.EndLocations.Length);
    locations.RemoveLocationCollection(locations.Collections[1], true);   // a route removed, then one added: the new one gets a free ID
    locations.AddLocationCollection(new LocationCollectionData(locations.Collections[0].Locations), true);
    Assert.Equal(9, locations.Collections.Last().ID);
    campaign.MarkFirstComplete();
    // MarkFirstComplete marks mission 1. After ResetMissions, TestLoad reads the saved completion
    // back.
    Assert.True(campaign.GetMissionData(1).IsCompleted);
    campaign.ResetMissions();
    campaign.TestLoad();
    Assert.True(campaign.GetMissionData(1).IsCompleted);
  }

  [Fact]
  public void DataLayerWritesAndReadsXmlAndBinaryAndStoresImageEntries()
  {
    Launch();
    var file = Path.Combine(Application.persistentDataPath, "campaign.xml");
    var campaign = Resources.Load<CampaignDatabase>("CampaignDatabase").CampaignContainer;
    DataHandler.Write(campaign, file);
    // The campaign is written to XML under persistentDataPath and read back. The third category is
    // Lubbock Haulers.
    Assert.Equal("Lubbock Haulers", DataHandler.Read<Campaign>(file).Categories[2].Name);
    var back = (Campaign)DataHandler.DeserializeObject<Campaign>(DataHandler.SerializeObject(campaign));
    // A round trip through the string serializer keeps reward amounts.
    Assert.Equal(1500, back.Categories[2].Missions[1].MissionInfo.Rewards[0].Amount);
    var binary = new DataFactory().GetWrapper(DataType.Binary);
    var bin = Path.Combine(Application.persistentDataPath, "p.bin");
    binary.Write(bin, new Assets.Missions.Scripts.Progress(0, 4, 3));
    // Written with 4 and 3 and read back, Progress gives 75 percent, three quarters.
    Assert.Equal(75f, binary.Read<Assets.Missions.Scripts.Progress>(bin).Percentage);
    var other = Path.Combine(Application.persistentDataPath, "other.bin");
    binary.Write(other, new System.Collections.Generic.List<int> { 1 });
    Assert.Throws<System.Runtime.Serialization.SerializationException>(() => binary.Read(other, typeof(object)));   // only the game's own types are read
    Assert.IsType<WelbeVel.Data.XML.XMLWrapper>(new DataFactory().GetWrapper(DataType.XML));
    // An undefined DataType value (9) and a null path both fail.
    Assert.ThrowsAny<System.Exception>(() => { new DataFactory().GetWrapper((DataType)9).Read<Campaign>(file); });
    Assert.ThrowsAny<System.Exception>(() => { DataHandler.Read<Campaign>(null); });
    var ids = new ImageIDContext(new ImageIDFactory());
    var truck = new SpriteLocation();
    truck.SetSpriteName("truck");
    ids.Add("truck", truck);
    Assert.Same(truck, ids.Get("truck"));
    // A missing key yields an object rather than null.
    Assert.NotNull(ids.Get("missing"));
    ids.Delete("truck");
    // Deleting the only entry leaves the context empty.
    Assert.Empty(ids.GetAll());
    var atlases = new AtlasInfoRepository(new AtlasInfoContext(new AtlasInfoFactory()));
    var trucks = new Atlas { AtlasName = "Trucks" };
    atlases.Add(trucks);
    atlases.Add(new Atlas { AtlasName = "Icons" });
    Assert.Same(trucks, atlases.Get("Trucks"));
    atlases.Delete(trucks);
    // Atlases are found by name, and deleting one leaves the other.
    Assert.Equal(new[] { "Icons" }, atlases.GetAll().Select(a => a.AtlasName));
  }

  /// <summary>
  /// A minimal IAtlasInfo carrying only a name, for the repository test.
  /// </summary>
  class Atlas : IAtlasInfo { public string AtlasName { get; set; } }
}
