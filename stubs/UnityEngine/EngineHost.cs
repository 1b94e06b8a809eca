// Stand-in for the Unity engine (UnityEngine): the host side of the engine (scene and resource registries, the frame loop, messages).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static TextWriter Output = Console.Out;

        internal static readonly List<GameObject> scene = new List<GameObject>();    // in creation order
        internal static readonly List<GameObject> assets = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();           // destroyed at the end of the frame
        internal static int hold;          // > 0: a build or a copy is running, messages wait
        static int assetDepth;             // > 0: new objects are assets (prefabs)
        static float fixedTime;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys the scene's root objects (unless additive or kept), builds the scene, then wakes its objects.</summary>
        public static void LoadScene(string name, bool additive)
        {
            // The scene is swapped at once, within this call; Unity's SceneManager.LoadScene
            // finishes the load on the next frame.
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            if (!additive)
            {
                foreach (var go in scene.ToArray())
                    if (go.transform._parent == null && !go.keep) Object.DestroyImmediate(go);
                Application.loadedLevelName = name;
            }
            Output.WriteLine("[scene] loaded " + name + (additive ? " (additive)" : ""));
            hold++;
            try { build(); }
            finally { hold--; }
            foreach (var go in scene.ToArray()) Refresh(go, false);
        }

        public static void RegisterResource(string path, Func<Object> build) { resources[path] = build; }

        internal static Object LoadResource(string path)
        {
            if (loaded.TryGetValue(path, out var asset) && asset != null) return asset;
            if (!resources.TryGetValue(path, out var build)) return null;
            return loaded[path] = Asset(build);
        }

        /// <summary>Runs build in asset mode: the GameObjects it makes are prefabs.</summary>
        public static T Asset<T>(Func<T> build) where T : Object
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        internal static void Register(GameObject go)
        {
            go.isAsset = assetDepth > 0;
            (go.isAsset ? assets : scene).Add(go);
        }

        /// <summary>Runs Start on the enabled behaviours that have not started yet, as before a scene is first drawn.</summary>
        public static void StartPending()
        {
            foreach (var b in Behaviours())
            {
                if (!b.onEnabled || b.started) continue;
                b.started = true;
                Send(b, "Start");
            }
        }

        /// <summary>One frame: Start, fixed steps, Update, coroutines, animators, LateUpdate, then the destroyed objects go.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // A frame is exactly 1/targetFrameRate long here, while Unity measures the real time
            // since the last frame.
            Time.unscaledDeltaTime = 1f / Application.targetFrameRate;
            Time.realtimeSinceStartup += Time.unscaledDeltaTime;
            var dt = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += dt;
            fixedTime += dt;
            Time.deltaTime = dt;
            StartPending();
            // No cap on catching up here: Unity clamps the frame time by Time.maximumDeltaTime,
            // which bounds how many fixed steps a slow frame can run.
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            Each("Update");
            Coroutine.RunAll();
            Animator.UpdateAll(Time.deltaTime);
            Each("LateUpdate");
            while (doomed.Count > 0)
            {
                var list = doomed.ToArray();
                doomed.Clear();
                foreach (var obj in list) Object.DestroyImmediate(obj);
            }
        }

        /// <summary>Sends OnApplicationPause(paused) to every active and enabled behaviour.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var b in Behaviours()) if (b.onEnabled) Send(b, "OnApplicationPause", paused);
        }

        /// <summary>For tests: forgets every object, registry and setting.</summary>
        public static void Reset()
        {
            foreach (var list in new[] { scene, assets })
                foreach (var go in list)
                {
                    go.destroyed = true;
                    foreach (var c in go.components) c.destroyed = true;
                }
            foreach (var asset in loaded.Values) if ((object)asset != null) asset.destroyed = true;
            scene.Clear();
            assets.Clear();
            doomed.Clear();
            scenes.Clear();
            resources.Clear();
            loaded.Clear();
            Coroutine.running.Clear();
            hold = assetDepth = 0;
            fixedTime = 0f;
            PlayerPrefs.Forget();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Application.targetFrameRate = 30;
            Application.loadedLevelName = null;
            Application.ClearLogHandlers();
            Screen.SetResolution(640, 1136, false);
            Output = Console.Out;
        }

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in scene)
                foreach (var c in go.components)
                    if (c is Behaviour b) list.Add(b);
            return list;
        }

        static void Each(string message)
        {
            foreach (var b in Behaviours()) if (b.onEnabled && b.started) Send(b, message);
        }

        /// <summary>Brings the behaviours of go (and its children when deep) to its state: Awake on first activation, OnEnable/OnDisable.</summary>
        internal static void Refresh(GameObject go, bool deep)
        {
            if (hold > 0 || go.isAsset || go.destroyed || go.dying) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed || b.dying) continue;
                if (!b.awoken && go.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                var active = go.activeInHierarchy;
                var wanted = active && b._enabled && !b.dying && !b.destroyed;
                if (wanted != b.onEnabled)
                {
                    b.onEnabled = wanted;
                    Send(b, wanted ? "OnEnable" : "OnDisable");
                }
                if (!active) Coroutine.StopAll(b);
            }
            if (deep) foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject, true);
        }

        internal static void Kill(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) Object.DestroyImmediate(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b) Retire(b);
                c.destroyed = true;
            }
            if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
            scene.Remove(go);
            assets.Remove(go);
        }

        internal static void Kill(Component c)
        {
            if (c is Behaviour b) Retire(b);
            c.gameObject.components.Remove(c);
        }

        static void Retire(Behaviour b)
        {
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Send(b, "OnDisable");
            }
            Coroutine.StopAll(b);
            if (b.awoken) Send(b, "OnDestroy");
        }

        /// <summary>Active scene objects of the type (GameObjects or components), in creation order.</summary>
        internal static IEnumerable<Object> FindAll(Type type)
        {
            // Results come in creation order here; Unity's FindObjectOfType makes no promise about
            // which match comes first.
            foreach (var go in scene.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static bool Send(Component c, string name) { return Invoke(c, name, Array.Empty<object>()); }

        internal static bool Send(Component c, string name, object arg) { return Invoke(c, name, new[] { arg }); }

        /// <summary>Calls the most derived method of that name and parameter count (private too); exceptions are logged.</summary>
        static bool Invoke(Component c, string name, object[] args)
        {
            var key = (c.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = c.GetType(); method == null && t != typeof(Component); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == args.Length) { method = m; break; }
                methods[key] = method;
            }
            if (method == null) return false;
            try { method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }
}
