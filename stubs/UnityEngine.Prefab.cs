// Stand-in for Unity's serialized prefabs and scenes: builds objects from the plain JSON form
// described in shared/DESIGN.md ('Prefabs in plain form'). Each key is an object path ("" the
// root, "Panel/Ok" a child's child); each value maps a component type to its field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static JsonElement Parse(string text) { return JsonDocument.Parse(text, options).RootElement.Clone(); }

        /// <summary>Builds a prefab: an asset (a template outside the scene) or a live copy.</summary>
        internal static GameObject Build(JsonElement json, string name, bool asset, Transform parent)
        {
            Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
            bool wasAsset = Engine.buildingAsset, wasHeld = Engine.holdAwake;
            Engine.buildingAsset = asset;
            Engine.holdAwake = true;
            GameObject root;
            try
            {
                root = new GameObject(name);
                if (asset) root.prefabJson = json;
                made[""] = root;
                if (parent != null) root.transform.SetParent(parent, false);
                Fill(json, made);
            }
            finally
            {
                Engine.buildingAsset = wasAsset;
                Engine.holdAwake = wasHeld;
            }
            Engine.AwakeTree(root);
            return root;
        }

        /// <summary>Builds a scene: its top-level paths are root objects.</summary>
        internal static void BuildScene(string text)
        {
            Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
            bool wasHeld = Engine.holdAwake;
            Engine.holdAwake = true;
            try { Fill(Parse(text), made); }
            finally { Engine.holdAwake = wasHeld; }
            foreach (KeyValuePair<string, GameObject> m in made)
                if (!m.Key.Contains("/")) Engine.AwakeTree(m.Value);
        }

        static void Fill(JsonElement json, Dictionary<string, GameObject> made)
        {
            // Objects are keyed by path, so two siblings that share a name, which Unity allows,
            // cannot both be described: a second key with the same path gives back the same
            // object.
            foreach (JsonProperty entry in json.EnumerateObject()) Ensure(entry.Name, made);
            List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
            foreach (JsonProperty entry in json.EnumerateObject())
                foreach (JsonProperty comp in entry.Value.EnumerateObject())
                    if (comp.Name != "active")
                        pending.Add(new KeyValuePair<Component, JsonElement>(made[entry.Name].AddComponent(ResolveType(comp.Name)), comp.Value));
            foreach (KeyValuePair<Component, JsonElement> p in pending)
                foreach (JsonProperty member in p.Value.EnumerateObject())
                    SetMember(p.Key, member.Name, member.Value, made);
            foreach (JsonProperty entry in json.EnumerateObject())
                if (entry.Value.TryGetProperty("active", out JsonElement active) && active.ValueKind == JsonValueKind.False)
                    made[entry.Name].active = false;
        }

        static GameObject Ensure(string path, Dictionary<string, GameObject> made)
        {
            if (made.TryGetValue(path, out GameObject go)) return go;
            int slash = path.LastIndexOf('/');
            GameObject parent = slash < 0 ? (made.TryGetValue("", out GameObject root) ? root : null) : Ensure(path.Substring(0, slash), made);
            go = new GameObject(path.Substring(slash + 1));
            if (parent != null) go.transform.SetParent(parent.transform, false);
            made[path] = go;
            return go;
        }

        /// <summary>A stand-in short name (Image), a project class (Title) or a namespaced one
        /// (GameDragDrop.Slot).</summary>
        public static Type ResolveType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (string full in new[] { name, "UnityEngine." + name, "UnityEngine.UI." + name })
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    found = asm.GetType(full);
                    if (found != null && typeof(Component).IsAssignableFrom(found)) return types[name] = found;
                }
            throw new ArgumentException("no component type named " + name);
        }

        static void SetMember(Component target, string name, JsonElement value, Dictionary<string, GameObject> made)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                // Unity's serializer fills only public or [SerializeField] fields and never
                // properties; this sets any instance field or writable property found by name,
                // private ones included, looking at the most derived type first.
                if (field != null) { field.SetValue(target, Convert(value, field.FieldType, made, field.GetValue(target))); return; }
                PropertyInfo prop = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
                if (prop != null && prop.CanWrite) { prop.SetValue(target, Convert(value, prop.PropertyType, made, prop.CanRead ? prop.GetValue(target) : null)); return; }
            }
            throw new ArgumentException(target.GetType().Name + " has no member " + name);
        }

        static object Convert(JsonElement v, Type t, Dictionary<string, GameObject> made, object current)
        {
            // A JSON null gives null for every target type, whereas Unity's serializer never
            // leaves a serialized string, array or list null but gives an empty one.
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t))
            {
                Events.UnityEventBase evt = (Events.UnityEventBase)(current ?? Activator.CreateInstance(t));
                foreach (JsonElement call in v.EnumerateArray())
                {
                    string[] parts = call.EnumerateArray().Select(Text).ToArray();
                    GameObject receiver = Lookup(parts[0], made);
                    evt.AddPersistentCall(() => Engine.Invoke(receiver, parts[1], parts.Skip(2).ToArray()));
                }
                return evt;
            }
            if (t == typeof(GameObject)) return Lookup(v.GetString(), made);
            if (typeof(Component).IsAssignableFrom(t))
            {
                Component c = Lookup(v.GetString(), made).GetComponent(t);
                if (c == null) throw new ArgumentException("no " + t.Name + " at " + v.GetString());
                return c;
            }
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(v.GetString(), t);
            if (t.IsArray)
            {
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], t.GetElementType(), made, null), i);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, t.GetGenericArguments()[0], made, null));
                return list;
            }
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
            {
                float[] f = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            }
            return Engine.ConvertText(Text(v), t);
        }

        static string Text(JsonElement v) { return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText(); }

        static GameObject Lookup(string path, Dictionary<string, GameObject> made)
        {
            if (path.StartsWith("Prefab/"))
            {
                GameObject asset = Resources.Load<GameObject>(path);
                if (asset == null) throw new ArgumentException("no prefab " + path);
                return asset;
            }
            if (made.TryGetValue(path, out GameObject go)) return go;
            throw new ArgumentException("no object at path '" + path + "'");
        }
    }
}
