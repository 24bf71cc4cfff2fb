// The scenes the game loads by name and the prefabs it instantiates, built in code as the editor's
// scene and prefab files would make them: the managers, the objects the scripts look up, and the
// inspector values the jobs read. Every other serialized field is filled by SceneKit.Wire.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using WelbeVel.Locations.Impl;
using static Example.SceneKit;

namespace Example
{
  public static partial class Scenes
  {
    /// <summary>Run-time state that a scene file leaves empty ("Type.field").</summary>
    static readonly string[] RunTimeState = {
      "GameData.curBlock", "GameData.startBlock", "GameData.endBlock", "GameData.curPlayer", "GameData.curTrailer",
      "GameData.LastLocation", "GameData.BaseLocation", "InterfaceManager.CurTrailer", "Spawner.PlayerPrefab",
    };

    public static void Register()
    {
      // Both lines are needed: the default culture covers threads started later, and the current
      // thread is set on its own. Number and date text then formats and parses with en-US rules, a
      // dot for decimals, on any device locale.
      System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
      System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
      // Prefabs are made before any scene can load, because Managers and the world build look up
      // the "Truck i" and "Trailer i" assets by name.
      Prefabs();
      EngineHost.RegisterScene("Menu", Menu);
      EngineHost.RegisterScene("GameScene", Game);
    }

    static void Prefabs()
    {
      EmpirePrefabs();
      // The arguments are index, prefab name, soft price, hard price, licence and unlocked. Truck
      // 0 is free and unlocked from the start, and Truck 3 costs only hard currency (500).
      Truck(0, "Truck 0", 0, 0, Account.LicenseType.ClassA, true);
      Truck(1, "Truck 1", 25000, 0, Account.LicenseType.ClassA, false);
      Truck(2, "Truck 2", 60000, 0, Account.LicenseType.ClassB, false, 1.25f, "truck2_pack"); // sold only in the store, by a pack not on sale
      Truck(3, "Truck 3", 0, 500, Account.LicenseType.ClassC, false);
      // Nine trailers, "Trailer 0" to "Trailer 8", the same count that Managers reads back into
      // Database.AllTrailers.
      for (int i = 0; i < 9; i++)
        EngineHost.Prefab("Trailer " + i, go => {
          var t = go.AddComponent<Trailer>();
          t.Health = 200;
          t.myRigidBody = go.AddComponent<Rigidbody>();
          go.AddComponent<BoxCollider>().size = new Vector3(3, 4, 12);
          Wire(new[] { go }, false);
        });
      // Three trigger prefabs: "Location - Begin", "Location - End" and "Location - Waypoint",
      // each a 10x5x10 trigger box with a LocationTrigger.
      foreach (var kind in new[] { "Begin", "End", "Waypoint" })
        EngineHost.Prefab("Location - " + kind, go => {
          go.AddComponent<BoxCollider>().size = new Vector3(10, 5, 10);
          go.GetComponent<BoxCollider>().isTrigger = true;
          go.AddComponent<LocationTrigger>();
        });
    }

    /// <summary>
    /// Upgrade ranges grow with index. MaxPower runs from 300 + 50 * index to 500 + 50 * index, so
    /// Truck 2 has 400 to 600; torque, tyres, inertia and prices are the same for all four trucks.
    /// </summary>
    static void Truck(int index, string name, int soft, int hard, Account.LicenseType licence, bool unlocked, float gold = 1, string pack = "")
    {
      EngineHost.Prefab(name, go => {
        var stats = go.AddComponent<Stats>();
        stats.Name = name; stats.SoftCost = soft; stats.HardCost = hard; stats.licenseRequired = licence; stats.Unlocked = unlocked;
        stats.GoldMultiplier = gold; stats.BoughtByIAP = pack;
        stats.MaxPowerStart = 300 + 50 * index; stats.MaxPowerEnd = 500 + 50 * index;
        stats.MaxTorqueStart = 1000; stats.MaxTorqueEnd = 1600; stats.TiresStart = 1; stats.TiresEnd = 1.5f;
        stats.EngineInertiaStart = 0.5f; stats.EngineInertiaEnd = 0.3f; stats.MaxFuel = 300;
        stats.EngineSoftPrice = 1000; stats.EngineHardPrice = 10; stats.TiresSoftPrice = 800; stats.TiresHardPrice = 8;
        stats.ExhaustSoftPrice = 600; stats.ExhaustHardPrice = 6;
        go.AddComponent<Rigidbody>().mass = 8000;
        go.AddComponent<BoxCollider>().size = new Vector3(3, 4, 8);
        go.AddComponent<TruckControls.Drivetrain>();
        var axles = go.AddComponent<TruckControls.Axles>();
        go.AddComponent<TruckControls.Arcader>();
        // Two FuelTank components go on each truck.
        for (int t = 0; t < 2; t++) go.AddComponent<TruckControls.FuelTank>();
        Add<DashboardManager>("Dashboard", go.transform);
        var player = go.AddComponent<Player>();
        player.myStats = stats;
        // Five camera anchors per truck, matching the five CarCameras presets that Game makes.
        for (int c = 0; c < 5; c++) player.CarCamerasPositions.Add(Make("Camera " + c, go.transform).transform);
        Wire(new[] { go }, false);
        foreach (var axle in new[] { axles.frontAxle, axles.rearAxle })
        {
          // The wheels are assigned after Wire has run on the truck.
          axle.leftWheel = Add<TruckControls.Wheel>("Wheel L", go.transform);
          axle.rightWheel = Add<TruckControls.Wheel>("Wheel R", go.transform);
        }
      });
    }

    /// <summary>The managers that carry the player's profile and the run state from scene to scene.</summary>
    static void Managers()
    {
      // The object survives scene loads through DontDestroyOnLoad. Loading Menu and then GameScene
      // reuses the first Managers instead of building a second set of singletons.
      if (GameObject.Find("Managers") != null) return;
      var m = Make("Managers");
      Object.DontDestroyOnLoad(m);
      m.AddComponent<Account>();
      m.AddComponent<GameData>();
      var db = m.AddComponent<Database>();
      // The truck and trailer lists follow prefab index order, so list position i is "Truck i" or
      // "Trailer i".
      for (int i = 0; i < 4; i++) db.AllTrucks.Add(((GameObject)EngineHost.FindAsset("Truck " + i, typeof(GameObject))).GetComponent<Player>());
      for (int i = 0; i < 9; i++) db.AllTrailers.Add((GameObject)EngineHost.FindAsset("Trailer " + i, typeof(GameObject)));
      m.AddComponent<Constants>();
      m.AddComponent<AnalyticsManager>();
      m.AddComponent<AchievementManager>();
      m.AddComponent<MissionManager>();
      m.AddComponent<FadeManager>();
      // Fields named in RunTimeState are left for play to set; Wire fills the rest.
      Wire(new[] { m }, true, RunTimeState);
    }

    /// <summary>
    /// Adds a Button as a new child of parent, with onClick as its listener.
    /// </summary>
    static Button Button(string name, Transform parent, UnityAction onClick)
    {
      var b = Add<Button>(name, parent);
      b.onClick.AddListener(onClick);
      return b;
    }

    static void Menu()
    {
      // Managers must exist before the menu's areas are built, which may reach the singletons.
      Managers();
      var canvas = Add<Canvas>("Canvas");
      var menu = canvas.gameObject.AddComponent<MenuManager>();
      menu.MainMenu = Make("MainMenu", canvas.transform);
      Button("FreeRide", menu.MainMenu.transform, menu.PlayFreeRide);
      Button("Realistic", menu.MainMenu.transform, menu.PlayRealistic);
      Button("Arcade", menu.MainMenu.transform, menu.PlayArcade);
      Button("Garage", menu.MainMenu.transform, menu.OpenGarage);
      Button("Shop", menu.MainMenu.transform, menu.OpenShop);
      Button("Missions", menu.MainMenu.transform, menu.OpenMissionHub);
      menu.topBar = Add<TopBar>("TopBar", canvas.transform);
      MenuProfile(menu); MenuMissions(menu); MenuCareer(menu); MenuStore(menu); MenuEmpire(menu); MenuTutorial(menu);
      // Wire runs last, once every area hook has added its objects under the canvas.
      Wire(new[] { canvas.gameObject }, true, RunTimeState);
    }

    static void Game()
    {
      Managers();
      var root = Make("World");
      var game = root.AddComponent<GameManager>();
      var hud = Add<InterfaceManager>("HUD", root.transform);
      // The HUD is assigned before the area hooks run, because GameWorld parents the minimap,
      // world map and map button under game.interfaceManager.
      game.interfaceManager = hud;
      for (int c = 0; c < 4; c++) hud.CameraButtons.Add(Add<Image>("Camera " + c, hud.transform));
      for (int c = 0; c < 5; c++) game.CarCameras.Add(Add<TruckControls.CarCameras>("Camera preset " + c, root.transform));
      // Order matters here. GameWorld adds every RoadBlock already in the scene to
      // WorldManager.AllBlocks, so blocks made by GameSession, GameMissions or GameCareer are
      // included, but blocks made by the later hooks are not.
      GameSession(game); GameMissions(game); GameCareer(game); GameWorld(game); GameTraffic(game); GameRadio(game); GameTutorial(game);
      Wire(new[] { root }, true, RunTimeState);
    }

    // Each area of the game adds its objects and inspector values to the two scenes in its own file.
    static partial void MenuProfile(MenuManager menu);
    static partial void MenuMissions(MenuManager menu);
    static partial void MenuCareer(MenuManager menu);
    static partial void MenuStore(MenuManager menu);
    static partial void MenuEmpire(MenuManager menu);
    static partial void MenuTutorial(MenuManager menu);
    /// <summary>
    /// A partial method with no body in any file compiles away, calls included, so an area with no
    /// body here adds nothing to the scene.
    /// </summary>
    static partial void GameSession(GameManager game);
    static partial void GameMissions(GameManager game);
    static partial void GameCareer(GameManager game);
    static partial void GameWorld(GameManager game);
    static partial void GameTraffic(GameManager game);
    static partial void GameRadio(GameManager game);
    static partial void GameTutorial(GameManager game);
  }
}
