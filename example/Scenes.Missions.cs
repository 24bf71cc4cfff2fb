// Campaign missions in both scenes: the mission hub with its mediation layer and warnings, and in the
// game scene the mission layer with its route, parking screen, companies and parking spots, journal
// and payout window.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Locations.Impl;
using WelbeVel.Locations.Persistence;
using WelbeVel.Missions;
using WelbeVel.Missions.UI;
using static Example.SceneKit;

namespace Example
{
  public static partial class Scenes
  {
    static partial void MenuMissions(MenuManager menu)
    {
      // The hub, its banner and the start and leave warnings are all built under the menu object.
      menu.hub = MissionBoard(menu.transform);
      // The editor's data tools, run by their context menus.
      var fixer = Add<DatabaseFixer>("DataTools", menu.transform);
      // Resources.Load gives null when an asset is absent, and the field is then left unset.
      fixer.dbGood = Resources.Load<WelbeVel.Missions.Persistence.CampaignDatabase>("CampaignDatabase");
      fixer.dbBad = Resources.Load<WelbeVel.Missions.Persistence.MissionsDatabase>("MissionsDatabase");
      // TestCase sits on the same object as the data tools.
      fixer.gameObject.AddComponent<TestCase>();
    }

    static partial void GameMissions(GameManager game)
    {
      var hud = game.interfaceManager;
      // Tags all four truck prefabs. A missing "Truck i" asset makes the cast null, and setting
      // the tag then throws.
      for (int i = 0; i < 4; i++) ((GameObject)EngineHost.FindAsset("Truck " + i, typeof(GameObject))).tag = "Truck";
      // The mission screens sit on their own canvas: the driving HUD is hidden while the engine is off.
      var ui = Add<Canvas>("MissionUI", game.transform).transform;
      // The game scene gets its own hub, on the mission canvas, made the same way as the menu's.
      var hub = MissionBoard(ui);
      var layer = Add<MissionMediationLayer>("Missions", game.transform);
      layer.Hub = hub;
      layer.Collection = Add<LocationCollection>("Route", layer.transform);
      layer.MissionManager = Add<WelbeVel.Missions.Impl.MissionManager>("Mission", layer.transform);
      layer.Spawner = Add<Spawner>("Spawner", layer.transform);
      var park = layer.ParkingSpotScreen = Add<ParkingSpotScreen>("ParkingSpotScreen", ui, false);
      // diff copies d so each difficulty button keeps its own value, 0 to 2. The button names come
      // from casting those values to the difficulty enum.
      for (int d = 0; d < 3; d++) { int diff = d; Button(((ParkingMissionDifficulty)d).ToString(), park.transform, () => park.SelectDifficulty(diff)); }
      Button("Skip", park.transform, park.Skip);
      // An existing journal on the HUD is reused; only when there is none is a hidden one made on
      // the mission canvas.
      if (hud.missionJournal == null) hud.missionJournal = Add<MissionJournalScreen>("MissionJournal", ui, false);
      var journal = layer.missionJournalScreen = hud.missionJournal;
      journal.spriteFactory = Categories();
      // Three point images are made under the journal, and the two sprites below mark each one on
      // or off.
      journal.points = Enumerable.Range(0, 3).Select(i => Add<Image>("Point " + i, journal.transform)).ToArray();
      journal.activeSprite = Art("Point on"); journal.inActiveSprite = Art("Point off");
      journal.backButton = new[] { Add<Button>("Back", journal.transform) };
      // The mission hint slides in as the engine stops and the HUD hides, so it sits on the mission canvas.
      var hints = hud.hudButtons = Add<HudButtons>("HudButtons", ui);
      // The journal button is placed on the HUD, not on the mission canvas.
      hints.missionJournal = Button("MissionJournalButton", hud.transform, hud.OpenMissionJournal);
      hints.missionInfo = Add<Image>("MissionInfo", hints.transform);
      hints.missionInfoText = Add<Text>("Text", hints.missionInfo.transform);
      // The hub is made inactive, and this button is what shows it.
      Button("MissionsButton", ui, () => hub.gameObject.SetActive(true));
      var done = layer.missionCompleteWindow = Add<MissionCompleteWindow>("MissionCompleteWindow", ui, false);
      done.missionHub = hub;
      // A Rateme handler is added only when none exists, so there is never a second one.
      if (Object.FindObjectOfType<WelbeVel.Rateme.RatemeHandler>() == null) Add<WelbeVel.Rateme.RatemeHandler>("Rateme", game.transform);
      // The destination companies, two per city, each with an easy, a medium and a hard parking spot.
      var companies = Add<CompanyManager>("Companies", game.transform);
      // Every company comes from the end locations of the location database. The first word of a
      // name is the city, and the last word must parse as an integer id: "Odessa 2" becomes city
      // "Odessa", id 2. A last word that isn't a number throws FormatException.
      var ends = Resources.Load<LocationDatabase>("Settings/LocationDatabase").EndLocations;
      companies.cities = ends.Select(l => l.Name.Split(' ')[0]).Distinct().Select(name => {
        var city = Add<CityCompanies>(name, companies.transform);
        city.cityName = name;
        // End locations sharing a name collapse into one company; the first one's position is
        // kept.
        city.companyInfos = ends.Where(l => l.Name.Split(' ')[0] == name).GroupBy(l => l.Name).Select(g => g.First()).Select(l => {
          var info = Add<CompanyInfo>(l.Name, city.transform);
          info.id = int.Parse(l.Name.Split(' ').Last());
          info.transform.position = l.Position;
          // Three spots per company: easy, medium and hard, from difficulties 0 to 2.
          info.parkingSpots = Enumerable.Range(0, 3).Select(d => ParkingSpot(info.transform, (ParkingMissionDifficulty)d)).ToArray();
          return info;
        }).ToArray();
        // ToArray runs the Select at once, so each city and company object is made exactly one
        // time.
        return city;
      }).ToArray();
    }

    static ParkingSpot ParkingSpot(Transform company, ParkingMissionDifficulty difficulty)
    {
      var holder = Make("Parking " + difficulty, company);
      // Spots line up along the company's local x axis at 30, 60 and 90 for difficulties 0, 1 and
      // 2.
      holder.transform.localPosition = new Vector3(30 * ((int)difficulty + 1), 0, 0);
      var spot = Add<ParkingSpot>("Spot", holder.transform);
      spot.difficulty = difficulty;
      var box = spot.gameObject.AddComponent<BoxCollider>();
      box.size = new Vector3(4, 4, 10); box.isTrigger = true;
      // Two 1 × 2 × 1 triggers sit at z = -3 ("Back") and z = +3 ("Front") inside the 4 × 4 × 10
      // spot trigger.
      spot.ParkHitBox = new[] { -3f, 3f }.Select(z => {
        var hit = Add<ParkHitBox>(z < 0 ? "Back" : "Front", spot.transform);
        hit.transform.localPosition = new Vector3(0, 0, z);
        var c = hit.gameObject.AddComponent<BoxCollider>();
        c.size = new Vector3(1, 2, 1); c.isTrigger = true;
        return hit;
      }).ToArray();
      return spot;
    }

    /// <summary>
    /// The sprite has no texture, a 1 × 1 rectangle and a set name.
    /// </summary>
    static Sprite Art(string name) { var s = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero); s.name = name; return s; }

    /// <summary>
    /// Each call builds a new factory with Delivery and Pickup entries, so the hub and the journal
    /// get separate factories.
    /// </summary>
    static CategorySpriteFactory Categories() => new CategorySpriteFactory {
      Infos = new[] { "Delivery", "Pickup" }.Select(n => new CategorySpriteFactory.SpriteInfo { Name = n, ActiveSprite = Art(n), InactiveSprite = Art(n + " off") }).ToArray() };

    /// <summary>The mission hub, its mediation layer and the start and leave warnings, under a canvas.</summary>
    static MissionHub MissionBoard(Transform canvas)
    {
      // Both scenes build a hub, so the two prefabs are registered only when "MissionInfoCard"
      // isn't found yet.
      if (EngineHost.FindAsset("MissionInfoCard", typeof(GameObject)) == null)
      {
        EngineHost.Prefab("MissionInfoCard", go => { go.AddComponent<MissionInfoCard>(); Wire(new[] { go }, false); });
        EngineHost.Prefab("CompanyTab", go => { go.AddComponent<CompanyTab>().Toggle = go.AddComponent<Toggle>(); Wire(new[] { go }, false); });
      }
      // A VideoAdHandler is added to Managers only when none exists; otherwise "Managers" must be
      // active for GameObject.Find.
      if (Object.FindObjectOfType<VideoAdHandler>() == null) GameObject.Find("Managers").AddComponent<VideoAdHandler>();
      var hub = Add<MissionHub>("Hub", canvas, false);
      // The field holds the MissionInfoCard component on the prefab, not on an instance.
      hub.MissionInfoCard = ((GameObject)EngineHost.FindAsset("MissionInfoCard", typeof(GameObject))).GetComponent<MissionInfoCard>();
      hub.compPrefab = (GameObject)EngineHost.FindAsset("CompanyTab", typeof(GameObject));
      hub.companyParent = Add<ToggleGroup>("Campaigns", hub.transform).transform;
      hub.missionCardParent = Add<ToggleGroup>("Cards", hub.transform).transform;
      // Three campaign icon entries are named "Campaign 0" to "Campaign 2", and spritesToUnlock
      // holds three empty slots.
      hub.CompIcons = Enumerable.Range(0, 3).Select(i => new MissionHub.CompanyIcons { name = "Campaign " + i }).ToArray();
      hub.spritesToUnlock = new Sprite[3];
      hub.SpriteFactory = Categories();
      // The map and its markers are placed by anchoredPosition, so they carry RectTransforms.
      Image Rect(string name) { var i = Add<Image>(name, hub.transform); i.gameObject.AddComponent<RectTransform>(); return i; }
      // The map background, the start and finish markers and the truck marker all sit directly
      // under the hub.
      hub.mapBg = Rect("Map"); hub.startImage = Rect("Start"); hub.finishImage = Rect("Finish"); hub.truckSprite = Rect("Truck");
      // The map background is sized 500 × 500.
      hub.mapBg.rectTransform.sizeDelta = new Vector2(500, 500);
      hub.locWorldPos = Add<LocationWorldPositions>("MapPositions", hub.transform);
      var db = Resources.Load<LocationDatabase>("Settings/LocationDatabase");
      // Begin and end locations are merged, and a repeated name keeps its first entry. Each one is
      // added with its world position.
      foreach (var l in db.BeginLocations.Concat(db.EndLocations).GroupBy(l => l.Name).Select(g => g.First()))
        hub.locWorldPos.AddCompany(l.Name, l.Position);
      var reward = hub.missionRewardPopup = Add<MissionCompleteRewardPopup>("RewardPopup", canvas, false);
      reward.unlockTrucks = new Sprite[3];
      // The stats come from truck prefabs 1 to 3; truck 0 isn't included.
      reward.stats = Enumerable.Range(1, 3).Select(i => ((GameObject)EngineHost.FindAsset("Truck " + i, typeof(GameObject))).GetComponent<Stats>()).ToArray();
      var layer = Add<MenuMediationLayer>("MenuMediationLayer", canvas);
      layer.Hub = hub;
      layer.HubBanner = hub.gameObject.AddComponent<BannerAdHelper>();
      // The banner helper's _bannerLocation is given MissionHub.
      Inspector(layer.HubBanner, "_bannerLocation", BannerAdHandler.BannerLocation.MissionHub);
      // Both warnings start hidden. Cancel and Close each hide their own window, while Accept
      // starts the mission and Leave goes to the home menu.
      var start = layer.MissionPopupWarning = Add<MissionPopupWarning>("MissionPopupWarning", canvas, false);
      Button("Accept", start.transform, start.StartMission);
      start.CancelButton = Button("Cancel", start.transform, () => start.gameObject.SetActive(false));
      var leave = layer.LeaveMissionWarning = Add<LeaveMissionWarning>("LeaveMissionWarning", canvas, false);
      leave.menuMediationLayer = layer;
      Button("Leave", leave.transform, leave.GoToHomeMenu);
      Button("Close", leave.transform, () => leave.gameObject.SetActive(false));
      return hub;
    }
  }
}
