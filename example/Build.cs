/*
 * Helpers that build scene objects in code. Obj makes a GameObject with its parent, tag, layer and
 * active state. Add fetches or adds a component and fills fields on it, and Set writes one field
 * or property by name through reflection. Button and Text put a UI component on a new object from
 * Obj.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Focus2.Example
{
    /// <summary>
    /// What the Unity editor does for a scene or prefab: makes objects, adds components and fills their serialized fields.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// Set combines these with DeclaredOnly so that each class in the chain is searched on its
        /// own, because GetField on a derived type does not return a base class's private fields.
        /// </summary>
        const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static GameObject Obj(string name, Transform parent = null, string tag = null, int layer = 0, bool active = true)
        {
            var go = new GameObject(name);
            // Passing false for worldPositionStays keeps the local position, rotation and scale
            // the object already had.
            if (parent != null) go.transform.SetParent(parent, false);
            if (tag != null) go.tag = tag;
            go.layer = layer;
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
        {
            // An existing T is reused, so a second Add of the same type configures that same
            // component instead of adding another one.
            var component = go.GetComponent<T>();
            if (component == null) component = go.AddComponent<T>();
            foreach (var (field, value) in fields) Set(component, field, value);
            return component;
        }

        /// <summary>Sets a field (private or inherited too) or a property by name, as the inspector does.</summary>
        public static void Set(object target, string field, object value)
        {
            // Walks from the runtime type up to object. At each level a field wins over a
            // property, and a read-only property is passed over. If nothing matches,
            // ArgumentException is thrown.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var f = type.GetField(field, Flags | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
                var p = type.GetProperty(field, Flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, value); return; }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }

        public static Button Button(string name, Transform parent, params UnityAction[] listeners)
        {
            var button = Obj(name, parent).AddComponent<Button>();
            foreach (var listener in listeners) button.onClick.AddListener(listener);
            return button;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var label = Obj(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }
    }
}
