/*
 * Computes A* routes from this object to the GPS target position and reports navigation progress.
 * A coroutine asks the Seeker for a path at most once every RepathRate seconds. OnPathComplete
 * keeps the result, records the step count of the first path after a new target, and passes up to
 * PathSections leading points to UpdatePositions. Update advances the waypoint index as points are
 * passed, and Progress compares the points remaining with that first count. Hide, also run from
 * OnDisable, stops searching and releases the held path.
 */
using Assets.Missions.Scripts;
using UnityEngine;
using System.Collections;
using Pathfinding;

namespace WelbeVel {
    public class AStarGps : BaseGps {

        public Progress ProgressValue;

        public bool IsDebugModeOn;
        public bool CanSearch;

        private Seeker _seeker;
        private bool _startHasRun;
        private bool _canSearchAgain;
        private Coroutine _searchRoutine;


        private Pathfinding.Path _path;
        [SerializeField]
        private int _currentWaypointIndex;
        private bool _targetReached;
        private Vector3 _lastFoundWaypointPosition;
        private float _lastRepath;
        private Vector3 _targetPoint;
        private Vector3 _targetDirection;

        public float RepathRate = 0.5f;
        public float PickNextWaypointDistance = 2;

        private float _lastFoundWaypointTime = -9999;
        private float _minMoveScale = 0.05f;
        public float SlowdownDistance = 0.6f;
        private bool _firstTimeRun;
        private int _totalSteps;
        private int _currentSteps;

        public float forwardLook = 1;

        public int PathSections = 10;

        //---------------------------------------------------------------------------
        public override void Hide() {
            base.Hide();
            // Stops the search loop, abandons any pending search, stops listening and releases the
            // claimed path; OnEnable undoes this.
            if (_searchRoutine != null) StopCoroutine(_searchRoutine);

            if (_seeker != null && !_seeker.IsDone()) {
                _seeker.GetCurrentPath().Error();
            }

            _seeker.pathCallback -= OnPathComplete;

            if (_path != null) _path.Release(this);
            _path = null;
        }

        //---------------------------------------------------------------------------
        //set target
        public override void SetTarget(Transform target) {
            Debug.Log("--------------- AStarGps SetTarget : " + target);
            base.SetTarget(target);
            // A new target resets progress: a _totalSteps of 1 lets the next completed path set
            // the total.
            _firstTimeRun = false;
            _totalSteps = 1;
            _currentWaypointIndex = 0;
            OnEnable();
        }

        //---------------------------------------------------------------------------
        //set target position
        public override void SetTargetPosition(Vector3 pos) {
            Debug.Log("--------------- AStarGps SetTargetPosition : " + pos);
            base.SetTargetPosition(pos);
            OnEnable();
        }

        //---------------------------------------------------------------------------
        //return the progress of the current navigation: the first path's steps less those left on the current one
        public override Progress Progress() {
            // Steps left are the path points not yet passed. A first path of 11 points gives a
            // total of 10; a later path of 8 points at index 3 leaves 5, reported as 5 done. With
            // no path, nothing counts as done.
            int left = _path == null ? _totalSteps : _path.vectorPath.Count - _currentWaypointIndex;
            return new Progress(0, _totalSteps, _totalSteps - left);
        }
        //---------------------------------------------------------------------------
        //advance the waypoint index and show the progress in the inspector
        private void Update() {

            if (_path == null) {
                return;
            }

            // Advances at most one waypoint per frame, measured by full 3D distance.
            if (_currentWaypointIndex < _path.vectorPath.Count) {
                if ((transform.position - _path.vectorPath[_currentWaypointIndex]).sqrMagnitude < PickNextWaypointDistance * PickNextWaypointDistance) {
                    _currentWaypointIndex++;
                }
            }

            ProgressValue = Progress();
        }

        protected override void Awake() {
            _seeker = GetComponent<Seeker>();
            base.Awake();
            _totalSteps = 1;
            _currentWaypointIndex = 0;
        }

        void Start() {
            _startHasRun = true;
            OnEnable();
        }

        /// <summary>
        /// Hides the base class's OnEnable. SetTarget and SetTargetPosition call it repeatedly, so
        /// removing the handler before adding it keeps one subscription, and stopping the old
        /// coroutine keeps one search loop.
        /// </summary>
        new void OnEnable() {
            Debug.Log("--------------- AStarGps OnEnable");
            _lastRepath = -9999;
            _canSearchAgain = true;
            _lastFoundWaypointPosition = transform.position;

            if (_startHasRun) {
                _seeker.pathCallback -= OnPathComplete;
                _seeker.pathCallback += OnPathComplete;
                if (_searchRoutine != null) StopCoroutine(_searchRoutine);
                _searchRoutine = StartCoroutine(RepeatTrySearchPath());
            }
        }

        void OnDisable() {
            Hide();
        }

        IEnumerator RepeatTrySearchPath() {
            while (true) {
                float v = TrySearchPath();
                yield return new WaitForSeconds(v);
            }
        }

        float TrySearchPath() {
            // Returns the wait before the next try: RepathRate after a search, otherwise the rest
            // of the interval, never less than 0. A search needs a target assigned, though the
            // route goes to _targetPosition.
            if (Time.time - _lastRepath >= RepathRate && _canSearchAgain && CanSearch && _target != null) {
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
            // Release the previous path (if any)
            if (_path != null) _path.Release(this);

            // Replace the old path
            _path = path as ABPath;

            _canSearchAgain = true;

            // Claim the new path
            _path.Claim(this);

            // Path couldn't be calculated of some reason.
            if (_path.error) {
                // A failed result leaves no path, so Update does nothing and Progress reports
                // nothing done until a later search succeeds.
                _path.Release(this);
                _path = null;
                return;
            }



            // Reset some variables; each new path starts at the truck
            _targetReached = false;
            _currentWaypointIndex = 0;

            // Uses _lastFoundWaypointPosition if _lastFoundWaypointTime is less than 0.3 s old,
            // and otherwise the point where this search started.
            Vector3 prev = Time.time - _lastFoundWaypointTime < 0.3f ? _lastFoundWaypointPosition : (_path as ABPath).originalStartPoint;
            Vector3 cur = transform.position;

            Vector3 dir = cur - prev;
            float distance = dir.magnitude;
            dir /= distance;

            //get the amount of steps for the path using the waypoint distance considered.
            int steps = (int)(distance / PickNextWaypointDistance);

            // Only the first path after Awake or SetTarget sets the total, so later repaths are
            // measured against it; a path of 11 points gives 10 steps.
            if (_totalSteps <= 1) {
                _totalSteps = _path.vectorPath.Count - 1;
            }

            Debug.Log("ASTARGPS - ONPATHCOMPLETE - Steps : " + steps);

            if (IsDebugModeOn) {
                Debug.DrawLine(prev, cur, Color.red, 1f);
            }
            for (int i = 0; i <= steps; i++) {
                prev += dir;
            }

            // Passes at most PathSections leading points: a path of 25 points with PathSections 10
            // gives the first 10.
            var count = Mathf.Min(_path.vectorPath.Count, PathSections);
            var positions = new Vector3[count];

            for (var i = 0; i < count; i++) {
                positions[i] = _path.vectorPath[i];
            }

            UpdatePositions(positions);
        }

        void SearchPath() {
            if (_target == null) throw new System.InvalidOperationException("Target is null");
            _lastRepath = Time.time;

            // The search runs from the current position to the stored target position, not to the
            // target's live transform.
            Vector3 targetPosition = _targetPosition;
            _canSearchAgain = false;

            //listen to result
            _seeker.StartPath(transform.position, targetPosition);
        }

        /// <summary>
        /// Uses the same look-ahead rule as AStarControl: project p onto a–b at p's height, advance
        /// by forwardLook minus p's offset from the segment, and clamp to the segment.
        /// </summary>
        Vector3 CalculateTargetPoint(Vector3 p, Vector3 a, Vector3 b) {
            a.y = p.y;
            b.y = p.y;

            float magn = (a - b).magnitude;
            if (magn == 0) return a;

            float closest = Mathf.Clamp01(VectorMath.ClosestPointOnLineFactor(a, b, p));
            Vector3 point = (b - a) * closest + a;
            var distToPoint = (point - p).magnitude;
            float targetDist = Mathf.Clamp(forwardLook - distToPoint, 0, forwardLook);

            float targetFactor = targetDist / magn;
            targetFactor = Mathf.Clamp(targetFactor + closest, 0f, 1f);

            return (b - a) * targetFactor + a;
        }
    }
}
