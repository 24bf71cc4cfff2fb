using System.Collections.Generic;
using UnityEngine;

public class ItemPool {
	public GameObject Prefab;

	/// <summary>
	/// The pool of available items
	/// </summary>
	private Stack<GameObject> pool = new Stack<GameObject> ();

	/// <summary>
	/// Returns an available item, instantiating the prefab when the pool is empty
	/// </summary>
	public GameObject Get() {
		// Reuses the newest returned item first. Items come back unchanged, so the caller must
		// reset their state.
		if (pool.Count > 0)
			return pool.Pop();

		return MonoBehaviour.Instantiate(Prefab);
	}

	/// <summary>
	/// Returns an item to the pool
	/// </summary>
	/// <param name="obj">The item to return.</param>
	public void Return(GameObject obj) {
		// Nothing stops the same object being pushed twice, so one object could be handed out
		// twice.
		pool.Push (obj);
	}
	
}
