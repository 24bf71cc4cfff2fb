// Stand-in for UnityEngine's render assets: Mesh, Material, Shader, Texture, Texture2D, Sprite (data holders, nothing drawn).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    /// <summary>
    /// Holds mesh, material, texture and sprite data in memory and draws nothing. Mesh hands out a
    /// clone of its vertices on read. Material properties live in a dictionary keyed by property
    /// name.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public bool isReadable = true;
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set { verts = value ?? new Vector3[0]; RecalculateBounds(); } }
        public int vertexCount => verts.Length;
        public void Clear() { verts = new Vector3[0]; triangles = new int[0]; bounds = default; }
        public void RecalculateBounds() { if (verts.Length == 0) { bounds = default; return; } var b = new Bounds(verts[0], Vector3.zero); foreach (var v in verts) b.Encapsulate(v); bounds = b; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, object> globals = new();
        /// <summary>
        /// Always returns a new Shader with the given name, unlike Unity, which gives null when no
        /// shader has that name.
        /// </summary>
        public static Shader Find(string name) => new() { name = name };
        public static void SetGlobalFloat(string n, float v) => globals[n] = v;
        public static void SetGlobalVector(string n, Vector4 v) => globals[n] = v;
        public static void SetGlobalColor(string n, Color v) => globals[n] = v;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new();
        readonly HashSet<string> keywords = new();
        internal Renderer owner;
        public Shader shader;
        public int renderQueue = 2000;
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { name = source.name; shader = source.shader; renderQueue = source.renderQueue; props = new(source.props); keywords = new(source.keywords); }
        T Get<T>(string n) => props.TryGetValue(n, out var v) && v is T t ? t : default;
        public bool HasProperty(string n) => props.ContainsKey(n);
        public Color color { get => props.ContainsKey("_Color") ? GetColor("_Color") : Color.white; set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => Get<Vector4>("_MainTex_ST_Offset"); set => props["_MainTex_ST_Offset"] = (Vector4)value; }
        public Vector2 mainTextureScale { get => props.ContainsKey("_MainTex_ST_Scale") ? Get<Vector4>("_MainTex_ST_Scale") : Vector2.one; set => props["_MainTex_ST_Scale"] = (Vector4)value; }
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => Get<Color>(n);
        public void SetFloat(string n, float f) => props[n] = f;
        public float GetFloat(string n) => Get<float>(n);
        public void SetInt(string n, int i) => props[n] = (float)i;
        public int GetInt(string n) => (int)Get<float>(n);
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get<Vector4>(n);
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => Get<Texture>(n);
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format;
        Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); this.format = format; }
        public bool Resize(int w, int h) { width = w; height = h; return true; }
        /// <summary>
        /// Does nothing here, while Unity's Apply uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new() { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture ? texture.name : "" };
    }
}
