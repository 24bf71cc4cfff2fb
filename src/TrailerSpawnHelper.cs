/*
 * Draws two forward arrows in the editor, the second five units ahead along the object's forward
 * direction.
 */
using UnityEngine;

public class TrailerSpawnHelper : MonoBehaviour
{
	public void OnDrawGizmos ()
	{
		DebugExtension.DrawArrow (transform.position, transform.rotation * Vector3.forward, Color.green);
		DebugExtension.DrawArrow (transform.position + transform.forward * 5, transform.rotation * Vector3.forward, Color.green);

	}
}
