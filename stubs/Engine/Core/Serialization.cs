// Engine stand-in for Unity's serialization: which fields are serialized, JsonUtility, Instantiate's copy,
// and the shared assets (ScriptableObjects from data files, blank placeholders for art).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class SerializedFields
    {
        // Unity serializes public and [SerializeField] instance fields, not [NonSerialized], readonly or const ones.
        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && !f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)))
                        yield return f;
        }

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null;

        // Unity never leaves a serialized string, array, list or serializable class null.
        public static void FillDefaults(object obj, int depth = 0)
        {
            // Filling stops past nesting depth 7. Unity's serialization depth limit is 10.
            if (obj == null || depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(obj);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t)) v = Activator.CreateInstance(t);
                    else continue;
                    f.SetValue(obj, v);
                }
                if (IsSerializableClass(t)) FillDefaults(v, depth + 1);
                else if (v is IList list && !(v is string))
                {
                    var et = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
                    if (et != null && IsSerializableClass(et)) foreach (var e in list) FillDefaults(e, depth + 1);
                }
            }
        }

        internal sealed class UnityContract : DefaultContractResolver
        {
            public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
            {
                ContractResolver = new UnityContract(),
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                NullValueHandling = NullValueHandling.Include,
                Error = (s, e) => e.ErrorContext.Handled = true,
            };
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) => Fields(objectType).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // The Error handler marks every parse error handled, so bad JSON gives a partly filled
            // object or null. Unity's JsonUtility throws an ArgumentException instead.
            var obj = JsonConvert.DeserializeObject(json, type, SerializedFields.UnityContract.Settings);
            SerializedFields.FillDefaults(obj);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, SerializedFields.UnityContract.Settings);
            SerializedFields.FillDefaults(objectToOverwrite);
        }
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, SerializedFields.UnityContract.Settings);
    }

    // Assets the scenes share: one ScriptableObject of a type (read from Assets/ScriptableObjects/<Type>.json
    // when that file exists), and blank placeholders for art.
    public static class Assets
    {
        static readonly Dictionary<Type, ScriptableObject> shared = new Dictionary<Type, ScriptableObject>();
        static Assets() { PlayerLoop.resets.Add(shared.Clear); }

        public static ScriptableObject Shared(Type type)
        {
            if (!shared.TryGetValue(type, out var so))
            {
                string file = Path.Combine(Application.dataPath, "Assets", "ScriptableObjects", type.Name + ".json");
                shared[type] = so = Load(type, File.Exists(file) ? file : null);
            }
            return so;
        }
        public static T Shared<T>() where T : ScriptableObject => (T)Shared(typeof(T));

        internal static ScriptableObject Load(Type type, string file)
        {
            var so = ScriptableObject.CreateInstance(type);
            so.name = type.Name;
            if (file != null) JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
            return so;
        }

        public static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    // Instantiate: copies a GameObject with its children and components, their serialized fields pointing
    // at the copies where they pointed inside the original.
    static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateInstance(so.GetType());
                // Field values are copied by reference, so lists, arrays and nested classes are
                // shared with the original. Unity's Instantiate gives the copy its own serialized
                // data.
                foreach (var f in SerializedFields.Fields(so.GetType())) f.SetValue(copy, f.GetValue(so));
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            // Anything but a GameObject, Component or ScriptableObject comes back as a blank
            // placeholder, or null for abstract types, where Unity copies it. A null original
            // throws a NullReferenceException here, while Unity throws an ArgumentException.
            if (go == null) return Assets.Placeholder(original.GetType(), original.name);

            var map = new Dictionary<Object, Object>();
            var clone = CopyTree(go, map);
            clone.name = go.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    foreach (var f in SerializedFields.Fields(c.GetType()))
                        f.SetValue(pair.Value, Remap(f.GetValue(c), f.FieldType, map, 0));
            if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            foreach (var g in clone.SelfAndDescendants().ToArray())
                if (g.activeInHierarchy) g.ActiveChanged(true);
            return original is Component oc ? map[oc] : clone;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst;
            using (new SuppressActivation())
            {
                dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
                if (!src.activeSelf) dst.SetActive(false);
            }
            map[src] = dst;
            var st = src.transform;
            if (st is RectTransform srt)
            {
                using (new SuppressActivation()) dst.AddComponent<RectTransform>();
                var drt = (RectTransform)dst.transform;
                drt.anchoredPosition = srt.anchoredPosition; drt.sizeDelta = srt.sizeDelta; drt.anchorMin = srt.anchorMin;
                drt.anchorMax = srt.anchorMax; drt.pivot = srt.pivot;
            }
            dst.transform.localPosition = st.localPosition; dst.transform.localRotation = st.localRotation; dst.transform.localScale = st.localScale;
            map[st] = dst.transform;
            foreach (var c in src.components.Skip(1))
            {
                Component copy;
                using (new SuppressActivation()) copy = dst.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).enabledRaw = b.enabled;
                map[c] = copy;
            }
            foreach (Transform child in st)
            {
                var cc = CopyTree(child.gameObject, map);
                using (new SuppressActivation()) cc.transform.SetParent(dst.transform, false);
            }
            return dst;
        }

        static object Remap(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v == null || v is string || t.IsValueType || depth > 6) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), a.GetType().GetElementType(), map, depth + 1), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var e in list) copy.Add(Remap(e, t.GetGenericArguments()[0], map, depth + 1));
                return copy;
            }
            if (SerializedFields.IsSerializableClass(t))
            {
                var copy = Activator.CreateInstance(v.GetType());
                foreach (var f in SerializedFields.Fields(v.GetType())) f.SetValue(copy, Remap(f.GetValue(v), f.FieldType, map, depth + 1));
                return copy;
            }
            // A public field whose class is not [Serializable] keeps the same reference in the
            // copy. Unity does not serialize such a field, so it does not copy it.
            return v;
        }
    }

    // While one is open, new objects and components don't get Awake/OnEnable (as during a scene load).
    internal sealed class SuppressActivation : IDisposable
    {
        readonly SceneManagement.Scene? before;
        public SuppressActivation()
        {
            before = SceneManagement.SceneManager.loadingScene;
            SceneManagement.SceneManager.loadingScene = before ?? SceneManagement.SceneManager.GetActiveScene();
        }
        public void Dispose() => SceneManagement.SceneManager.loadingScene = before;
    }
}
