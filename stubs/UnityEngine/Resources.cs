// Stand-in for the Unity engine (UnityEngine): Resources, read from the registry that the host fills (EngineHost.RegisterResource).
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.LoadResource(path); }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }
}
