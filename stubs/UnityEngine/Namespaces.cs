// Stand-in of the Unity engine: namespaces the scripts name.
namespace UnityEngine.Bindings { internal static class BindingsPlaceholder { } }
namespace UnityEngine.Scripting { public sealed class PreserveAttribute : System.Attribute { } }
namespace UnityEngine.Playables { internal static class PlayablesPlaceholder { } }
