/*
 * Builds a vertical scrolling list on a GameObject. The root gets a ScrollRect, with a masked
 * Viewport that holds a Content rectangle, and a right-hand Scrollbar whose Sliding area holds the
 * Handle. Every piece comes from the find-or-create helpers in LayoutNode, so a rebuild reuses
 * existing children and components. Geometry comes from the optional Scroll.Size value or from
 * built-in defaults, and the Scroll section can also change the sprites and colours of the bar and
 * its background.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Syvovan.UI
{
    [Serializable]
    internal class ListNode : LayoutNode
    {
        public ListNode(UILayoutConfig config, string name, LayoutProperty properties) : base(config, name, properties)
        {
        }

        /// <summary>
        /// Declare(..., true) only adds a component when it is missing, and DeclareChild only
        /// creates a child when no child of that name exists, so calling this again on an already
        /// built object leaves the hierarchy in place.
        /// </summary>
        protected override void BuildInternal(GameObject obj, UIState state, LayoutProperty prop)
        {
            Declare<UIList>(obj, true);
            Declare<ScrollRect>(obj, true);
            var viewport = DeclareChild(obj, "Viewport");
            Declare<RectMask2D>(viewport, true);
            Declare<Image>(viewport, true);
            Get<Image>(viewport).sprite = Config.GetSprite("White");
            Declare<RectTransform>(viewport, true);
            // A zero alpha hides the viewport's Image while the component stays on the object.
            viewport.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            var content = DeclareChild(viewport, "Content");
            Declare<RectTransform>(content, true);
            var scrollbar = DeclareChild(obj, "Scrollbar");
            Declare<RectTransform>(content, true);
            Declare<Scrollbar>(scrollbar, true);
            Declare<Image>(scrollbar, true);
            Get<Image>(scrollbar).sprite = Config.GetSprite("White");
            var sliding = DeclareChild(scrollbar, "Sliding");
            Declare<RectTransform>(sliding, true);
            var handle = DeclareChild(sliding, "Handle");
            Declare<Image>(handle, true);
            Get<Image>(handle).sprite = Config.GetSprite("White");

            // set component
            Get<ScrollRect>(obj).content = Get<RectTransform>(content);
            Get<ScrollRect>(obj).viewport = Get<RectTransform>(viewport);
            Get<ScrollRect>(obj).horizontal = false;
            Get<ScrollRect>(obj).verticalScrollbar = Get<Scrollbar>(scrollbar);
            Get<ScrollRect>(obj).verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.Permanent;
            Get<ScrollRect>(obj).verticalScrollbarSpacing = 0;
            Get<Scrollbar>(scrollbar).interactable = true;
            // Navigation is a struct, so it is copied, changed and assigned back; setting a field
            // on the property result directly would not compile.
            var nav = Get<Scrollbar>(scrollbar).navigation;
            nav.mode = Navigation.Mode.None;
            Get<Scrollbar>(scrollbar).navigation = nav;
            Get<Scrollbar>(scrollbar).direction = Scrollbar.Direction.BottomToTop;
            Get<Scrollbar>(scrollbar).transition = Selectable.Transition.None;
            Get<Scrollbar>(scrollbar).handleRect = Get<RectTransform>(handle);
            Get<Scrollbar>(scrollbar).targetGraphic = Get<Image>(scrollbar);

            // Records whether Scroll.Size was applied, so the default geometry below runs only
            // when it was not.
            var sizeSet = false;

            prop.Use<LayoutProperty>("Scroll", scroll =>
            {
                scroll.Use<float>("Size", size =>
                {
                    // The viewport leaves a strip of size + 3 on the right, and the scrollbar is
                    // size wide, so there is a 3 unit gap between them. For example, Size 6 gives
                    // a right inset of 9 and a 6-wide bar.
                    Fill(viewport, 0, size + 3, 0, 0);
                    // Content spans the full width, hangs from the viewport's top edge and is 300
                    // tall.
                    FillX(content, 0, 0, 300, 1);
                    FillY(scrollbar, size, 0, 0);
                    Fill(sliding, 0, 0, 0, 0);
                    Fill(handle, 1, 1, 1, 1);
                    sizeSet = true;
                });

                UseSprite(scroll, "Background", bg => { Get<Image>(scrollbar).sprite = bg; });
                UseColor(scroll, "BackgroundColor", bgColor => { Get<Image>(scrollbar).color = bgColor; });
                UseSprite(scroll, "Bar", bar => { Get<Image>(handle).sprite = bar; });
                UseColor(scroll, "BarColor", barColor => { Get<Image>(handle).color = barColor; });
            });

            // These defaults are the same geometry that Scroll.Size = 6 produces.
            if (!sizeSet)
            {
                Fill(viewport, 0, 9, 0, 0);
                FillX(content, 0, 0, 300, 1);
                FillY(scrollbar, 6, 0, 0);
                Fill(sliding, 0, 0, 0, 0);
                Fill(handle, 1, 1, 1, 1);
            }
        }
    }
}
