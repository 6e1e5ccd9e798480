// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and TextMeshPro
// (TMPro): the components keep their values; the host fires clicks and pointer events. Written from the
// game's calls; not Unity's or TextMeshPro's code.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();
        /// <summary>
        /// Only AddListener is offered here; Unity's UnityEvent also has Invoke and RemoveListener.
        /// </summary>
        public void AddListener(UnityAction call) => listeners.Add(call);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
        internal override string Describe() => $"color {color}";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        internal override string Describe() => $"{sprite?.name} color {color}";
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor;
    }

    public class Selectable : Component
    {
        /// <summary>
        /// Every state starts white here, whereas Unity's default ColorBlock tints the highlighted,
        /// pressed and selected states grey.
        /// </summary>
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, selectedColor = Color.white };
        internal override string Describe() => $"normal {colors.normalColor}";
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : Events.UnityEvent { }
    }

    public class InputField : Selectable
    {
        public string text = "";
        internal override string Describe() => $"\"{text}\"";
    }
}

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
        internal override string Describe() => $"\"{text}\" color {color}";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        string _text = "";
        /// <summary>
        /// Setting text here fires no onValueChanged, unlike TextMeshPro's input field.
        /// </summary>
        public string text { get => _text; set { _text = value; if (textComponent != null) textComponent.text = value; } }
        public TMP_Text textComponent;
        public Graphic placeholder;
        internal override string Describe() => $"\"{text}\"";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
