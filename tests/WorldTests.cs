/*
 * Runs the game scene through a test host and checks the world from outside: which blocks are
 * current and active, NPC traffic, block scene streaming, the A* and legacy GPS, the minimap and
 * world map, lamps, gas stations and billboards. Each test begins with StartGame, because the
 * Block and Truck helpers read engine singletons that only exist once a session is running.
 * Movement is done by teleporting the truck with Drive and then letting the engine run, so most
 * checks read the world state after a wait rather than after a single frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel;
using Xunit;

// The world of the game scene: blocks, NPC traffic, streaming, GPS, maps and props.
public class WorldTests
{
  /// <summary>
  /// Block numbers in the tests are positions in WorldManager's AllBlocks list.
  /// </summary>
  static RoadBlock Block(int i) => WorldManager.instance.AllBlocks[i];
  /// <summary>
  /// Looked up on each use, so it only resolves after StartGame has set curPlayer.
  /// </summary>
  static Transform Truck => GameData.instance.curPlayer.transform;

  // The menu starts a session; past the tutorial the campaign puts the truck at Midland 1
  // (1000,1000), in block 10.
  static void StartGame(int hour = 12)
  {
    // The callback writes the save data before the scene starts. The time is stored in minutes, so
    // hour 22 becomes 1320. Setting the tutorial key to 1 skips the tutorial, so the campaign
    // places the truck at Midland 1.
    Play.Start(dir => { PlayerPrefs.SetInt("CurrentTime", hour * 60); PlayerPrefs.SetInt(GameData.Tutorial_Save_key, 1); });
    Play.Click("FreeRide");
    EngineHost.Wait(2);
  }

  // The HUD (minimap, map button) shows once the engine runs.
  static void EngineOn() { EngineHost.Wait(3.2f); Play.Click("Ignition"); }

  static void Drive(float x, float z, float seconds = 1)
  {
    // The truck is teleported at height zero without travelling, so only the world's periodic
    // checks during the wait react to the new position.
    Truck.position = new Vector3(x, 0, z);
    EngineHost.Wait(seconds);
  }

  [Fact]
  public void SessionStartShowsTheBlocksAroundTheTruckAndTheCurrentBlockFollowsIt()
  {
    StartGame();
    Assert.Equal(Block(10), GameData.instance.curBlock);
    // Blocks 6 and 14 count as neighbours of block 10, while block 5 does not.
    Assert.True(Block(6).gameObject.activeSelf && Block(14).gameObject.activeSelf);
    Assert.False(Block(5).gameObject.activeSelf);
    // Each block's traffic switch (EnablerDisabler) follows the block.
    Assert.NotNull(GameObject.Find("Block 10 traffic"));
    // Traffic objects are named by block index and exist only for active blocks.
    Assert.Null(GameObject.Find("Block 5 traffic"));
    // Moving only 20 units north of the start already makes block 11 current.
    Drive(1000, 1020);
    Assert.Equal(Block(11), GameData.instance.curBlock);
    Drive(1000, 1220);
    Assert.Equal(Block(12), GameData.instance.curBlock);
    Assert.False(Block(7).gameObject.activeSelf);
    // A jump far from the current block makes a full search.
    Drive(200, 0);
    Assert.Equal(Block(1), GameData.instance.curBlock);
    Assert.True(Block(5).gameObject.activeSelf);
    // Off the grid, more than 200 units from every block, the current block and its neighbours stay.
    Drive(5000, 5000);
    Assert.Equal(Block(1), GameData.instance.curBlock);
    Assert.True(Block(1).gameObject.activeSelf && Block(5).gameObject.activeSelf);
  }

  /// <summary>
  /// The realistic case at 22:00 shows the station and lights the lamps. The arcade case at noon
  /// hides the station and leaves every lamp dark.
  /// </summary>
  [Theory]
  [InlineData(GameData.GameState.Realistic, 22, true, true)]
  [InlineData(GameData.GameState.Arcade, 12, false, false)]
  public void GasStationsShowOnlyInRealisticAndStreetLampsLightOnlyAtNight(GameData.GameState mode, int hour, bool station, bool lit)
  {
    StartGame(hour: hour);
    // The mode is changed after the session starts, so the truck has to enter block 11 before the
    // block applies the new mode.
    GameData.instance.gameState = mode;
    Drive(1000, 1020);
    Assert.Equal(station, Block(11).myGasStations[0].gameObject.activeSelf);
    Assert.Equal(lit, Block(11).Lights[0].activeSelf);
    Assert.Equal(lit, Block(11).DestructibleLights[0].myLight.activeSelf);
  }

  [Fact]
  public void ALampHitByTheTruckFallsOverAndComesBackLitOnTheNextBlockChange()
  {
    StartGame(hour: 22);
    var lamp = Block(10).DestructibleLights[0];
    // The short 0.1 s wait reads the lamp right after the hit, before a block change can reset it.
    // The test assumes the lamp stands at the spot 50 units south and 10 east of the start.
    Drive(1010, 950, 0.1f);
    Assert.False(lamp.rigidBody.isKinematic);
    Assert.True(lamp.rigidBody.useGravity);
    Assert.False(lamp.myLight.activeSelf);
    // Entering block 11 resets the lamp. It becomes kinematic again, goes back to DestrObject's
    // position, and relights because it is night.
    Drive(1000, 1020);
    Assert.Equal(Block(11), GameData.instance.curBlock);
    Assert.True(lamp.rigidBody.isKinematic);
    Assert.Equal(lamp.transform.position, lamp.DestrObject.position);
    Assert.True(lamp.myLight.activeSelf);
  }

  [Fact]
  public void NpcCarsSpawnAheadOnTheCurrentBlockUpToTheDensityAndGoBackToThePoolOutOfRange()
  {
    StartGame();
    Assert.Empty(Object.FindObjectsOfType<NPC>());
    // Six seconds gives the spawner time to place cars. Their count must lie between 1 and Density
    // and match the curNPCs counter.
    Drive(1000, 1020, 6);
    var cars = Object.FindObjectsOfType<NPC>();
    Assert.InRange(cars.Length, 1, WorldManager.instance.Density);
    Assert.Equal(cars.Length, WorldManager.instance.curNPCs);
    // A positive dot product with the truck's forward vector means each car is in front of the
    // truck.
    Assert.All(cars, c => Assert.True(Vector3.Dot(Truck.forward, c.transform.position - Truck.position) > 0));
    Assert.All(cars, c => Assert.Equal(SpawnManager.instance.transform, c.transform.parent));
    // Going back to z = 400 puts the cars 620 units away. The same objects are then deactivated,
    // not destroyed, and the counter drops to 0.
    Drive(1000, 400);
    Assert.All(cars, c => Assert.False(c.gameObject.activeSelf));
    Assert.Equal(0, WorldManager.instance.curNPCs);
  }

  [Fact]
  public void BlockScenesStreamInWithinTheThresholdAndOutBeyondItAndFarSceneryShowsByDistance()
  {
    StartGame();
    // Tower 0 shows near the start and tower 1 shows after the move to z = 1400, so far scenery
    // switches by distance.
    var towers = Object.FindObjectOfType<CustomOcclusion>().Objects;
    Assert.True(SceneManager.GetSceneByName("Block10").isLoaded && SceneManager.GetSceneByName("Block11").isLoaded);
    Assert.False(SceneManager.GetSceneByName("Block12").isLoaded);
    Assert.NotNull(GameObject.Find("Block10 scenery/Houses"));
    Assert.True(towers[0].activeSelf);
    Assert.False(towers[1].activeSelf);
    Drive(1000, 1400);
    // After the 400-unit move, Block10 falls outside the loading threshold and Block12 falls
    // inside it.
    Assert.False(SceneManager.GetSceneByName("Block10").isLoaded);
    Assert.True(SceneManager.GetSceneByName("Block12").isLoaded);
    Assert.False(towers[0].activeSelf);
    Assert.True(towers[1].activeSelf);
  }

  [Fact]
  public void TheBatchButtonOfABlockSceneMakesABatchedCopyOfItsHousesAndATapAgainRemovesIt()
  {
    StartGame();
    // The tap point 275 is the button's centre on the horizontal axis. The value 805 is the same
    // centre measured from the bottom, which is 1080 − 275 on a 1080-pixel-high screen.
    Play.Run("tap 275 805"); // the button's rectangle is (250, 250, 50, 50) from the top left
    Assert.EndsWith(" scenery", Example.Commands.Find("Houses_Batched").transform.parent.name);
    Play.Run("tap 275 805");
    // The second tap removes the copy, and after that Find throws ArgumentException.
    Assert.Throws<System.ArgumentException>(() => Example.Commands.Find("Houses_Batched"));
  }

  [Fact]
  public void WithoutFullModeOnlyTheSceneAskedForIsLoaded()
  {
    StartGame();
    var culling = Object.FindObjectOfType<CullingSystem>();
    // With full mode off, driving no longer changes which scenes are loaded. Block10 stays loaded,
    // Block12 never loads, and only the explicit Load(6) brings Block6 in.
    culling.SetFullMode(false);
    Drive(1000, 1400);
    Assert.True(SceneManager.GetSceneByName("Block10").isLoaded);
    Assert.False(SceneManager.GetSceneByName("Block12").isLoaded);
    culling.Load(6);
    EngineHost.Wait(0.5f);
    Assert.True(SceneManager.GetSceneByName("Block6").isLoaded);
  }

  [Fact]
  public void GpsDrawsTheRoadRouteToTheMissionTargetPointsTheArrowAndReportsProgress()
  {
    StartGame();
    var gps = (AStarGps)BaseGps.Instance;
    // The GPS rides as a child of the truck, so its route starts wherever the truck is.
    Assert.Equal(Truck, gps.transform.parent);
    var line = gps.GetComponent<LineRenderer>();
    Assert.Equal(gps.PathSections, line.positionCount);
    // Each line point is raised 0.5 units above the road. The first point is the truck itself, and
    // the next two are road nodes 12.5 units either side of z = 1000.
    Assert.Equal(Truck.position + new Vector3(0, 0.5f, 0), line.GetPosition(0));
    Assert.Equal(new Vector3(1000, 0.5f, 987.5f), line.GetPosition(1));
    Assert.Equal(new Vector3(1000, 0.5f, 1012.5f), line.GetPosition(2));
    Assert.InRange(gps.Progress().ProgressValue, 0f, 0.1f);
    var target = GameObject.Find("Location - End(Clone)").transform.position;
    var arrow = gps.GetComponentInChildren<GPSArrow>().transform;
    // Heights are zeroed on both vectors, so only the horizontal bearing to the end location is
    // compared, within 1 degree.
    Assert.InRange(Vector3.Angle(arrow.forward, new Vector3(target.x, 0, target.z) - new Vector3(Truck.position.x, 0, Truck.position.z)), 0f, 1f);
    var shader = gps.GetComponentInChildren<GPSShader>().GetComponent<MeshRenderer>().material;
    // The shader receives the truck position with w set to 1. After the drive it follows to (1000,
    // 0, 1400).
    Assert.Equal(new Vector4(1000, 0, 1000, 1), shader.GetVector("_PlayerWorldPosition"));
    Drive(1000, 1400);
    Assert.InRange(gps.Progress().ProgressValue, 0.3f, 0.9f);
    Assert.Equal(new Vector4(1000, 0, 1400, 1), shader.GetVector("_PlayerWorldPosition"));
    Drive(1487.5f, 1400); // the road's last node, nearest the target: one step left
    // At the road's last node, Value stops one short of Max.
    Assert.Equal(gps.Progress().Max - 1, gps.Progress().Value);
  }

  [Fact]
  public void GpsStaysOneSearchWithOneHandlerAndHideStopsItUntilANewTarget()
  {
    StartGame();
    var gps = (AStarGps)BaseGps.Instance;
    var seeker = gps.GetComponent<Seeker>();
    // Each target (the pickup, then the destination) set after start leaves one handler.
    Assert.Single(seeker.pathCallback.GetInvocationList());
    // A second GPS waking (a copy of the rig) is destroyed and the live one stays the instance.
    Object.Instantiate(gps.gameObject);
    EngineHost.Step(1);
    Assert.Same(gps, BaseGps.Instance);
    // Hide clears the Seeker callback. The current path then stays the same object through two
    // seconds of play, which shows that no new search runs.
    gps.Hide();
    Assert.Null(seeker.pathCallback);
    var path = seeker.GetCurrentPath();
    EngineHost.Wait(2);
    Assert.Same(path, seeker.GetCurrentPath());
    gps.SetTarget(GameObject.Find("Location - End(Clone)").transform);
    EngineHost.Wait(1);
    // A new target starts a fresh search and registers exactly one handler again.
    Assert.NotSame(path, seeker.GetCurrentPath());
    Assert.Single(seeker.pathCallback.GetInvocationList());
  }

  [Fact]
  public void LegacyGpsRoutesBetweenLinkedBlocksAndTheMinimapShowsItAroundTheCurrentBlock()
  {
    StartGame();
    EngineOn();
    GameData.instance.UpdateGPSBlocks(Block(8), Block(12));
    // Range(8, 5) yields blocks 8, 9, 10, 11 and 12, so the route includes both end blocks and
    // every linked block between them.
    Assert.Equal(Enumerable.Range(8, 5).Select(Block), GPS.instance.Route);
    Drive(1000, 1020);
    var map = GPSMap.instance;
    var tiles = map.Container.GetComponentsInChildren<UnityEngine.UI.Image>().Where(i => i.gameObject.activeSelf).ToArray();
    // After the move into block 11, three minimap tiles are active, all drawn in the route colour.
    Assert.Equal(3, tiles.Length);
    Assert.All(tiles, t => Assert.Equal(map.RouteColor, t.color));
    Assert.Contains(tiles, t => t.rectTransform.localPosition == new Vector3(0, 100, 0));
    Assert.Equal(new Vector3(0, 90, 0), map.Container.localPosition);
    // Blocks not linked give no route.
    GameData.instance.UpdateGPSBlocks(Block(0), WorldManager.instance.AllBlocks.Last());
    Assert.Empty(GPS.instance.Route);
  }

  [Fact]
  public void TheMapButtonOpensTheWorldMapWithTheLocationsAndTheTruckAndEscapeClosesIt()
  {
    StartGame();
    var map = GameManager.instance.interfaceManager.worldMap;
    EngineOn();
    Play.Click("MapButton");
    EngineHost.Wait(0.5f);
    Assert.True(map.gameObject.activeSelf);
    // The truck at world (1000, 1000) appears at (100, 100), because map positions are world x and
    // z divided by 10, the same scale the mission icons use below.
    Assert.Equal(new Vector2(100, 100), (Vector2)map.Player.localPosition);
    Assert.All(map.LocationIcons, i => Assert.True(i.gameObject.activeSelf));
    // With no mission running, the mission end icon stays hidden while every location icon shows.
    Assert.False(map.MissionEnd.gameObject.activeSelf);
    Play.Run("key Escape");
    EngineHost.Wait(0.5f);
    Assert.False(map.gameObject.activeSelf);
  }

  [Fact]
  public void InAMissionTheMapShowsThePickupUntilATrailerIsHookedAndTheDestination()
  {
    StartGame();
    var map = GameManager.instance.interfaceManager.worldMap;
    var stops = Object.FindObjectsOfType<Location>();
    // The mission is built by hand from three Location objects, with cargoLocation as the pickup
    // and endLocation as the destination.
    GameData.instance.curMission = new MissionManager.Mission { startLocation = stops[0], cargoLocation = stops[1], endLocation = stops[2] };
    map.OpenWorldMap();
    EngineHost.Wait(0.5f);
    Assert.True(map.MissionPickup.gameObject.activeSelf);
    Assert.Equal(new Vector3(stops[1].transform.position.x / 10, stops[1].transform.position.z / 10, 0), map.MissionPickup.rectTransform.localPosition);
    Assert.Equal(new Vector3(stops[2].transform.position.x / 10, stops[2].transform.position.z / 10, 0), map.MissionEnd.rectTransform.localPosition);
    // While a mission runs, the regular location icons are hidden.
    Assert.All(map.LocationIcons, i => Assert.False(i.gameObject.activeSelf));
    // Hooking any trailer counts as picked up. Reopening the map then hides the pickup icon and
    // keeps the destination icon.
    GameData.instance.curTrailer = new GameObject("Trailer").AddComponent<Trailer>();
    map.OpenWorldMap();
    Assert.False(map.MissionPickup.gameObject.activeSelf);
    Assert.True(map.MissionEnd.gameObject.activeSelf);
  }

  [Fact]
  public void TheGeneratedMapHasATilePerBlockAndAnIconPerStationWithTheTemplatesHidden()
  {
    StartGame();
    var map = GameManager.instance.interfaceManager.worldMap;
    Assert.Equal(WorldManager.instance.AllBlocks.Count, map.Tiles.Count);
    // The tile at (100, 100) is block 10's, drawn with that block's GPSMap sprite.
    Assert.Contains(map.Tiles, t => t.rectTransform.localPosition == new Vector3(100, 100, 0) && t.sprite == Block(10).GPSMap);
    // On the divide-by-ten scale, the station icon at (103, 120) corresponds to a station near
    // world (1030, 1200).
    Assert.Contains(map.GasStationIcons, i => i.rectTransform.localPosition == new Vector3(103, 120, 0) && i.gameObject.activeSelf);
    Assert.Equal(Object.FindObjectsOfType<Location>().Length, map.LocationIcons.Count);
    // The templates are copied to make each tile and icon, but the templates themselves must stay
    // hidden.
    Assert.False(map.Tile.gameObject.activeSelf || map.GasStation.gameObject.activeSelf || map.Location.gameObject.activeSelf);
  }

  [Fact]
  public void ASignTurnsToTheCameraOnlyWhileVisible()
  {
    StartGame();
    var sign = Block(10).GetComponentInChildren<BillBoard>();
    var camera = GameManager.instance.mainCamera.transform;
    camera.eulerAngles = new Vector3(10, 30, 0);
    EngineHost.Step(2);
    // The sign copies only the camera's yaw, so the 10-degree pitch is dropped.
    Assert.Equal(new Vector3(0, 30, 0), sign.transform.eulerAngles);
    sign.GetComponent<MeshRenderer>().enabled = false;
    // One step after hiding the renderer lets the sign register that it is no longer visible. Only
    // then does the camera turn, and the sign keeps its old 30-degree yaw.
    EngineHost.Step(1);
    camera.eulerAngles = new Vector3(0, 60, 0);
    EngineHost.Step(2);
    Assert.Equal(new Vector3(0, 30, 0), sign.transform.eulerAngles);
  }
}
