// Stand-in for the engine's UI (UnityEngine.UI) and EventSystems: controls hold their values and
// raise their events as the engine does; nothing is drawn. The EventSystem keeps the selected object.
// Also the UnityEngine.Windows namespace, which the game's files name and nothing more.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>What shows on a canvas: a UI object, so it sits on a RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public partial class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public partial class Text : Graphic
    {
        public string text;
    }

    public partial class Image : Graphic
    {
        public Sprite sprite;
    }

    public partial class RawImage : Graphic
    {
        public Texture texture;
    }

    /// <summary>A control the player can select and use while it is interactable.</summary>
    [RequireComponent(typeof(RectTransform))]
    public partial class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public partial class Button : Selectable
    {
        /// <summary>Raised when the player presses the button.</summary>
        public UnityEvent onClick = new UnityEvent();
    }

    public partial class Toggle : Selectable
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>A different value raises onValueChanged with it.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>Its range is the scene's: any value is kept, none clamped.</summary>
    public partial class Slider : Selectable
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>A different value raises onValueChanged with it.</summary>
        public float value
        {
            get { return current; }
            set
            {
                if (current == value)
                {
                    return;
                }
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public partial class InputField : Selectable
    {
        public string text = string.Empty;
    }

    public partial class Dropdown : Selectable
    {
        int current;
        public List<OptionData> options = new List<OptionData>();
        /// <summary>Shows the chosen option's text.</summary>
        public Text captionText;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public class OptionData
        {
            public string text;
        }

        /// <summary>A different value with options present is clamped to them, shown in the caption,
        /// then raised with onValueChanged; otherwise nothing changes.</summary>
        public int value
        {
            get { return current; }
            set
            {
                if (value == current || options.Count == 0)
                {
                    return;
                }
                current = System.Math.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(current);
            }
        }

        /// <summary>The caption shows the current option's text, or nothing without options.</summary>
        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = options.Count > 0 ? options[System.Math.Clamp(current, 0, options.Count - 1)].text ?? string.Empty : string.Empty;
            }
        }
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
