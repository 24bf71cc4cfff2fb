/*
 * Defines what an AI car controller must provide: setting a target and a movement flag, computing
 * a velocity from a position, translating, turning and capping speed. Derived controllers write
 * the protected fields, and callers read them through the read-only properties.
 */
using UnityEngine;

namespace WelbeVel.AI.Api {
    public abstract class BaseCarController : MonoBehaviour {

        protected float _currentSpeed;
        protected float _currentAccelInput;
        protected float _currentBrakeInput;
        protected float _currentSteerInput;
        protected float _currentMaxSpeed;
        protected Vector3 _targetPosition;
        protected bool _canMove;

        public abstract void Move(Vector3 velocity);
        public abstract void RotateTowards(Vector3 direction);
        public abstract void CapSpeed();
        public abstract void SetMaxSpeed(float maxSpeed);
        public abstract void SetTargetPosition(Vector3 position);
        public abstract void SetCanMove(bool canMove);
        public abstract Vector3 CalculateVelocity(Vector3 currentPosition);

        public float CurrentSpeed {
			get {
				return _currentSpeed;
			}
		}

		public float MaxSpeed {
			get {
				return _currentMaxSpeed;
			}
		}

		public float SteerInput {
			get {
				return _currentSteerInput;
			}
		}

		public float AccelInput {
			get {
				return _currentAccelInput;
			}
		}

		public float BrakeInput {
			get {
				return _currentBrakeInput;
			}
		}

		public Vector3 TargetPosition {
			get {
				return _targetPosition;
			}
		}

		public bool CanMove {
			get {
				return _canMove;
			}
		}


        /// <summary>
        /// Returns the point on segment a–b that position p should steer toward; each derived
        /// controller chooses how that point is picked.
        /// </summary>
        protected abstract Vector3 CalculateTargetPoint(Vector3 p, Vector3 a, Vector3 b);
    }
}
