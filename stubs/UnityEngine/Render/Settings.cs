// Stand-in for UnityEngine's global render/device settings: RenderSettings, Screen, SystemInfo, Gizmos, StaticBatchingUtility, IMGUI GUI.
namespace UnityEngine
{
    /// <summary>
    /// Holds global render and device settings as plain static fields; Gizmos and
    /// StaticBatchingUtility do nothing, and GUI.Button reports a tap from InputHost.
    /// </summary>
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class RenderSettings
    {
        public static Color ambientSkyColor = new(0.212f, 0.227f, 0.259f);
        public static Color ambientLight { get => ambientSkyColor; set => ambientSkyColor = value; }
        public static bool fog;
        public static Color fogColor = Color.gray;
        public static float fogDensity = 0.01f;
        public static Material skybox;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi = 160;
        public static bool fullScreen = true;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "local-device-0001";
        public static string deviceModel => "Stand-in Device";
        public static string deviceName => "stand-in";
        public static string operatingSystem => System.Environment.OSVersion.ToString();
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 dir) { }
        public static void DrawRay(Ray r) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject root) { }
        public static void Combine(GameObject[] objects, GameObject root) { }
    }

    public static class GUI
    {
        public static bool Button(Rect r, string text) => InputHost.TapIn(r);
        public static bool Button(Rect r, Texture image) => InputHost.TapIn(r);
    }
}
namespace UnityEngine.AI { public class NavMeshAgent : Behaviour { } }
