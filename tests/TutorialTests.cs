using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class TutorialTests
{

  static void Next(string window)
  {
    Play.Click(window + "/Next");
    EngineHost.Wait(1f);
  }

  [Fact]
  public void CareerStartsTheDrivingLessonWhoseFirstWindowStartsTheGameInLessonMode()
  {
    Play.Start();
    EngineHost.Wait(1f);                            // the menu's opening fades are done
    Play.Click("CareerToggle");
    EngineHost.Wait(1f);
    Assert.True(Shown("Lesson 0"));
    Next("Lesson 0");
    EngineHost.Wait(1f);
    Assert.True(GameData.instance.IsTutorial);
    Assert.NotNull(GameManager.instance);
    Assert.True(Shown("Lesson 1"));
    Assert.False(GameManager.instance.myTutorialManager.TimeWindow.activeSelf);
  }

  [Fact]
  public void CareerSkipsTheLessonOnceItIsDone()
  {
    Play.Start(dir => PlayerPrefs.SetInt("TutorialCompleted", 1));
    Play.Click("CareerToggle");
    EngineHost.Wait(1f);
    Assert.False(Shown("Lesson 0"));
    Assert.False(GameData.instance.IsTutorial);
  }

  [Fact]
  public void EmpireLessonWalksItsWindowsWaitsForAHireAndAJobThenUnlocksTheEmpire()
  {
    Play.Start();
    Play.Click("Empire");
    EngineHost.Wait(1f);
    for (int i = 0; i < 4; i++) { Assert.True(Shown("Empire lesson " + i)); Next("Empire lesson " + i); }
    Assert.True(Shown("Empire lesson 4"));
    var slot = EmployeeManager.instance.OwnedTruckers.Single();
    Next("Empire lesson 4");
    Assert.False(Shown("Empire lesson 5"));
    Play.Click("Hire");
    EngineHost.Wait(1f);
    Assert.True(Shown("Empire lesson 5"));
    Assert.True(slot.AssignJobRect.GetComponent<UnityEngine.UI.Button>().interactable);
    Next("Empire lesson 5");
    Play.Click("AssignJob");
    EngineHost.Wait(1f);
    slot.myData.myCustomJobs[0].mySlot.AssignTrucker();
    EngineHost.Wait(1f);
    Assert.True(Shown("Empire lesson 6"));
    Next("Empire lesson 6");
    Assert.Equal(1, Account.instance.empireUnlocked);
    Assert.Equal(1, Account.instance.EmpireStage);
    Assert.True(Shown("Empire lesson 7"));
    Next("Empire lesson 7");
    Assert.Equal(1, Account.instance.EmpireTutorialCompleted);
    Assert.Equal(1, PlayerPrefs.GetInt("EmpTutorialCompleted"));

    Play.Relaunch();
    Play.Click("Empire");
    EngineHost.Wait(1f);
    Assert.False(Shown("Empire lesson 0"));
  }

  static bool Camera(int c) => Example.Commands.Find("HUD/Camera " + c).activeSelf;

  static int Step => TutorialManager.instance.GetTutState();

  static void Drive(float z) { Play.Run($"move \"Truck 0(Clone)\" 1000 0 {z}"); EngineHost.Step(3); EngineHost.Wait(1f); }

  [Fact]
  public void DrivingLessonParksPicksUpAndHooksItsTrailerDeliversAndEndsInTheMenuDone()
  {
    Play.Start();
    EngineHost.Wait(1f);
    Play.Click("CareerToggle");
    EngineHost.Wait(1f);
    Next("Lesson 0");
    EngineHost.Wait(1f);
    Assert.NotNull(GameData.instance.curPlayer);   // the tutorial truck, spawned at the tutorial mission's start
    Play.Click("Tutorial window 0/Next");          // the tutorial missions' first window readies the ignition
    Play.Click("Ignition");
    Next("Lesson 1");
    Assert.True(Shown("Lesson 2") && Shown("ParkingTrigger"));
    Next("Lesson 2");
    Assert.Equal(3, Step);
    Drive(60);                                     // both of the truck's colliders in the parking zone
    Assert.True(Shown("Lesson 3"));
    Assert.False(Shown("HUD/Couple"));             // a lesson zone is no trailer hitch
    var trailer = GameData.instance.curMission.curTrailer;
    Assert.Equal(new Vector3(1000, 0, 120), trailer.transform.position);
    Next("Lesson 3");
    Drive(132);                                    // backs onto the trailer: the hook meets its hitch
    Assert.True(Shown("Lesson 4"));
    Next("Lesson 4");
    Assert.Equal(5, Step);
    Assert.True(Camera(0) && !Camera(1));         // the camera step: the button of the next camera shows
    Play.Click("HUD/Couple");
    Assert.Equal(trailer.GetComponent<Trailer>(), GameData.instance.curTrailer);
    Assert.True(Shown("Lesson 5"));
    Assert.Equal(0f, Time.timeScale);
    EngineHost.Step(15);                           // the window fades in on unscaled time
    Next("Lesson 5");
    Assert.Equal(1f, Time.timeScale);
    Assert.True(Camera(1) && !Camera(0));
    Drive(200);                                    // at the drop, on the road's block 6
    Assert.Same(Object.FindObjectOfType<WorldManager>().AllBlocks[6], GameData.instance.curBlock);
    Assert.True(Shown("Lesson 6"));
    Next("Lesson 6");
    Assert.True(Shown("Lesson 7"));
    Next("Lesson 7");
    EngineHost.Step(3);
    Assert.True(Shown("Lesson 8"));
    Play.Click("Lesson 8/Next");
    Assert.Equal(1, PlayerPrefs.GetInt("TutorialCompleted"));
    EngineHost.Wait(2f);
    Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    Assert.Equal(1, AchievementManager.instance.Achievements.First(a => a.achievementType == AchievementManager.AchievementType.TutorialComplete).curAmount);
    Assert.Equal(1, PlayerPrefs.GetInt("TutorialCompleted"));
    Assert.False(GameData.instance.IsTutorial);
    Assert.Equal(1, Account.instance.TutorialCompleted);
  }

  static void Mission(float x, float z) { Play.Run($"move \"Truck 0(Clone)\" {x} 0 {z}"); EngineHost.Step(3); }

  [Fact]
  public void TutorialMissionsRunFromTheFirstDialogPayEachAndEndInTheMenuWhoseGarageAndMenuTutorialsComplete()
  {
    Play.Start();
    EngineHost.Step(2);
    Assert.True(Shown("First dialog"));
    Next("First dialog");
    EngineHost.Wait(1f);
    Assert.NotNull(Object.FindObjectOfType<TutorialMediationLayer>());
    Assert.True(InterfaceManager.instance.hudButtons.isTutorial);   // the HUD is in tutorial mode through the missions
    Assert.Equal(new Vector3(1000, 0, 1000), GameData.instance.curPlayer.transform.position);   // tutorial mission 1's begin
    Next("Tutorial window 0");
    Next("Tutorial window 1");
    Assert.Equal(0f, Time.timeScale);               // window 2 pauses the game while it shows
    Next("Tutorial window 2");
    Assert.Equal(1f, Time.timeScale);
    Assert.True(Shown("Tutorial window 3"));
    EngineHost.Wait(2f);                            // window 3 goes on by itself
    Assert.True(Shown("Tutorial window 4"));
    Next("Tutorial window 4");
    Assert.True(Shown("Tutorial window 5"));        // waits for the mission
    int cash = Account.instance.SoftCurrency;
    Mission(1500, 1400);
    Assert.Equal(cash + 100, Account.instance.SoftCurrency);
    Assert.True(Shown("Tutorial window 6"));
    Next("Tutorial window 6");
    Assert.True(Shown("Tutorial window 7"));        // and mission 2 is loaded
    Assert.True(InterfaceManager.instance.hudButtons.isTutorial);
    Mission(4300, 2500);
    Assert.Equal(cash + 350, Account.instance.SoftCurrency);
    Assert.Equal(1, PlayerPrefs.GetInt("overidead"));
    EngineHost.Wait(2f);
    Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    Assert.False(Shown("First dialog"));
    Next("Garage tutorial");
    Next("Menu tutorial");
    Assert.True(GameData.instance.IsTutorialCompleted);
  }

  [Fact]
  public void AQuitBeforeTheEndResetsTheTutorialAtTheNextStart()
  {
    Play.Start(dir => PlayerPrefs.SetInt("ShowedFirstDialog", 1));
    EngineHost.Step(2);
    Assert.True(Shown("Garage tutorial") && !Shown("First dialog"));
    Play.Run("quit");
    Assert.Equal(1, PlayerPrefs.GetInt("ONQUITTUTORIAL"));
    Play.Relaunch();
    EngineHost.Step(2);
    Assert.Equal(0, PlayerPrefs.GetInt("ONQUITTUTORIAL"));
    Assert.True(Shown("First dialog") && !Shown("Garage tutorial"));
    Assert.Equal(-1, Resources.Load<WelbeVel.Missions.Persistence.TutorialMissionsDatabase>("TutorialMissionsDatabase").TutorialProgress);
  }
}
