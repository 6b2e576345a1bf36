// Stand-in for UnityEngine.UI's selectables: Selectable, Button, Toggle, Slider, Scrollbar, ScrollRect, InputField, Dropdown (Unity engine, not rebuilt).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public struct ColorBlock
    {
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite selectedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; } = new Navigation { mode = Navigation.Mode.Automatic };
        public ColorBlock colors { get; set; } = new ColorBlock
        {
            highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f), pressedColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 1f),
            selectedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f), disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5f),
        };
        public SpriteState spriteState { get; set; }
        public Transition transition { get; set; } = Transition.ColorTint;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        // As in Unity, a CanvasGroup above that is not interactable makes this not interactable.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group && group.enabled)
                {
                    if (!group.interactable) return false;
                    if (group.ignoreParentGroups) break;
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public enum ToggleTransition { None, Fade }
        public ToggleTransition toggleTransition = ToggleTransition.Fade;
    }

    // A changed value notifies onValueChanged, as in Unity.
    public class Slider : Selectable
    {
        float m_Value;
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public virtual float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        float m_Value;
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        /// <summary>
        /// Setting the value here notifies nobody, whereas Unity's Scrollbar raises onValueChanged
        /// when its value changes.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, 0f, 1f); }
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }
    }

    public class ScrollRect : UIBehaviour
    {
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public float verticalScrollbarSpacing { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        /// <summary>
        /// A stored number only; Unity works it out from where the content sits within the
        /// viewport, and setting it moves the content.
        /// </summary>
        public float verticalNormalizedPosition { get; set; }
        /// <summary>
        /// Does nothing here, whereas Unity sets the scroll velocity to zero.
        /// </summary>
        public virtual void StopMovement() { }
    }

    // Typing is setting text: it notifies onValueChanged, as typed input does in Unity.
    public class InputField : Selectable
    {
        string m_Text = "";
        [System.NonSerialized] bool m_Focused;
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public bool isFocused => m_Focused;
        public string text
        {
            get => m_Text;
            set { var changed = m_Text != (value ?? ""); SetTextWithoutNotify(value); if (changed) onValueChanged.Invoke(m_Text); }
        }
        public void SetTextWithoutNotify(string input)
        {
            m_Text = input ?? "";
            if (textComponent) textComponent.text = m_Text;
        }
        /// <summary>
        /// Focus changes at once here, whereas in Unity ActivateInputField only takes effect on the
        /// field's next update, so isFocused stays false until then.
        /// </summary>
        public void ActivateInputField() => m_Focused = true;
        public void DeactivateInputField() => m_Focused = false;
    }

    public class Dropdown : Selectable
    {
        public RectTransform template { get; set; }
        public Text captionText { get; set; }
        public Text itemText { get; set; }
    }
}
