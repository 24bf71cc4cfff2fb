/*
 * Drives a car along an A* path. A coroutine asks the Seeker for a path from the car to Target, at
 * most once every RepathRate seconds. OnPathComplete swaps in the result and moves the waypoint
 * index past the ground covered while the path was computed. Each Update turns the path into a
 * forward velocity and a heading for SimpleCarController. Searching starts only after Start has
 * run, and every path that is kept is claimed and later released.
 */
using System.Collections;
using UnityEngine;

namespace WelbeVel.AI.Impl {

    [RequireComponent(typeof(Seeker))]
    public class AStarControl : SimpleAIControl {

        public bool IsDebugModeOn;
        public bool CanSearch;

        private Seeker _seeker;
        private bool _startHasRun;
        private bool _canSearchAgain;


        private Pathfinding.Path _path;
        private int _currentWaypointIndex;
        private bool _targetReached;
        private Vector3 _lastFoundWaypointPosition;
        private float _lastRepath;
        private Vector3 _targetPoint;
        private Vector3 _targetDirection;

        public float RepathRate = 0.5f;
        public float PickNextWaypointDistance = 2;
        public float EndReachedDistance = 0.2f;

        private float _lastFoundWaypointTime = -9999;
        private float _minMoveScale = 0.05f;

        [Header("Sync these with SimpleCarController")]
        public float forwardLook = 1f;
        public float SlowdownDistance = 0.6f;

        protected override void Update() {
            if (!_carController.CanMove) {
                return;
            }

            var velocity = CalculateVelocity(transform.position);
            _carController.Move(velocity);
            _carController.RotateTowards(_targetDirection);
            _carController.UpdateWheelRotation();
        }

        protected override void Awake() {
            _seeker = GetComponent<Seeker>();
            base.Awake();
        }

        /// <summary>
        /// Unity calls OnEnable before Start on first activation, so this flag makes the second
        /// call the one that subscribes to path results and starts searching.
        /// </summary>
        void Start() {
            _startHasRun = true;
            OnEnable();
        }

        void OnEnable() {
            _lastRepath = -9999;
            _canSearchAgain = true;
            _lastFoundWaypointPosition = transform.position;

            if (_startHasRun) {
                _seeker.pathCallback += OnPathComplete;
                StartCoroutine(RepeatTrySearchPath());
            }
        }

        void OnDisable() {
            // Clean up some variables
            if (_seeker != null && !_seeker.IsDone()) _seeker.GetCurrentPath().Error();
            // Paired with the Claim in OnPathComplete; clearing the reference stops
            // CalculateVelocity from reading a released path.
            if (_path != null) _path.Release(this);
            _path = null;

            // Stop listening for the path calculation to complete
            _seeker.pathCallback -= OnPathComplete;
        }

        IEnumerator RepeatTrySearchPath() {
            while (true) {
                float v = TrySearchPath();
                yield return new WaitForSeconds(v);
            }
        }

        /// <summary>
        /// Returns how long the coroutine waits before trying again. A search needs the interval to
        /// have passed, no request pending, CanSearch set and a Target. Otherwise the wait is the
        /// rest of the interval: RepathRate 0.5 with 0.2 s elapsed gives 0.3, never less than 0.
        /// </summary>
        float TrySearchPath() {
            if (Time.time - _lastRepath >= RepathRate && _canSearchAgain && CanSearch && Target != null) {
                SearchPath();
                return RepathRate;
            } else {
                // If we cannot search a path right now
                // we can try again when the next repath is allowed
                float v = RepathRate - (Time.time - _lastRepath);
                return v < 0 ? 0 : v;
            }
        }

        void OnPathComplete(Pathfinding.Path path) {
            var abPath = path as Pathfinding.ABPath;
            if (abPath == null) throw new System.Exception("This function only handles ABPaths, do not use special path types");

            // Set before the error check, so a failed search does not block the next one; a failed
            // path is released at once and the previous path stays in use.
            _canSearchAgain = true;

            // Claim the new path
            abPath.Claim(this);

            // Path couldn't be calculated of some reason.
            if (abPath.error) {
                abPath.Release(this);
                return;
            }
            // Release the previous path (if any)
            if (_path != null) _path.Release(this);

            // Replace the old path
            _path = abPath;

            // Reset some variables
            _currentWaypointIndex = 0;
            _targetReached = false;

            // The stretch from prev to the car is ground covered while the path was computed. It
            // starts where a waypoint was passed, if that happened within the last 0.3 s, or else
            // where this search began.
            Vector3 prev = Time.time - _lastFoundWaypointTime < 0.3f ? _lastFoundWaypointPosition : abPath.originalStartPoint;
            Vector3 cur = transform.position;

            Vector3 dir = cur - prev;
            float distance = dir.magnitude;
            dir /= distance;

            // dir is a unit vector, so the loop samples the stretch one unit apart and
            // CalculateVelocity advances the index at each sample. Distance 5 with
            // PickNextWaypointDistance 2 gives steps 2 and samples at 0, 1 and 2 units.
            int steps = (int)(distance / PickNextWaypointDistance);


            if (IsDebugModeOn) {
                Debug.DrawLine(prev, cur, Color.red, 1f);
            }
            for (int i = 0; i <= steps; i++) {
                CalculateVelocity(prev);
                prev += dir;
            }
        }

        void SearchPath() {
            if (Target == null) throw new System.InvalidOperationException("Target is null");
            _lastRepath = Time.time;

            Vector3 targetPosition = Target.position;
            _canSearchAgain = false;

            _seeker.StartPath(transform.position, targetPosition);
        }

        /// <summary>
        /// Returns a velocity along the car's forward axis. As side effects it advances the
        /// waypoint index, stores the steering direction and point, and raises OnTargetReached once
        /// at the end of the path. With no path it returns zero.
        /// </summary>
        protected Vector3 CalculateVelocity(Vector3 currentPosition) {
            // Skip if we don't have a path
            if (_path == null || _path.vectorPath == null || _path.vectorPath.Count == 0) return Vector3.zero;

            // References to the vector path just to make the code a bit cleaner
            var vPath = _path.vectorPath;

            // A one-point path gets the current position inserted in front, so a segment from
            // index-1 to index always exists.
            if (vPath.Count == 1) {
                vPath.Insert(0, currentPosition);
            }

            if (_currentWaypointIndex >= vPath.Count) _currentWaypointIndex = vPath.Count - 1;
            if (_currentWaypointIndex <= 1) _currentWaypointIndex = 1;

            // Skips every waypoint within PickNextWaypointDistance on the XZ plane, but never
            // moves past the last one.
            while (true) {
                if (_currentWaypointIndex < vPath.Count - 1) {
                    // Distance to the next waypoint in the path
                    float dist = XZSqrMagnitude(vPath[_currentWaypointIndex], currentPosition);
                    if (dist < PickNextWaypointDistance * PickNextWaypointDistance) {
                        _lastFoundWaypointPosition = currentPosition;
                        _lastFoundWaypointTime = Time.time;
                        _currentWaypointIndex++;
                    } else {
                        break;
                    }
                } else {
                    break;
                }
            }

            Vector3 targetDir = vPath[_currentWaypointIndex] - vPath[_currentWaypointIndex - 1];
            Vector3 targetPoint = CalculateTargetPoint(currentPosition, vPath[_currentWaypointIndex - 1], vPath[_currentWaypointIndex]);
            targetDir = targetPoint - currentPosition;
            targetDir.y = 0;

            var distToTargetPoint = targetDir.magnitude;
            // Speed fades linearly inside SlowdownDistance: a target point 0.3 away with
            // SlowdownDistance 0.6 gives half speed.
            float speedFactor = Mathf.Clamp01(distToTargetPoint / SlowdownDistance);

            _targetDirection = targetDir;
            _targetPoint = targetPoint;

            // Only the last segment can finish the path. Within EndReachedDistance the car stops,
            // and the event fires once per path.
            if (_currentWaypointIndex == vPath.Count - 1 && distToTargetPoint <= EndReachedDistance) {
                if (!_targetReached) {
                    _targetReached = true;
                    OnTargetReached();
                }
                return Vector3.zero;
            }

            Vector3 forward = transform.forward;

            float dot = Vector3.Dot(targetDir.normalized, forward);
            // Speed is the inherited CurrentSpeed field, scaled by how closely the car faces the
            // target. The scale never drops below 5%, so the car keeps creeping forward while it
            // turns.
            float speed = CurrentSpeed * Mathf.Max(dot, _minMoveScale) * speedFactor;

            if (IsDebugModeOn) {
                Debug.DrawLine(vPath[_currentWaypointIndex - 1], vPath[_currentWaypointIndex], Color.black);
                Debug.DrawLine(transform.position, targetPoint, Color.red);
                Debug.DrawRay(targetPoint, Vector3.up, Color.red);
                Debug.DrawRay(transform.position, targetDir, Color.yellow);
                Debug.DrawRay(transform.position, forward * speed, Color.cyan);
            }

            if (Time.deltaTime > 0) {
                // Limits one frame's travel to half the distance to the target point: with 1 unit
                // left and deltaTime 0.02, the cap is 25 units per second.
                speed = Mathf.Clamp(speed, 0, distToTargetPoint / (Time.deltaTime * 2));
            }

            return forward * speed;
        }

        float XZSqrMagnitude(Vector3 a, Vector3 b) {
            float dx = b.x - a.x;
            float dz = b.z - a.z;
            return dx * dx + dz * dz;
        }

        /// <summary>
        /// Projects p onto segment a–b at p's height, then moves along the segment by forwardLook
        /// minus p's distance from it, so the farther off the line the car is, the nearer the point
        /// it aims at. Example: a=(0,0,0), b=(10,0,0), p=(3,0,0.4), forwardLook 1 gives closest
        /// 0.3, look-ahead 0.6, factor 0.36, point (3.6,0,0). A zero-length segment returns a.
        /// </summary>
        Vector3 CalculateTargetPoint(Vector3 p, Vector3 a, Vector3 b) {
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
