/*
 * Checks the start of the program: values seeded in saved preferences appear on the menu's top
 * bar, a profile changed in one run and quit survives a relaunch, and the menu's Free Ride button
 * loads the game scene in free-ride mode. Each test begins with Play.Start, whose optional hook
 * writes preferences before the menu reads them.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
  [Fact]
  public void MenuStartsFromTheSavedProfileAndShowsItOnTheTopBar()
  {
    Play.Start(dir => {
      PlayerPrefs.SetInt("SoftCurrency", 12345);
      PlayerPrefs.SetInt("HardCurrency", 7);
      PlayerPrefs.SetInt("PlayerLevel", 2);
      PlayerPrefs.SetInt("licenseType", (int)Account.LicenseType.ClassB);
    });
    // Thousands are grouped with a dot, so 12345 shows as 12.345.
    Assert.Equal("12.345", Play.Text("Canvas/TopBar/SoftCurrency"));
    Assert.Equal("7", Play.Text("Canvas/TopBar/HardCurrency"));
    // A saved level of 2 is shown as Level 3.
    Assert.Equal("Level 3", Play.Text("Canvas/TopBar/Level"));
    Assert.Equal("ClassB License", Play.Text("Canvas/TopBar/License"));
    // The show command lists each label's path with its quoted text.
    Assert.Contains("Canvas/TopBar/Level: \"Level 3\"", Play.Run("show"));
  }

  [Fact]
  public void ProfileSavedInOneRunIsLoadedInTheNext()
  {
    Play.Start();
    Account.instance.SoftCurrency = 999;
    Account.instance.CurrentTruck = 2;
    Account.instance.myControlType = Account.ControlType.Tilt;
    // Quitting writes the profile; Relaunch then starts a new run that reads it back.
    Play.Run("quit");
    Play.Relaunch();
    Assert.Equal(999, Account.instance.SoftCurrency);
    Assert.Equal(2, Account.instance.CurrentTruck);
    Assert.Equal(Account.ControlType.Tilt, Account.instance.myControlType);
    Assert.Equal("999", Play.Text("Canvas/TopBar/SoftCurrency"));
  }

  [Fact]
  public void FreeRideFromTheMenuStartsTheGameSceneWithTheModeTheMenuSet()
  {
    Play.Start();
    Play.Click("FreeRide");
    // One second covers the scene load.
    EngineHost.Wait(1f);
    Assert.NotNull(GameManager.instance);
    Assert.Equal(GameData.GameState.FreeRide, GameData.instance.gameState);
    Assert.True(GameData.instance.GameStarted);
  }
}
