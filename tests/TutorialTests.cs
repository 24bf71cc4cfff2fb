using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
  static bool Shown(string path) => Example.Commands.Find(path).activeInHierarchy;

  static void Next(string window)
  {
    Play.Click(window + "/Next");
    EngineHost.Wait(1f);
  }

  [Fact]
  public void CareerStartsTheDrivingLessonWhoseFirstWindowStartsTheGameInLessonMode()
  {
    Play.Start();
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
    Assert.False(FadeManager.instance.inTransition);
    Assert.Equal("", Play.Run("click \"Empire lesson 6/Next\""));
    EngineHost.Wait(1f);
    Assert.Equal(1, Account.instance.empireUnlocked);
    Assert.Equal(1, Account.instance.EmpireStage);
    Assert.True(Shown("Empire lesson 7"));
    Assert.Equal("", Play.Run("click \"Empire lesson 7/Next\""));
    Assert.Equal(1, Account.instance.EmpireTutorialCompleted);
    Assert.Equal(1, PlayerPrefs.GetInt("EmpTutorialCompleted"));

    Play.Relaunch();
    Play.Click("Empire");
    EngineHost.Wait(1f);
    Assert.False(Shown("Empire lesson 0"));
  }
}
