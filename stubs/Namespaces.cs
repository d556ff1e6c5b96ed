// Namespaces that src names only by a using: the watch-and-engage ad SDK's, Unity's standard
// image effects and its event system.
namespace com.spartonix.g3 { static class Unused { } }
namespace UnityStandardAssets.ImageEffects { static class Unused { } }
namespace UnityEngine.EventSystems { static class Unused { } }
