/*
 * Two UI helpers. InactiveOnPopup hides a target while the top of FocusStack is a popup.
 * TextResizer applies a FontSetting to a Text and, when the setting asks, searches for the largest
 * font size whose wrapped text fits the rect height. Resize runs on enable and calls LateUpdate
 * once; after that, LateUpdate refits only when the text changes.
 */
using UnityEngine;
using UnityEngine.UI;

using Syvovan.UI;

namespace Ver2
{
    public class InactiveOnPopup : MonoBehaviour
    {
        public GameObject Target;

        void Update()
        {
            var group = FocusStack.Top;
            // GetComponent returns null when the top group has no PopupWindow, which the bool
            // conversion reads as false.
            Target.gameObject.SetActive(!group.GetComponent<PopupWindow>());
        }
    }
    
    public class TextResizer : MonoBehaviour
    {
        public FontConfig FontConfig;
        public int Size;


        public bool IgnoreLineSpace;
        public bool IgnoreWidthChinese;
        public bool IgnoreChinese;

        private Text TextComponent;
        private FontSetting Setting;
        private string PreText;

        void OnEnable()
        {
            Resize();
        }

        public void Resize()
        {
            TextComponent = GetComponent<Text>();
            Setting = FontConfig.GetSetting(Size);

            TextComponent.font = Setting.FontType;
            TextComponent.fontSize = Setting.Size;
            if (!IgnoreLineSpace)
            {
                TextComponent.lineSpacing = Setting.LineSpacing;
            }

            TextComponent.verticalOverflow = VerticalWrapMode.Truncate;
            // Unity's best-fit is used only when the setting allows a range of sizes.
            TextComponent.resizeTextForBestFit = Setting.MinSize != Setting.Size;
            if (TextComponent.resizeTextForBestFit)
            {
                TextComponent.resizeTextMinSize = Setting.MinSize;
                TextComponent.resizeTextMaxSize = Setting.Size;
            }

            // Clearing PreText forces UpdateChinese to remeasure even if the text is unchanged,
            // unless the text is empty.
            PreText = "";

            LateUpdate();
        }

        public void LateUpdate()
        {
            if (IgnoreChinese || !Setting.ResizeUpdate) return;
            
            UpdateChinese();
        }

        public void UpdateChinese()
        {
            if (TextComponent.text == PreText) return;
            PreText = TextComponent.text;

            // Best-fit and truncation are turned off so that the manual search below decides the
            // size.
            TextComponent.resizeTextForBestFit = false;
            TextComponent.verticalOverflow = VerticalWrapMode.Overflow;

            var rt = GetComponent<RectTransform>();
            Vector2 rectSize = rt.rect.size;
            rectSize.x -= 2f;
            // Measuring at the width minus 2 with unbounded height lets the generator wrap freely.
            // A preferred-size fitter or IgnoreWidthChinese later lifts the width or height limit.
            rectSize.y = 999999f;

            var fitter = GetComponent<ContentSizeFitter>();
            float height = rt.rect.height;
            if (fitter)
            {
                if (fitter.verticalFit == ContentSizeFitter.FitMode.PreferredSize)
                {
                    height = 99999f;
                }
                if (fitter.horizontalFit == ContentSizeFitter.FitMode.PreferredSize)
                {
                    rectSize.x = 99999f;
                }
            }
            if (IgnoreWidthChinese)
            {
                rectSize.x = 99999;
            }

            // Tries sizes from Size down to MinSize and keeps the first whose height is within
            // height + 2; if none fits, MinSize remains. Example: with a rect height of 60 and
            // heights of 70, 66 and 61 at sizes 30, 29 and 28, size 28 is picked.
            TextComponent.fontSize = Setting.MinSize;
            for (int i = Setting.Size; i >= Setting.MinSize; --i)
            {
                TextGenerationSettings settings = TextComponent.GetGenerationSettings(rectSize);
                settings.fontSize = i;
                settings.resizeTextForBestFit = false;
                settings.resizeTextMinSize = settings.resizeTextMaxSize = i;
                settings.lineSpacing = TextComponent.lineSpacing;
                settings.scaleFactor = 1f;
                settings.generateOutOfBounds = true;
                if (TextComponent.cachedTextGeneratorForLayout.GetPreferredHeight(TextComponent.text, settings) <= height + 2f)
                {
                    TextComponent.fontSize = i;
                    return;
                }
            }
        }
    }
}
