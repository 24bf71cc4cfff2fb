using UnityEngine;

/// <summary>
/// Sends this object's world position to its material every frame under _PlayerWorldPosition.
/// </summary>
public class GPSShader : MonoBehaviour {

    private Renderer r;
    private Vector4 playerPosition;
	// Use this for initialization
	void Start () {
        r = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
        playerPosition = new Vector4(transform.position.x, transform.position.y, transform.position.z, 1);
        // Renderer.material gives this renderer its own material instance, so the value only
        // affects this object.
        r.material.SetVector("_PlayerWorldPosition", playerPosition);
    }
}
