/*
 * Visual states of a UI element, including the hover and focus combinations.
 */
using UnityEngine.EventSystems;

namespace Syvovan.UI
{
    public enum UIState
    {
        Prebuild,
        Normal,
        Hover,
        Disabled,
        Focused,
        FocusedHover
    }
}
