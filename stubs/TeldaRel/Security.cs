// Stand-in for the TeldaRel framework: the device anti-cheat checker (nothing to check here).
namespace TeldaRel.Security
{
    public static class SecurityManager
    {
        public static void StartChecker()
        {
        }
    }
}
