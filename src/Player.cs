/*
 * Drives a truck's lights, cameras, fuel, upgrade values, horn and trailer coupling, mostly
 * through entry points called from elsewhere. Awake caches the drivetrain, axle, arcade and
 * rigidbody components from the same object and the dashboard from a child; Start and the later
 * calls rely on these. The indicator methods share one named blinking coroutine, and FixedUpdate
 * copies lamp states onto the dashboard and onto any hooked trailer. HookTrailer and UnhookTrailer
 * share curTrailer, curJoint and unhookTime. Hooking builds a CharacterJoint from cjData and
 * registers the trailer in GameData; unhooking destroys that joint and starts a three-second wait
 * before the next hook.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {
    /// <summary>
    /// Joint settings editable in the inspector and applied in HookTrailer. Each limit Vector3
    /// packs one SoftJointLimit as x = limit, y = bounciness and z = contactDistance.
    /// </summary>
    [System.Serializable]
    public class CharacterJointData {
        public Vector3 Anchor;
        public Vector3 Axis;
        public bool AutoConfigureConnectedAnchor;
        public Vector3 ConnectedAnchor;
        public Vector3 SwingAxis;
        public Vector3 LowTwistLimit;
        public Vector3 HighTwistLimit;
        public Vector3 Swing1Limit;
        public Vector3 Swing2Limit;
        public float BreakForce;
        public float BreakTorque;
        public bool EnableCollision;
    }

    public CharacterJointData cjData;

    /// <summary>
    /// Trailer held by curJoint, or null when nothing is hooked. It gates the trailer light
    /// mirroring, and UnhookTrailer returns at once while it is null.
    /// </summary>
    private Trailer curTrailer;
    /// <summary>
    /// Joint that HookTrailer adds to this object, kept so UnhookTrailer can destroy it.
    /// </summary>
    private CharacterJoint curJoint;
    /// <summary>
    /// Time.time of the last unhook; HookTrailer refuses for three seconds after it. Because it
    /// starts at 0, it also blocks hooking during the first three seconds of play.
    /// </summary>
    private float unhookTime;

    public Transform TrailerLocation;
    private Transform TrailerColliders;

    /// <summary>
    /// Index into CarCamerasPositions of the active view.
    /// </summary>
    private int curCamera;

    public List<Transform> CarCamerasPositions = new List<Transform>();

    public Stats myStats;
    [HideInInspector]
    public TruckControls.Drivetrain myDriveTrain;
    private TruckControls.Axles myAxles;
    private Rigidbody myRigidBody;
    private TruckControls.Arcader myArcader;

    public GameObject FrontLights;
    public GameObject BrakeLights;
    public GameObject IndicatorLeft;
    public GameObject IndicatorRight;
    public GameObject Flares;

    public GameObject IndicatorLeftDB;
    public GameObject IndicatorRightDB;
    public GameObject Windows;

    public AudioSource HornSound;
    public AudioSource ReverseBeeping;

    public DashboardManager DashboardManager;

    /// <summary>
    /// Runs before Start, so the dashboard found here among the children replaces any inspector
    /// value and is ready when Start reads its indicator objects.
    /// </summary>
    private void Awake() {
        myDriveTrain = GetComponent<TruckControls.Drivetrain>();
        myAxles = GetComponent<TruckControls.Axles>();
        myArcader = GetComponent<TruckControls.Arcader>();
        myRigidBody = GetComponent<Rigidbody>();
        DashboardManager = GetComponentInChildren<DashboardManager>();
    }

    private void Start() {
        IndicatorLeftDB = DashboardManager.IndicatorLeft.gameObject;
        IndicatorRightDB = DashboardManager.IndicatorRight.gameObject;

        //Set the default camera to the cab one
        curCamera = 0;

        // The camera is placed only once the game has started; SwitchCamera can place it later.
        if (GameData.instance.GameStarted)
            GameManager.instance.SetCamera(curCamera, CarCamerasPositions[curCamera]);

        //Turn off all the lights
        FrontLights.SetActive(false);
        BrakeLights.SetActive(false);
        IndicatorLeft.SetActive(false);
        IndicatorRight.SetActive(false);
        Flares.SetActive(false);
    }

    private void FixedUpdate() {
        // Copies the exterior indicator state to the dashboard lamps on each physics step, so a
        // blink shows in both places.
        IndicatorLeftDB.SetActive(IndicatorLeft.activeInHierarchy);
        IndicatorRightDB.SetActive(IndicatorRight.activeInHierarchy);

       // While a trailer is hooked, its lamps follow the truck's: the front lights drive the
       // trailer's back lights, and the others map one to one.
       if (curTrailer) {
            curTrailer.BrakeLights.SetActive(BrakeLights.activeInHierarchy);
            curTrailer.BackLights.SetActive(FrontLights.activeInHierarchy);
            curTrailer.BlinkerLeft.SetActive(IndicatorLeft.activeInHierarchy);
            curTrailer.BlinkerRight.SetActive(IndicatorRight.activeInHierarchy);
        }
    }

    public void SetFrontLights (bool state){
        FrontLights.SetActive(state);
    }
    public void SetBrakeLights(bool state) {
        BrakeLights.SetActive(state);
    }

    public void SetIndicatorLeft(bool state) {
        // Turning left on while the right UI toggle is on first clears the right side, both its
        // lamp and its toggle, so only one side blinks.
        if (state) {
            if (InterfaceManager.instance.IndicatorRightToggle.isOn) {
                SetIndicatorRight(false);
                StopCoroutine("IndicatorBlink");
                IndicatorRight.SetActive(false);
                InterfaceManager.instance.IndicatorRightToggle.isOn = false;
            }
            StartCoroutine("IndicatorBlink", IndicatorLeft);
        } else {
            StopCoroutine("IndicatorBlink");
            IndicatorLeft.SetActive(false);
        }
    }

    public void SetWarningLights(bool state) {
        if (state) {
            // A blinking indicator is stopped and both lamps start off, so their own routines blink
            // them together. One StopCoroutine by name ends both.
            StopCoroutine("IndicatorBlink");
            IndicatorLeft.SetActive(false);
            IndicatorRight.SetActive(false);
            StartCoroutine("IndicatorBlink", IndicatorLeft);
            StartCoroutine("IndicatorBlink", IndicatorRight);
        } else {
            StopCoroutine("IndicatorBlink");
            IndicatorLeft.SetActive(false);
            IndicatorRight.SetActive(false);
        }
    }

    public void SetIndicatorRight(bool state) {
        if (state) {
            if (InterfaceManager.instance.IndicatorLeftToggle.isOn) {
                SetIndicatorLeft(false);
                StopCoroutine("IndicatorBlink");
                IndicatorLeft.SetActive(false);
                InterfaceManager.instance.IndicatorLeftToggle.isOn = false;
            }
            StartCoroutine("IndicatorBlink", IndicatorRight);
        } else {
            StopCoroutine("IndicatorBlink");
            IndicatorRight.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the lamp every half second until stopped. A stop leaves the lamp in whatever state
    /// it had, so callers switch it off after StopCoroutine.
    /// </summary>
    private IEnumerator IndicatorBlink(GameObject target) {
        while (true) {
            target.SetActive(!target.activeSelf);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// index must be a valid position in CarCamerasPositions.
    /// </summary>
    public void SwitchCamera(int index){
        curCamera = index;
        GameManager.instance.SetCamera(curCamera, CarCamerasPositions[curCamera]);
    }

    /// <summary>
    /// Adds only the first two tanks, so the drivetrain needs at least two.
    /// </summary>
    public float GetMaxFuel() {
        return myDriveTrain.fuelTanks[0].tankCapacity + myDriveTrain.fuelTanks[1].tankCapacity;
    }
    public void Refuel(bool half) {
        // A half refuel adds half of each tank's capacity, capped at full: a 400 tank holding 300
        // gets 300 + 200 = 500, clamped to 400. Both branches count one refuel toward the
        // achievement.
        if (half) {
            foreach (var t in myDriveTrain.fuelTanks)
                t.currentFuel = Mathf.Clamp(t.currentFuel + t.tankCapacity / 2f, 0f, t.tankCapacity);
        } else {
            foreach (var t in myDriveTrain.fuelTanks) {
                t.currentFuel = t.tankCapacity;
            }
        }
        AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.Refuel, 1);
    }

    //Sets the loaded values of the player
    public void SetValues() {
        // Each stat moves linearly from its Start value to its End value over five upgrade levels.
        // With MaxPowerStart 100, MaxPowerEnd 200 and EngineUpgradeCounter 2, the step is 20 and
        // maxPower becomes 140; a counter of 5 reaches End.
        float powerStep = (myStats.MaxPowerEnd - myStats.MaxPowerStart) / 5f;
        float torqueStep = (myStats.MaxTorqueEnd - myStats.MaxTorqueStart) / 5f;
        float tiresStep = (myStats.TiresEnd - myStats.TiresStart) / 5f;
        float inertiaStep = (myStats.EngineInertiaEnd - myStats.EngineInertiaStart) / 5f;

        myDriveTrain.maxPower = myStats.MaxPowerStart + (powerStep * myStats.EngineUpgradeCounter);
        myDriveTrain.maxTorque = myStats.MaxTorqueStart + (torqueStep * myStats.EngineUpgradeCounter);

        //Brakes
        myAxles.frontAxle.brakeFrictionTorque = myStats.TiresStart + (tiresStep * myStats.TiresUpgradeCounter);
        // The rear axle and any extra axles get the same brake torque as the front, taken from the
        // tire upgrade level.
        myAxles.rearAxle.brakeFrictionTorque = myStats.TiresStart + (tiresStep * myStats.TiresUpgradeCounter);
        foreach (var axle in myAxles.otherAxles) {
            axle.brakeFrictionTorque = myStats.TiresStart + (tiresStep * myStats.TiresUpgradeCounter);
        }

        // Max fuel is reported to GameData only in the FreeRide and Arcade states.
        if (GameData.instance.gameState == GameData.GameState.FreeRide || GameData.instance.gameState == GameData.GameState.Arcade) {
            GameData.instance.UpdateMaxFuel(GetMaxFuel());
        }

        //Horn setup
        if (myStats.CarHorn >= 0 && myStats.CarHorn < Database.instance.HornSounds.Count) {
            // A CarHorn index inside HornSounds selects that clip.
            myStats.Horn = Database.instance.HornSounds[myStats.CarHorn];
            HornSound.clip = myStats.Horn;}
        else if (Database.instance.HornSounds.Count > 0) {
            // An out-of-range index falls back to the first horn. When the current truck is 6, the
            // Horn already on Stats is kept and assigned instead.
            if (Account.instance.CurrentTruck != 6)
                myStats.Horn = Database.instance.HornSounds[0];
            HornSound.clip = myStats.Horn; }
    }

    //Gets if the vehicle is on the ground or not 
    public bool OnGround() {
        return myDriveTrain.OnGround();
    }

    //Default reset
    public void ResetCar() {
        ResetCar(Vector3.zero, Vector3.zero);
    }

    //Resetting the player
    public void ResetCar(Vector3 lastPosition, Vector3 lastRotation) {
        // Lifts the truck 1.5 units and keeps only its heading, clearing pitch and roll so a
        // tipped truck comes back level.
        transform.position += new Vector3(0, 1.5f, 0);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

        // The trailer registered in GameData gets the same lift and levelling, so it stays near
        // the hitch.
        if (GameData.instance.curTrailer != null) {
            GameData.instance.curTrailer.transform.position += new Vector3(0, 1.5f, 0);
            GameData.instance.curTrailer.transform.eulerAngles = new Vector3(0, GameData.instance.curTrailer.transform.eulerAngles.y, 0);
        }

        // Zeroing both velocities stops the truck from carrying its earlier motion into the new
        // pose.
        myRigidBody.angularVelocity = Vector3.zero;
        myRigidBody.velocity = Vector3.zero;
    }

    //Playing the horn sound of the current truck
    public void PlayHorn() {
        // Stays silent while Stats has no horn clip.
        if (myStats.Horn != null) {
            HornSound.Play();
        }
    }

    //Function to unhook the trailer
    public void UnhookTrailer() {
        if (curTrailer == null) {
            return;
        }
        // The trailer is frozen in place rather than left loose. UnConnect turns its truck
        // collider back on, and destroying the joint frees it from this body.
        curTrailer.myRigidBody.isKinematic = true;
        curTrailer.myRigidBody.useGravity = false;
        curTrailer.UnConnect();
        Destroy(curJoint);

        curTrailer = null;
        GameData.instance.UpdateTrailer(null);

        // Starts the three-second wait that HookTrailer checks.
        unhookTime = Time.time;
    }

    //Function to hook the trailer
    public void HookTrailer(Trailer t) {
        if (t == null) {
            return;
        }

        // A trailer already stored in GameData blocks hooking another one.
        if (GameData.instance.curTrailer != null) {
            return;
        }

        if (unhookTime + 3 > Time.time) {
            return;
        }
        // The trailer must sit behind the truck: the angle between forward and the direction to
        // the trailer must be within 15 degrees of 180. An angle of 170 gives 10 and passes; 160
        // gives 20 and returns.
        float angle = Vector3.Angle(t.transform.position - transform.position, transform.forward);
        if (Mathf.Abs(180 - angle) > 15) {
            return;
        }

        //Attach trailer to player
        t.transform.position = TrailerLocation.position;
        t.transform.rotation = TrailerLocation.rotation;
        // The trailer is snapped to TrailerLocation before the joint is built, so the anchors are
        // set with it at the hitch pose; Connect then turns off its TruckCollider.
        curTrailer = t;
        curTrailer.Connect();
        Debug.Log("Hook him");

        //Update mission interface
        InterfaceManager.instance.missionJournal.UpdateProgress(1);

        //Destroy parking spots
        List<GameObject> otherObjects = CompanyManager.Instance.allTrailerMarkers;
        // Every trailer marker listed by CompanyManager is destroyed once a trailer is hooked.
        for (int i = 0; i < otherObjects.Count; i++) {
            Destroy(otherObjects[i]);
        }

        //Real rigidbody stuff
        curTrailer.myRigidBody.isKinematic = false;
        curTrailer.myRigidBody.useGravity = true;

        //Apply the jointdata to create the character joint 
        SoftJointLimit lowTwistLimit = new SoftJointLimit {
            limit = cjData.LowTwistLimit.x,
            bounciness = cjData.LowTwistLimit.y,
            contactDistance = cjData.LowTwistLimit.z,
        };
        SoftJointLimit highTwistLimit = new SoftJointLimit {
            limit = cjData.HighTwistLimit.x,
            bounciness = cjData.HighTwistLimit.y,
            contactDistance = cjData.HighTwistLimit.z,
        };
        SoftJointLimit swing1Limit = new SoftJointLimit {
            limit = cjData.Swing1Limit.x,
            bounciness = cjData.Swing1Limit.y,
            contactDistance = cjData.Swing1Limit.z,
        };
        SoftJointLimit swing2Limit = new SoftJointLimit {
            limit = cjData.Swing2Limit.x,
            bounciness = cjData.Swing2Limit.y,
            contactDistance = cjData.Swing2Limit.z,
        };
        // The joint sits on the truck with the trailer as the connected body. Its limits come from
        // cjData, the twist limit spring is fixed at 10 spring and 10 damper, preprocessing is on
        // and projection is off.
        CharacterJoint joint = gameObject.AddComponent<CharacterJoint>();
        joint.connectedBody = curTrailer.myRigidBody;
        joint.anchor = cjData.Anchor;
        joint.axis = cjData.Axis;
        joint.connectedAnchor = cjData.ConnectedAnchor;
        joint.swingAxis = cjData.SwingAxis;
        joint.lowTwistLimit = lowTwistLimit;
        joint.highTwistLimit = highTwistLimit;
        joint.swing1Limit = swing1Limit;
        joint.swing2Limit = swing2Limit;
        joint.breakForce = cjData.BreakForce;
        joint.breakTorque = cjData.BreakTorque;
        joint.enableCollision = cjData.EnableCollision;
        SoftJointLimitSpring tlSpring = new SoftJointLimitSpring {
            damper = 10,
            spring = 10
        };
        joint.twistLimitSpring = tlSpring;
        joint.autoConfigureConnectedAnchor = cjData.AutoConfigureConnectedAnchor;
        joint.enablePreprocessing = true;
        joint.enableProjection = false;
        curJoint = joint;

        // Registering the trailer in GameData is what later blocks a second hook and what ResetCar
        // moves.
        GameData.instance.UpdateTrailer(curTrailer);

        //If we are playing the hookup mission _tutorialstep
        if (GameManager.instance != null) {
            // Mission follow-up runs only when a GameManager exists. The parking spot is hidden
            // and, when the mission has an end location, drop-off is enabled and the GPS is routed
            // from the cargo block to the end block.
            GameManager.instance.SetHookedTrailer();

            if (GameManager.instance.TrailerParkingSpot != null) {
                GameManager.instance.TrailerParkingSpot.SetActive(false);
            }
            if (GameData.instance.curMission.endLocation != null) {
                GameData.instance.curMission.endLocation.SetDropOff(true);
                GameData.instance.UpdateGPSBlocks(GameData.instance.curMission.cargoLocation.myBlock, GameData.instance.curMission.endLocation.myBlock);
            }
        }

        //Enable the other trailers
        curTrailer.EnableConnectedTrailers();

        //If the GPSmap is active
        if (GPSMap.instance != null) {
            GPSMap.instance.CurBlockChanged();
        }

        //Tutorial information
        if (TutorialManager.instance != null) {
            TutorialManager.instance.HookTrailer();
        }
    }
}
