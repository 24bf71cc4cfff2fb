using UnityEngine;

/// <summary>
/// Holds no behaviour; TutorialManager toggles the tutorial world object directly.
/// </summary>
public class TutorialWorld : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
