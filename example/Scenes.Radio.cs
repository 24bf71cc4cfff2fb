// The game scene's car radio: the radio with its stations and songs (placeholder clips of the songs'
// lengths), and its HUD panel (buttons, station ring, station and song info) wired as the inspector would.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Audio.Radio;
using WelbeVel.Audio.Radio.UI;
using static Example.SceneKit;

namespace Example
{
  public static partial class Scenes
  {
    /// <summary>Stations: name, description, then songs as "name|description|seconds".</summary>
    static readonly string[][] RadioStations = {
      new[] { "Truckers FM", "Country for the long haul", "Open Road|Miles of blacktop|30", "Diesel Heart|A slow ballad|20" },
      new[] { "Highway Rock", "Rock around the clock", "Gear Grinder|Loud and fast|25", "Night Convoy|Headlights in the rain|35" },
      new[] { "Radio Blue", "Jazz and blues", "Slow Lane|Late-night sax|40", "Rain on Glass|Piano trio|15", "Exit 9|Walking bass|20" },
    };

    /// <summary>
    /// Sets a field, public or private, by reflection and returns the same target, so several
    /// fields of one object can be set in a nested chain.
    /// </summary>
    static T Inspector<T>(T target, string field, object value)
    {
      target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
      return target;
    }

    /// <summary>
    /// Adds a Text child, then finds that child by name and puts a Label component on the same
    /// object.
    /// </summary>
    static Label RadioLabel(string name, Transform parent) { Add<Text>(name, parent); return parent.Find(name).gameObject.AddComponent<Label>(); }

    /// <summary>
    /// Gives an information panel its name label, description label and image, all as children of
    /// the panel.
    /// </summary>
    static BaseInformation<T> RadioInfo<T>(BaseInformation<T> info) where T : class
    {
      info.SetNameLabel(RadioLabel("Name", info.transform));
      info.SetDescriptionLabel(RadioLabel("Description", info.transform));
      info.SetImage(Add<WelbeVel.Audio.Radio.UI.Image>("Image", info.transform));
      return info;
    }

    /// <summary>
    /// Builds the radio's HUD first, then the radio, and last wires the radio's three events to the
    /// HUD: the station list to the ring, a station change to the station info, and a song change
    /// to the song info.
    /// </summary>
    static partial void GameRadio(GameManager game)
    {
      var panel = Add<Canvas>("Radio", game.transform).gameObject;
      Add<RadioTurnOnButton>("On", panel.transform);
      Add<RadioTurnOffButton>("Off", panel.transform);
      Add<NextStationButton>("Next", panel.transform);
      Add<PrevStationButton>("Prev", panel.transform);
      var stationInfo = Add<ShowStationInformation>("Station", panel.transform);
      var songInfo = Add<ShowSongInformation>("Song", panel.transform);
      RadioInfo(stationInfo); RadioInfo(songInfo);
      Inspector(songInfo, "_lengthLabel", RadioLabel("Length", songInfo.transform));
      Inspector(songInfo, "_playTimeLabel", RadioLabel("Time", songInfo.transform));
      var ring = Add<RadialSelection>("Stations", panel.transform);

      var radio = Add<CarRadio>("Car Radio", game.transform);
      var stations = new Station[RadioStations.Length];
      for (int s = 0; s < stations.Length; s++)
      {
        var d = RadioStations[s];
        // The first two entries are the station's name and description, and the rest are songs, so
        // "Radio Blue" with five entries has three songs.
        var songs = new Song[d.Length - 2];
        for (int i = 0; i < songs.Length; i++)
        {
          var p = d[i + 2].Split('|');
          var song = Inspector(Inspector(new Song(), "_name", p[0]), "_description", p[1]);
          // Creates a two-channel clip of seconds × 1000 samples at 1000 Hz. For example, "Open
          // Road|Miles of blacktop|30" gives 30000 samples, which is 30 seconds long.
          Inspector(song, "_audioClip", AudioClip.Create(p[0], int.Parse(p[2]) * 1000, 2, 1000, false));
          songs[i] = Inspector(song, "_songImage", new Sprite { name = p[0] + " cover" });
        }
        stations[s] = Inspector(Inspector(Inspector(new Station(), "_name", d[0]), "_description", d[1]), "_songs", songs);
        Inspector(stations[s], "_stationImage", new Sprite { name = d[0] + " logo" });
      }
      Inspector(Inspector(Inspector(radio, "_stations", stations), "_playAutomatic", true), "_wrapStationList", true);
      // Each event is a new instance that replaces any event already on the radio before its
      // listener is added.
      radio.OnGetAllStations = new GetAllStationsEvent();
      radio.OnGetAllStations.AddListener(ring.SetStations);
      radio.OnStationChanged = new StationChangedEvent();
      radio.OnStationChanged.AddListener(stationInfo.SetInformation);
      radio.OnSongChanged = new SongChangedEvent();
      radio.OnSongChanged.AddListener(songInfo.SetInformation);
    }
  }
}
