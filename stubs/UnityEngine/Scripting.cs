// Stand-in for the Unity engine (UnityEngine.Scripting): PreserveAttribute (keeps members from code stripping; nothing to do here).
namespace UnityEngine.Scripting
{
    [System.AttributeUsage(System.AttributeTargets.All, Inherited = false)]
    public class PreserveAttribute : System.Attribute
    {
    }
}
