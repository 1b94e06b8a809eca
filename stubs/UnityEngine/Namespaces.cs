// Stand-in for the Unity engine (UnityEngine): namespaces the scripts import but use nothing from.
namespace UnityEngine.Assertions { }
namespace UnityEngine.SceneManagement { }
