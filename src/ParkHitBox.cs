using UnityEngine;

//Deze class zorgt dat het kist alleen valt te parkeren als een bepaalde boxcoll
//wordt geraakt.
public class ParkHitBox : MonoBehaviour
{

	public bool isTriggerd { get; set; }

	void OnTriggerEnter (Collider other)
	{
		// Any Trailer or Truck leaving clears the flag, even if another tagged collider is still
		// inside.
		if (other.tag == "Trailer" || other.tag == "Truck") {
			isTriggerd = true;
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.tag == "Trailer" || other.tag == "Truck") {
			isTriggerd = false;
		}
	}

	/// <summary>
	/// Cleared so a spot that is reused does not start as already hit.
	/// </summary>
	void OnDisable ()
	{
		isTriggerd = false;
	}
}
