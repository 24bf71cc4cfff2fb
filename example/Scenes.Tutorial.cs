// The lessons' part of both scenes: the driving lesson's windows and world triggers, and the empire
// lesson's windows, each window with the buttons that move its lesson on.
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
    }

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
      tutorial.StartBlock = blocks[0];
      tutorial.EndBlock = blocks[1];
      tutorial.PlayerSpawn = Make("PlayerSpawn", root.transform).transform;
      tutorial.LearnParkLocation = Make("LearnPark", root.transform).transform;
      tutorial.LearnParkLocation.position = new Vector3(0, 0, 60);
      tutorial.CargoSpawnLocation = Make("CargoSpawn", root.transform).transform;
      tutorial.CargoSpawnLocation.position = new Vector3(0, 0, 120);
      tutorial.CargoDropLocation = Make("CargoDrop", root.transform).transform;
      tutorial.CargoDropLocation.position = new Vector3(0, 0, 300);
      tutorial.ParkingTrigger = LessonTrigger("ParkingTrigger", root.transform, true).gameObject;
      tutorial.CargoTrigger = LessonTrigger("CargoTrigger", root.transform, false).gameObject;
      tutorial.FuelTrigger = LessonTrigger("FuelTrigger", root.transform, false).gameObject;
      tutorial.DropInstructionTrigger = LessonTrigger("DropInstructionTrigger", root.transform, false).gameObject;
      // Window i is the lesson's step i; the first one is the menu's.
      string[][] buttons = {
        new[] { "CloseTutorialWindow" }, new[] { "CloseAndNext" }, new[] { "CloseTutorialWindow" }, new[] { "CloseTutorialWindow" },
        new[] { "CloseTutorialWindow" }, new[] { "CloseTutorialWindow" }, new[] { "CloseAndNext" }, new[] { "CloseAndNext" },
        new[] { "TutorialCompleted" } };
      for (int i = 0; i < buttons.Length; i++)
        tutorial.TutorialWindows.Add(Lesson("Lesson " + i, game.interfaceManager.transform.parent, tutorial, buttons[i]));
    }
  }
}
