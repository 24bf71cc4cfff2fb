// The menu scene's empire (trucking business) part: its managers, windows, the map of cities with
// their roads, the unlock buttons, and the prefabs of a trucker slot, a job card and a running job.
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
  public static partial class Scenes
  {
    /// <summary>
    /// Adds a button whose click calls the method named by text on the target, with an optional
    /// text argument.
    /// </summary>
    static void Pressed(Transform parent, string name, Object target, string method, string argument = null) =>
      Add<Button>(name, parent).onClick.AddPersistentListener(target, method, argument);

    /// <summary>
    /// Registers three prefab builders under the names the managers look up with FindAsset. Each
    /// builder ends by wiring its own object with projectTypes false, so empty references get blank
    /// values but no game component is created for them.
    /// </summary>
    static void EmpirePrefabs()
    {
      EngineHost.Prefab("TruckerSlot", go => {
        var slot = go.AddComponent<TruckerSlot>();
        slot.hireView = Make("hireView", go.transform);
        Pressed(slot.hireView.transform, "Hire", slot, "Hire");
        slot.hiredView = Make("hiredView", go.transform);
        // Two objects carry the job and truck buttons, each on a RectTransform kept in the slot's
        // fields.
        slot.AssignJobRect = Add<RectTransform>("AssignJob", slot.hiredView.transform);
        slot.AssignJobRect.gameObject.AddComponent<Button>().onClick.AddPersistentListener(slot, "OpenJobs");
        slot.AssignTruckRect = Add<RectTransform>("AssignTruck", slot.hiredView.transform);
        slot.AssignTruckRect.gameObject.AddComponent<Button>().onClick.AddPersistentListener(slot, "OpenTrucks");
        Wire(new[] { go }, false);
      });
      EngineHost.Prefab("JobCard", go => {
        // The RectTransform is added before JobSlot and gives the card its 200 × 300 size.
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 300);
        var card = go.AddComponent<JobSlot>();
        card.assignJobLoc = Add<Button>("AssignJob", go.transform);
        card.assignJobLoc.onClick.AddPersistentListener(card, "AssignTrucker");
        Wire(new[] { go }, false);
      });
      EngineHost.Prefab("RunningJob", go => {
        var job = go.AddComponent<JobFunctions>();
        // The reward popup starts hidden. Its Video and Collect buttons call startVideo and
        // EndingCall on the job.
        job.popUp = Add<RectTransform>("RewardPopup", go.transform, false);
        Pressed(job.popUp, "Video", job, "startVideo");
        Pressed(job.popUp, "Collect", job, "EndingCall");
        job.truckerName = Label("TruckerName", job.popUp); job.xpReward = Label("XpReward", job.popUp); job.moneyReward = Label("MoneyReward", job.popUp);
        job.xpBonus = Label("XpBonus", job.popUp); job.moneyBonus = Label("MoneyBonus", job.popUp);
        // The level-up note starts hidden under the popup.
        job.lvlUp = Make("LevelUp", job.popUp, false);
        Label("Text", job.lvlUp.transform, "Level up!");
        Wire(new[] { go }, false);
      });
    }

    /// <summary>
    /// Button and lock are siblings under one row, so the lock's label can be hidden on its own.
    /// The click calls the buy method on the button itself, unlocking hides the lock, and the
    /// callback calls the bought method on the target.
    /// </summary>
    static UnlockButton Unlock(string name, Transform parent, int price, bool soft, int level, string buy, Object target, string bought)
    {
      var row = Make(name + "Row", parent).transform;
      var b = Add<UnlockButton>(name, row);
      b.price = price; b.softBuy = soft; b.UnlockLevel = level;
      b.LOCK = Cover(Label("Lock", row, "Locked")); // drawn over the button until unlocked
      // Both events are new instances, and the listeners below are attached to them.
      b.onUnlock = new UnityEngine.Events.UnityEvent(); b.callbackEvent = new UnityEngine.Events.UnityEvent();
      // The argument "false" is passed as text, so the unlock sets the lock object inactive.
      b.onUnlock.AddPersistentListener(b.LOCK, "SetActive", "false");
      b.callbackEvent.AddPersistentListener(target, bought);
      b.gameObject.AddComponent<Button>().onClick.AddPersistentListener(b, buy);
      return b;
    }

    static partial void MenuEmpire(MenuManager menu)
    {
      // The empire canvas is made inactive. The Empire button on the main menu and the canvas's
      // Back button call SetEmpire with "true" and "false".
      menu.topCanvas = menu.GetComponent<Canvas>();
      var canvas = menu.mainCanvas = Add<Canvas>("EmpireCanvas", menu.transform, false);
      var root = Make("EmpireManagers", menu.transform);
      var ui = root.AddComponent<UIManager>();
      ui.PopupParent = Add<RectTransform>("Popups", canvas.transform);
      // All three windows go into allMainWindows, and only the main window starts active.
      ui.allMainWindows.Add(ui.MainMenuWindow = Add<StandardWindow>("EmpireMain", canvas.transform));
      ui.allMainWindows.Add(ui.WorldmapWindow = Add<StandardWindow>("Worldmap", canvas.transform, false));
      ui.allMainWindows.Add(ui.EmployeesWindow = Add<StandardWindow>("Employees", canvas.transform, false));
      Pressed(canvas.transform, "Back", menu, "SetEmpire", "false");
      Button("OpenEmployees", canvas.transform, () => ui.OpenSpecific(ui.EmployeesWindow));
      Button("OpenWorldmap", canvas.transform, () => ui.OpenSpecific(ui.WorldmapWindow));
      Pressed(menu.MainMenu.transform, "Empire", menu, "SetEmpire", "true");

      // The slide-out side panel of the empire view; a tap on its tab opens or closes it.
      var side = Add<SideWindow>("SidePanel", ui.MainMenuWindow.transform);
      side.myParent = side.gameObject.AddComponent<RectTransform>();
      // The assignment inside the call sets side.min to -300 and uses that value for x, so the
      // panel starts at its minimum position.
      side.myParent.anchoredPosition = new Vector2(side.min = -300, 0);
      side.moveSpeed = 600;
      side.hint = Add<RectTransform>("Hint", side.transform);
      Add<Button>("Tab", side.transform).onClick.AddPersistentListener(side, "WindowClick");

      var empire = root.AddComponent<EmpireManager>();
      var employees = root.AddComponent<EmployeeManager>();
      // The cast gets null unless EmpirePrefabs has already registered "TruckerSlot".
      employees.TruckerSlotPrefab = (GameObject)EngineHost.FindAsset("TruckerSlot", typeof(GameObject));
      employees.slotContainer = Add<RectTransform>("Truckers", ui.EmployeesWindow.transform);
      // The employees view and the slot container are the same object.
      employees.myEmployeesView = employees.slotContainer.gameObject;
      employees.jobsView = Make("JobsView", ui.EmployeesWindow.transform);
      employees.trucksView = Make("TrucksView", ui.EmployeesWindow.transform);
      // Runs i from -1 to 3 and makes five slots. Slot -1 is "No truck", named None, with average
      // speed 50; trucks 0 to 3 get 60, 70, 80 and 90.
      for (int i = -1; i < 4; i++)
      {
        var v = Add<VehicleSlot>(i < 0 ? "No truck" : "Truck " + i, employees.trucksView.transform);
        v.truckIndex = i; v.truckname = i < 0 ? "None" : "Truck " + i; v.avrgSpeed = 60 + 10 * i;
        v.gameObject.AddComponent<Button>().onClick.AddPersistentListener(v, "AssignTruck");
        // "No truck" can be clicked but stays out of vehicleSlots, so that list holds only the
        // four real trucks.
        if (i >= 0) employees.vehicleSlots.Add(v);
      }
      var jobs = root.AddComponent<JobManager>();
      jobs.JobPrefab = (GameObject)EngineHost.FindAsset("JobCard", typeof(GameObject));
      jobs.JobEndPrefab = (GameObject)EngineHost.FindAsset("RunningJob", typeof(GameObject));
      jobs.jobContainer = Add<RectTransform>("Jobs", employees.jobsView.transform);
      jobs.MapContainer = Add<RectTransform>("Map", ui.WorldmapWindow.transform);
      root.AddComponent<TruckerDatabase>();

      // Four cities on a square of roads, 300 km a side, and one diagonal.
      var cities = root.AddComponent<CityDatabase>();
      var names = new[] { "Midland", "Odessa", "Abilene", "Lubbock" };
      var nodes = new MapNode[4];
      for (int i = 0; i < 4; i++)
      {
        nodes[i] = Add<RectTransform>(names[i], jobs.MapContainer).gameObject.AddComponent<MapNode>();
        // From i % 2 and i / 2: Midland (0, 0), Odessa (300, 0), Abilene (0, 300), Lubbock (300,
        // 300).
        nodes[i].transform.localPosition = new Vector3(i % 2 * 300, i / 2 * 300, 0);
        cities.cityDataList.Add(new CityData { cityName = names[i], myNode = nodes[i] });
      }
      // The roads are the square's four sides and the Midland–Lubbock diagonal, 420 km, close to
      // 300 × √2 ≈ 424.
      foreach (var (a, b, km) in new[] { (0, 1, 300f), (1, 3, 300f), (3, 2, 300f), (2, 0, 300f), (0, 3, 420f) })
      {
        var road = Add<MapConnection>(names[a] + "-" + names[b], jobs.MapContainer);
        road.Length = km;
        // Each road lists both ends, and each end lists the road and the other city, so routes can
        // be found from either side.
        road.nodes.Add(nodes[a]); road.nodes.Add(nodes[b]);
        nodes[a].roads.Add(road); nodes[b].roads.Add(road);
        nodes[a].connections.Add(nodes[b]); nodes[b].connections.Add(nodes[a]);
      }

      var map = root.AddComponent<MapManager>();
      map.myWindow = ui.WorldmapWindow;
      (ui.WorldmapWindow.onOpen = new UnityEngine.Events.UnityEvent()).AddPersistentListener(map, "FindType");
      map.mapInspector = Add<CityInspector>("CityInspector", ui.WorldmapWindow.transform);

      // The buttons that the level or the empire stage unlock: a new trucker slot and the next stage.
      var slotButton = Unlock("BuyTruckerSlot", ui.EmployeesWindow.transform, 5000, true, 2, "buyEmployeeSlot", employees, "AddEployeeSlots");
      // The stage button costs 20 with soft false and unlock level 3. Its callback calls OnLevelHq
      // on the empire manager.
      var stageButton = Unlock("BuyEmpireStage", ui.MainMenuWindow.transform, 20, false, 3, "BuyEmpireLvl", empire, "OnLevelHq");
      // The empire manager keeps both buttons in its unlock list.
      empire.unlockButtons.Add(slotButton);
      empire.unlockButtons.Add(stageButton);
    }
  }
}
