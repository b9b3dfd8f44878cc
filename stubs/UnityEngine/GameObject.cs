// Stand-in for UnityEngine.GameObject: active state, layer, tag, components and Find over the scene graph.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class GameObject : Object
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_DontDestroy, m_IsAsset;
        Transform m_Transform;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            PlayerLoop.Initialize();
            this.name = name;
            m_Transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            s_Roots.Add(this);
            foreach (Type t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (m_Transform.parent == null ? !m_IsAsset : m_Transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshActive();
        }

        // Brings the components of this hierarchy in line with its active state: Awake, OnEnable or OnDisable.
        internal void RefreshActive()
        {
            foreach (Transform t in m_Transform.SelfAndDescendants().ToList())
                foreach (Component c in t.gameObject.m_Components.ToArray())
                    PlayerLoop.UpdateEnabled(c);
        }

        internal void ReplaceTransform(Transform with)
        {
            with.CopyLocalFrom(m_Transform);
            Transform parent = m_Transform.parent;
            foreach (Transform child in m_Transform.m_Children) { child.m_Parent = with; with.m_Children.Add(child); }
            m_Transform.m_Children.Clear();
            if (parent != null) parent.m_Children[parent.m_Children.IndexOf(m_Transform)] = with;
            with.m_Parent = parent;
            with.m_GameObject = this;
            m_Components[0] = with;
            m_Transform.m_Destroyed = true;
            m_Transform = with;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) ReplaceTransform(new RectTransform());
                return m_Transform;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: '" + componentType.Name + "' is abstract or not a component.");
                return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            var c = (Component)Activator.CreateInstance(componentType, true);
            SerializedFields.InitFields(c, 0);
            c.m_GameObject = this;
            m_Components.Add(c);
            PlayerLoop.UpdateEnabled(c);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            PlayerLoop.Teardown(c);
            m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(m_Components.OfType<T>()); }
        public Component[] GetComponents(Type type) => m_Components.Where(type.IsInstanceOfType).ToArray();

        IEnumerable<GameObject> Below(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in m_Transform.m_Children.ToArray())
                foreach (GameObject go in child.gameObject.Below(includeInactive)) yield return go;
        }
        IEnumerable<GameObject> Above()
        {
            for (Transform t = m_Transform; t != null; t = t.parent) yield return t.gameObject;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => Below(includeInactive).SelectMany(g => g.m_Components).OfType<T>().FirstOrDefault();
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => Below(includeInactive).SelectMany(g => g.m_Components).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Below(includeInactive).SelectMany(g => g.m_Components).OfType<T>().ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => Below(includeInactive).SelectMany(g => g.m_Components).Where(type.IsInstanceOfType).ToArray();
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => Above().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.m_Components).OfType<T>().FirstOrDefault();
        public Component GetComponentInParent(Type type) => Above().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => Above().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.m_Components).OfType<T>().ToArray();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        /// <summary>
        /// Unlike Unity, which sends no message to an inactive game object, this calls the method
        /// on every MonoBehaviour even when the object is inactive.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = PlayerLoop.FindMethod(c.GetType(), methodName, 1) ?? PlayerLoop.FindMethod(c.GetType(), methodName, 0);
                if (m == null) continue;
                found = true;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            for (int i = m_Components.Count - 1; i >= 1; i--) PlayerLoop.Teardown(m_Components[i]);
            foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in m_Components) c.m_Destroyed = true;
            m_Destroyed = true;
            m_Transform.m_Parent?.m_Children.Remove(m_Transform);
            m_Transform.m_Parent = null;
            s_Roots.Remove(this);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (!root.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    int slash = path.IndexOf('/');
                    if (slash < 0) { if (root.name == path) return root; continue; }
                    if (root.name != path.Substring(0, slash)) continue;
                    Transform t = root.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                foreach (GameObject go in root.Below(false)) if (go.name == name) return go;
            }
            return null;
        }

        /// <summary>
        /// Unity fills the mesh with the primitive's geometry and also adds a matching collider;
        /// here the mesh is empty and no collider is added.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString() };
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
