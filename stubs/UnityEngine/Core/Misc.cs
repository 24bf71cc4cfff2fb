// Stand-in for UnityEngine's Time, Application, Debug and the script attributes; time is virtual and advanced by EngineHost.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static float t, ut, ft, dt, udt, levelLoad;
        internal static int frames;
        internal static bool inFixed;
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float unscaledDeltaTime => udt;
        /// <summary>
        /// Unsmoothed here: this returns the raw frame delta, unlike Unity, which averages
        /// deltaTime over recent frames.
        /// </summary>
        public static float smoothDeltaTime => dt;
        public static float time => inFixed ? ft : t;
        public static float unscaledTime => ut;
        public static float fixedTime => ft;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => frames;
        /// <summary>
        /// Equals unscaledTime in this stub, unlike Unity, which measures real wall-clock seconds
        /// since startup.
        /// </summary>
        public static float realtimeSinceStartup => ut;
        public static float timeSinceLevelLoad => t - levelLoad;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        static string pdp;
        public static string persistentDataPath
        {
            get { pdp ??= Path.Combine(Path.GetTempPath(), "TruckGame", "persistent"); Directory.CreateDirectory(pdp); return pdp; }
            set => pdp = value;
        }
        public static string dataPath => AppContext.BaseDirectory;
        public static string productName { get; set; } = "Truck Game";
        public static string identifier { get; set; } = "com.example.truckgame";
        public static string bundleIdentifier => identifier;
        public static string version { get; set; } = "1.0";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only prints the URL to the console, unlike Unity, which hands it to the platform to
        /// open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => Engine.Quit();
    }

    public static class Debug
    {
        static string S(object m) => m == null ? "Null" : m is Object o && !o ? "null" : m.ToString();
        public static void Log(object message) => Console.WriteLine(S(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + S(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.WriteLine("Error: " + S(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        public static bool isDebugBuild => false;
    }

    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) => this.header = header; }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() : this(8f) { } public SpaceAttribute(float height) => this.height = height; }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem; public readonly bool validate;
        public ContextMenu(string itemName) : this(itemName, false) { }
        public ContextMenu(string itemName, bool isValidateFunction) { menuItem = itemName; validate = isValidateFunction; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) => m_Type1 = requiredComponent2;
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) => m_Type2 = requiredComponent3;
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class FormerlySerializedAsAttribute : Attribute
    {
        public string oldName { get; }
        public FormerlySerializedAsAttribute(string oldName) => this.oldName = oldName;
    }
}
