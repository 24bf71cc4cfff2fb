using UnityEngine;

public class TruckHook : MonoBehaviour {
    private bool connected = false;

    void OnTriggerEnter(Collider other) {     
        Debug.Log("IK RIJ ERUIT");
        if(GameData.instance.curTrailer == null) {
            connected = false;
        }
        // The Trailer component of the entering collider's parent, if any, is passed on as is (null
        // for a collider without a parent).
        Trailer trailer = other.transform.parent != null ? other.transform.parent.GetComponent<Trailer>() : null;
        connected = true;
        // Shows the coupling buttons for the trailer that entered the hitch trigger.
        InterfaceManager.instance.TrailerButtons(trailer, connected);
    }

    void OnTriggerExit(Collider other) {
        if(GameData.instance.curTrailer == null) {
            connected = false;
        }
        connected = false;
        // Leaving the trigger always hides the coupling buttons.
        InterfaceManager.instance.TrailerButtons(null, connected);
    }
}
