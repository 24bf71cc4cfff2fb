// Stand-in for UnityEngine.JsonUtility: public and [SerializeField] fields (not properties), [Serializable] classes, arrays, List<T>, enums as ints; a UnityEngine.Object field is written as its name and read back by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, obj.GetType(), 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var o = New(type);
            Read(Parse(json), o);
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrWhiteSpace(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            Read(Parse(json), objectToOverwrite);
        }

        static JsonElement Parse(string json)
        {
            try { using var d = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); return d.RootElement.Clone(); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (; t != null && t != typeof(object) && t != typeof(ValueType) && !(typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly); t = t.BaseType) chain.Insert(0, t);
            foreach (var ct in chain)
                foreach (var f in ct.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Supported(f.FieldType))
                        yield return f;
        }

        static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        static bool Composite(Type t) => !t.IsAbstract && !t.IsInterface && !t.IsGenericTypeDefinition && (t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Namespace == "UnityEngine")
            && !typeof(Delegate).IsAssignableFrom(t) && Element(t) == null && !typeof(IDictionary).IsAssignableFrom(t);
        static bool Supported(Type t)
        {
            var e = Element(t);
            if (e != null) return (!t.IsArray || t.GetArrayRank() == 1) && Element(e) == null && (Plain(e) || Composite(e));
            return Plain(t) || Composite(t);
        }

        static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static void WriteObject(Utf8JsonWriter w, object o, Type t, int depth)
        {
            w.WriteStartObject();
            if (depth < 10)
                foreach (var f in Fields(t)) { w.WritePropertyName(f.Name); WriteValue(w, f.GetValue(o), f.FieldType, depth); }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            var e = Element(t);
            if (e != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (var x in (IEnumerable)v) WriteValue(w, x, e, depth + 1);
                w.WriteEndArray();
            }
            else if (typeof(Object).IsAssignableFrom(t)) { var ob = v as Object; if (ob == null) w.WriteNullValue(); else w.WriteStringValue(ob.name); }
            else if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(char)) w.WriteNumberValue((char)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float)) { var f = (float)v; if (float.IsFinite(f)) w.WriteNumberValue(f); else w.WriteStringValue(f.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
            else if (t == typeof(double)) { var d = (double)v; if (double.IsFinite(d)) w.WriteNumberValue(d); else w.WriteStringValue(d.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else WriteObject(w, v ?? New(t), t, depth + 1);
        }

        static void Read(JsonElement j, object o)
        {
            if (j.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must be an object");
            foreach (var f in Fields(o.GetType()))
                if (j.TryGetProperty(f.Name, out var v)) f.SetValue(o, ReadValue(v, f.FieldType, f.GetValue(o)));
        }

        static object ReadValue(JsonElement v, Type t, object current)
        {
            var e = Element(t);
            if (e != null)
            {
                var items = v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(x => ReadValue(x, e, null)).ToList() : new List<object>();
                IList list = t.IsArray ? Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++) if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            // A string here is matched by name through Resources.Resolve. Unity's JsonUtility
            // writes such a reference as an instanceID entry, not as a name.
            if (typeof(Object).IsAssignableFrom(t)) return v.ValueKind == JsonValueKind.String ? Resources.Resolve(v.GetString(), t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.Null ? null : v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0;
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive)
            {
                double d = v.ValueKind == JsonValueKind.Number ? v.GetDouble() : v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture) : 0;
                return t == typeof(ulong) && v.ValueKind == JsonValueKind.Number ? v.GetUInt64() : t == typeof(long) && v.ValueKind == JsonValueKind.Number ? v.GetInt64() : Convert.ChangeType(d, t);
            }
            var o = current ?? New(t);
            if (v.ValueKind == JsonValueKind.Object) Read(v, o);
            return o;
        }
    }
}
