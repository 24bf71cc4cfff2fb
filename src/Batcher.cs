using UnityEngine;

public class Batcher : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Combines child meshes under this object into static batches once at start; they cannot
        // be moved individually after that.
        StaticBatchingUtility.Combine(gameObject);
	}
}
