// The lessons' part of both scenes: the driving lesson's windows and world triggers, the empire
// lesson's windows, the menu's tutorial flow and the game's tutorial missions, each window with the
// buttons that move its lesson on.
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
  public static partial class Scenes
  {
    /// <summary>A lesson window (faded by its CanvasGroup) whose button makes the given calls.</summary>
    static GameObject Lesson(string name, Transform parent, TutorialManager tutorial, params string[] calls)
    {
      var window = Make(name, parent, false);
      window.AddComponent<CanvasGroup>();
      var next = Add<Button>("Next", window.transform);
      foreach (var call in calls) next.onClick.AddPersistentListener(tutorial, call);
      return window;
    }

    static partial void MenuTutorial(MenuManager menu)
    {
      var tutorial = menu.tutorialManager = Add<TutorialManager>("Tutorial", menu.transform);
      if (menu.CareerToggle == null)
      {
        menu.CareerToggle = Add<Toggle>("CareerToggle", menu.MainMenu.transform);
        menu.CareerToggle.onValueChanged.AddPersistentListener(menu, "ToggleCareer");
      }
      // The driving lesson's first window; closing it starts the game scene in lesson mode.
      tutorial.TutorialWindows.Add(Lesson("Lesson 0", menu.transform, tutorial, "CloseTutorialWindow"));
      // The empire lesson: most windows lead on to the next; at 4 and 5 it waits for a hire and a
      // job, which call it on; the last ends it.
      var canvas = menu.mainCanvas.transform;
      for (int i = 0; i < 8; i++)
        tutorial.EmpireTutorial.Add(Lesson("Empire lesson " + i, canvas, tutorial,
          i == 7 ? new[] { "EndEmpireTut", "CloseEmpireWindow" } : i == 4 || i == 5 ? new[] { "CloseEmpireWindow" } : new[] { "EmpireCloseAndNext" }));
      menu.MainMenu.transform.Find("Empire").GetComponent<Button>().onClick.AddPersistentListener(tutorial, "StartEmpireTutorial");
      // The newer tutorial's menu side: a first dialog (its button starts the game scene; Wire gives the
      // tutorial truck the menu's truck), then the garage and menu tutorials; each button moves it on.
      var flow = Add<TutorialMenuMediationLayer>("TutorialFlow", menu.transform);
      UnityEngine.Events.UnityEvent[] shows = { flow.OnShowFirstDialog = new(), flow.OnShowGarageTutorial = new(), flow.OnShowMenuTutorial = new() };
      string[] names = { "First dialog", "Garage tutorial", "Menu tutorial" };
      for (int i = 0; i < 3; i++)
      {
        var w = Make(names[i], flow.transform, false);
        shows[i].AddListener(() => w.SetActive(true));
        var b = Add<Button>("Next", w.transform);
        b.onClick.AddListener(() => w.SetActive(false));
        b.onClick.AddPersistentListener(flow, "NextState");
      }
    }

    static void SetField(object target, string field, object value) =>
      target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

    static TutorialTrigger LessonTrigger(string name, Transform parent, bool helpers)
    {
      var trigger = Add<TutorialTrigger>(name, parent, false);
      trigger.requiresHelpers = helpers;
      var zone = trigger.gameObject.AddComponent<BoxCollider>();
      zone.isTrigger = true; zone.size = new Vector3(8, 5, 14);
      return trigger;
    }

    static partial void GameTutorial(GameManager game)
    {
      var root = Make("Tutorial", game.transform);
      var tutorial = game.myTutorialManager = root.AddComponent<TutorialManager>();
      tutorial.TutorialWorld = Make("TutorialWorld", root.transform, false);
      var blocks = Object.FindObjectOfType<WorldManager>().AllBlocks;
      // The lesson runs up the road's northward leg, its stops on the road from block 5 to block 6.
      tutorial.StartBlock = blocks[5];
      tutorial.EndBlock = blocks[6];
      tutorial.PlayerSpawn = Make("PlayerSpawn", root.transform).transform;
      tutorial.LearnParkLocation = Make("LearnPark", root.transform).transform;
      tutorial.LearnParkLocation.position = new Vector3(1000, 0, 60);
      tutorial.CargoSpawnLocation = Make("CargoSpawn", root.transform).transform;
      tutorial.CargoSpawnLocation.position = new Vector3(1000, 0, 120);
      tutorial.CargoDropLocation = Make("CargoDrop", root.transform).transform;
      tutorial.CargoDropLocation.position = new Vector3(1000, 0, 200);
      tutorial.ParkingTrigger = LessonTrigger("ParkingTrigger", root.transform, true).gameObject;
      tutorial.CargoTrigger = LessonTrigger("CargoTrigger", root.transform, false).gameObject;
      tutorial.FuelTrigger = LessonTrigger("FuelTrigger", root.transform, false).gameObject;
      tutorial.DropInstructionTrigger = LessonTrigger("DropInstructionTrigger", root.transform, false).gameObject;
      // The lesson's trailer (index 8) gets a hitch the truck's hook can reach, as the session's trailers.
      var cargo = ((GameObject)EngineHost.FindAsset("Trailer 8", typeof(GameObject))).GetComponent<Trailer>();
      if (cargo.TruckCollider.GetComponent<BoxCollider>() == null) Hitch(cargo);
      // As the project's layer matrix does, the lesson's trailer (layer 9) does not touch the cargo zone (10).
      cargo.gameObject.layer = 9;
      tutorial.CargoTrigger.layer = 10;
      Physics.IgnoreLayerCollision(9, 10);
      // Window i is the lesson's step i; the first one is the menu's.
      string[][] buttons = {
        new[] { "CloseTutorialWindow" }, new[] { "CloseAndNext" }, new[] { "CloseTutorialWindow" }, new[] { "CloseTutorialWindow" },
        new[] { "CloseTutorialWindow" }, new[] { "CloseTutorialWindow" }, new[] { "CloseAndNext" }, new[] { "CloseTutorialWindow" },
        new[] { "TutorialCompleted" } };
      for (int i = 0; i < buttons.Length; i++)
        tutorial.TutorialWindows.Add(Lesson("Lesson " + i, game.interfaceManager.transform.parent, tutorial, buttons[i]));
      // The tutorial missions: windows 0..7 go on by their button, except 5 and 7, which wait for
      // the mission they stand for; 2 pauses time (TimeTutorial), 3 goes on by itself after a while.
      var layer = Add<TutorialMediationLayer>("TutorialMissions", game.transform);
      layer.Database = Resources.Load<WelbeVel.Missions.Persistence.TutorialMissionsDatabase>("TutorialMissionsDatabase");
      var steps = layer.TutorialManager = Add<Tutorial.TutorialManager>("TutorialWindows", layer.transform);
      SetField(steps, "_canvasGroup", steps.gameObject.AddComponent<CanvasGroup>());
      var infos = new TutorialInfo[8];
      for (int i = 0; i < infos.Length; i++)
      {
        var info = infos[i] = Add<TutorialInfo>("Tutorial window " + i, steps.transform, false);
        SetField(info, "_window", info.gameObject);
        if (i != 5 && i != 7) Add<Button>("Next", info.transform).onClick.AddPersistentListener(steps, "OnContinue", i.ToString());
      }
      // The first window's button also readies the ignition: the tutorial truck comes after the game's start.
      infos[0].GetComponentInChildren<Button>(true).onClick.AddPersistentListener(Object.FindObjectOfType<GameMediationLayer>(), "EnableIgnitionButton");
      infos[2].gameObject.AddComponent<TimeTutorial>();
      var wait = infos[3].gameObject.AddComponent<ContinueAfterTime>();
      SetField(wait, "_index", 3);
      (wait.OnContinue = new()).AddPersistentListener(steps, "OnContinue");
      SetField(steps, "_infos", infos);
      (steps.OnShowWindow = new()).AddPersistentListener(layer, "OnShowWindow");
      (steps.OnTutorialCompleted = new()).AddPersistentListener(layer, "OnCompleted");
    }
  }
}
