// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, Find by name and tag, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;    // activeSelf
        internal bool isAsset;        // a prefab: not in the scene, never messaged
        internal bool keep;           // DontDestroyOnLoad

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            EngineHost.Register(this);
            transform = (Transform)Attach(new Transform());
        }

        public Transform transform { get; private set; }

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return self; } }

        public bool activeInHierarchy
        {
            get { return self && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Obsolete in Unity: the same as activeInHierarchy.</summary>
        public bool active { get { return activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            EngineHost.Refresh(this, true);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return ToRectTransform();
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in required.types)
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
            var c = Attach((Component)Activator.CreateInstance(type, true));
            EngineHost.Refresh(this, false);
            return c;
        }

        /// <summary>A UI object gets a RectTransform in place of its Transform (same parent, children and local values).</summary>
        RectTransform ToRectTransform()
        {
            if (transform is RectTransform rect) return rect;
            var old = transform;
            var r = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            r.gameObject = this;
            r._parent = old._parent;
            if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = r;
            r.children.AddRange(old.children);
            foreach (var child in r.children) child._parent = r;
            components[components.IndexOf(old)] = r;
            old.destroyed = true;
            transform = r;
            return r;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>This object and its children, depth first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (c is T t) list.Add(t);
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, list);
        }

        /// <summary>Calls the named method (with the value, or without a parameter) on every component.</summary>
        public void SendMessage(string methodName, object value)
        {
            // The stub messages inactive objects too and says nothing when no component has the
            // method; Unity skips inactive objects and, by default, logs an error for a missing
            // receiver.
            foreach (var c in components.ToArray())
            {
                if (c.destroyed) continue;
                if (!EngineHost.Send(c, methodName, value)) EngineHost.Send(c, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            // Matches whole names only: Unity also accepts a path with slashes through the
            // hierarchy, and this stub does not.
            foreach (var go in EngineHost.scene) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (var go in EngineHost.scene) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
