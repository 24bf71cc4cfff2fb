/*
 * Runs a play session in the driving scene: it keeps one scene-wide GameManager, starts and ends a
 * session, pauses time and sound, and passes fuel-station, trailer, damage, camera and banner
 * requests on to the shared GameData, Account and manager singletons. Start runs the session setup
 * as soon as the scene loads, while StartGame runs the same setup after a fake loading screen.
 * QuitGame clears the world with ResetWorld before it loads the Menu scene. Pausing and muting
 * share Account.SoundMuted, so sound the player turned off stays off when a pause ends.
 * Time.timeScale is 0 while paused and is set back to 1 on session start, on pause close and on
 * reset.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using WelnoliaLoadingScreen;
using DG.Tweening;
using System;

public class GameManager : MonoBehaviour {
  public static GameManager instance;
  /// <summary>
  /// Preset from CarCameras that SetCamera picked last; its fields are copied onto mainCamera.
  /// </summary>
  private TruckControls.CarCameras curCam;
  /// <summary>
  /// The one follow camera that gets driven; SetCamera overwrites its settings from a preset.
  /// </summary>
  public TruckControls.CarCameras mainCamera;
  public TruckControls.CarCameras gpsCamera;
  public InterfaceManager interfaceManager;
  public EndScreen endScreen;
  public GameObject Pause;
  public GameObject VideoError;
  public FuelShop emergencyFuel;
  /// <summary>
  /// Set by OpenFuelShop and activated again by AddGasStation five seconds after CloseFuelShop.
  /// </summary>
  private GasStation gasStation;
  public GameObject TrailerParkingSpot;
  public TutorialManager myTutorialManager;
  public Transform SuperSpawn;

  /// <summary>
  /// Presets indexed by SetCamera; all are disabled in OnEnable, so only their field values are
  /// used.
  /// </summary>
  public List<TruckControls.CarCameras> CarCameras = new List<TruckControls.CarCameras>();
  #region Singleton Functions ---------------------------------------------------------------------------------------------------------------------------
  private void OnEnable() {
    // Once instance is set, any later OnEnable returns here, even this same object being enabled
    // again, so the presets and the Init calls are handled only on the first enable.
    if(instance != null) {
      return;
    }
    instance = this;
    foreach(TruckControls.CarCameras cam in CarCameras) {
      cam.enabled = false;
    }
    interfaceManager.Init();
    endScreen.Init();
    emergencyFuel.Init();
    // The pause panel starts hidden; Update checks activeSelf so that Escape only closes it.
    Pause.SetActive(false);
  }
  #endregion
  #region Start / Sound  -----------------------------------------------------------------------------------------------------
  void Start() {
    StartGameAfterLoading();
    // StartGameAfterLoading has already called Mute(false); this applies the saved choice, muting
    // when SoundMuted is 1.
    Mute(Account.instance.SoundMuted == 1);
  }

  void Update() {
    // Escape only closes an open pause; it never opens one.
    if(Input.GetKeyDown(KeyCode.Escape) && Pause.activeSelf) {
      ClosePause();
    }
  }

  public void DisableSounds(bool state) {
    // The choice is stored as 1 or 0 and saved before it is applied, so Mute sees the new value.
    Account.instance.SoundMuted = state ? 1 : 0;
    Account.instance.Save();
    Mute(state);
  }

  public void Mute(bool state) {
    // do not enable sounds when user disabled them
    if(!state && Account.instance.SoundMuted == 1) {
      return;
    }

    // Example: with SoundMuted 1, ClosePause calls Mute(false), the guard above returns, and all
    // audio stays paused.
    AudioListener.pause = state;
  }


  #endregion

  /* play game methods */
  #region GAME trigger ---------------------------------------------------------------------------------------------------------------------------
  public void StartGame() {
    // LoadFake is given the setup as a callback, so the session starts only after the fake load.
    LoadingScreen.Instance.LoadFake(StartGameAfterLoading);
  }

  public void StartGameAfterLoading() {
    Account.instance.Save();
    Database.instance.Save();
    PlayerPrefs.Save();
    Mute(false);

    if(GameData.instance.IsTutorial) {
       myTutorialManager.StartTutorialAfterLoading();
    }

    // lastRecordedTime counts minutes since midnight: 605 gives Hour 10 and Minute 5. ResetWorld
    // writes the clock back in the same form, so game time carries over between sessions.
    GameData.instance.Hour = Account.instance.lastRecordedTime / 60;
    GameData.instance.Minute = Account.instance.lastRecordedTime % 60;

    if(TimeManager.instance != null) {
      TimeManager.instance.InitSun();
    }

    // The truck in the scene gets its bought upgrades before the HUD is set for it.
    if(GameData.instance.curPlayer != null) {
      GameData.instance.curPlayer.SetValues();
    }
    InterfaceManager.instance.SetInterface();
    // Restores normal speed in case a pause left timeScale at 0.
    Time.timeScale = 1f;
    GameData.instance.GameStarted = true;
    // The FreeRide achievement goes up by one on each free-ride session start.
    if(GameData.instance.gameState == GameData.GameState.FreeRide) {
      AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.FreeRide, 1);
    }
    AnalyticsManager.instance.CreateScreen(GameData.instance.gameState.ToString());
  }

  public void QuitGame() {
    ResetWorld();
    LoadingScreen.Instance.Load("Menu");
  }

  public void ResetWorld() {
    GameData.instance.GameStarted = false;
    WorldManager.instance.ClearWorld();
    // The player and trailer objects are taken before the GameData references are cleared, so they
    // can still be destroyed below.
    GameObject playerObject = GameData.instance.curPlayer.gameObject;
    GameObject trailerObject = null;
    // Without a mission no trailer object is taken or destroyed.
    if(GameData.instance.curMission != null) {
      trailerObject = GameData.instance.curMission.curTrailer;
    }
    GameData.instance.curMission = null;
    GameData.instance.curPlayer = null;
    GameData.instance.curTrailer = null;

    // Unity's bool check on an object is also false once it is destroyed, so nothing is destroyed
    // twice.
    if(playerObject) {
      Destroy(playerObject);
    }
    if(trailerObject) {
      Destroy(trailerObject);
    }
    Time.timeScale = 1f;
    TutorialManager.instance.Reset();
    // Max and current health go back to 9999, which replaces the trailer-based values that
    // SetHookedTrailer set.
    GameData.instance.UpdateMaxHealth(9999f);
    GameData.instance.UpdateHealth(9999f);
    // Stores the clock as minutes, the inverse of the split in StartGameAfterLoading: 10:05 gives
    // 605.
    Account.instance.lastRecordedTime = GameData.instance.Hour * 60 + GameData.instance.Minute;
    Account.instance.Save();
    AdmobAd.Instance().DestroyBannerAd();
  }

  public void QuitGameAfterLoading() {
    MenuManager.instance.SetMenu();
  }
  #endregion
  #region PAUSE ---------------------------------------------------------------------------------------------------------------------------
  public void OpenPause() {
    FadeManager.instance.DoFade(null, Pause.GetComponent<CanvasGroup>(), null);
    // With timeScale 0 scaled time stops, but Update still runs, so Escape can still close the
    // pause.
    Time.timeScale = 0;
    Mute(true);
    // Progress is saved on each pause.
    Account.instance.Save();
    Database.instance.Save();
  }
  public void ClosePause() {
    // OpenPause passes the pause group as the second DoFade argument and ClosePause passes it as
    // the first, so the order of the arguments picks the direction of the fade.
    FadeManager.instance.DoFade(Pause.GetComponent<CanvasGroup>(), null, null);
    Time.timeScale = 1;
    // This only unmutes if the player has not turned sound off.
    Mute(false);
  }
  #endregion
  #region VIDEO ERROR ---------------------------------------------------------------------------------------------------------------------------
  public void OpenVideoError() {
    FadeManager.instance.DoFade(null, VideoError.GetComponent<CanvasGroup>());
  }
  public void CloseVideoError() {
    FadeManager.instance.DoFade(VideoError.GetComponent<CanvasGroup>(), null);
  }
  #endregion
  #region GAS Station ---------------------------------------------------------------------------------------------------------------------------
  public void OpenFuelShop(GasStation station) {
    // The station is kept for AddGasStation; the event is raised only if someone subscribed.
    gasStation = station;
    if(OnParkedForTanking != null) {
      OnParkedForTanking();
    }
  }
  public void CloseFuelShop() {
    // Invoke runs on scaled time, so a pause holds back the five-second delay.
    Invoke("AddGasStation", 5f);
  }
  public void AddGasStation() {
    // Activates the station from the latest OpenFuelShop; if another station is opened within the
    // delay, that later one is activated.
    gasStation.gameObject.SetActive(true);
  }
  public void OpenEmergencyFuel() {
    AnalyticsManager.instance.CreateEvent("Fuel", "Out of Fuel");
    interfaceManager.ShowFuelPopup();
  }

  #endregion
  #region GET DAMAGE  ---------------------------------------------------------------------------------------------------------------------------
  public void GetDamage(float damage) {
    // Damage is subtracted from current health: Health 80 and damage 15 give UpdateHealth(65).
    GameData.instance.UpdateHealth(GameData.instance.Health - damage);
  }
  #endregion
  #region GetHookedTrailer ---------------------------------------------------------------------------------------------------------------------------
  public void HookTrailer() {
    if(GameData.instance.IsTutorial) {
      // In the tutorial the trailer is always hooked directly on the player, whatever the truck.
      Debug.Log("Tutorialstate is: " + TutorialManager.instance.GetTutState());
      GameData.instance.curPlayer.HookTrailer(GameData.instance.curMission.curTrailer.GetComponent<Trailer>());
    } else {
      // With truck index 0 the trailer is attached through GameData and the GPS route is switched
      // from the cargo pickup to the end location; other trucks hook the trailer directly on the
      // player, which switches the route too.
      if(Account.instance.CurrentTruck == 0) {
        // store current trailer for resource saving
        GameData.instance.UpdateTrailer(GameData.instance.curMission.curTrailer.GetComponent<Trailer>());
        // SetHookedTrailer reads GameData.curTrailer, so UpdateTrailer must come first.
        instance.SetHookedTrailer();

        GameData.instance.curMission.cargoLocation.SetDropOff(false);
        GameData.instance.curMission.endLocation.SetDropOff(true);
        GPSMap.instance.CurBlockChanged();
        Debug.Log("Update GPS with: " + GameData.instance.curMission.cargoLocation.myBlock.name + " and " + GameData.instance.curMission.endLocation.myBlock.name);
        // The GPS gets the cargo pickup block and the end block, now that the pickup is done.
        GameData.instance.UpdateGPSBlocks(GameData.instance.curMission.cargoLocation.myBlock, GameData.instance.curMission.endLocation.myBlock);
      } else {
        GameData.instance.curPlayer.HookTrailer(GameData.instance.curMission.curTrailer.GetComponent<Trailer>());
      }
    }
  }
  #endregion
  #region SetHookedTrailer ---------------------------------------------------------------------------------------------------------------------------
  /// <summary>
  /// Health comes from the trailer: a trailer with Health 400 on a Fragile mission gives 200 for
  /// both max and current health. Without a mission the factor stays 1.
  /// </summary>
  public void SetHookedTrailer() {
    float healthFactor = 1;
    if(GameData.instance.curMission != null &&
       GameData.instance.curMission.curCategory == MissionManager.MissionCategory.Fragile) {
      healthFactor = 0.5f;
    }
    GameData.instance.UpdateMaxHealth(GameData.instance.curTrailer.Health * healthFactor);
    GameData.instance.UpdateHealth(GameData.instance.curTrailer.Health * healthFactor);
  }
  #endregion
  #region OnParkedForTanking ---------------------------------------------------------------------------------------------------------------------------
  public event System.Action OnParkedForTanking;
  #endregion
  #region CAMERA ---------------------------------------------------------------------------------------------------------------------------
  public void SetCamera(int index, Transform target) {
    // Without a player nothing changes and the GPS camera stays as it was.
    if(GameData.instance.curPlayer == null) {
      return;
    }
    // index must lie within CarCameras.
    curCam = CarCameras[index];
    mainCamera.target = target;
    // mainCamera takes the preset's camera and all its follow settings, so a switch of preset
    // changes only values and never the camera that does the following.
    mainCamera.mycamera = curCam.mycamera;
    mainCamera.distance = curCam.distance;
    mainCamera.height = curCam.height;
    mainCamera.yawAngle = curCam.yawAngle;
    mainCamera.pitchAngle = curCam.pitchAngle;
    mainCamera.rotationDamping = curCam.rotationDamping;
    mainCamera.heightDamping = curCam.heightDamping;
    mainCamera.OrbitAngle = curCam.OrbitAngle;
    mainCamera.MayOrbit = curCam.MayOrbit;
    mainCamera.PauseFollowTime = curCam.PauseFollowTime;
    // The GPS camera always follows the player transform, not the target passed in.
    gpsCamera.target = GameData.instance.curPlayer.transform;
    gpsCamera.gameObject.SetActive(true);
  }
  #endregion
  #region Admob ---------------------------------------------------------------------------------------------------------------------------

  public void EnableAdmobBanner() {
    Debug.Log(this + " - EnableAdmobBanner");
    // The banner is moved to the top before it is shown.
    BannerAdHandler.RepositionBannerAd(AdmobAd.AdLayout.Top);
    BannerAdHandler.ShowBannerAd();
  }

  public void DisableAdmobBanner() {
    Debug.Log(this + " - DisableAdmobBanner");
    // This only hides the banner; ResetWorld is where it gets destroyed.
    BannerAdHandler.HideBannerAd();
  }

  #endregion
}
