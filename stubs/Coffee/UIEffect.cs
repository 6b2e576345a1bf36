// Stand-in for the UIEffect package's Coffee.UIExtensions.UIEffect and EffectMode (Unity package, not rebuilt).
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public enum EffectMode { None = 0, Grayscale = 1, Sepia = 2, Nega = 3, Pixel = 4 }

    public class UIEffect : BaseMeshEffect
    {
        public EffectMode effectMode { get; set; }
        public float effectFactor { get; set; } = 1f;
    }
}
