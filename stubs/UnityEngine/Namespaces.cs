// Stand-ins for the engine's namespaces that the game names in using lines and takes nothing from:
// UnityEngine.Networking, UnityEngine.Assertions and UnityEngine.Serialization.
namespace UnityEngine.Networking
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class Placeholder
    {
    }
}
