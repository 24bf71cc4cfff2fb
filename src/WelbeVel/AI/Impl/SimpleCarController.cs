/*
 * Moves a car toward a target position along the straight line from the point where it stood at
 * Start, aiming at a look-ahead point on that line. CalculateVelocity stores the direction and
 * point that callers then pass to Move and RotateTowards. Speed starts at the value given to
 * SetMaxSpeed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.AI.Impl {
    public class SimpleCarController : WelbeVel.AI.Api.BaseCarController {

        public bool IsDebugModeOn;
        public float TurningSpeed;
        public float SlowdownDistance = 0.6f;
        public float forwardLook = 1f;
        public List<Transform> Wheels = new List<Transform>();

        protected Vector3 _targetPoint;
        public Vector3 TargetPoint {
            get {
                return _targetPoint;
            }
        }

        protected Vector3 _targetDirection;

        public Vector3 TargetDirection {
            get {
                return _targetDirection;
            }
        }

        protected Vector3 _startPoint;

        public Vector3 StartPoint {
            get {
                return _startPoint;
            }
        }

        protected float _minMoveScale = 0.05f;

        private void Start() {
            // The fixed start of the line the car follows; it does not change when the target
            // changes.
            _startPoint = transform.position;
        }
        
        public override void Move(Vector3 velocity) {
            // The velocity is in world units per second, so it is scaled by frame time and applied
            // in world space.
            transform.Translate(velocity * Time.deltaTime, Space.World);
        }

        public override Vector3 CalculateVelocity(Vector3 currentPosition) {

            Vector3 targetDir = _targetPosition - _startPoint;
            Vector3 targetPoint = CalculateTargetPoint(currentPosition, _startPoint, _targetPosition);

            // The car steers at the look-ahead point, flattened onto the horizontal plane.
            targetDir = targetPoint - currentPosition;
            targetDir.y = 0;

            var distToTargetPoint = targetDir.magnitude;
            float speedFactor = Mathf.Clamp01(distToTargetPoint / SlowdownDistance);

            _targetDirection = targetDir;
            _targetPoint = targetPoint;

            Vector3 forward = transform.forward;

            float dot = Vector3.Dot(targetDir.normalized, forward);
            // Speed is scaled by how closely the car faces the target, at least 5%, and by the
            // slowdown near the target point. Below, it is capped so that one frame covers at most
            // half the remaining distance.
            float speed = _currentSpeed * Mathf.Max(dot, _minMoveScale) * speedFactor;

            if (IsDebugModeOn) {
                Debug.DrawLine(_startPoint, _targetPosition, Color.black);
                Debug.DrawLine(transform.position, targetPoint, Color.red);
                Debug.DrawRay(targetPoint, Vector3.up, Color.red);
                Debug.DrawRay(transform.position, targetDir, Color.yellow);
                Debug.DrawRay(transform.position, forward * speed, Color.cyan);
            }

            if (Time.deltaTime > 0) {
                speed = Mathf.Clamp(speed, 0, distToTargetPoint / (Time.deltaTime * 2));
            }

            return forward * speed;
        }

        public override void RotateTowards(Vector3 direction) {
            // A zero direction has no look rotation, so the car keeps its current heading.
            if (direction == Vector3.zero) {
                return;
            }

            Quaternion rot = transform.rotation;
            Quaternion toTarget = Quaternion.LookRotation(direction);

            // Turns a fraction TurningSpeed*deltaTime of the way each frame; Slerp clamps that
            // fraction to 1.
            rot = Quaternion.Slerp(rot, toTarget, TurningSpeed * Time.deltaTime);

            Vector3 euler = rot.eulerAngles;
            // Keeps only yaw, so the car never pitches or rolls.
            euler.z = 0;
            euler.x = 0;
            rot = Quaternion.Euler(euler);

            transform.rotation = rot;
        }

        public override void CapSpeed() {
            if (_currentSpeed >= _currentMaxSpeed) {
                _currentSpeed = _currentMaxSpeed;
            }
        }

        /// <summary>
        /// Also sets the current speed, so the car starts at full speed.
        /// </summary>
        public override void SetMaxSpeed(float maxSpeed) {
            _currentMaxSpeed = maxSpeed;
            _currentSpeed = maxSpeed;
        }

        public override void SetTargetPosition(Vector3 position) {
            _targetPosition = position;
        }

        public override void SetCanMove(bool canMove) {
            _canMove = canMove;
        }

        public void UpdateWheelRotation() {
            // Wheels turn 500 degrees per second at full speed, scaled by the speed ratio.
            // CurrentSpeed 5 of MaxSpeed 10 turns each wheel 250 degrees per second about its
            // local x axis.
            float rotateSpeed = 500 * (CurrentSpeed / MaxSpeed);

            foreach (var wheel in Wheels) {
                wheel.transform.Rotate(Vector3.right * Time.deltaTime * rotateSpeed);
            }
        }

        protected override Vector3 CalculateTargetPoint(Vector3 p, Vector3 a, Vector3 b) {
            a.y = p.y;
            b.y = p.y;

            float magn = (a - b).magnitude;
            if (magn == 0) return a;

            float closest = Mathf.Clamp01(Pathfinding.VectorMath.ClosestPointOnLineFactor(a, b, p));
            Vector3 point = (b - a) * closest + a;
            var distToPoint = (point - p).magnitude;
            float targetDist = Mathf.Clamp(forwardLook - distToPoint, 0, forwardLook);

            float targetFactor = targetDist / magn;
            targetFactor = Mathf.Clamp(targetFactor + closest, 0f, 1f);

            return (b - a) * targetFactor + a;
        }
    }
}
