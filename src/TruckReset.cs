/*
 * Forwards a reset request to the shared TruckResetter instance.
 */
using UnityEngine;

public class TruckReset : MonoBehaviour {
    public void ResetState() {
        TruckResetter.Instance.ResetTruck();
    }
}
