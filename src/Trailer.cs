/*
 * Trailer side of the coupling: it holds the rigidbody and lamps that Player drives, and it
 * switches its truck collider on hook and unhook. The lamps start off each time the object is
 * enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trailer : MonoBehaviour
{
    public Rigidbody myRigidBody;
    public Account.LicenseType licenseType;
    public float Health;
    public float DamagePerHit;

    public Transform ParkingSpotLocation;
    public GameObject TruckCollider;
    //If there are multiple trucks connected
    public GameObject[] TruckColliders;

    public List<Rigidbody> multipleRigidBodies = new List<Rigidbody>();

    public GameObject BrakeLights;
    public GameObject BackLights;
    public GameObject BlinkerLeft;
    public GameObject BlinkerRight;

    private void OnEnable() {   
         if (myRigidBody == null)
            myRigidBody = GetComponent<Rigidbody>();    

        //Turn off all the lights
        BrakeLights.SetActive(false);
        BackLights.SetActive(false);
        BlinkerLeft.SetActive(false);
        BlinkerRight.SetActive(false);
    }

    //If it needs to enable connected trailers
    public void EnableConnectedTrailers() {
        // Makes each extra rigidbody simulate with gravity, as Player does for the main body when
        // hooking.
        foreach (var item in multipleRigidBodies) {
            item.isKinematic = false;
            item.useGravity = true;          
        }
    }

    //Connect the trailer
    public void Connect() {
        // Kept hidden while hooked and shown again by UnConnect.
        TruckCollider.SetActive(false);
    }
    //Disconnect it
    public void UnConnect() {  
        TruckCollider.SetActive(true);
    }
}
