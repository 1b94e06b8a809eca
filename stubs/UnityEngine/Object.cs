// Stand-in for the Unity engine (UnityEngine): Object (destroyed objects equal null, Destroy, Instantiate, Find*).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;   // compares equal to null
        internal bool dying;       // being destroyed now
        internal bool doomed;      // Destroy asked, done at the end of the frame

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// Plain reference equality here, so a destroyed object does not Equals(null); Unity's
        /// Equals follows the same null rule as ==.
        /// </summary>
        public override bool Equals(object other) { return base.Equals(other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.doomed || obj.dying) return;
            obj.doomed = true;
            EngineHost.doomed.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj) || obj.dying) return;
            // A Transform is skipped silently here; Unity logs an error instead of destroying it.
            if (obj is Transform) return;
            obj.dying = true;
            if (obj is GameObject go) EngineHost.Kill(go);
            else if (obj is Component c) EngineHost.Kill(c);
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var found in EngineHost.FindAll(type)) return found;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var found in EngineHost.FindAll(typeof(T))) list.Add((T)found);
            return list.ToArray();
        }

        /// <summary>Deep-copies the hierarchy of a GameObject (or of a component's GameObject) with remapped references.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            EngineHost.hold++;
            try
            {
                copy = Clone(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            finally { EngineHost.hold--; }
            EngineHost.Refresh(copy, true);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            go.self = source.self;
            if (source.transform is RectTransform rect) go.AddComponent<RectTransform>().sizeDelta = rect.sizeDelta;
            var t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) { t._parent = parent; parent.children.Add(t); }
            map[source] = go;
            map[source.transform] = t;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var n = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                map[c] = n;
            }
            foreach (var child in source.transform.children) Clone(child.gameObject, t, map);
            return go;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Copies the serialized fields: public or [SerializeField] ones, and every field of the engine's own types.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                bool engine = (type.Namespace ?? "").StartsWith("UnityEngine");
                foreach (var f in type.GetFields(Fields))
                {
                    // Readonly fields are copied here too; Unity's serializer leaves them out.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (TryCopy(f.GetValue(from), map, out var value)) f.SetValue(to, value);
                }
            }
        }

        static bool TryCopy(object value, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            // A null field stays null here, while Unity's serializer fills a null field of a
            // custom serializable class with a new instance.
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object o) { if (map.TryGetValue(o, out var mapped)) result = mapped; return true; }
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) { TryCopy(array.GetValue(i), map, out var item); copy.SetValue(item, i); }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value) { TryCopy(element, map, out var item); copy.Add(item); }
                result = copy;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && !(type.Namespace ?? "").StartsWith("System"))
            {
                result = Activator.CreateInstance(type, true);
                CopyFields(value, result, map);
                return true;
            }
            return false;
        }
    }
}
