// Stand-in for UnityEngine.Resources: prefabs are built from their component's type, art is a blank placeholder, text comes from the shipped Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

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
                GameObject prefab = Prefab(name, component);
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            if (type == typeof(Object)) return LoadText(path);
            return null;
        }

        // A prefab as Unity would hold it: its component, and a child object for each serialized reference.
        static GameObject Prefab(string name, Type component)
        {
            var go = new GameObject(name, typeof(RectTransform)) { m_IsAsset = true };
            GameObject.s_Roots.Remove(go);
            Fill(go.AddComponent(component), new HashSet<Type> { component }, 0);
            return go;
        }

        static void Fill(Component c, HashSet<Type> path, int depth)
        {
            if (depth > 4 || c.GetType().Assembly == typeof(Object).Assembly) return;
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!SerializedFields.IsSerialized(f)) continue;
                    Type ft = f.FieldType;
                    bool isGo = ft == typeof(GameObject);
                    if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft.ContainsGenericParameters)) continue;
                    if (f.GetValue(c) is Object existing && existing) continue;
                    if (path.Contains(ft)) continue;
                    var child = new GameObject(f.Name, typeof(RectTransform));
                    child.transform.SetParent(c.transform, false);
                    if (isGo) { f.SetValue(c, child); continue; }
                    Component held = child.AddComponent(ft);
                    f.SetValue(c, held);
                    path.Add(ft);
                    Fill(held, path, depth + 1);
                    path.Remove(ft);
                }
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
