/*
 * Component whose Start and Update bodies are empty, so it adds no behaviour.
 */
using UnityEngine;
using WelbeVel.TruckControls;

public class TempBool : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
