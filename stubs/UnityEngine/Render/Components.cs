// Stand-in for UnityEngine's render components: Renderer, MeshRenderer, MeshFilter, LineRenderer, Camera, Light.
using System;
using System.Linq;
namespace UnityEngine
{
    /// <summary>
    /// Keeps render component state and does camera space conversions with plain math from the
    /// transform and the fixed Screen size; nothing is drawn or culled.
    /// </summary>
    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        /// <summary>
        /// True whenever the renderer is enabled and its object is active in the hierarchy, unlike
        /// Unity, where isVisible means some camera currently sees the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject && gameObject.activeInHierarchy;
        internal bool seen;
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        Material Own(int i)
        {
            var m = sharedMaterials[i];
            if (m && m.owner != this) { m = new Material(m) { name = m.name + " (Instance)", owner = this }; sharedMaterials[i] = m; }
            return m;
        }
        public Material material { get => sharedMaterials.Length > 0 ? Own(0) : null; set => sharedMaterial = value; }
        public Material[] materials { get => Enumerable.Range(0, sharedMaterials.Length).Select(Own).ToArray(); set => sharedMaterials = (Material[])value.Clone(); }
        public virtual Bounds bounds
        {
            get
            {
                var m = GetComponent<MeshFilter>()?.sharedMesh;
                if (!m) return new Bounds(transform.position, Vector3.zero);
                Vector3 mn = m.bounds.min, mx = m.bounds.max; var b = new Bounds(transform.TransformPoint(mn), Vector3.zero);
                for (int i = 1; i < 8; i++) b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public float startWidth = 1, endWidth = 1;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        public int positionCount { get => points.Length; set => Array.Resize(ref points, Math.Max(0, value)); }
        public int numPositions { get => positionCount; set => positionCount = value; }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int i, Vector3 p) => points[i] = p;
        public Vector3 GetPosition(int i) => points[i];
        public void SetPositions(Vector3[] ps) { for (int i = 0; i < Math.Min(ps.Length, points.Length); i++) points[i] = ps[i]; }
        public int GetPositions(Vector3[] ps) { int n = Math.Min(ps.Length, points.Length); Array.Copy(points, ps, n); return n; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Camera : Behaviour
    {
        float? aspectSet;
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
        /// <summary>
        /// Falls back to any enabled camera when none is tagged MainCamera, unlike Unity, which
        /// gives null in that case.
        /// </summary>
        public static Camera main =>
            FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.CompareTag("MainCamera") ? 0 : 1).FirstOrDefault();
        public static Camera[] allCameras => FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
        public float aspect { get => aspectSet ?? (float)Screen.width / Screen.height; set => aspectSet = value; }
        public void ResetAspect() => aspectSet = null;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float HalfH(float depth) => orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfH(l.z), w = h * aspect;
            return h == 0 ? new Vector3(0.5f, 0.5f, l.z) : new Vector3(0.5f + l.x / (2 * w), 0.5f + l.y / (2 * h), l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfH(v.z), w = h * aspect;
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * w, (v.y - 0.5f) * 2 * h, v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Vector3 ScreenToViewportPoint(Vector3 s) => new(s.x / Screen.width, s.y / Screen.height, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new(v.x * Screen.width, v.y * Screen.height, v.z);
        public Ray ViewportPointToRay(Vector3 v)
        {
            if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
            var far = ViewportToWorldPoint(new Vector3(v.x, v.y, 1)); return new Ray(transform.position, far - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1, range = 10, spotAngle = 30, shadowStrength = 1;
        public LightShadows shadows;
    }
}
