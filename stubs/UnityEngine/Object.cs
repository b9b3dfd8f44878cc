// Stand-in for UnityEngine.Object: names, instance ids, Unity's null for destroyed objects, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public partial class Object
    {
        static int s_NextId;
        readonly int m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextId);
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        public HideFlags hideFlags { get; set; }
        public override int GetHashCode() => m_InstanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);

        // Destroy takes effect at the end of the frame, as in the player.
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// allowDestroyingAssets is ignored and the object is always destroyed at once; Unity
        /// refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }
        internal virtual void DestroyNow() => m_Destroyed = true;

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in FindObjectsOfType(type, includeInactive)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in FindObjectsOfType(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var list = new List<Object>();
            foreach (GameObject root in GameObject.s_Roots.ToArray())
                foreach (Transform t in root.transform.SelfAndDescendants())
                {
                    if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                    if (type.IsInstanceOfType(t.gameObject)) list.Add(t.gameObject);
                    foreach (Component c in t.gameObject.m_Components)
                        if (type.IsInstanceOfType(c)) list.Add(c);
                }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
            => (T)Instantiate((Object)original, parent, instantiateInWorldSpace);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Instantiate((Object)original, position, rotation, parent);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            Object copy = Clone(original, parent, false, out GameObject go);
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            Activate(go);
            return copy;
        }
        public static Object Instantiate(Object original) => Instantiate(original, null, true);
        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            Object copy = Clone(original, parent, instantiateInWorldSpace, out GameObject go);
            Activate(go);
            return copy;
        }

        static void Activate(GameObject go)
        {
            if (go != null) go.RefreshActive();
        }

        // Copies a game object's hierarchy with its components (fields copied, references into the copied
        // hierarchy pointed at the copies), or a plain object such as a material.
        static Object Clone(Object original, Transform parent, bool worldStays, out GameObject clonedGo)
        {
            clonedGo = null;
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // MemberwiseClone is shallow, so arrays, lists and other reference fields are
                // shared by original and copy; Unity copies serialized data into the clone.
                var plain = (Object)original.MemberwiseClone();
                plain.ResetClone();
                plain.name = original.name + "(Clone)";
                return plain;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(srcGo, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.name = srcGo.name + "(Clone)";
            copy.transform.SetParent(parent, worldStays);
            clonedGo = copy;
            return map[original];
        }

        internal virtual void ResetClone()
        {
            var field = typeof(Object).GetField(nameof(m_InstanceId), BindingFlags.Instance | BindingFlags.NonPublic);
            field.SetValue(this, System.Threading.Interlocked.Increment(ref s_NextId));
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.m_ActiveSelf = false;
            go.layer = src.layer;
            go.tag = src.tag;
            go.transform.CopyLocalFrom(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.name = c.name;
                cc.m_GameObject = go;
                go.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.m_Children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            return go;
        }

        // The project's components keep their serialized fields (public or [SerializeField]); the
        // stand-in's own components keep all their fields. References into the copied tree point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool all = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                bool allHere = all || t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!allHere && !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (f.IsInitOnly && !allHere) continue;
                    // Every public or [SerializeField] field is copied whatever its type, so a
                    // field Unity does not serialize, such as a Dictionary, is shared with the
                    // original; in Unity the clone keeps the value its own initializer gave.
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            // A copy starts with none of the listeners that code added to the original's events.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType());
            if (v is Array arr)
            {
                var na = (Array)arr.Clone();
                if (!arr.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < na.Length; i++) na.SetValue(MapValue(na.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) nl.Add(MapValue(e, map));
                return nl;
            }
            // A [Serializable] struct of the project's (UIAIToolViewNew.UIAIType) is copied member by member.
            Type t = v?.GetType();
            if (t != null && t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Assembly != typeof(Object).Assembly && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(v, MapValue(f.GetValue(v), map));
            }
            // An instance of a [Serializable] class is returned as it is, so original and copy
            // share it; Unity gives the copy its own instance holding the serialized values.
            return v;
        }
    }
}
