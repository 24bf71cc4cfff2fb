// Stand-in for UnityEngine.Object: identity, fake null once destroyed, Instantiate (hierarchy copy with reference remap), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        internal bool destroyed;
        string _name;
        public virtual string name { get => _name ?? ""; set => _name = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        /// <summary>
        /// Two distinct objects that have both been destroyed compare equal in this stub, because
        /// only liveness is checked before reference identity. Unity compares their instance IDs in
        /// that case, so they stay unequal.
        /// </summary>
        public static bool operator ==(Object a, Object b) => !Alive(a) && !Alive(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, instantiateInWorldSpace, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, false, (position, rotation));
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, false, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (Engine.IsAsset(obj)) Debug.LogError("Destroying assets is not permitted to avoid data loss."); else if (obj) Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
        /// <summary>
        /// The flag is ignored and no asset check is made, so any live object is destroyed, asset
        /// or not. Unity refuses to destroy an asset with DestroyImmediate unless
        /// allowDestroyingAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroy(target);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Engine.FindObjects(type);
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; o.destroyed = false; return o; }
        internal void NewId() => id = ++nextId;
    }
#pragma warning restore CS0660, CS0661

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { var so = (ScriptableObject)Activator.CreateInstance(type, true); Engine.SendNow(so, "Awake"); Engine.SendNow(so, "OnEnable"); return so; }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }

    // Copies objects the way Instantiate does: new instances, then serialized fields, with references inside the copy remapped.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? at)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy;
                if (original is ScriptableObject so)
                {
                    copy = (Object)Activator.CreateInstance(so.GetType(), true);
                    CopyFields(so, copy, new Dictionary<Object, Object> { [so] = copy });
                    Engine.SendNow(copy, "Awake"); Engine.SendNow(copy, "OnEnable");
                }
                else copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            Engine.hold++;
            GameObject clone;
            try { clone = CopyTree(srcGo, map); Place(clone, srcGo, map, parent, worldStays, at); }
            finally { Engine.hold--; }
            Engine.Register(clone, parent == null ? null : parent.gameObject.sceneData);
            Engine.Activate(clone);
            return map[original];
        }

        static void Place(GameObject clone, GameObject srcGo, Dictionary<Object, Object> map, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? at)
        {
            foreach (var kv in map) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
            clone.name = srcGo.name + "(Clone)";
            var t = clone.transform;
            if (at != null)
            {
                t.SetParent(parent, false);
                t.position = at.Value.pos; t.rotation = at.Value.rot;
            }
            else if (parent != null && worldStays)
            {
                var st = srcGo.transform;
                t.SetParent(parent, false);
                t.position = st.position; t.rotation = st.rotation;
            }
            else t.SetParent(parent, false);
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            go.activeSelfField = src.activeSelf;
            if (src.transform is RectTransform) go.AddComponent(typeof(RectTransform));
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocal(src.transform);
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachRaw(nc);
                if (c is Behaviour b) ((Behaviour)nc).enabledField = b.enabledField;
                map[c] = nc;
            }
            foreach (Transform child in src.transform)
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new();
        internal static FieldInfo[] SerializedFields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var k = t; k != null && k != typeof(Object) && k != typeof(object) && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
            {
                bool engine = k.Assembly == typeof(Object).Assembly; // engine stand-ins keep their state in plain fields and properties
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((engine || f.IsPublic && !f.IsInitOnly || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && Serializable(f.FieldType)) list.Add(f);
            }
            return fieldCache[t] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return true;
            return t.IsClass && !t.IsAbstract && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map, depth));
        }

        static object Remap(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null field stays null in the copy. Unity's serialization would give the copy
                // an empty array or list, or a new instance of a serializable class, for such a
                // field.
                case null: return null;
                case string: return v;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map, depth), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(Remap(e, map, depth));
                    return nl;
            }
            var t = v.GetType();
            // Structs are returned as they are, so object references inside them are not remapped
            // to the copy. Unity remaps references inside serializable structs too.
            if (t.IsValueType || depth >= 10) return v;
            object copy;
            try { copy = Activator.CreateInstance(t, true); } catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
