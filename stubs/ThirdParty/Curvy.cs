// Stand-in for Curvy Splines (FluffyUnderware.Curvy, .Generator, .Generator.Modules, DevTools pools).
using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy.Generator;

namespace FluffyUnderware.Curvy
{
    // A polyline through control points given in the spline's local space.
    public class CurvySpline : MonoBehaviour
    {
        public List<Vector3> ControlPoints = new List<Vector3>();
        public bool IsInitialized { get; private set; }
        void Awake() => IsInitialized = true;

        internal float Length
        {
            get { float l = 0; for (int i = 1; i < ControlPoints.Count; i++) l += Vector3.Distance(ControlPoints[i - 1], ControlPoints[i]); return l; }
        }

        internal Vector3 InterpolateByDistance(float distance) => transform.TransformPoint(Local(distance, out _));
        internal Vector3 GetTangentByDistance(float distance) { Local(distance, out var dir); return transform.TransformVector(dir).normalized; }

        Vector3 Local(float d, out Vector3 dir)
        {
            dir = Vector3.forward;
            if (ControlPoints.Count == 0) return Vector3.zero;
            for (int i = 1; i < ControlPoints.Count; i++)
            {
                Vector3 a = ControlPoints[i - 1], b = ControlPoints[i];
                float l = Vector3.Distance(a, b);
                if (l > 0) dir = (b - a) / l;
                if (d <= l || i == ControlPoints.Count - 1) return l > 0 ? a + dir * Mathf.Clamp(d, 0, l) : a;
                d -= l;
            }
            return ControlPoints[0];
        }
    }
}

namespace FluffyUnderware.Curvy.Generator
{
    // Initialize/Refresh runs every enabled module below it.
    public class CurvyGenerator : MonoBehaviour
    {
        public bool AutoRefresh = true;
        public bool IsInitialized { get; private set; }
        void Start() => Initialize(false);

        public void Initialize(bool force = false)
        {
            if (IsInitialized && !force) return;
            IsInitialized = true;
            Refresh();
        }

        public void Refresh()
        {
            foreach (var m in GetComponentsInChildren<CGModule>(true)) if (m.enabled) m.Refresh();
        }
    }

    public abstract class CGModule : MonoBehaviour
    {
        public virtual void Refresh() { }
    }
}

namespace FluffyUnderware.Curvy.Generator.Modules
{
    // Places a copy of Object (or a blank object with a MeshRenderer) every Spacing units along Path,
    // as children of this module.
    public class CreateGameObject : CGModule
    {
        public CurvySpline Path;
        public GameObject Object;
        public float Spacing = 10f;
        readonly List<GameObject> made = new List<GameObject>();

        public override void Refresh()
        {
            foreach (var g in made) if (g != null) DestroyImmediate(g);
            made.Clear();
            var path = Path != null ? Path : GetComponentInParent<CurvyGenerator>()?.GetComponentInChildren<CurvySpline>(true);
            if (path == null || Spacing <= 0) return;
            float len = path.Length;
            for (float d = 0; d <= len + 0.001f; d += Spacing)
            {
                GameObject g;
                if (Object != null) g = Instantiate(Object);
                else { g = new GameObject("Point" + made.Count); g.AddComponent<MeshRenderer>(); }
                g.transform.SetParent(transform, false);
                g.transform.position = path.InterpolateByDistance(d);
                g.transform.rotation = Quaternion.LookRotation(path.GetTangentByDistance(d));
                made.Add(g);
            }
        }
    }

    /// <summary>
    /// Builds nothing, whereas Curvy's CreateMesh module turns the generator's shape into mesh
    /// objects.
    /// </summary>
    public class CreateMesh : CGModule { }
}

namespace FluffyUnderware.DevTools
{
    /// <summary>
    /// These pool classes are empty, so nothing is pooled, unlike the Curvy DevTools pools.
    /// </summary>
    public class PrefabPool : MonoBehaviour { }
    public class PoolManager : MonoBehaviour { }
    public class ComponentPool : MonoBehaviour { }
}
