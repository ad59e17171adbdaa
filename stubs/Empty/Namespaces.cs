// Namespaces that src only names in `using` (UnityEngine.Assertions, UnityEngine.Serialization,
// Sirenix.Serialization, Spine.Unity, YooAsset): no member of them is used.
namespace UnityEngine.Assertions { internal static class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
namespace Sirenix.Serialization { internal static class NamespaceMarker { } }
namespace Spine.Unity { internal static class NamespaceMarker { } }
namespace YooAsset { internal static class NamespaceMarker { } }
