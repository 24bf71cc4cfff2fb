/*
 * Drives a SimpleCarController straight toward Target. Awake sets its maximum and current speed to
 * MaxSpeed and allows movement. Update moves and turns the car each frame, and LateUpdate passes
 * on Target's position, so Target must be assigned. OnTargetReached is an empty hook for
 * subclasses.
 */
using UnityEngine;

namespace WelbeVel.AI.Impl {
    [RequireComponent(typeof(SimpleCarController))]
    public class SimpleAIControl : MonoBehaviour {

        protected SimpleCarController _carController;

        public Transform Target;

        public float MaxSpeed;
        public float CurrentSpeed;

        protected virtual void Awake() {
            _carController = GetComponent<SimpleCarController>();
            _carController.SetMaxSpeed(MaxSpeed);
            _carController.SetCanMove(true);
        }

        protected virtual void Update() {
            if (!_carController.CanMove) {
                return;
            }

            var velocity = _carController.CalculateVelocity(transform.position);
            _carController.Move(velocity);
            _carController.RotateTowards(_carController.TargetDirection);
        }

        protected virtual void LateUpdate() {
            _carController.SetTargetPosition(Target.position);
        }

        protected virtual void OnTargetReached() {
        }
    }
}
