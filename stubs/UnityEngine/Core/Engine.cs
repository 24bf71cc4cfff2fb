// Stand-in for Unity's player loop: object registry, message dispatch by name, activation, coroutines, Invoke, destroy queue, and the host driver EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameTime = 1f / 30f;
        public static bool QuitRequested;
        /// <summary>Set while an editor step (a context-menu command) runs: a component added then gets Reset, as in the editor.</summary>
        public static bool Editing;
        public static void Reset() => Engine.Reset();
        public static void RegisterScene(string name, Action build) => SceneManager.Register(name, build);
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            Engine.assetBuild++;
            try { var go = new GameObject(name); build?.Invoke(go); return Asset(name, go); }
            finally { Engine.assetBuild--; }
        }
        public static T Asset<T>(string name, T asset) where T : Object { asset.name = name; Engine.assets[(name, asset.GetType())] = asset; return asset; }
        public static Object FindAsset(string name, Type type)
        {
            foreach (var kv in Engine.assets.Where(a => a.Key.Item1 == name && a.Value))
            {
                if (type.IsInstanceOfType(kv.Value)) return kv.Value;
                if (kv.Value is GameObject g && typeof(Component).IsAssignableFrom(type) && g.GetComponent(type) is Component c) return c;
            }
            return null;
        }
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(); }
        public static void Wait(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        public static IEnumerable<GameObject> AllObjects() => Engine.Live().ToArray();
    }

    static class Engine
    {
        internal static readonly List<GameObject> live = new();
        internal static readonly Dictionary<(string, Type), Object> assets = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<InvokeEntry> invokes = new();
        static readonly List<(Object obj, float at)> destroyQueue = new();
        internal static int assetBuild, hold, fixedSteps;
        internal static bool inFrame;
        static float fixedAccum;

        static bool dirty;
        internal static List<GameObject> Live() { if (dirty) { live.RemoveAll(g => g.destroyed); dirty = false; } return live; }
        static List<Component> LiveComponents() { var l = new List<Component>(); foreach (var g in Live()) l.AddRange(g.components); return l; }

        internal static void Register(GameObject go, SceneData scene)
        {
            if (assetBuild > 0) { SetTree(go, null, true); return; }
            SetTree(go, scene ?? SceneManager.TargetScene(), false);
            foreach (var g in Subtree(go)) if (!g.listed) { g.listed = true; live.Add(g); }
        }
        static void SetTree(GameObject go, SceneData s, bool asset) { foreach (var g in Subtree(go)) { g.sceneData = s; g.isAsset = asset; } }
        internal static IEnumerable<GameObject> Subtree(GameObject go) { yield return go; foreach (Transform c in go.transform) foreach (var g in Subtree(c.gameObject)) yield return g; }
        internal static void Reparented(GameObject go, GameObject parent) { if (parent.sceneData != null || parent.isAsset) SetTree(go, parent.sceneData, parent.isAsset); }
        internal static int RootIndex(GameObject go) => Live().Where(g => g.transform.parent == null && g.sceneData == go.sceneData).ToList().IndexOf(go);
        internal static void DontDestroy(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null && !go.isAsset) SetTree(go.transform.root.gameObject, SceneManager.ddol, false);
        }
        static bool Running(GameObject go) => hold == 0 && go.sceneData != null && !go.isAsset && !go.destroyed && go.activeInHierarchy;

        // ---- messages
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }
        internal static bool Send(Object target, string name, object arg = null)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }
        internal static void SendNow(Object target, string name) => Send(target, name);
        /// <summary>
        /// Components on inactive GameObjects get the message here too, whereas Unity sends no
        /// message to an inactive object.
        /// </summary>
        internal static void SendMessage(GameObject[] gos, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var go in gos) foreach (var c in go.components.ToArray()) if (!c.destroyed) any |= Send(c, name, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }
        static void Broadcast(string name, bool startedOnly)
        {
            // Only what is active as the pass begins gets the message; what turns active during it waits for the next frame.
            bool Due(Component c) => !c.destroyed && (!startedOnly || c.started) && (c is not Behaviour b || b.enabledField) && c.go.activeInHierarchy;
            foreach (var c in LiveComponents().Where(Due).ToArray()) if (Due(c)) Send(c, name);
        }

        // ---- activation
        internal static void Activate(GameObject go)
        {
            if (!Running(go)) return;
            foreach (var c in go.components.ToArray()) Wake(c);
            foreach (Transform ch in go.transform) Activate(ch.gameObject);
        }
        internal static void ActivateComponent(Component c) { if (Running(c.go)) Wake(c); }
        static void Wake(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabledField && !b.enabledCalled && !c.destroyed && c.go.activeInHierarchy) { b.enabledCalled = true; Send(b, "OnEnable"); }
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (var g in Subtree(go).ToArray())
                foreach (var c in g.components.ToArray())
                {
                    if (c is Behaviour b && b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
                    StopCoroutines(co => co.owner == c);
                }
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !Running(b.go) || !b.awoken) return;
            if (b.enabledField && !b.enabledCalled) { b.enabledCalled = true; Send(b, "OnEnable"); }
            else if (!b.enabledField && b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
        }

        // ---- destroy
        internal static bool IsAsset(Object o) => (o as GameObject ?? (o as Component)?.go)?.isAsset == true;
        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, t > 0 ? Time.time + t : float.MinValue));
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = Subtree(go).ToArray();
                foreach (var g in tree) foreach (var c in g.components.ToArray()) Ending(c);
                go.transform.parentField?.children.Remove(go.transform);
                foreach (var g in tree) { g.destroyed = dirty = true; foreach (var c in g.components) c.destroyed = true; }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) { Ending(c); c.go.components.Remove(c); c.destroyed = true; }
            else
            {
                if (obj is ScriptableObject) { Send(obj, "OnDisable"); Send(obj, "OnDestroy"); }
                obj.destroyed = true;
            }
        }
        static void Ending(Component c)
        {
            if (c is Behaviour b && b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
            if (c.awoken) Send(c, "OnDestroy");
            StopCoroutines(co => co.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }
        internal static void DestroyScene(SceneData s) { foreach (var g in Live().Where(g => g.sceneData == s && g.transform.parent == null).ToArray()) DestroyNow(g); }

        internal static Object[] FindObjects(Type type)
        {
            // A prefab's objects (also those added to it after its build) are no scene objects.
            var shown = Live().Where(g => g.activeInHierarchy && !g.isAsset);
            var found = type == typeof(GameObject) ? shown.Cast<Object>() : shown.SelectMany(g => g.components).Where(type.IsInstanceOfType).Cast<Object>();
            var list = found.ToList();
            var arr = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), list.Count);
            for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
            return (Object[])arr;
        }

        // ---- coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.go == null || !owner.go.activeInHierarchy || owner.destroyed)
            { Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!"); return null; }
            var co = new Coroutine { owner = owner, root = routine, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var co in coroutines.Where(c => which(c)).ToArray()) { co.stopped = true; coroutines.Remove(co); }
        }
        static void Advance(Coroutine co)
        {
            co.kind = Wait.None; co.waitFor = null;
            while (!co.stopped)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.stopped = true; coroutines.Remove(co); return; }
                if (co.stopped) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true; coroutines.Remove(co);
                    foreach (var w in coroutines.Where(x => x.waitFor == co).ToArray()) Advance(w);
                    return;
                }
                co.frame = Time.frameCount; co.fixedAt = fixedSteps;
                switch (top.Current)
                {
                    case WaitForSeconds w: co.kind = Wait.Seconds; co.until = Time.time + w.seconds; return;
                    case WaitForFixedUpdate: co.kind = Wait.Fixed; return;
                    case WaitForEndOfFrame: co.kind = Wait.EndOfFrame; return;
                    case Coroutine c: if (c.done) continue; co.kind = Wait.Other; co.waitFor = c; return;
                    case AsyncOperation op: if (op.isDone) continue; co.kind = Wait.Other; co.waitFor = op; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    default: co.kind = Wait.Frame; return;
                }
            }
        }
        static void RunCoroutines(Wait phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.stopped || co.kind != phase && !(phase == Wait.Frame && co.kind is Wait.Seconds or Wait.Other)) continue;
                if (!co.owner || !co.owner.go.activeInHierarchy) { StopCoroutines(c => c == co); continue; }
                bool due = co.kind switch
                {
                    Wait.Frame => Time.frameCount > co.frame,
                    Wait.Seconds => Time.frameCount > co.frame && Time.time >= co.until - 1e-4f,
                    Wait.Fixed => fixedSteps > co.fixedAt,
                    Wait.Other => co.waitFor is AsyncOperation op && op.isDone,
                    _ => true
                };
                if (due) Advance(co);
            }
        }
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) => invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, rate = rate });
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (!i.owner) { invokes.Remove(i); continue; }
                if (Time.time < i.at - 1e-4f) continue;
                if (i.rate < 0) invokes.Remove(i); else i.at = Math.Max(i.at + i.rate, Time.time + 1e-5f);
                var m = FindMethod(i.owner.GetType(), i.method);
                if (m == null || m.GetParameters().Length != 0) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Send(i.owner, i.method);
            }
        }

        // ---- the frame
        static void StartPass()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var c in LiveComponents())
                    if (c.awoken && !c.started && !c.destroyed && c.go.activeInHierarchy && (c is not Behaviour b || b.enabledField))
                    { c.started = true; again = true; Send(c, "Start"); }
            }
        }
        internal static void Frame()
        {
            inFrame = true;
            try
            {
                float dt = EngineHost.FrameTime;
                // Each frame advances unscaled time by exactly EngineHost.FrameTime whatever the
                // wall clock did, unlike Unity, where deltaTime follows real elapsed time.
                Time.frames++; Time.udt = dt; Time.dt = dt * Time.timeScale; Time.t += Time.dt; Time.ut += dt;
                StartPass();
                fixedAccum += Time.dt;
                // No maximumDeltaTime cap limits the catch-up as in Unity: with FrameTime 1/30,
                // timeScale 100 and fixedDeltaTime 0.02, one frame adds 3.33 s and runs 166 fixed
                // steps, carrying the rest to the next frame.
                while (fixedAccum >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
                {
                    fixedAccum -= Time.fixedDeltaTime; Time.ft += Time.fixedDeltaTime; Time.inFixed = true;
                    try { Broadcast("FixedUpdate", true); Physics.Simulate(Time.fixedDeltaTime); fixedSteps++; RunCoroutines(Wait.Fixed); }
                    finally { Time.inFixed = false; }
                }
                StartPass();
                Broadcast("Update", true);
                RunCoroutines(Wait.Frame);
                RunInvokes();
                Broadcast("LateUpdate", true);
                // OnGUI goes out once per frame here, whereas Unity calls it several times per
                // frame, once for each GUI event such as layout and repaint.
                Broadcast("OnGUI", true);
                foreach (var c in LiveComponents()) if (c is Renderer r && !r.destroyed && !IsAsset(r) && r.isVisible != r.seen) { r.seen = r.isVisible; SendMessage(new[] { r.go }, r.seen ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver); }
                RunCoroutines(Wait.EndOfFrame);
                for (int guard = 0; guard < 100; guard++)
                {
                    var due = destroyQueue.Where(d => d.at <= Time.time + 1e-4f).ToArray();
                    if (due.Length == 0) break;
                    destroyQueue.RemoveAll(d => due.Contains(d));
                    foreach (var d in due) DestroyNow(d.obj);
                }
            }
            finally { inFrame = false; }
            SceneManager.ProcessPending();
        }

        internal static void Reset()
        {
            foreach (var g in Live().Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
            live.Clear(); dirty = false; coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            hold = assetBuild = fixedSteps = 0; fixedAccum = 0; inFrame = false;
            Time.t = Time.ut = Time.ft = Time.dt = Time.udt = Time.levelLoad = 0; Time.frames = 0;
            Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            EngineHost.QuitRequested = false;
            SceneManager.Clear();
        }
        // As on a device: OnApplicationQuit to all, then every object is torn down (OnDisable, OnDestroy).
        internal static void Quit() { foreach (var c in LiveComponents()) if (c.awoken) Send(c, "OnApplicationQuit"); Reset(); EngineHost.QuitRequested = true; }
        internal static void LevelLoaded(SceneData s)
        {
            foreach (var c in LiveComponents()) if (c.awoken && c.go.activeInHierarchy && (c is not Behaviour b || b.enabledField)) Send(c, "OnLevelWasLoaded", s.buildIndex);
        }
    }

    enum Wait { None, Frame, Seconds, Fixed, EndOfFrame, Other }
    sealed class InvokeEntry { public MonoBehaviour owner; public string method; public float at, rate; }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner; internal IEnumerator root; internal string methodName;
        internal readonly Stack<IEnumerator> stack = new();
        internal bool done, stopped; internal Wait kind; internal object waitFor; internal float until; internal int frame, fixedAt;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until;
        public WaitForSecondsRealtime(float time) => until = Time.realtimeSinceStartup + time;
        public override bool keepWaiting => Time.realtimeSinceStartup < until - 1e-4f;
    }
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public WaitUntil(Func<bool> predicate) => p = predicate; public override bool keepWaiting => !p(); }
    public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> predicate) => p = predicate; public override bool keepWaiting => p(); }
}
