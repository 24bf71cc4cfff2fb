/*
 * Runs the in-game HUD. Each frame it handles the Escape key and, in arrow or tilt mode, writes a
 * steering value to GameData. Public handlers wired to UI controls forward lights, indicators,
 * horn, trailer, camera, throttle and brake to GameData and the current player. The *Changed
 * methods redraw the time, fuel, health and gear displays from GameData. DashboardManager is
 * looked up one second after Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class InterfaceManager : MonoBehaviour {
    /// <summary>
    /// A named set of sprites for one HUD style.
    /// </summary>
    [System.Serializable]
    public class CustomInterface
    {
        public string Name;
        public Sprite Arrows;
        public Sprite SteeringWheel;
        public Sprite Dashboard;
        public Sprite Gas;
        public Sprite GasPressed;
        public Sprite Brake;
        public Sprite BrakePressed;
    }

    public static InterfaceManager instance;
    public DashboardManager DashboardManager;
    public Image SteeringWheel;
    public Image LeftArrow;
    public Image RightArrow;
    public Image Dashboard;
	public Button GasButton;
	public Button BrakeButton;
	public GameObject HornButton;
    /// <summary>
    /// The arrow buttons set these through UpdateLeftArrow and UpdateRighArrow. resetSteering stays
    /// set until an arrow is pressed again.
    /// </summary>
    bool leftPressed;
    bool rightPressed;
    bool resetSteering;
    public Text Gear;
    public GPSMap gpsMap;
    public Text TimeLabel;
    public GameObject Stats;
    public Toggle IndicatorLeftToggle;
    public Toggle IndicatorRightToggle;
    public Toggle MuteSound;
    public Button DeCoupleTrailer;
    public Button CoupleTrailer;
    public Slider Energy;
    public Image Fuel;
    public Image Health;
    public Slider DashboardFuel;

    public Trailer CurTrailer;
    public WorldMap worldMap;
    public GameObject fuelEmpty;
	public MissionJournalScreen missionJournal;

	public List<CustomInterface> CustomInterfaces = new List<CustomInterface>();
    public List<Image> CameraButtons = new List<Image>();
    public void Init()
    {
        if (instance != null)
        {
            return;
        }

        instance = this;
    }

    void Awake()
    {
        // For the first second, DashboardManager holds whatever the inspector assigned.
        Invoke("LoadInScripts", 1f);
    }

    void LoadInScripts()
    {
        DashboardManager = FindObjectOfType<DashboardManager>();
    }

    void Update()
    {
        // Escape closes the world map if it is open and otherwise opens the pause menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (worldMap.gameObject.activeSelf)
            {
                worldMap.CloseWorldMap();
            }
            else
            {
                OpenPause();
            }
        }

        // Arrow mode ramps the stored steer toward ±1 at one unit per second. Pressing against the
        // current direction first snaps the value to 0, so -0.5 with right pressed becomes 0 and
        // then grows by deltaTime.
        if (Account.instance.myControlType == Account.ControlType.Arrows)
        {
            float curSteerInput = GameData.instance.GetSteerInput();

            if (rightPressed && GameData.instance.GetSteerInput() < 1)
            {

                if (curSteerInput < 0)
                {
                    curSteerInput = 0;
                }
                curSteerInput = Mathf.MoveTowards(curSteerInput, 1, Time.deltaTime);
                resetSteering = false;
            }

            if (leftPressed && curSteerInput > -1)
            {
                if (curSteerInput > 0)
                {
                    curSteerInput = 0;
                }
                curSteerInput = Mathf.MoveTowards(curSteerInput, -1, Time.deltaTime);
                resetSteering = false;
            }

            if (!rightPressed && !leftPressed && curSteerInput != 0)
            {
                resetSteering = true;
            }

            // Eases back toward centre at 1.5 per second while the magnitude exceeds 0.1, and
            // snaps to 0 once it is inside 0.2. For example, 0.5 drops below 0.2 in about 0.2 s
            // and is then zeroed.
            if (resetSteering)
            {
                if (curSteerInput * 10 < -1)
                {
                    curSteerInput += Time.deltaTime * 1.5f;
                    if (curSteerInput > 0)
                    {
                        curSteerInput = 0;
                    }
                }
                if (curSteerInput * 10 > 1)
                {
                    curSteerInput -= Time.deltaTime * 1.5f;
                    if (curSteerInput < 0)
                    {
                        curSteerInput = 0;
                    }
                }
                if (curSteerInput * 10 > -2 && curSteerInput * 10 < 2)
                {
                    curSteerInput = 0;
                }
            }
            GameData.instance.UpdateSteerInput(curSteerInput);
        }
        else if (Account.instance.myControlType == Account.ControlType.Tilt)
        {
            Vector3 dir = Vector3.zero;
            dir.x = Input.acceleration.x;
            // Only x is set, so normalizing clamps it to ±1. It is then doubled and rounded to two
            // decimals: 0.237 becomes 0.47, within a range of ±2.
            if (dir.sqrMagnitude > 1)
            {
                dir.Normalize();
            }
            var Acceleration = Mathf.Round(dir.x * 2 * 100) / 100;

            // Each frame the steering moves steeringMultiplier per second of the way to the tilt,
            // e.g. 8 * 0.033 = 0.27 of it at 30 frames a second, so it follows within a fraction of a second.
            steering = Mathf.Lerp(oldSteering, Acceleration, Time.deltaTime * steeringMultiplier);
            oldSteering = steering;
            GameData.instance.UpdateSteerInput(steering);
        }
    }

    /// <summary>
    /// These hold the smoothed tilt steering from one frame to the next.
    /// </summary>
    private float steering;
    private float oldSteering;

    float steeringMultiplier = 8f;
    public HudButtons hudButtons;
    public Ignition ignition;

    /// <summary>
    /// Prepares the HUD for a session: shows or hides stats, syncs the mute toggle, resets to
    /// camera 0 and shows the matching steering controls.
    /// </summary>
    public void SetInterface()
    {
        // Don't show stats in Arcade mode
        if ((GameData.instance.gameState == GameData.GameState.Arcade && GameData.instance.curMission.curCategory != MissionManager.MissionCategory.Fragile) 
                    || GameData.instance.gameState == GameData.GameState.FreeRide)
        {
            Stats.SetActive(false);
        }
        else
        {
            Stats.SetActive(true);
        }

        // Mute the toggle when sound is muted
        MuteSound.isOn = Account.instance.SoundMuted == 1;

        SwitchCamera(0);

        SetControlType();
    }

    /// <summary>
    /// Tilt mode shows neither the wheel nor the arrows.
    /// </summary>
    public void SetControlType()
    {
        SteeringWheel.gameObject.SetActive(Account.instance.myControlType == Account.ControlType.SteeringWheel);
        LeftArrow.gameObject.SetActive(Account.instance.myControlType == Account.ControlType.Arrows);
        RightArrow.gameObject.SetActive(Account.instance.myControlType == Account.ControlType.Arrows);
    }

    public void UpdateLeftArrow(bool state)
    {
        leftPressed = state;
    }
    public void UpdateRighArrow(bool state)
    {
        rightPressed = state;
    }

    /// <summary>
    /// Hooks the trailer most recently offered through TrailerButtons.
    /// </summary>
    public void Coupletrailer()
    {
        GameData.instance.curPlayer.HookTrailer(CurTrailer);
        // The hook may be refused (the angle, or within 3 s of an unhook): Couple then stays.
        CoupleTrailer.gameObject.SetActive(GameData.instance.curTrailer == null);
        DeCoupleTrailer.gameObject.SetActive(GameData.instance.curTrailer != null);
    }

    public void Eject()
    {
        DeCoupleTrailer.gameObject.SetActive(false);
        GameData.instance.curPlayer.UnhookTrailer();
    }

    public void MutePressed(bool state)
    {
        GameManager.instance.DisableSounds(state);
    }

    public void LightPressed(bool state)
    {
        DashboardManager.SetLightIcon(state);
        GameData.instance.curPlayer.SetFrontLights(state);
    }

    public void IndicatorLeftPressed(bool state)
    {
        GameData.instance.curPlayer.SetIndicatorLeft(state);
    }

    public void IndicatorRightPressed(bool state)
    {
        GameData.instance.curPlayer.SetIndicatorRight(state);
    }

    public void WarningLightsPressed(bool state)
    {
        GameData.instance.curPlayer.SetWarningLights(state);
    }

    public void TrailerChanged()
    {
    }

    public void TimeChanged()
    {
        // Zero-pads both fields, so hour 7 and minute 5 show as "07:05".
        TimeLabel.text = (GameData.instance.Hour < 10 ? "0" : string.Empty) + GameData.instance.Hour + ":" + (GameData.instance.Minute < 10 ? "0" : string.Empty) + GameData.instance.Minute;
    }

    public void FuelChanged()
    {
        // Uses the first tank only, doubled and divided by the maximum: 50 fuel with a maximum of
        // 200 fills 0.5. The dashboard slider gets the same doubled value, and its maximum comes
        // from MaxFuelChanged.
        Fuel.fillAmount = (GameData.instance.curPlayer.myDriveTrain.fuelTanks[0].currentFuel * 2) / GameData.instance.curPlayer.GetMaxFuel();
        DashboardFuel.value = GameData.instance.curPlayer.myDriveTrain.fuelTanks[0].currentFuel * 2;
    }

    public void MaxFuelChanged()
    {
        DashboardFuel.maxValue = GameData.instance.curPlayer.GetMaxFuel();
    }

    public void HealthChanged()
    {
        Health.fillAmount = GameData.instance.Health / GameData.instance.MaxHealth;
    }

    public void MaxHealthChanged()
    {

    }

    public void GearChanged()
    {
        string gearText;
        // Gear 0 is reverse and starts the beeper, gear 1 is neutral, and any other gear shows its
        // number, so gear 3 shows "3".
        if (GameData.instance.Gear == 0)
        {
            gearText = "R";
            GameData.instance.curPlayer.ReverseBeeping.Play();
        }
        else if (GameData.instance.Gear == 1)
        {
            gearText = "N";
            GameData.instance.curPlayer.ReverseBeeping.Stop();
        }
        else
        {
            gearText = GameData.instance.Gear.ToString();
            GameData.instance.curPlayer.ReverseBeeping.Stop();
        }
        Gear.text = gearText;
    }

    public void Unhook()
    {
        GameData.instance.curPlayer.UnhookTrailer();
    }

    /// <summary>
    /// Shows the button for the next camera, wrapping around: with four buttons, camera 3 shows
    /// button 0. The dashboard is turned back on first and hidden only for camera 3.
    /// </summary>
    public void SwitchCamera(int index)
    {
        int curIndex = index;
        Dashboard.gameObject.SetActive(true);
        index += 1;
        if (index >= CameraButtons.Count)
        {
            index = 0;
        }

        for (int c = 0; c < CameraButtons.Count; c++)
        {
            CameraButtons[c].gameObject.SetActive(false);
        }
        CameraButtons[index].gameObject.SetActive(true);
        if (GameData.instance.curPlayer != null)
        {
            GameData.instance.curPlayer.SwitchCamera(curIndex);
        }

        if (curIndex == 3)
        {
            Dashboard.gameObject.SetActive(false);
        }
    }

    public void StartMission()
    {
        MissionScreen.instance.OpenMissionSelection(0);
        
    }

    public void OpenWorldMap()
    {
        if (!GameData.instance.IsTutorial)
        {
            worldMap.OpenWorldMap();
        }
    }

    public void OpenPause()
    {
        GameManager.instance.OpenPause();
    }

    public void PlayHorn()
    {
        GameData.instance.curPlayer.PlayHorn();
    }

    public void UpdateThrottle(float input)
    {
        GameData.instance.UpdateThrottle(input);
    }
    /// <summary>
    /// Beeps in reverse above speed 5 and stops once the truck leaves reverse or drops below 5. At
    /// exactly 5 the beeper is left as it is.
    /// </summary>
    public void CheckBeeping()
    {
        if (!GameData.instance.GameStarted) return;

        if (!GameData.instance.curPlayer.ReverseBeeping.isPlaying && GameData.instance.Gear == 0 && GameData.instance.Speed > 5)
        {
            GameData.instance.curPlayer.ReverseBeeping.Play();
        }
        else if (GameData.instance.curPlayer.ReverseBeeping.isPlaying)
        {
            if (GameData.instance.Gear != 0 || GameData.instance.Speed < 5)
            {
                GameData.instance.curPlayer.ReverseBeeping.Stop();
            }
        }
    }

    public void UpdateBrake(float input)
    {    
        GameData.instance.UpdateBrake(input);
        // Brake input above 0 starts the beeper in reverse only, as CheckBeeping and GearChanged do.
        if (!GameData.instance.curPlayer.ReverseBeeping.isPlaying && input > 0 && GameData.instance.Gear == 0)
        {
            GameData.instance.curPlayer.ReverseBeeping.Play();
        }
        else if (GameData.instance.curPlayer.ReverseBeeping.isPlaying && input <= 0)
        {
            GameData.instance.curPlayer.ReverseBeeping.Stop();
        }
        GameData.instance.curPlayer.SetBrakeLights(input > 0 ? true : false);
        
    }

    /// <summary>
    /// A null trailer keeps the previous CurTrailer but still applies the button visibility.
    /// </summary>
    public void TrailerButtons(Trailer trailer, bool show)
    {
        if (trailer != null)
        {
            CurTrailer = trailer;
        }

        CoupleTrailer.gameObject.SetActive(show);
    }

    public void ShowFuelPopup()
    {
        fuelEmpty.SetActive(true);
    }

	public void OpenMissionJournal()
	{
		missionJournal.gameObject.SetActive(true);
	}
}
