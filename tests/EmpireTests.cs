/*
 * Tests the empire view by clicking named UI objects through Play, advancing the engine with
 * EngineHost, and then checking manager singletons and PlayerPrefs. Every test starts from
 * OpenEmployees. HireOne and SendOnFirstJob build on it, giving a hired trucker and then a running
 * job, so later tests depend on the earlier helpers' state. The tests cover the side panel, unlock
 * buttons, headquarters, hiring and truck assignment, and the life of a job. That life runs
 * through waiting, collecting, being restored after Play.Relaunch, the map avatar and the video
 * bonus. Job ends are reached by waiting past the job's length with EngineHost.Wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EmpireTests
{
  // The business lesson is over, the empire view is open on the employees window.
  static void OpenEmployees()
  {
    // The setup action writes the tutorial flag into PlayerPrefs before the game runs; its dir
    // argument is not used here.
    Play.Start(dir => PlayerPrefs.SetInt("EmpTutorialCompleted", 1));
    Play.Click("Empire");
    EngineHost.Wait(1f);
    Play.Click("OpenEmployees");
  }

  static TruckerSlot HireOne()
  {
    // The slot is added directly through EmployeeManager, so no purchase is paid. Last() must be
    // the slot just added, so new slots are expected at the end of OwnedTruckers.
    EmployeeManager.instance.AddEployeeSlots();
    var slot = EmployeeManager.instance.OwnedTruckers.Last();
    Play.Click("Hire");
    // Two frames pass after Hire so the slot's name and job offers are filled in before the caller
    // inspects them.
    EngineHost.Step(2);
    return slot;
  }

  /// <summary>Opens the trucker's job offers and sends him on the first, made to last the given seconds.</summary>
  static JobData SendOnFirstJob(TruckerSlot slot, float seconds = 0)
  {
    Play.Click("AssignJob");
    // The first offer is read from the trucker's own data. With seconds at zero or below it keeps
    // its generated timeAmount; with 120, for example, a later Wait(125f) passes its end.
    var job = slot.myData.myCustomJobs[0];
    if (seconds > 0) job.timeAmount = seconds;
    // The trucker is assigned through the offer's slot object, the same path the offer's button
    // would take.
    job.mySlot.AssignTrucker();
    return job;
  }

  [Fact]
  public void EmpireViewOpensFromTheMenuAndCloses()
  {
    OpenEmployees();
    Assert.True(MenuManager.instance.mainCanvas.gameObject.activeSelf);
    // The month countdown label must end with "days left" as soon as the view is open.
    Assert.EndsWith("days left", EmpireManager.instance.monthTimeText.text);
    Play.Click("EmpireCanvas/Back");
    EngineHost.Wait(1f);
    Assert.False(MenuManager.instance.mainCanvas.gameObject.activeSelf);
  }

  [Fact]
  public void SidePanelSlidesOpenAndShutFromItsTab()
  {
    OpenEmployees();
    UIManager.instance.OpenSpecific(UIManager.instance.MainMenuWindow);
    var side = Object.FindObjectOfType<SideWindow>();
    Play.Click("SidePanel/Tab");
    EngineHost.Wait(1f);
    Assert.True(side.isOpened);
    // An open panel sits at x 0 and a shut one at x -300. The hint arrow turns to 180 degrees when
    // shut and back to 0 when opened; precision 1 compares to one decimal place.
    Assert.Equal(0f, side.myParent.anchoredPosition.x);
    Play.Click("SidePanel/Tab");
    EngineHost.Wait(1f);
    Assert.False(side.isOpened);
    Assert.Equal(-300f, side.myParent.anchoredPosition.x);
    Assert.Equal(180f, side.hint.eulerAngles.z, 1);

    // Dragged open, a tap shuts it.
    side.startDrag();
    // A simulated touch moved 400 units to the right is fed to Dragging. The touches are then
    // cleared before endDrag, which leaves the panel opened.
    UnityEngine.InputHost.SetTouches(new Touch { position = new Vector2(500, 0), deltaPosition = new Vector2(400, 0) });
    side.Dragging();
    UnityEngine.InputHost.SetTouches();
    side.endDrag();
    Assert.True(side.isOpened);
    Assert.Equal(0f, side.hint.eulerAngles.z, 1);
    Play.Click("SidePanel/Tab");
    EngineHost.Wait(1f);
    Assert.Equal(-300f, side.myParent.anchoredPosition.x);
  }

  [Fact]
  public void UnlockButtonsOpenByLevelAndBuyingOnePaysAndSaves()
  {
    OpenEmployees();
    var button = EmpireManager.instance.unlockButtons[0];
    Assert.True(button.LOCK.activeSelf);
    // While locked, the click is reported as blocked by the Lock overlay. Raising PlayerLevel to 1
    // and re-running UnlockButtons then hides the lock.
    Assert.Contains("covered by Lock", Play.Run("click BuyTruckerSlot"));
    Account.instance.PlayerLevel = 1;
    EmpireManager.instance.UnlockButtons();
    Assert.False(button.LOCK.activeSelf);

    Play.Click("BuyTruckerSlot");
    // With no money the purchase fails: no trucker is added and the not-enough-currency screen
    // shows.
    Assert.Empty(EmployeeManager.instance.OwnedTruckers);
    Assert.True(ConfirmPurchase.instance.NotEnoughCurrencyScreen.activeSelf);

    Account.instance.SoftCurrency = 6000;
    Play.Click("BuyTruckerSlot");
    // 6000 minus the price leaves 1000, so the slot costs 5000. The purchase is saved under
    // EmpireButton0 and its button is hidden.
    Assert.Equal(1000, Account.instance.SoftCurrency);
    Assert.Single(EmployeeManager.instance.OwnedTruckers);
    Assert.Equal(1, PlayerPrefs.GetInt("EmpireButton0"));
    Assert.False(button.gameObject.activeSelf);
  }

  [Fact]
  public void HeadquartersIsPlacedLevelledAndRemoved()
  {
    OpenEmployees();
    // Levelling the headquarters raises EmpireStage to 1, places it at Midland and shows its
    // marker. Removing it clears the location and writes 0 back to the saved stage.
    EmpireManager.instance.OnLevelHq();
    Assert.Equal(1, Account.instance.EmpireStage);
    Assert.Equal("Midland", EmpireManager.instance.HeadquarterLocation.cityName);
    Assert.True(EmpireManager.instance.hqMarker.gameObject.activeSelf);
    EmpireManager.instance.removeHeadquarters();
    Assert.Null(EmpireManager.instance.HeadquarterLocation);
    Assert.Equal(0, PlayerPrefs.GetInt("EmpireStageLevel"));
  }

  [Fact]
  public void HiredTruckerGetsANameATruckAndThreeOffersAndIsSaved()
  {
    OpenEmployees();
    var slot = HireOne();
    Assert.Equal(SlotState.Hired, slot.state);
    Assert.False(string.IsNullOrEmpty(slot.nameText.text));
    // A new hire gets three offers. The first starts from Midland, with a positive distance, time,
    // pay and XP.
    Assert.Equal(3, slot.myData.myCustomJobs.Count);
    var job = slot.myData.myCustomJobs[0];
    Assert.Equal("Midland", job.locA.cityName);
    Assert.True(job.distanceAmount > 0 && job.timeAmount > 0 && job.moneyAmount > 0 && job.xpAmount > 0);

    Play.Click("AssignTruck");
    // A truckIndex of -1 means no truck is assigned. Truck 0 is taken and flagged inUse in the
    // database.
    Play.Click("TrucksView/Truck 1");            // not bought: refused
    Assert.Equal(-1, slot.myData.truckIndex);
    Play.Click("TrucksView/Truck 0");
    Assert.Equal(0, slot.myData.truckIndex);
    Assert.True(Database.instance.AllTrucks[0].myStats.inUse);

    var name = slot.myData.humanName;
    // After a relaunch the trucker is rebuilt from saved data with the same name, state and truck.
    Play.Relaunch();
    var loaded = EmployeeManager.instance.OwnedTruckers.Single();
    Assert.Equal(name, loaded.myData.humanName);
    Assert.Equal(SlotState.Hired, loaded.state);
    Assert.Equal(0, loaded.myData.truckIndex);
  }

  [Fact]
  public void TruckerSentOnAJobIsBusyUntilItEndsThenCollectingPaysHim()
  {
    OpenEmployees();
    var slot = HireOne();
    var job = SendOnFirstJob(slot, 120);
    EngineHost.Step(2);
    // A value other than -1 in onJob marks a trucker at work. While at work his job button is not
    // interactable, and JobManager holds exactly one execution.
    Assert.NotEqual(-1, slot.myData.onJob);
    Assert.False(slot.AssignJobRect.GetComponent<UnityEngine.UI.Button>().interactable);
    Assert.Single(JobManager.instance.jobExecutions);

    var money = Account.instance.SoftCurrency;
    // 125 seconds passes the 120-second job. The popup shows, a native notification is raised and
    // the reward popup names the trucker.
    EngineHost.Wait(125f);
    var running = JobManager.instance.jobExecutions.Single();
    Assert.True(running.popUp.gameObject.activeInHierarchy);
    Assert.Contains(NativeNotification.Notifications, n => n.Title.StartsWith("A trucker has finshed"));
    Assert.Contains("RewardPopup/TruckerName: \"" + slot.myData.humanName + "\"", Play.Run("show Popups"));
    Play.Click("Collect");
    EngineHost.Step(2);
    // Collecting pays exactly moneyAmount, since no video multiplied it. The trucker is freed and
    // moved to the job's end, he is back to three offers, and the execution is removed.
    Assert.Equal(money + job.moneyAmount, Account.instance.SoftCurrency);
    Assert.Equal(-1, slot.myData.onJob);
    Assert.Equal(job.locB, slot.myData.CurrentLocation);
    Assert.Equal(3, slot.myData.myCustomJobs.Count);
    Assert.Empty(JobManager.instance.jobExecutions);
  }

  [Fact]
  public void RunningJobIsRestoredAtTheNextStartAndEndsWhenItsTimeHasPassed()
  {
    OpenEmployees();
    var slot = HireOne();
    SendOnFirstJob(slot, 30 * 3600);
    EngineHost.Step(2);
    // The job lasts 30 × 3600 = 108000 seconds, so the label counts hours past 24. The pattern
    // also accepts up to ten seconds already elapsed (29:59:5x).
    Assert.Matches("^(30:00:00|29:59:5)", slot.timeLeftText.text);   // past midnight, no day added

    Play.Relaunch();
    var restored = JobManager.instance.jobExecutions.Single();
    // The rebuilt execution keeps its popup hidden because its end is still ahead.
    Assert.False(restored.popUp.gameObject.activeSelf);
    var loaded = EmployeeManager.instance.OwnedTruckers.Single();
    Assert.NotEqual(-1, loaded.myData.onJob);
    Assert.Matches("^(30:00:00|29:59:5)", loaded.timeLeftText.text);   // counting down again
    JobManager.instance.Load();   // loading again replaces the running job
    Assert.Single(JobManager.instance.jobExecutions);
    restored = JobManager.instance.jobExecutions.Single();
    restored.endDay = System.DateTime.Now.DayOfYear - 1;   // ended yesterday at 23:59:59: the check ends it at once
    restored.endTime = 86399;
    // GetChecked compares the stored end day and second of day with now, ending the job when that
    // moment has passed.
    restored.GetChecked();
    Assert.True(restored.popUp.gameObject.activeSelf);

    // The end time lies in the past at the next start: the job ends at once.
    EngineHost.Reset();
    PlayerPrefs.SetInt("endTime0", 0);
    Play.Relaunch();
    Assert.True(JobManager.instance.jobExecutions.Single().popUp.gameObject.activeSelf);   // shown in the empire view
    Play.Click("Empire");
    EngineHost.Wait(1f);
    Play.Run("set Managers GameData GameStarted true");   // collected during a drive: time runs on, no second popup
    int notes = NativeNotification.Notifications.Count;
    Play.Click("Collect");
    // Collecting leaves the time scale at 1 and adds no notification.
    Assert.Equal(1f, Time.timeScale);
    Assert.Equal(notes, NativeNotification.Notifications.Count);
    Assert.Empty(JobManager.instance.jobExecutions);
  }

  [Fact]
  public void MapAvatarStandsAtTheShareOfTheRouteThatTheJobsTimeHasRun()
  {
    OpenEmployees();
    var slot = HireOne();
    var job = SendOnFirstJob(slot);
    EngineHost.Step(2);
    var running = JobManager.instance.jobExecutions.Single();
    // Moving the start back by half the job's time (truncated to whole seconds) puts the job at
    // its midpoint.
    running.startTime -= (int)(job.timeAmount / 2);
    Play.Click("OpenWorldmap");   // with no headquarters, the map asks for one
    // Without headquarters the map opens in SelectBase mode; placing them with OnLevelHq lets it
    // show the running job.
    Assert.Equal(MapType.SelectBase, MapManager.instance.myMap);
    EmpireManager.instance.OnLevelHq();
    UIManager.instance.CloseAll();
    Play.Click("OpenWorldmap");   // the map shows the work in progress
    EngineHost.Step(2);
    var half = Vector3.Lerp(job.locA.myNode.transform.position, job.locB.myNode.transform.position, 0.5f);
    // The avatar must lie within 2 units of the point halfway between the route's two nodes.
    Assert.True(Vector3.Distance(half, running.myAvatar.position) < 2f);
  }

  [Fact]
  public void AFinishedVideoAtTheJobsEndAddsHalfAndAFailedOneAddsNothing()
  {
    OpenEmployees();
    var slot = HireOne();
    var job = SendOnFirstJob(slot, 60);
    EngineHost.Wait(65f);
    Play.Click("Video");
    // With no ad result set the video is not counted and the multiplier stays 1.
    Assert.Equal(1f, slot.myData.multiplier);
    UnityEngine.Advertisements.Advertisement.TestOnlyResult = UnityEngine.Advertisements.ShowResult.Finished;
    Play.Click("Video");
    var money = Account.instance.SoftCurrency;
    Play.Click("Collect");
    // A finished ad sets the multiplier to 1.5, truncated to int: a job paying 333 gives 499. XP
    // is checked against the same product, as the trucker starts from 0.
    Assert.Equal(money + (int)(job.moneyAmount * 1.5f), Account.instance.SoftCurrency);
    Assert.Equal((int)(job.xpAmount * 1.5f), slot.myData.myXP);
  }
}
