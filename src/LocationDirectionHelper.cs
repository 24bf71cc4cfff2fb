/*
 * During the editor's gizmo pass, passes DebugExtension.DrawArrow this object's position and its
 * forward direction scaled to length 5.
 */
using UnityEngine;

public class LocationDirectionHelper : MonoBehaviour {

    public void OnDrawGizmos()
    {
        DebugExtension.DrawArrow(transform.position, transform.forward * 5.0f);
    }
}
