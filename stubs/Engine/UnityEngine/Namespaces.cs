// Stand-in for the Unity engine (namespaces the game imports without using a type from them): one internal placeholder each,
// so that `using UnityEngine.UI;` and the others compile.
namespace UnityEngine.UI { internal static class Placeholder { } }
namespace UnityEngine.SceneManagement { internal static class Placeholder { } }
namespace UnityEngine.Networking { internal static class Placeholder { } }
namespace UnityEngine.EventSystems { internal static class Placeholder { } }
