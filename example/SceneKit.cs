// Helpers that build a scene the way the editor's scene files would: objects with their components and
// inspector values, every serialized field filled as Unity's deserialisation leaves it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
  public static class SceneKit
  {
    const BindingFlags Fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>A new object, under a parent when one is given.</summary>
    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
      var go = new GameObject(name);
      if (parent != null) go.transform.SetParent(parent, false);
      go.SetActive(active);
      return go;
    }

    /// <summary>A new object carrying the component T; returns the component.</summary>
    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
      return Make(name, parent, active).AddComponent<T>();
    }

    static bool Serialized(FieldInfo f) =>
      !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.FieldType.IsPointer;

    /// <summary>
    /// Fills what the scene file leaves empty: strings, arrays, lists and serializable values as Unity
    /// deserialises them, and each empty object reference with the scene's one instance of its type or,
    /// for an engine type or a project type with no instance, a blank child object named after the field.
    /// Fields named in <paramref name="keepEmpty"/> ("Type.field") stay null: they are run-time state.
    /// Without <paramref name="projectTypes"/> (in a prefab) no game component is made for a field.
    /// </summary>
    public static void Wire(IEnumerable<GameObject> roots, bool projectTypes, params string[] keepEmpty)
    {
      var skip = new HashSet<string>(keepEmpty);
      var queue = new Queue<Component>(roots.SelectMany(r => r.GetComponentsInChildren<Component>(true)));
      var done = new HashSet<Component>();
      while (queue.Count > 0)
      {
        var c = queue.Dequeue();
        if (c == null || !done.Add(c) || c is Transform) continue;
        for (var type = c.GetType(); type != null && type.Assembly != typeof(Component).Assembly; type = type.BaseType)
          foreach (var f in type.GetFields(Fields | BindingFlags.DeclaredOnly))
          {
            if (!Serialized(f) || f.GetValue(c) != null || skip.Contains(type.Name + "." + f.Name)) continue;
            var value = Blank(f.FieldType, f.Name, c.transform, queue, projectTypes);
            if (value != null) f.SetValue(c, value);
          }
      }
    }

    static object Blank(Type t, string name, Transform parent, Queue<Component> queue, bool projectTypes)
    {
      if (t == typeof(string)) return "";
      if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
      if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
      if (t == typeof(GameObject)) return Make(name, parent);
      if (typeof(Component).IsAssignableFrom(t))
      {
        if (t.IsAbstract || t.IsInterface) return null;
        bool engine = t.Assembly == typeof(Component).Assembly;
        var all = engine ? new Component[0] : EngineHost.AllObjects().SelectMany(g => g.GetComponents(t)).ToArray();
        if (all.Length == 1) return all[0];
        if (all.Length > 1 || !projectTypes && !engine) return null;
        var go = Make(name, parent);
        var made = t == typeof(Transform) ? go.transform : go.AddComponent(t);
        queue.Enqueue(made);
        return made;
      }
      if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return null;
      if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(t))
        return Activator.CreateInstance(t);
      return null;
    }
  }
}
