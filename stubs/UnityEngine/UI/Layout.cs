// Stand-in for UnityEngine.UI's layout and canvas helpers: LayoutRebuilder, ContentSizeFitter, layout groups, RectMask2D, CanvasScaler, DefaultControls (Unity engine, not rebuilt).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Sizes stay as the scripts set them; there is no automatic layout pass.
    public class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }

    public abstract class LayoutGroup : UIBehaviour { }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class RectMask2D : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }

    public static class DefaultControls
    {
        public struct Resources
        {
            public Sprite inputField;
        }
    }
}
