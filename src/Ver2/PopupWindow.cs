/*
 * Base popup. Open runs OpenInternal, pushes the popup's CanvasGroup on FocusStack, then runs
 * OpenAfter. Close pops one entry from FocusStack and runs CloseAfter. All three hooks are empty
 * unless overridden.
 */
using Syvovan.UI;
using UnityEngine;

namespace Ver2
{
    [RequireComponent(typeof(CanvasGroup))]
    public class PopupWindow : MonoBehaviour
    {
        public void Open()
        {
            OpenInternal();
            FocusStack.Push(GetComponent<CanvasGroup>());
            OpenAfter();
        }

        protected virtual void OpenInternal() { }
        protected virtual void OpenAfter() { }
        protected virtual void CloseAfter() { }

        public virtual void Close()
        {
            FocusStack.Pop();
            CloseAfter();
        }
    }
}
