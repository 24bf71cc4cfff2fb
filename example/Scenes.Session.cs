// The game scene's driving session: the HUD's controls and gauges, the ignition, the out-of-fuel popup,
// the fuel shop and a gas station, pause and reset; the truck and trailer parts the session uses.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using TruckControls;
using WelbeVel.TruckControls;
using static Example.SceneKit;

namespace Example
{
  public static partial class Scenes
  {
    static RectTransform Rect(string name, Transform parent) => Make(name, parent).AddComponent<RectTransform>();

    // As the project's layer matrix has it, the trucks' hooks and the trailers' hitches meet only each other.
    const int HookLayer = 11, HitchLayer = 12;

    /// <summary>The truck and trailer prefab parts the session's scripts use, added once.</summary>
    static void SessionPrefabs()
    {
      var first = (GameObject)EngineHost.FindAsset("Truck 0", typeof(GameObject));
      if (first.GetComponent<EngineController>() != null) return;
      var mixer = new AudioMixer();
      for (int l = 0; l < 32; l++)
      {
        if (l != HitchLayer) Physics.IgnoreLayerCollision(HookLayer, l);
        if (l != HookLayer) Physics.IgnoreLayerCollision(HitchLayer, l);
      }
      for (int i = 0; i < 4; i++)
      {
        var go = (GameObject)EngineHost.FindAsset("Truck " + i, typeof(GameObject));
        go.GetComponent<Drivetrain>().fuelTanks = go.GetComponents<FuelTank>();
        var beeper = go.GetComponent<Player>().ReverseBeeping;
        beeper.clip = AudioClip.Create("Beep", 22050, 1, 44100, false);
        beeper.loop = true;
        var engine = go.AddComponent<EngineController>();
        Inspector(engine, "_rigidBody", go.GetComponent<Rigidbody>());
        Inspector(engine, "_soundMixerGroup", new AudioMixerGroup { audioMixer = mixer });
        Inspector(engine, "_onSnapshot", new AudioMixerSnapshot { name = "On", audioMixer = mixer });
        Inspector(engine, "_offSnapshot", new AudioMixerSnapshot { name = "Off", audioMixer = mixer });
        go.AddComponent<Damage>();
        go.AddComponent<DrivetrainLink>();
        // At the back: the hook, and a parking helper that the zones count with the body.
        foreach (var part in new[] { "Hook", "ParkingHelper" })
        {
          var box = Add<BoxCollider>(part, go.transform);
          box.isTrigger = true; box.transform.localPosition = new Vector3(0, 0, -5f);
        }
        var hook = go.transform.Find("Hook").gameObject;
        hook.AddComponent<TruckHook>();
        hook.layer = HookLayer;
        go.GetComponent<Player>().TrailerLocation.localPosition = new Vector3(0, 0, -12f);
        Wire(new[] { go }, false);
      }
      for (int i = 0; i < 3; i++)
      {
        var trailer = ((GameObject)EngineHost.FindAsset("Trailer " + i, typeof(GameObject))).GetComponent<Trailer>();
        trailer.DamagePerHit = 10;
        trailer.gameObject.AddComponent<Damage>();
        Hitch(trailer);
      }
    }

    /// <summary>A trailer's hitch at its front, on the layer that meets only the trucks' hooks.</summary>
    static void Hitch(Trailer trailer)
    {
      var hitch = trailer.TruckCollider.AddComponent<BoxCollider>();
      hitch.isTrigger = true; hitch.size = Vector3.one; hitch.transform.localPosition = new Vector3(0, 0, 7f);
      hitch.gameObject.layer = HitchLayer;
    }

    /// <summary>A held control: its event trigger passes the pointer's down (true) and up (false) on.</summary>
    static T Held<T>(T control, UnityEngine.Events.UnityAction<bool> held) where T : Component
    {
      var trigger = control.gameObject.AddComponent<EventTrigger>();
      foreach (bool down in new[] { true, false })
      {
        var entry = new EventTrigger.Entry { eventID = down ? EventTriggerType.PointerDown : EventTriggerType.PointerUp };
        entry.callback.AddListener(_ => held(down));
        trigger.triggers.Add(entry);
      }
      return control;
    }

    static Toggle Switch(string name, Transform parent, UnityEngine.Events.UnityAction<bool> changed)
    {
      var t = Add<Toggle>(name, parent);
      t.onValueChanged.AddListener(changed);
      return t;
    }

    static partial void GameSession(GameManager game)
    {
      SessionPrefabs();
      var db = Object.FindObjectOfType<Database>();
      if (db.HornSounds.Count == 0) db.HornSounds.Add(AudioClip.Create("Horn", 44100, 1, 44100, false));

      var root = game.transform;
      var hud = game.interfaceManager;
      var h = hud.transform;
      Add<TimeManager>("Clock", root).Sun = Add<Light>("Sun", root);
      Add<TruckResetter>("TruckResetter", root);

      // HUD: toggles and buttons as the scene wires them.
      Switch("Lights", h, hud.LightPressed);
      hud.IndicatorLeftToggle = Switch("IndicatorLeft", h, hud.IndicatorLeftPressed);
      hud.IndicatorRightToggle = Switch("IndicatorRight", h, hud.IndicatorRightPressed);
      Switch("Hazard", h, hud.WarningLightsPressed);
      hud.MuteSound = Switch("Mute", h, hud.MutePressed);
      hud.HornButton = Button("Horn", h, hud.PlayHorn).gameObject;
      hud.CoupleTrailer = Button("Couple", h, hud.Coupletrailer);
      hud.DeCoupleTrailer = Button("Decouple", h, hud.Eject);
      hud.CoupleTrailer.gameObject.SetActive(false);
      hud.DeCoupleTrailer.gameObject.SetActive(false);
      Button("PauseButton", h, hud.OpenPause).onClick.AddListener(game.EnableAdmobBanner);
      // The pedals and the steering arrows are held.
      hud.GasButton = Held(Add<Button>("GasButton", h), down => hud.UpdateThrottle(down ? 1 : 0));
      hud.BrakeButton = Held(Add<Button>("BrakeButton", h), down => hud.UpdateBrake(down ? 1 : 0));
      hud.LeftArrow = Held(Add<Image>("LeftArrow", h), hud.UpdateLeftArrow);
      hud.RightArrow = Held(Add<Image>("RightArrow", h), hud.UpdateRighArrow);
      var reset = Add<Button>("Reset", h);
      reset.onClick.AddPersistentListener(reset.gameObject.AddComponent<TruckReset>(), "ResetState");
      for (int c = 0; c < hud.CameraButtons.Count; c++)
      {
        hud.CameraButtons[c].gameObject.AddComponent<Button>();
        hud.CameraButtons[c].gameObject.AddComponent<CameraSwitchButton>().camType = (CameraSwitchButton.CamViewType)c;
      }
      var speed = Add<Needle>("SpeedNeedle", h);
      speed.myNeedleType = Needle.NeedleType.Speed; speed.maxValue = 120; speed.maxRotation = -240;
      var rpm = Add<Needle>("RPMNeedle", h);
      rpm.myNeedleType = Needle.NeedleType.RPM; rpm.maxValue = 3000; rpm.maxRotation = -240;
      Add<SideBar>("SideBar", h);
      hud.missionJournal = Add<MissionJournalScreen>("MissionJournal", h, false);

      // Pause panel.
      game.Pause = Make("Pause", root);
      game.Pause.AddComponent<CanvasGroup>();
      Button("Resume", game.Pause.transform, game.ClosePause).onClick.AddListener(game.DisableAdmobBanner);
      // The menu's CloseToMenu is the session's quit (the report of what was quit, the end of a rental,
      // then GameManager.QuitGame); the menu's instance outlives its scene, as in the single-scene layout.
      Button("Quit", game.Pause.transform, () => MenuManager.instance.CloseToMenu());

      // Ignition key, outside the HUD, which stays hidden while the engine is off.
      var layer = Add<GameMediationLayer>("GameMediation", root);
      var ignition = Add<Ignition>("Ignition", root);
      ignition.gameObject.AddComponent<Button>();
      ignition.gameObject.AddComponent<IgnitionClick>().ignition = ignition;
      ignition.mediationLayer = layer;
      var hint = Add<IgnitionAnimation>("IgnitionHint", ignition.transform);
      hint.startAnimImage = Rect("Start", hint.transform).gameObject;
      hint.stopAnimImage = Rect("Stop", hint.transform).gameObject;
      hint.startImage = hint.startAnimImage.AddComponent<Image>();
      hint.stopImage = hint.stopAnimImage.AddComponent<Image>();
      ignition.hint = hint;
      layer.IgnitionButton = hud.ignition = ignition;

      // The session's video error, as the menu's.
      game.VideoError = Make("VideoError", root, false);
      game.VideoError.AddComponent<CanvasGroup>();
      Add<Text>("Message", game.VideoError.transform).text = "No video available, try again later";
      Button("Close", game.VideoError.transform, game.CloseVideoError);

      // Out-of-fuel popup: a video refill, or back to the menu.
      var empty = Make("OutOfFuel", root, false);
      game.emergencyFuel = empty.AddComponent<FuelShop>();
      var popup = empty.AddComponent<OutOfFuelPopup>();
      Button("WatchVideo", empty.transform, popup.WatchvideoAD);
      Button("BackToMenu", empty.transform, popup.LoadMainMenu);
      hud.fuelEmpty = empty;

      // Fuel shop of the gas stations: hold Tank to add gallons, Buy pays, Close leaves.
      var shop = Make("FuelShop", root, false);
      var refuel = shop.AddComponent<Refuel>();
      refuel.TankButton = Add<Button>("Tank", shop.transform);
      refuel.TankButton.gameObject.AddComponent<Image>();
      Add<Text>("Label", refuel.TankButton.transform);
      refuel.BuyButton = Button("Buy", shop.transform, refuel.BuyFuel);
      Add<Text>("Label", refuel.BuyButton.transform);
      Button("Close", shop.transform, layer.CloseFuelShop);
      Add<Button>("HalfTank", shop.transform).gameObject.AddComponent<WatchVideoHalfTank>();
      layer.fuelShop = shop;

      // A gas station by the road, its zone opening it once the truck stands in it.
      var station = Add<GasStation>("Gas Station");
      station.transform.position = new Vector3(40, 0, 0);
      var zone = Add<DropOff>("Gas Station Zone");
      zone.transform.position = station.transform.position;
      zone.HelpersRequired = 1;
      zone.myGasStation = station;
      var area = zone.gameObject.AddComponent<BoxCollider>();
      area.isTrigger = true; area.size = new Vector3(10, 5, 10);
    }
  }
}
