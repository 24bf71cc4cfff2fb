/*
 * Draws a route with the LineRenderer on this object, lifted by _height, and keeps a target
 * position that it passes to a GPSArrow among its children. Awake makes the first instance the
 * static Instance and destroys any later one while that instance is set, then sets colors, widths
 * and a single starting point. Other code moves the route with UpdatePositions and the destination
 * with SetTarget or SetTargetPosition, while Show and Hide toggle the line.
 */
using Assets.Missions.Scripts;
using UnityEngine;

namespace WelbeVel
{
    public class BaseGps : MonoBehaviour
    {
        private static BaseGps _instance;

        [SerializeField]
        private Color _startColor;
        [SerializeField]
        private Color _endColor;
        [SerializeField]
        private float _startWidth;
        [SerializeField]
        private float _endWidth;
        [SerializeField]
        private float _height;
        [SerializeField]
        protected Transform _target;
        [SerializeField]
        protected Vector3 _targetPosition;
        [SerializeField]
        protected LayerMask _heightCheckLayer;

        private LineRenderer _lineRenderer;

        public static BaseGps Instance
        {
            get { return _instance; }
        }

        public virtual void Show()
        {
            if (_lineRenderer != null)
            {
                _lineRenderer.enabled = true;
            }
        }

        public virtual void Hide()
        {
            if (_lineRenderer != null)
            {
                _lineRenderer.enabled = false;
            }
        }

        public virtual void SetTarget(Transform target)
        {
            // Only the target's position at this moment goes into _targetPosition; later movement
            // of the target does not reach the arrow unless this is called again.
            _target = target;

            _targetPosition = target.position;
            SetArrow();
        }

        public virtual void SetTargetPosition(Vector3 pos)
        {
            _targetPosition = pos;
            SetArrow();
        }

        // The arrow this GPS carries points at the same target.
        private void SetArrow()
        {
            GPSArrow arrow = GetComponentInChildren<GPSArrow>();
            if (arrow != null)
            {
                arrow.SetTargetPosition(_targetPosition);
            }
        }

        public virtual Progress Progress()
        {
            return new Progress(0, 1, 0);
        }

        public void UpdatePositions(Vector3[] positions)
        {
            SetPositions(positions);
        }

        protected virtual void Awake()
        {
            if (_instance != null)
            {
                // A second BaseGps removes its whole GameObject and returns before touching
                // Instance or the line.
                Destroy(gameObject);
                return;
            }
            _instance = this;

            _lineRenderer = GetComponent<LineRenderer>();
            // Starts the line with one point at the zero vector, raised by _height, until
            // UpdatePositions supplies a route.
            SetLineRenderer(_startColor, _endColor, new Vector3[] { new Vector3() }, _startWidth, _endWidth);
        }

        protected virtual void SetLineRenderer(Color startColor, Color endColor, Vector3[] positions, float startWidth,
            float endWidth)
        {
            SetColors(startColor, endColor);
            SetPositions(positions);
            SetWidth(startWidth, endWidth);
        }

        protected virtual void SetColors(Color start, Color end)
        {
            _lineRenderer.SetColors(start, end);
        }

        protected virtual void SetPositions(Vector3[] positions)
        {
            // The vertex count is set first so the line renderer takes every point of the new
            // array.
            SetVertexCount(positions.Length);

            for (int i = 0; i < positions.Length; i++)
            {
                // Each point is lifted inside the array passed in, so the caller's array changes
                // too; passing the same array twice raises it by 2 × _height.
                positions[i].y += _height;
            }

            _lineRenderer.SetPositions(positions);
        }

        protected virtual void SetWidth(float start, float end)
        {
            _lineRenderer.SetWidth(start, end);
        }

        protected virtual void SetVertexCount(int count)
        {
            _lineRenderer.SetVertexCount(count);
        }
    }
}
