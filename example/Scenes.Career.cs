// The career (legacy) missions: the world's stops, each in its road block with a drop-off zone and a
// trailer spot, and the dailies. The menu makes the missions from the stops and the game scene drives
// them, so the stops live with the managers across scenes. The menu's mission screen (categories, jobs,
// dailies, the Christmas card) and the game's end screen.
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
  public static partial class Scenes
  {
    /// <summary>
    /// Each name becomes a road block and a Location of that name, and its index places the block:
    /// stop i sits at x = 2000 + 1500·i, z = 1000 when i is odd, else 0. For example, "Hill Valley"
    /// (i = 2) lands at (5000, 0, 0) and "Lakeview" (i = 3) at (6500, 0, 1000).
    /// </summary>
    static readonly string[] CareerStops = { "Springfield", "Riverside", "Hill Valley", "Lakeview" };

    /// <summary>The stops and the dailies, made once under "Managers".</summary>
    static void CareerWorld()
    {
      // GameObject.Find sees only active objects, so an active "Managers" must exist here;
      // otherwise .transform throws NullReferenceException.
      var managers = GameObject.Find("Managers").transform;
      // Both the menu and the game scene call this method, and the stops stay under Managers. Once
      // "Locations" exists, a later call returns at once, so neither the blocks nor the three
      // dailies in the database are made twice.
      if (managers.Find("Locations") != null) return;
      var root = Make("Locations", managers);
      // Holds the previous block so each new block is joined to the one before it, giving the
      // chain Springfield–Riverside–Hill Valley–Lakeview; the first block has no earlier
      // neighbour.
      RoadBlock last = null;
      for (int i = 0; i < CareerStops.Length; i++)
      {
        var block = Add<RoadBlock>("Block " + CareerStops[i], root.transform);
        block.transform.position = new Vector3(2000 + i * 1500, 0, i % 2 * 1000);
        var loc = Add<Location>(CareerStops[i], block.transform);
        // Block and location point at each other, so code holding either one can reach the other.
        block.myLocation = loc; loc.myBlock = block;
        loc.TrailerSpawn = Make("TrailerSpawn", loc.transform).transform;
        // The trailer spot sits 14 units behind the location along its local z axis.
        loc.TrailerSpawn.localPosition = new Vector3(0, 0, -14);
        // The drop-off is made inactive. Its trigger box, 12 × 5 × 12, only reports once something
        // activates it.
        loc.myDropOff = Add<DropOff>("DropOff", loc.transform, false);
        loc.myDropOff.HelpersRequired = 1;
        var area = loc.myDropOff.gameObject.AddComponent<BoxCollider>();
        area.isTrigger = true; area.size = new Vector3(12, 5, 12);
        // The link is added to both blocks' lists, so the road graph can be walked in either
        // direction.
        if (last != null) { block.RoadBlockConnections.Add(last); last.RoadBlockConnections.Add(block); }
        last = block;
      }
      // The Database must sit on Managers, or the first AllDailies.Add throws.
      var db = managers.GetComponent<Database>();
      for (int i = 0; i < 3; i++)
      {
        var daily = Add<DailyMission>("Daily " + i, root.transform);
        // The index is cast to the licence type, so the dailies need licences 0, 1 and 2, one
        // each. Rewards grow with it: daily 1 pays 4000 and 6000.
        daily.licenseRequired = (Account.LicenseType)i;
        daily.Rewards.AddRange(new[] { 2000 * (i + 1), 3000 * (i + 1) });
        db.AllDailies.Add(daily);
      }
    }

    /// <summary>
    /// The name is set on the texture, and the sprite covers the whole 8 × 8 texture with its pivot
    /// at the corner.
    /// </summary>
    static Sprite CareerIcon(string name) => Sprite.Create(new Texture2D(8, 8) { name = name }, new Rect(0, 0, 8, 8), Vector2.zero);

    /// <summary>
    /// Returns the GameObject, not the Text, because the card fields it fills hold objects to
    /// switch on and off. Labels start hidden unless asked otherwise, and Commands.Show skips
    /// inactive objects.
    /// </summary>
    static GameObject CareerLabel(string name, Transform parent, string text, bool active = false)
    {
      var t = Add<Text>(name, parent, active);
      t.text = text;
      return t.gameObject;
    }

    static MissionCard CareerCard(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
      // The Selected and Locked labels start hidden, so a card lists them only after it switches
      // them on.
      var card = Button(name, parent, onClick).gameObject.AddComponent<MissionCard>();
      card.Selected = CareerLabel("Selected", card.transform, "Selected");
      card.Locked = CareerLabel("Locked", card.transform, "Locked");
      return card;
    }

    static partial void MenuCareer(MenuManager menu)
    {
      CareerWorld();
      var screen = Add<MissionScreen>("MissionScreen", menu.transform);
      screen.gameObject.AddComponent<CanvasGroup>();
      menu.missionScreen = screen;
      screen.AchievementSelection = menu.achievementMenu.gameObject; // the profile's achievement cards, a tab of the screen
      // With false, the menu keeps its local position and scale under the screen, and it is shown
      // or hidden along with the screen as one of its tabs.
      menu.achievementMenu.transform.SetParent(screen.transform, false);
      var s = screen.transform;
      screen.CategoryBar = Make("CategoryBar", s);
      var tabs = new[] { "MissionsTab", "DailiesTab", "AchievementsTab" };
      for (int i = 0; i < tabs.Length; i++)
      {
        // k is a fresh copy for each pass. Capturing i itself would give every tab the loop's
        // final value, 3.
        int k = i;
        screen.CategoryButtons.Add(Button(tabs[i], screen.CategoryBar.transform, () => screen.SelectCategory(k)).gameObject.AddComponent<Image>());
      }
      for (int i = 0; i < 3; i++) screen.ClassSprites.Add(CareerIcon("Class " + (char)('A' + i)));
      // One sprite per category name, in the enum's declared order. The mission tab below makes
      // one card per sprite and names each card by casting its index back to the category.
      foreach (var cat in System.Enum.GetNames(typeof(MissionManager.MissionCategory))) screen.CategorySprites.Add(CareerIcon(cat));

      // Mission tab: one card per category, and the Christmas card.
      screen.MissionSelection = Make("MissionSelection", s);
      screen.MissionSelection.AddComponent<CanvasGroup>();
      for (int i = 0; i < screen.CategorySprites.Count; i++)
      {
        int k = i;
        screen.missionCards.Add(CareerCard(((MissionManager.MissionCategory)i).ToString(), screen.MissionSelection.transform, () => screen.SelectMissionType(k)));
      }
      var xmas = Add<ChristmasMission>("ChristmasCard", screen.MissionSelection.transform);
      xmas.gameObject.AddComponent<Button>().onClick.AddListener(xmas.PlayMission);
      xmas.NotPurchased = CareerLabel("NotPurchased", xmas.transform, "Buy the Santa truck pack", true);
      xmas.Purchased = CareerLabel("Purchased", xmas.transform, "Play the Christmas mission", true);
      xmas.Locked = CareerLabel("Locked", xmas.transform, "Locked", true);
      xmas.myPack = Add<UnibillPack>("SantaTruckPack", xmas.transform);
      // The shop's Santa truck pack, as the store sells it.
      xmas.myPack.ID = "e34_pack_santatruck"; xmas.myPack.Price = 4.99f; xmas.myPack.Reward = 50; xmas.myPack.NonConsumable = true; xmas.myPack.UnlockThisTruck = 3;

      // Dailies tab: one card per daily.
      screen.DailyMissionSelection = Make("DailyMissionSelection", s);
      screen.DailyMissionSelection.AddComponent<CanvasGroup>();
      // This is the Database that CareerWorld has just filled, so here it already holds the three
      // dailies, one card each.
      var dailies = Object.FindObjectOfType<Database>().AllDailies;
      for (int i = 0; i < dailies.Count; i++)
      {
        int k = i;
        var card = Button("Daily" + i, screen.DailyMissionSelection.transform, () => screen.SelectDailyMission(k)).gameObject.AddComponent<DailyMissionCard>();
        // The visible text is the licence value's name followed by " licence".
        CareerLabel("Licence", card.transform, dailies[i].licenseRequired + " licence", true);
        card.Timer = Add<Text>("Timer", card.transform, false);
        screen.dailyMissionCards.Add(card);
      }

      // The chosen category's jobs with the goals and rewards of the selected one.
      screen.MissionDescription = Make("MissionDescription", s);
      screen.MissionDescription.AddComponent<CanvasGroup>();
      var d = screen.MissionDescription.transform;
      foreach (var t in new[] { "Title", "Description", "StartGoal", "PickupGoal", "DeliverGoal", "CashReward", "XPReward" })
        typeof(MissionScreen).GetField(t).SetValue(screen, Add<Text>(t, d));
      // The number of job cards comes from a MissionManager already in the scene, so one must
      // exist when the menu is built.
      for (int i = 0; i < Object.FindObjectOfType<MissionManager>().MissionsPerCategory; i++)
      {
        int k = i;
        screen.categoryCards.Add(CareerCard("Job" + i, d, () => screen.SelectMission(k)));
      }
      screen.curDailyCard = CareerCard("DailyJob", d, () => { });
      Button("Accept", d, screen.AcceptMission);
      Button("Back", d, screen.GoBack);
      screen.RentATruck = Make("RentATruck", d, false);
      Button("Rent", screen.RentATruck.transform, screen.RentTruck);
      screen.BonusObject = Make("BonusObject", d, false);
      screen.CashBonusReward = Add<Text>("CashBonusReward", screen.BonusObject.transform);
    }

    static partial void GameCareer(GameManager game)
    {
      CareerWorld();
      // FindObjectsOfType returns only active objects, here the four Locations that CareerWorld
      // made under the active Managers.
      Add<LocationManager>("LocationManager", game.transform).Locations.AddRange(Object.FindObjectsOfType<Location>());
      var end = Add<EndScreen>("EndScreen", game.transform);
      end.gameObject.AddComponent<CanvasGroup>();
      game.endScreen = end;
      end.VideoButton = Button("WatchVideo", end.transform, end.WatchVideo);
      Button("BackToMenu", end.transform, end.BackToMenu);
    }
  }
}
