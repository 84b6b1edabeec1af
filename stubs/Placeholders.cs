// Placeholders for two outside assets whose namespaces the game's files name in `using` lines and
// use nothing of: HighlightPlus (object highlighting) and Fabric (an audio middleware).
namespace HighlightPlus
{
    internal static class Placeholder
    {
    }
}

namespace Fabric
{
    internal static class Placeholder
    {
    }
}
