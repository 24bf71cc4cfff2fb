// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour (components, activation, messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool activeSelfField = true, isAsset, listed;
        internal SceneData sceneData;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, where assigning a tag that
        /// is not defined in the project throws; CompareTag below likewise just compares strings.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        internal GameObject(string name, bool raw) { this.name = name; AttachRaw(new Transform()); }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { Engine.Register(this, null); }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }

        internal void AttachRaw(Component c) { c.go = this; components.Add(c); if (c is Transform t) transform = t; }

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (value == activeSelfField || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy) { if (value) Engine.Activate(this); else Engine.Deactivate(this); }
        }
        public Scene scene => new Scene(sceneData);

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform) && transform is RectTransform) return transform;
            if (type == typeof(RectTransform))
            {
                var rt = new RectTransform { go = this };
                transform.MoveTo(rt);
                components[components.IndexOf(transform)] = rt; transform.destroyed = true; transform = rt;
                return rt;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            AttachRaw(c);
            Engine.ActivateComponent(c);
            if (EngineHost.Editing) Engine.Send(c, "Reset");
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(components.OfType<T>()); }
        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in transform) foreach (var g in c.gameObject.Tree(includeInactive)) yield return g;
        }
        IEnumerable<GameObject> Up(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent) if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
        }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component GetComponentInParent(Type type, bool includeInactive = false) => Up(includeInactive).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => Up(includeInactive).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => Up(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();

        public bool CompareTag(string tag) => this.tag == tag;
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/'); int i = path.IndexOf('/');
                foreach (var r in Engine.Live().Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == path.Substring(0, i)))
                { var t = r.transform.Find(path.Substring(i + 1)); if (t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
                return null;
            }
            return Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// for an undefined tag; FindWithTag and FindGameObjectWithTag then return null.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(new[] { this }, methodName, value, options);
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => Engine.SendMessage(Tree(false).ToArray(), methodName, parameter, options);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name ?? ""; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.tag == tag;
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(string type) => go.GetComponent(type);
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => go.GetComponents(results);
        public Component GetComponentInChildren(Type t, bool includeInactive = false) => go.GetComponentInChildren(t, includeInactive);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => go.GetComponentsInChildren(t, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => go.GetComponentsInChildren(includeInactive, results);
        public Component GetComponentInParent(Type t) => go.GetComponentInParent(t);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public Component[] GetComponentsInParent(Type t, bool includeInactive = false) => go.GetComponentsInParent(t, includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName) => go.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => go.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => go.BroadcastMessage(methodName, parameter, options);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true, enabledCalled;
        public bool enabled
        {
            get => enabledField;
            set { if (enabledField == value) return; enabledField = value; Engine.EnabledChanged(this); }
        }
        public bool isActiveAndEnabled => enabledField && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Engine.StartCoroutine(this, e, methodName);
        }
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.owner == this && c.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(c => c.owner == this && c.root == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(c => c == routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking() => Engine.invokes.Any(i => i.owner == this);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);
    }
}
