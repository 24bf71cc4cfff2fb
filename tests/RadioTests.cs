// The car radio of the game scene: live-broadcast stations, its buttons, the station ring, the song and
// station info, and its saved station clocks.
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using WelbeVel.Audio.Radio;
using WelbeVel.Audio.Radio.UI;
using Xunit;

/// <summary>
/// Each test builds the game scene on a fresh save folder and reads the scene's CarRadio singleton;
/// the radio's controls are found under "Radio" by path.
/// </summary>
public class RadioTests : IDisposable
{
  // Ending the run makes the radio save into this test's save folder, not into the next test's.
  public void Dispose() => EngineHost.Reset();
  static CarRadio Radio => CarRadio.Instance;
  static Transform Ring => Example.Commands.Find("Radio/Stations").transform;
  /// <summary>
  /// Clicks a ring button, then steps one frame so the radio has reacted before the test reads it.
  /// </summary>
  static void Press(Transform t) { Example.Commands.Click(t.gameObject); EngineHost.Step(1); }
  /// <summary>
  /// Each ring slot holds its station button as its first child, and slot i is station i.
  /// </summary>
  static void Tune(int station) => Press(Ring.GetChild(station).GetChild(0));
  /// <summary>
  /// A station's own clock, which keeps running whether or not the station is tuned.
  /// </summary>
  static float Clock(int station) => Radio.Stations[station].CurrentPlayTime;

  static void StartGame() { EngineHost.Reset(); Play.Start(); Play.Load("GameScene"); }

  [Fact]
  public void TheRadioPlaysByItselfAndEachStationIsALiveBroadcast()
  {
    // The radio starts on station 0 with its first song. After 30 s Open Road has ended and Diesel
    // Heart has just begun. Tuning to station 2 joins it at its own clock of about 30 s, and the
    // song time matches that clock.
    StartGame();
    Assert.True(Radio.IsOn);
    Assert.Equal("Truckers FM", Radio.CurrentStation.Name);
    Assert.Equal("Open Road", Radio.CurrentSong.Name);
    Play.Run("wait 30");
    Assert.Equal("Diesel Heart", Radio.CurrentSong.Name);
    Assert.InRange(Radio.CurrentSongPlayTime, 0f, 0.5f);
    Assert.Equal("Diesel Heart", Play.Text("Radio/Song/Name"));
    Tune(2);
    Assert.Equal("Slow Lane", Radio.CurrentSong.Name);
    Assert.InRange(Radio.CurrentSongPlayTime, Clock(2) - 0.05f, Clock(2) + 0.05f);
    Assert.InRange(Clock(2), 30f, 31f);
  }

  [Fact]
  public void TuningInJoinsTheSongAtTheClockAndSongsFollowInTurnThenStartOver()
  {
    StartGame();
    Radio.Stations[2].SetCurrentPlayTime(45);   // Slow Lane 40 s, Rain on Glass 15 s, Exit 9 20 s
    // A clock of 45 is 5 s past the 40 s Slow Lane, so tuning in joins Rain on Glass at 5 s. Ten
    // seconds later the clock is at 55 and Exit 9 begins; 20 s more reach 75, the end of the list,
    // so the clock and the song both start again from 0.
    Tune(2);
    Assert.Equal("Rain on Glass", Radio.CurrentSong.Name);
    Assert.InRange(Radio.CurrentSongPlayTime, 5f, 5.1f);
    EngineHost.Wait(10);
    Assert.Equal("Exit 9", Radio.CurrentSong.Name);
    Assert.Equal("Exit 9", Play.Text("Radio/Song/Name"));
    EngineHost.Wait(20);
    Assert.Equal("Slow Lane", Radio.CurrentSong.Name);
    Assert.InRange(Clock(2), 0f, 0.2f);
    Assert.InRange(Radio.CurrentSongPlayTime, 0f, 0.2f);
  }

  [Fact]
  public void ClocksRunWhileTheRadioIsOffAndOnTunesInWhereTheStationIsNow()
  {
    StartGame();
    // Off stops the AudioSource but the clocks keep running, so station 1 reads about 10 after 10
    // s. On resumes station 0 at its own clock.
    Play.Click("Radio/Off");
    Assert.False(Radio.IsOn);
    Assert.False(Radio.GetComponent<AudioSource>().isPlaying);
    EngineHost.Wait(10);
    Assert.InRange(Clock(1), 10f, 10.5f);
    Play.Click("Radio/On");
    Assert.True(Radio.IsOn);
    Assert.True(Radio.GetComponent<AudioSource>().isPlaying);
    Assert.Equal("Open Road", Radio.CurrentSong.Name);
    Assert.InRange(Radio.CurrentSongPlayTime, Clock(0) - 0.05f, Clock(0) + 0.05f);
    Assert.Equal("Truckers FM", Play.Text("Radio/Station/Name"));
  }

  [Fact]
  public void NextAndPrevStepThroughStationsWrappingOrStoppingAtTheEndsAsTheRadioIsSet()
  {
    StartGame();
    // Prev wraps from the first station to Radio Blue; with _wrapStationList false it stays on the
    // first instead. With wrapping off, three Nexts pressed while the radio is off turn it on
    // again and stop on Radio Blue.
    Play.Click("Radio/Prev");
    Assert.Equal("Radio Blue", Radio.CurrentStation.Name);
    Play.Click("Radio/Next");
    Assert.Equal("Truckers FM", Radio.CurrentStation.Name);
    Play.Run("set \"Car Radio\" CarRadio _wrapStationList false");
    Play.Click("Radio/Prev");
    Assert.Equal("Truckers FM", Radio.CurrentStation.Name);
    Play.Click("Radio/Off");
    Play.Click("Radio/Next");
    Play.Click("Radio/Next");
    Play.Click("Radio/Next");
    Assert.True(Radio.IsOn);
    Assert.Equal("Radio Blue", Radio.CurrentStation.Name);
    Assert.Equal("Radio Blue", Play.Text("Radio/Station/Name"));
  }

  [Fact]
  public void TheStationRingHasAButtonPerStationAndASwitchOffButton()
  {
    StartGame();
    // Three station slots plus the switch-off slot make four. Slot 0 sits at the top and slot 3 at
    // the left, each 300 from the centre.
    Assert.Equal(4, Ring.childCount);
    for (int i = 0; i < 3; i++)
    {
      var button = Ring.GetChild(i).GetChild(0);
      Assert.Equal(i, button.GetComponent<SwitchStationButton>().StationID);
      Assert.Equal(Radio.Stations[i].Name + " logo", button.GetComponent<UnityEngine.UI.Image>().sprite.name);
    }
    Assert.True(Ring.GetChild(0).localPosition == new Vector3(0, 300, 0));
    Assert.True(Ring.GetChild(3).localPosition == new Vector3(-300, 0, 0));
    Tune(1);
    Assert.Equal("Highway Rock", Radio.CurrentStation.Name);
    // The switch-off slot is pressed directly, not through a child button.
    Press(Ring.GetChild(3));
    Assert.False(Radio.IsOn);
    // An empty station array is refused with an ArgumentNullException.
    Assert.Throws<ArgumentNullException>(() => Ring.GetComponent<RadialSelection>().SetStations(new Station[0]));
  }

  [Fact]
  public void SongAndStationInfoShowWhatIsPlaying()
  {
    StartGame();
    Tune(1);
    Assert.Equal("Highway Rock", Play.Text("Radio/Station/Name"));
    Assert.Equal("Rock around the clock", Play.Text("Radio/Station/Description"));
    Assert.Equal("Highway Rock logo", Play.Run("get Radio/Station/Image UnityEngine.UI.Image sprite").Trim());
    Assert.Equal("Gear Grinder", Play.Text("Radio/Song/Name"));
    Assert.Equal("Loud and fast", Play.Text("Radio/Song/Description"));
    Assert.Equal("Gear Grinder cover", Play.Run("get Radio/Song/Image UnityEngine.UI.Image sprite").Trim());
    Assert.Equal("25", Play.Text("Radio/Song/Length"));
    EngineHost.Wait(2);
    Assert.InRange(float.Parse(Play.Text("Radio/Song/Time")), 2f, 2.5f);
  }

  [Fact]
  public void AnInfoDisplayNeedsItsLabelsAndImageUnlessToldToIgnoreThemAndNeedsEveryValue()
  {
    StartGame();
    var info = new GameObject("Bare info").AddComponent<ShowStationInformation>();
    // Without its labels and image the display throws, and SetIgnoreComponents(true) lets it run.
    // A Station with no values still throws.
    Assert.Throws<NullReferenceException>(() => info.SetInformation(Radio.Stations[0]));
    info.SetIgnoreComponents(true);
    info.SetInformation(Radio.Stations[0]);
    Assert.Throws<ArgumentNullException>(() => info.SetInformation(new Station()));
  }

  [Fact]
  public void ASaveFromBeforeAStationWasAddedGivesTheStationsItHasAndTheRadioStillStarts()
  {
    // The save holds one clock, so station 0 resumes at 7, while station 1, which is missing from
    // the save, starts at 0.
    Play.Start(dir => PlayerPrefs.SetString("CAR_RADIO_SAVE_KEY", "{\"StationCurrentTimes\":[7]}"));
    Play.Load("GameScene");
    Assert.True(Radio.IsOn);
    Assert.InRange(Clock(0), 7f, 7.2f);
    Assert.InRange(Clock(1), 0f, 0.2f);
  }

  [Fact]
  public void ARadioThatIsNoSingletonFindsItsSavedClocksAgainAtTheNextStart()
  {
    // Builds a second radio on an inactive object so that its private fields are set by reflection
    // before Unity runs its Awake and OnEnable on activation. It shares the scene radio's Station
    // objects.
    CarRadio Cab()
    {
      var go = new GameObject("Cab radio");
      go.SetActive(false);
      var radio = go.AddComponent<CarRadio>();
      typeof(CarRadio).GetField("_actAsSingleton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(radio, false);
      typeof(CarRadio).GetField("_stations", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(radio, Radio.Stations);
      go.SetActive(true);
      return radio;
    }
    StartGame();
    var cab = Cab();
    Radio.Stations[1].SetCurrentPlayTime(12);
    cab.gameObject.SetActive(false);                 // it saves the clocks of its stations
    Radio.Stations[1].SetCurrentPlayTime(20);        // the scene's radio saves 20
    // After the relaunch a new cab restores its own saved 12 into the shared stations, over the 20
    // that the scene radio restored.
    Play.Relaunch();
    Play.Load("GameScene");
    Cab();
    Assert.InRange(Clock(1), 12f, 12.2f);
  }

  [Fact]
  public void StationClocksAreSavedWhenTheRadioGoesAndRestoredAtTheNextStart()
  {
    StartGame();
    EngineHost.Wait(5);
    Play.Load("Menu");
    // The "prefs" command prints all prefs as JSON. The regex takes the radio's entry, which is an
    // escaped JSON string, and unescapes its quotes before parsing.
    var json = Play.Run("prefs");
    var times = Regex.Match(json, "CAR_RADIO_SAVE_KEY\": \"(.*)\"").Groups[1].Value.Replace("\\\"", "\"");
    var saved = JsonUtility.FromJson<SaveData>(times).StationCurrentTimes;
    // One clock is saved per station, three here, and station 1 has run for the 5 s waited.
    Assert.Equal(3, saved.Length);
    Assert.InRange(saved[1], 5f, 5.5f);
    Play.Relaunch();
    Play.Load("GameScene");
    // At the next start each clock resumes from its saved value, and the current song on station 0
    // resumes from station 0's saved clock.
    Assert.InRange(Clock(1), saved[1], saved[1] + 0.2f);
    Assert.InRange(Radio.CurrentSongPlayTime, saved[0], saved[0] + 0.2f);
  }
}
