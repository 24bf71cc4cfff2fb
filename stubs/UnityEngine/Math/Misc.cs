// Stand-in for UnityEngine's Matrix4x4, Random, LayerMask, AnimationCurve and Keyframe.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public struct Matrix4x4
    {
        Quaternion rot; Vector3 pos, scl;
        public static Matrix4x4 identity => TRS(Vector3.zero, Quaternion.identity, Vector3.one);
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new() { pos = pos, rot = q, scl = s };
        public Vector3 MultiplyPoint3x4(Vector3 p) => pos + rot * Vector3.Scale(scl, p);
        /// <summary>
        /// Unity's MultiplyPoint also divides by w. This stub stores only translation, rotation and
        /// scale, so w is 1 and the two calls agree.
        /// </summary>
        public Vector3 MultiplyPoint(Vector3 p) => MultiplyPoint3x4(p);
        public Vector3 MultiplyVector(Vector3 v) => rot * Vector3.Scale(scl, v);
    }

    public static class Random
    {
        static System.Random rng = new();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>
        /// NextDouble never returns 1, whereas Unity's Random.value can return 1.
        /// </summary>
        public static float value => (float)rng.NextDouble();
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24));
        public static Vector3 onUnitSphere { get { Vector3 v; do v = new(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1 || v.sqrMagnitude < 1e-4f); return v.normalized; } }
        public static Vector3 insideUnitSphere => onUnitSphere * MathF.Cbrt(value);
        public static Vector2 insideUnitCircle { get { var a = value * 2 * MathF.PI; var r = MathF.Sqrt(value); return new(MathF.Cos(a) * r, MathF.Sin(a) * r); } }
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }

    [Serializable]
    public struct LayerMask
    {
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new() { m_Mask = i };
        public static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string n) => Array.IndexOf(layers, n);
        public static string LayerToName(int l) => l >= 0 && l < layers.Length ? layers[l] : "";
        public static int GetMask(params string[] names) { int m = 0; foreach (var n in names) { var l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public int length => keys.Length;
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => Linear(t0, v0, t1, v1);
        /// <summary>
        /// Keys are joined by straight lines and tangents are ignored, unlike Unity. So EaseInOut
        /// here gives the same ramp as Linear.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time) { var a = keys[i - 1]; var b = keys[i]; return b.time > a.time ? a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time) : b.value; }
            return keys[^1].value;
        }
    }
}
