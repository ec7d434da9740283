// Stand-in for the Unity engine's GameObject and SendMessageOptions (UnityEngine): written from the
// game's calls. An object made from a view (Resources.Load of a prefab path, see Resources.cs) or a
// blank child of one stands in for prefab content that does not exist here: asked for an engine or
// plug-in component it does not carry (GetComponent / GetComponentInChildren), it gets one, as the
// view would have had it. Objects made with `new GameObject` behave strictly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;        // a prefab asset (or a copy under construction): no lifecycle
        internal bool m_View;         // made from a view: grows engine components, blank children
        internal bool m_DontDestroy;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset, bool rect = false)
        {
            base.name = name;
            m_Asset = asset;
            m_Transform = EngineHost.Create(rect ? typeof(RectTransform) : typeof(Transform), this) as Transform;
            m_Components.Add(m_Transform);
            if (!asset) EngineHost.Register(this);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        public int layer { get; set; }
        /// <summary>
        /// This stub accepts any string as a tag and any int as a layer, and CompareTag is a plain
        /// string comparison. Unity throws when a tag is not defined in the project, logs an error
        /// for a layer outside 0 to 31, and also logs an error from CompareTag for an undefined
        /// tag.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineHost.Refresh(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return EngineHost.MakeRect(this);
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!rc.m_Type.IsAbstract && GetComponentNoGrow(rc.m_Type) == null) AddComponent(rc.m_Type);
            Component c = EngineHost.Create(type, this);
            m_Components.Add(c);
            if (!m_Asset)
            {
                EngineHost.Register(c);
                if (activeInHierarchy) EngineHost.TurnOn(c);
            }
            return c;
        }

        internal Component GetComponentNoGrow(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        Component Grow(Type type) => m_View && EngineHost.CanGrow(type) ? AddComponent(type) : null;

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => GetComponentNoGrow(type) ?? Grow(type);

        public T[] GetComponents<T>() => Collect<T>(false, false, false);

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] found = Collect<Component>(true, includeInactive, true, type);
            if (found.Length > 0) return found[0];
            return includeInactive || activeInHierarchy ? Grow(type) : null;
        }

        public T[] GetComponentsInChildren<T>() => Collect<T>(true, false, false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(true, includeInactive, false);

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponentNoGrow(type);
                if (c != null) return c;
            }
            return null;
        }

        T[] Collect<T>(bool children, bool includeInactive, bool first, Type type = null)
        {
            List<T> list = new List<T>();
            if (children && !includeInactive && !activeInHierarchy) return list.ToArray();
            Walk(this, list, children, includeInactive, first, type ?? typeof(T));
            return list.ToArray();
        }

        static void Walk<T>(GameObject go, List<T> list, bool children, bool includeInactive, bool first, Type type)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
                list.Add((T)(object)c);
                if (first) return;
            }
            if (!children) return;
            foreach (Transform t in go.m_Transform.m_Children.ToArray())
            {
                if (!includeInactive && !t.m_GameObject.m_ActiveSelf) continue;
                Walk(t.m_GameObject, list, true, includeInactive, first, type);
                if (first && list.Count > 0) return;
            }
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
