// Stand-in for UnityEngine.Mathf (float math helpers with Unity's semantics).
using System;
namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = MathF.PI, Infinity = float.PositiveInfinity, NegativeInfinity = float.NegativeInfinity, Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
        /// <summary>
        /// Always the smallest positive subnormal float in this stub. Unity uses the smallest
        /// normal float instead on platforms that flush subnormals to zero, and that also changes
        /// the lower bound that Approximately uses.
        /// </summary>
        public static readonly float Epsilon = float.Epsilon;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Tan(float f) => MathF.Tan(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Abs(float f) => MathF.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Min(params float[] v) { if (v.Length == 0) return 0; var m = v[0]; foreach (var f in v) if (f < m) m = f; return m; }
        public static int Min(int a, int b) => a < b ? a : b;
        public static int Min(params int[] v) { if (v.Length == 0) return 0; var m = v[0]; foreach (var f in v) if (f < m) m = f; return m; }
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Max(params float[] v) { if (v.Length == 0) return 0; var m = v[0]; foreach (var f in v) if (f > m) m = f; return m; }
        public static int Max(int a, int b) => a > b ? a : b;
        public static int Max(params int[] v) { if (v.Length == 0) return 0; var m = v[0]; foreach (var f in v) if (f > m) m = f; return m; }
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Round(float f) => MathF.Round(f, MidpointRounding.ToEven);
        public static int RoundToInt(float f) => (int)Round(f);
        public static float Floor(float f) => MathF.Floor(f);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static float Ceil(float f) => MathF.Ceiling(f);
        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
        public static float LerpAngle(float a, float b, float t) { var d = Repeat(b - a, 360); if (d > 180) d -= 360; return a + d * Clamp01(t); }
        public static float InverseLerp(float a, float b, float v) => a != b ? Clamp01((v - a) / (b - a)) : 0;
        public static float MoveTowards(float c, float t, float d) => Abs(t - c) <= d ? t : c + Sign(t - c) * d;
        public static float SmoothDamp(float c, float t, ref float v, float st, float ms = Infinity) => SmoothDamp(c, t, ref v, st, ms, Time.deltaTime);
        public static float SmoothDamp(float c, float t, ref float v, float st, float ms, float dt)
        {
            st = Max(0.0001f, st); float o = 2 / st, x = o * dt, e = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x), ch = c - t, orig = t, mc = ms * st;
            ch = Clamp(ch, -mc, mc); t = c - ch; float tmp = (v + o * ch) * dt; v = (v - o * tmp) * e; var r = t + (ch + tmp) * e;
            if (orig - c > 0 == r > orig) { r = orig; v = (r - orig) / dt; }
            return r;
        }
        public static float Repeat(float t, float len) => Clamp(t - Floor(t / len) * len, 0, len);
        public static float PingPong(float t, float len) { t = Repeat(t, len * 2); return len - Abs(t - len); }
        public static float DeltaAngle(float c, float t) { var d = Repeat(t - c, 360); if (d > 180) d -= 360; return d; }
        public static bool Approximately(float a, float b) => Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8);
    }
}
