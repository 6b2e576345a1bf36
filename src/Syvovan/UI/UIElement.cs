/*
 * Holds a visual state per object. SetState redraws the object, either by recoloring its Image
 * with Normal/Hover or by rebuilding it through Layout.BuildProperty. It then passes the state
 * down to descendant UIElements unless NoCascade is set. For pad input, a focus message sets a
 * flag, and LateUpdate searches for the first active, interactable UIFirstFocus and gives it
 * focus.
 */
using UnityEngine;
using UnityEngine.UI;

#nullable enable

namespace Syvovan.UI
{
    public class UIElement : MonoBehaviour
    {
        // Button / Hover
        public bool WithLayout = true;
        /// <summary>
        /// Stops this element's state from reaching its descendant UIElements.
        /// </summary>
        public bool NoCascade = false;
        
        public UIState State = UIState.Normal;
        public LayoutNode? Layout;

        public Color Normal;
        public Color Hover;

        bool FocusTrigger;

        public void SetState(UIState state)
        {
            // An unchanged state returns at once, with no redraw and no cascade.
            if (State == state)
                return;

            State = state;

            UpdateState();
        }

        /// <summary>
        /// Depth-first, parent before children, and inactive subtrees are skipped. A UIFirstFocus
        /// with no Selectable always qualifies.
        /// </summary>
        UIFirstFocus? FindFirstFocus(Transform t)
        {
            if (t.gameObject.activeInHierarchy == false)
                return null;

            var trigger = t.GetComponent<UIFirstFocus>();
            var selectable = t.GetComponent<Selectable>();

            if (trigger)
            {
                if (selectable == null || selectable.IsInteractable())
                    return trigger;
            }

            for (int i = 0; i < t.childCount; ++i)
            {
                var subT = this.FindFirstFocus(t.GetChild(i));

                if (subT)
                    return subT;
            }

            return null;
        }

        private void OnCanvasGroupFocused()
        {
            this.TriggerFocus();
        }

        public void TriggerFocus()
        {
            this.FocusTrigger = true;
        }

        private void LateUpdate()
        {
            if (FocusTrigger == false)
                return;

            // The flag is left set while not on pad, so the focus search runs on a later frame
            // once pad input is active.
            if (InputHandler.IsPad == false)
                return;

            FocusTrigger = false;

            // FirstFocus 경우 우선적으로 인식함
            var trigger = this.FindFirstFocus(this.transform);

            if (trigger == null)
                return;

            InputHandler.Focused = trigger.gameObject;
        }

        void UpdateState()
        {
            if (WithLayout == false || Layout == null)
            {
                var image = GetComponent<Image>();

                if (image)
                {
                    if (State == UIState.Hover)
                        image.color = Hover;
                    else
                        image.color = Normal;
                }
            }
            else
                Layout.BuildProperty(this.gameObject, State);

            if (NoCascade)
                return;

            // The search includes this object and inactive children, hence the self skip. Nested
            // elements are reached both here and by each child's own cascade. UpdateState redraws
            // them even when SetState returned early.
            var elements = GetComponentsInChildren<UIElement>(true);
            foreach (var element in elements)
            {
                if (element == this)
                    continue;

                element.SetState(State);
                element.UpdateState();
            }
        }
    }
}
