/*
 * Loops an NPC through the Path transforms. Each LateUpdate passes the current point's position to
 * BaseNPC, and once the NPC is within 3 units (squared distance 9) it switches to the next point.
 */
using UnityEngine;

namespace WelbeVel.AI {
    public class WaypointBased : MonoBehaviour {

        public Transform[] Path;
        public Transform Target;

        private BaseNPC _npc;

        int _index = 0;

        private void Awake() {
            _npc = GetComponent<BaseNPC>();
        }

        private void Start() {

            SwitchTarget();
            _npc.SetTargetPosition(Target.position);
        }

        private void LateUpdate() {
            _npc.SetTargetPosition(Target.position);

            if (UpdatePosition()) {
                SwitchTarget();
            }
        }

        /// <summary>
        /// Takes Path[_index], then advances the index with wraparound; with three points the
        /// targets go 0, 1, 2, 0.
        /// </summary>
        void SwitchTarget() {
            Target = Path[_index];
            _index++;

            if (_index > Path.Length - 1) {
                _index = 0;
            }
        }

        private bool UpdatePosition() {
            if ((transform.position - Target.position).sqrMagnitude < 9) {
                return true;
            }

            return false;
        }
    }
}
