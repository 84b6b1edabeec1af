// Stand-in for the engine's UI (UnityEngine.UI) and EventSystems: controls hold their values and
// raise their events as the engine does; nothing is drawn. The EventSystem keeps the selected object.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        /// <summary>Raised when the player presses the button.</summary>
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}

namespace UnityEngine.Windows
{
    /// <summary>The engine's Windows-only helpers: the game's files only name the namespace, which
    /// exists through this placeholder.</summary>
    internal static class Placeholder
    {
    }
}
