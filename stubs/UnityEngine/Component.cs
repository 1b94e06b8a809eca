// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour and ScriptableObject.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    /// <summary>A component that can be enabled; it receives the engine's messages.</summary>
    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool awoken, onEnabled, started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                EngineHost.Refresh(gameObject, false);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && !gameObject.isAsset && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield, then on each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The stub starts the routine even on an inactive GameObject, where Unity logs an
            // error and does not start it.
            var coroutine = new Coroutine(this, routine);
            Coroutine.running.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    public class ScriptableObject : Object
    {
    }
}
