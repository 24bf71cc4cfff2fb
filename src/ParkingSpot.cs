/*
 * Colors a parking spot by how a truck or trailer sits in it and announces a successful park.
 * While a tagged collider stays in the spot's trigger, every ParkHitBox must report triggered for
 * good parking, and a single untriggered box gives the bad color. Good parking fires OnParked and
 * then disables the parent object. Leaving the trigger, enabling the spot or setting a difficulty
 * resets it to the not-parked color.
 */
using UnityEngine;

/// <summary>
/// Plaats deze class op de parkingspot.
/// </summary>
public class ParkingSpot : MonoBehaviour
{

	public Material Easy;
	public Material Medium;
	public Material Hard;

	public ParkHitBox[] ParkHitBox;

	public Color GoodParkedColor = Color.green;
	public Color BadParkedColor = Color.yellow;
	public Color NotParkedColor = Color.red;

	public ParkingMissionDifficulty difficulty;

	public MeshRenderer[] meshRenderers;



	public event System.Action OnParked;

	void OnEnable ()
	{
		NotParked ();
	}

	void OnDisable ()
	{
		OnParked = null;
	}

	public void SetDifficulty (ParkingMissionDifficulty difficulty)
	{
		this.difficulty = difficulty;
		NotParked ();
	}

	void OnDrawGizmos ()
	{
		//Arrow pointing forward
		DebugExtension.DrawArrow (transform.position, transform.rotation * Vector3.forward, Color.green);

		//Cube for trailer
		Matrix4x4 cubeTransform = Matrix4x4.TRS (transform.position + new Vector3 (0, 0.5f, 0), transform.rotation, Vector3.one);
		// Draws a 4 by 2 by 8 box raised half a unit, matching the trailer cube noted above.
		DebugExtension.DebugLocalCube (cubeTransform, new Vector3 (4f, 2f, 8f), Color.green);
	}

	/// <summary>
	/// Runs every physics step while a collider stays inside, so the color follows the hitboxes
	/// continuously.
	/// </summary>
	public void OnTriggerStay (Collider other)
	{
		if (other.tag == "Trailer" || other.tag == "Truck") {
			foreach (var iHitbox in ParkHitBox) {
				if (!iHitbox.IsTriggered) {
					Debug.Log (iHitbox.name);
					BadParked (other,false);
					return;
				}
			}
			GoodParked ();
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.tag == "Trailer" || other.tag == "Truck") {
			NotParked ();
		}
	}

	void BadParked (Collider other, bool wrongDirection)
	{
		if (wrongDirection) {
			Debug.Log ("Rotate Trailer");
		}
		foreach (var iRend in meshRenderers) {
			// sharedMaterial is changed, so every renderer that uses the same material asset takes
			// this color too.
			iRend.sharedMaterial.SetColor ("_Color", BadParkedColor);
		}
	}

	void NotParked ()
	{
		foreach (var iRend in meshRenderers) {
			iRend.sharedMaterial.SetColor ("_Color", NotParkedColor);
		}
	}

	void GoodParked ()
	{
		foreach (var iRend in meshRenderers) {
			iRend.sharedMaterial.SetColor ("_Color", GoodParkedColor);
		}
		if (OnParked != null)
			OnParked ();


		// Deactivating the parent also runs OnDisable here, which clears OnParked after it has
		// fired.
		transform.parent.gameObject.SetActive (false);
	}
}
