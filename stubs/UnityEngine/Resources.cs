// Stand-in for UnityEngine.Resources: prefabs are built from their component's type and shipped layout, art is a blank placeholder, text comes from the shipped Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => Encoding.UTF8.GetString(m_Bytes);
        public byte[] bytes => (byte[])m_Bytes.Clone();
        public override string ToString() => text;
    }


    public static partial class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, JObject> s_Layouts = new Dictionary<string, JObject>();
        static Dictionary<string, Type> s_Components;
        static int s_Assemblies;

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            if (s_Loaded.TryGetValue(key, out Object cached) && cached) return cached;
            Object asset = Create(path, systemTypeInstance);
            if (asset != null) s_Loaded[key] = asset;
            return asset;
        }
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Done();

        static Object Create(string path, Type type)
        {
            string name = path.Replace('\\', '/').Split('/').Last();
            if (type == typeof(TextAsset)) return LoadText(path);
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2) { name = name };
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(2, 2) { name = name }, new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
            if (type == typeof(AudioClip)) return AudioClip.Create(name, 0, 1, 44100, false);
            Type component = ComponentNamed(name);
            if (component != null && (type == typeof(Object) || type == typeof(GameObject) || type.IsAssignableFrom(component)))
            {
                GameObject prefab = Prefab(name, component, path);
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            // Untyped, as the code loads its prefabs, a path that no component is named after is its layout.
            if ((type == typeof(GameObject) || type == typeof(Object)) && LoadText(path) != null) return Prefab(name, null, path);
            return null;
        }

        // A prefab as Unity would hold it: its component, its layout, and a child object for each serialized reference left.
        static GameObject Prefab(string name, Type component, string path)
        {
            var go = new GameObject(name, typeof(RectTransform)) { m_IsAsset = true };
            GameObject.s_Roots.Remove(go);
            // A prefab that no component is named after is its shipped layout alone.
            Component root = component == null ? null : go.AddComponent(component);
            Lay(go, path);
            if (root != null) Fill(root, new HashSet<Type> { component });
            return go;
        }

        static void Fill(Component c, HashSet<Type> path)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly) return;
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A field hidden from the inspector can't be given a reference there: the prefab holds none.
                    if (!SerializedFields.IsSerialized(f) || f.IsDefined(typeof(HideInInspector), false)) continue;
                    Type ft = f.FieldType;
                    bool isGo = ft == typeof(GameObject);
                    if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.ContainsGenericParameters)) continue;
                    // An abstract type (TMP_Text) holds the one concrete component that can stand there (TextMeshProUGUI).
                    if (ft.IsAbstract && (ft = Concrete(ft)) == null) continue;
                    if (f.GetValue(c) is Object existing && existing) continue;
                    if (path.Contains(ft)) continue;
                    // A child that the layout already laid out under the field's name is the one it holds.
                    GameObject child = At(c.transform, f.Name);
                    if (isGo) { f.SetValue(c, child); continue; }
                    Component held = child.GetComponent(ft) ?? child.AddComponent(ft);
                    f.SetValue(c, held);
                    Lay(child, "Prefab/" + ft.Name);
                    path.Add(ft);
                    Fill(held, path);
                    path.Remove(ft);
                }
        }

        // A prefab's layout, shipped as the text of its own path (e.g. Prefab/UI/LoadView.json), or of
        // Prefab/<Component> for a part held by a serialized field: the child objects and components
        // that its scripts find by search rather than through a serialized field, as
        // {"child/path": {"Component": {"member": value, or the path of the object it refers to}}}.
        static void Lay(GameObject prefab, string path)
        {
            if (!s_Layouts.TryGetValue(path, out JObject layout))
                s_Layouts[path] = layout = LoadText(path) is TextAsset text ? JObject.Parse(text.text) : null;
            if (layout != null) Lay(prefab, layout);
        }

        // An asset bundle's object, written as a prefab layout (AssetBundle); null for other bytes, which are art.
        internal static GameObject Laid(string name, byte[] data)
        {
            JObject layout;
            try { layout = JObject.Parse(Encoding.UTF8.GetString(data)); }
            catch (Newtonsoft.Json.JsonReaderException) { return null; }
            var go = new GameObject(name) { m_IsAsset = true };
            GameObject.s_Roots.Remove(go);
            // A model holds only the references that its layout gives: the others are none.
            Lay(go, layout, false);
            return go;
        }

        static void Lay(GameObject prefab, JObject layout, bool fill = true)
        {
            var members = new List<Action>();
            var added = new List<Component>();
            foreach (JProperty entry in layout.Properties())
            {
                GameObject at = At(prefab.transform, entry.Name);
                foreach (JProperty held in ((JObject)entry.Value).Properties())
                {
                    // "active": false marks the child inactive, as a template the code clones and shows.
                    if (held.Name == "active") { at.SetActive((bool)held.Value); continue; }
                    Type type = ComponentNamed(held.Name) ?? typeof(Object).Assembly.GetTypes()
                        .First(t => t.Name == held.Name && typeof(Component).IsAssignableFrom(t));
                    Component c = at.GetComponent(type) ?? at.AddComponent(type);
                    added.Add(c);
                    foreach (JProperty m in ((JObject)held.Value).Properties())
                        members.Add(() => Set(c, m.Name, m.Value, prefab.transform));
                }
            }
            foreach (Action set in members) set();
            if (fill) foreach (Component c in added) Fill(c, new HashSet<Type> { c.GetType() });
        }

        static Type Concrete(Type type)
        {
            ComponentNamed(""); // the components of the project's assemblies, gathered once
            Type[] found = typeof(Object).Assembly.GetTypes().Concat(s_Components.Values)
                .Where(t => type.IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters).Distinct().Take(2).ToArray();
            return found.Length == 1 ? found[0] : null;
        }

        // The object at a path under the prefab's root, made where missing.
        static GameObject At(Transform root, string path)
        {
            foreach (string name in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                Transform child = root.Find(name);
                if (child == null)
                {
                    child = new GameObject(name, root is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]).transform;
                    child.SetParent(root, false);
                }
                root = child;
            }
            return root.gameObject;
        }

        static void Set(object target, string name, JToken value, Transform root)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo property = target.GetType().GetProperty(name, all);
            FieldInfo field = property == null ? target.GetType().GetField(name, all) : null;
            object v = Value(property?.PropertyType ?? field.FieldType, value, root);
            if (property != null) property.SetValue(target, v);
            else field.SetValue(target, v);
        }

        // A reference is given as the path of the object it refers to, a list or array by its items, and an
        // asset of its own (a mesh) or a [Serializable] struct or class (one holding references) member by member.
        static object Value(Type type, JToken value, Transform root)
        {
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (typeof(Object).IsAssignableFrom(type) && !(value is JObject)) return Refer(root, (string)value, type);
            if (element != null && value is JArray items)
            {
                var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JToken item in items) list.Add(Value(element, item, root));
                return type.IsArray ? list.GetType().GetMethod("ToArray").Invoke(list, null) : list;
            }
            if (value is JObject members && (typeof(Object).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false)))
            {
                // A material, which Unity makes only from a shader, starts from none.
                object made = type == typeof(Material) ? new Material((Shader)null) : Activator.CreateInstance(type);
                foreach (JProperty m in members.Properties()) Set(made, m.Name, m.Value, root);
                return made;
            }
            return value.ToObject(type);
        }

        static object Refer(Transform root, string path, Type type)
        {
            // Art (a sprite) is named by its Resources path, and loads as the blank placeholder.
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return Load(path, type);
            GameObject target = At(root, path);
            return type == typeof(GameObject) ? target : (object)target.GetComponent(type);
        }

        static Type ComponentNamed(string name)
        {
            int loaded = AppDomain.CurrentDomain.GetAssemblies().Length;
            if (s_Components == null || loaded != s_Assemblies)
            {
                s_Assemblies = loaded;
                s_Components = new Dictionary<string, Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a == typeof(Object).Assembly || a.IsDynamic) continue;
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    foreach (Type t in types)
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && !s_Components.ContainsKey(t.Name))
                            s_Components[t.Name] = t;
                }
            }
            return s_Components.TryGetValue(name, out Type found) ? found : null;
        }

        static TextAsset LoadText(string path)
        {
            string folder = Application.ShippedFolder("Resources");
            if (folder == null) return null;
            string full = Path.Combine(folder, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
            return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(full) };
        }
    }
}
