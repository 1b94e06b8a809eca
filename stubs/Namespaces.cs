// Stand-in for the outside namespaces that the scripts import but use nothing from (Unity, TeldaRel parts, CRI, Symphony).
namespace UnityEngine.Assertions { }
namespace UnityEngine.SceneManagement { }
namespace TeldaRel.Help { }
namespace TeldaRel.View { }
namespace TeldaRel.Collections { }
namespace TeldaRel.Timer.Universal { }
namespace TeldaRel.AssetBundle.ResourceUtility { }
namespace CriWare { }
namespace Symphony.Lib { }
