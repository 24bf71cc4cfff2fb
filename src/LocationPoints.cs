/*
 * Stores a location point's name. The Set Name context menu copies the GameObject's name into it.
 */
using UnityEngine;

public class LocationPoints : MonoBehaviour {

    public string name;

	[ContextMenu("Set Name")]
	public void SetName()
    {
        name = this.gameObject.name;
    }
}
