/*
 * Holds the target position and movement flag that steering code sets on an NPC; Move is an empty
 * hook for derived NPCs to override.
 */
using UnityEngine;

namespace WelbeVel.AI {
    public class BaseNPC : MonoBehaviour {

        protected Vector3 _targetPosition;
        protected bool _canMove;

        protected virtual void Move(Vector3 targetPosition) {

        }

        public virtual void SetTargetPosition(Vector3 position) {
            _targetPosition = position;
        }

        public virtual void SetCanMove(bool canMove) {
            _canMove = canMove;
        }
    }
}
