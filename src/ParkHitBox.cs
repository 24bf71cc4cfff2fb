using UnityEngine;

//Deze class zorgt dat het kist alleen valt te parkeren als een bepaalde boxcoll
//wordt geraakt.
public class ParkHitBox : MonoBehaviour
{

	public bool IsTriggered { get; set; }

	// Trailer and Truck colliders inside, so the flag clears only when the last one leaves.
	private int tagged;

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Trailer" || other.tag == "Truck") {
			tagged++;
			IsTriggered = true;
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.tag == "Trailer" || other.tag == "Truck") {
			tagged--;
			IsTriggered = tagged > 0;
		}
	}

	/// <summary>
	/// Cleared so a spot that is reused does not start as already hit.
	/// </summary>
	void OnDisable ()
	{
		tagged = 0;
		IsTriggered = false;
	}
}
