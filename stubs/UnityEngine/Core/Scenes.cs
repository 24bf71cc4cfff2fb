// Stand-in for UnityEngine.SceneManagement and AsyncOperation: scenes are built by builders the host registers by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action run; internal int frame;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Finish() { run?.Invoke(); isDone = true; progress = 1f; completed?.Invoke(this); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData { public string name; public int buildIndex; public bool loaded; public int handle; }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData d;
        internal Scene(SceneData d) => this.d = d;
        public string name => d?.name;
        /// <summary>
        /// The path is always built from the scene's name under one fixed folder, unlike Unity,
        /// which reports where the scene asset really lies.
        /// </summary>
        public string path => d == null ? null : "Assets/Scenes/" + d.name + ".unity";
        public int buildIndex => d?.buildIndex ?? -1;
        public bool isLoaded => d != null && d.loaded;
        public int handle => d?.handle ?? 0;
        public int rootCount => GetRootGameObjects().Length;
        public bool IsValid() => d != null;
        public GameObject[] GetRootGameObjects() { var s = d; return Engine.Live().Where(g => g.sceneData == s && s != null && g.transform.parent == null).ToArray(); }
        public bool Equals(Scene o) => d == o.d;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.d == b.d;
        public static bool operator !=(Scene a, Scene b) => a.d != b.d;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> registry = new();
        static readonly List<SceneData> loaded = new();
        static readonly List<(Action act, AsyncOperation op)> pending = new();
        static SceneData active, building;
        internal static SceneData ddol = new() { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true, handle = -1 };
        static int handles, loading;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        internal static void Register(string name, Action build)
        {
            int i = registry.FindIndex(r => r.name == name);
            if (i >= 0) registry[i] = (name, build); else registry.Add((name, build));
        }
        internal static SceneData TargetScene()
        {
            if (building != null) return building;
            if (active == null) { active = new SceneData { name = "Untitled", buildIndex = -1, loaded = true, handle = ++handles }; loaded.Add(active); }
            return active;
        }
        internal static void Clear()
        {
            loaded.Clear(); pending.Clear(); active = building = null; loading = 0;
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            ddol = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true, handle = -1 };
        }

        public static int sceneCount => loaded.Count;
        public static int sceneCountInBuildSettings => registry.Count;
        public static Scene GetActiveScene() => new Scene(active);
        public static bool SetActiveScene(Scene scene)
        {
            if (scene.d == null || !loaded.Contains(scene.d)) return false;
            var old = active; active = scene.d; activeSceneChanged?.Invoke(new Scene(old), scene); return true;
        }
        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
        /// <summary>
        /// Only an exact match on the name is found here; Unity also accepts the scene's path.
        /// </summary>
        public static Scene GetSceneByName(string name) => new Scene(loaded.FirstOrDefault(s => s.name == name));
        public static Scene GetSceneByBuildIndex(int i) => new Scene(loaded.FirstOrDefault(s => s.buildIndex == i));

        static int Index(string name)
        {
            int i = registry.FindIndex(r => r.name == name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return i;
        }
        public static void LoadScene(string sceneName) => LoadScene(Index(sceneName), LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(Index(sceneName), mode);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            // An index outside the registered builders is ignored silently here, whereas Unity
            // logs an error for an invalid build index. A name that was not found has already
            // logged through Index and arrives here as -1.
            if (sceneBuildIndex < 0 || sceneBuildIndex >= registry.Count) return;
            if (Engine.inFrame || loading > 0) pending.Add((() => Load(sceneBuildIndex, mode), null)); else Load(sceneBuildIndex, mode);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(Index(sceneName), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(Index(sceneName), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= registry.Count) return null;
            return Queue(() => Load(sceneBuildIndex, mode));
        }
        static AsyncOperation Queue(Action act)
        {
            var op = new AsyncOperation { run = act, frame = Time.frameCount };
            pending.Add((null, op));
            return op;
        }
        public static bool UnloadScene(string sceneName) => Unload(loaded.FirstOrDefault(s => s.name == sceneName));
        public static bool UnloadScene(int sceneBuildIndex) => Unload(loaded.FirstOrDefault(s => s.buildIndex == sceneBuildIndex));
        public static bool UnloadScene(Scene scene) => Unload(scene.d);
        public static AsyncOperation UnloadSceneAsync(string sceneName) { var s = loaded.FirstOrDefault(x => x.name == sceneName); return s == null ? null : Queue(() => Unload(s)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { var s = loaded.FirstOrDefault(x => x.buildIndex == sceneBuildIndex); return s == null ? null : Queue(() => Unload(s)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) => scene.d == null || !loaded.Contains(scene.d) ? null : Queue(() => Unload(scene.d));

        static bool Unload(SceneData s)
        {
            // Any loaded scene can be unloaded here, the last one too, which leaves no active
            // scene. Unity refuses to unload the last loaded scene.
            if (s == null || !loaded.Contains(s)) return false;
            Engine.DestroyScene(s);
            loaded.Remove(s); s.loaded = false;
            if (active == s) active = loaded.FirstOrDefault();
            sceneUnloaded?.Invoke(new Scene(s));
            return true;
        }

        static void Load(int index, LoadSceneMode mode)
        {
            var (name, build) = registry[index];
            loading++;
            try
            {
                if (mode == LoadSceneMode.Single) foreach (var s in loaded.ToArray()) Unload(s);
                var sd = new SceneData { name = name, buildIndex = index, loaded = true, handle = ++handles };
                loaded.Add(sd);
                var old = active;
                if (mode == LoadSceneMode.Single || active == null) { active = sd; Time.levelLoad = Time.t; }
                var prevBuilding = building;
                building = sd; Engine.hold++;
                try { build?.Invoke(); }
                catch (Exception ex) { Debug.LogException(ex); }
                finally { Engine.hold--; building = prevBuilding; }
                foreach (var g in Engine.live.ToArray()) Engine.Activate(g);
                if (active != old) activeSceneChanged?.Invoke(new Scene(old), new Scene(active));
                sceneLoaded?.Invoke(new Scene(sd), mode);
                if (mode == LoadSceneMode.Single) Engine.LevelLoaded(sd);
            }
            finally { loading--; }
            if (loading == 0 && !Engine.inFrame) ProcessPending();
        }

        internal static void ProcessPending()
        {
            for (int guard = 0; guard < 100 && pending.Count > 0; guard++)
            {
                var now = pending.Where(p => p.op == null || p.op.frame < Time.frameCount && p.op.allowSceneActivation).ToArray();
                // Progress jumps straight to 0.9 for every waiting operation and then to 1 when it
                // finishes. In Unity, progress grows as loading goes on.
                foreach (var p in pending) if (p.op != null && !p.op.isDone) p.op.progress = 0.9f;
                if (now.Length == 0) return;
                pending.RemoveAll(p => now.Contains(p));
                foreach (var p in now) { if (p.op != null) p.op.Finish(); else p.act(); }
            }
        }
    }
}
