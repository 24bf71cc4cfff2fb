// Stand-in for UnityEngine.Resources: host-registered assets by name, else data files Resources/<path>.json beside the program read into a ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            var found = EngineHost.FindAsset(path, type) ?? EngineHost.FindAsset(Last(path), type);
            if (found != null) return found;
            if (_loaded.TryGetValue(path, out var cached) && cached != null && type.IsInstanceOfType(cached)) return cached;
            var file = Path.Combine(Folder, path + ".json");
            if (!File.Exists(file)) return null;
            var json = File.ReadAllText(file);
            var t = DataType(json, Last(path), type);
            if (t == null || !type.IsAssignableFrom(t)) return null;
            // As a loaded asset: fields first, then Awake and OnEnable.
            var so = (ScriptableObject)Activator.CreateInstance(t, true);
            so.name = Last(path);
            JsonUtility.FromJsonOverwrite(json, so);
            Engine.SendNow(so, "Awake"); Engine.SendNow(so, "OnEnable");
            return _loaded[path] = so;
        }


        static string Last(string path) => path.Substring(path.LastIndexOf('/') + 1);

        // The class comes from a "$type" entry in the file, else the asked type, else the ScriptableObject class named like the file.
        static Type DataType(string json, string fileName, Type asked)
        {
            using var doc = JsonDocument.Parse(json);
            string name = doc.RootElement.TryGetProperty("$type", out var p) ? p.GetString() : null;
            if (name == null && typeof(ScriptableObject).IsAssignableFrom(asked) && !asked.IsAbstract) return asked;
            name ??= fileName;
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
                .Where(x => typeof(ScriptableObject).IsAssignableFrom(x) && !x.IsAbstract)
                .OrderBy(x => x.FullName == name ? 0 : 1).FirstOrDefault(x => x.FullName == name || x.Name == name);
        }

        // A name in data read by JsonUtility: the host's asset by that name, else for art a blank placeholder so named.
        internal static Object Resolve(string name, Type type)
        {
            var o = EngineHost.FindAsset(name, type);
            if (o != null || string.IsNullOrEmpty(name)) return o;
            if (!(typeof(Sprite).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type) || typeof(Material).IsAssignableFrom(type))) return null;
            var t = type.IsAbstract ? (typeof(Texture).IsAssignableFrom(type) ? typeof(Texture2D) : type) : type;
            o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        public static void ClearCache() => _loaded.Clear();
    }
}
