/*
 * A parking zone that counts its trigger contacts and acts once when HelpersRequired of them are
 * inside and the game speed is below 5. It drops off cargo at myLocation, or opens myGasStation,
 * or, with neither assigned, hooks a trailer that lies behind the player car. The collider that
 * completes the count is remembered. When it drives more than 15 units away, the gas station
 * closes and the one-shot latch reopens half a second later.
 */
using UnityEngine;

public class DropOff : MonoBehaviour {

    public int HelpersRequired=2;

    public Location myLocation;
    public GasStation myGasStation;
    private int ParkingHelperCounter = 0;
    private int maxHelpers = 2;
    private bool inZone;
    private bool gotTriggered;
    private GameObject playerVehicle;

    private bool openGas;
	// Use this for initialization
    void OnEnable()
    {
        inZone = false;
        gotTriggered = false;
        playerVehicle = null;
        ParkingHelperCounter = 0;
        // maxHelpers is copied on each enable, so a change to HelpersRequired takes effect the
        // next time the zone is enabled.
        maxHelpers = HelpersRequired;
    }
    void FixedUpdate()
    {
        if(playerVehicle!=null)
        {
            float dist=Vector3.Distance(transform.position, playerVehicle.transform.position);
            Debug.Log("Dist: "+Mathf.Round(dist));
            if(dist>15)
            {
                if(playerVehicle != null)
                {
                    if (myGasStation)
                        myGasStation.CloseGasStation();
                    Invoke("SetTrigger", 0.5f);
                    playerVehicle = null;
                }
            }
        }

        if (inZone)
        {
            if (GameData.instance.Speed < 5)
            {

                if (myLocation)
                {
                    myLocation.DropOffCargo();
                    inZone = false;
                }
                else if (myGasStation)
                {
                    if (!openGas)
                    {
                        Debug.Log("Show gas station");
                        myGasStation.OpenGasStation();
                        inZone = false;
                        openGas = true;
                    }
                }
                else
                {
                    Transform playerCar = GameData.instance.curPlayer.transform;

                    Debug.Log(Vector3.Dot(playerCar.TransformDirection(Vector3.forward), transform.position - playerCar.position));

                    // A negative dot product means the zone lies behind the car's forward
                    // direction; for a car at the origin facing +Z with the zone at (0,0,-3), it
                    // gives -3 and the trailer is hooked.
                    if (Vector3.Dot(playerCar.TransformDirection(Vector3.forward), transform.position - playerCar.position) < 0)
                    {
                        GameManager.instance.HookTrailer();
                        Debug.Log("Hook!");
                        inZone = false;
                    }

                }
            }
        }
        else
        {
            if (ParkingHelperCounter == maxHelpers)
            {
                //Enter the zone
                inZone = true;
            }
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if(!gotTriggered)
        {
            // Clamping keeps the count within 0..maxHelpers; with the default of 2, the first
            // entering collider gives 1 and the second gives 2, which arms the zone.
            ParkingHelperCounter = Mathf.Clamp(ParkingHelperCounter + 1, 0, maxHelpers);
            if (ParkingHelperCounter == maxHelpers)
            {
                inZone = true;
                gotTriggered = true;
                Debug.Log("Trigger == true");
                if (playerVehicle == null)
                {
                    playerVehicle = coll.gameObject;
                }
                
            }
        }
    }

    void OnTriggerExit()
    {
        ParkingHelperCounter = Mathf.Clamp(ParkingHelperCounter - 1, 0, maxHelpers);
        Debug.Log("Exit trigger");
        inZone = false;
    }

    void SetTrigger()
    {
        gotTriggered = false;
        openGas = false;
        Debug.Log("Trigger == false");
    }
}
