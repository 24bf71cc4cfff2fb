/*
 * Draws green gizmo rays in the editor, matching the rays SimpleNPC casts: one 16 units straight
 * ahead and two 7 units long at 25 degrees to either side, all starting one unit up.
 */
using UnityEngine;

namespace WelbeVel.AI {

    public class DebugNPC : MonoBehaviour {
        private void OnDrawGizmos() {
            Gizmos.color = Color.green;

            Gizmos.DrawRay(transform.position + new Vector3(0, 1), transform.forward * 16);
            Gizmos.DrawRay(transform.position + new Vector3(0, 1), Quaternion.AngleAxis(25, transform.up) * transform.forward * 7);
            Gizmos.DrawRay(transform.position + new Vector3(0, 1), Quaternion.AngleAxis(-25, transform.up) * transform.forward * 7);
        }
    }

}
