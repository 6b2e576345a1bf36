/*
 * Builds a Unity Dropdown and the child tree it needs: a caption Label, plus a Template holding
 * Viewport, Content and one Item with a Background and a Label. Root image settings come from
 * "Background", "BackgroundColor" and "Sliced". "NormalText" picks Text or I18nLabel for both
 * labels, and those label components are touched only in the Normal state. The template is wired
 * as a masked ScrollRect and left inactive. The "Item" sub-layout sets row height, label layout
 * and fonts, and the row background's normal and hover colors.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace Syvovan.UI
{
    public class DropdownNode : LayoutNode
    {
        public DropdownNode(UILayoutConfig config, string name, LayoutProperty properties) : base(config, name, properties)
        {
        }

        protected override void BuildInternal(GameObject obj, UIState state, LayoutProperty prop)
        {
            Declare<UIHover>(obj, true);
            Declare<FocusHandler>(obj, true);

            // The child names form a fixed tree, Template > Viewport > Content > Item >
            // Background/Label, and later steps address each level through these local references.
            var label = DeclareChild(obj, "Label");
            var template = DeclareChild(obj, "Template");
            var viewport = DeclareChild(template, "Viewport");
            var content = DeclareChild(viewport, "Content");
            var item = DeclareChild(content, "Item");
            var itemBackground = DeclareChild(item, "Background");
            var itemLabel = DeclareChild(item, "Label");
            
            Declare<Image>(obj, true);

            UseSprite(prop, "Background", sprite =>
            {
                Get<Image>(obj).sprite = sprite;
            });

            UseColor(prop, "BackgroundColor", color =>
            {
                Get<Image>(obj).color = color;
            });

            prop.Use<bool>("Sliced", value =>
            {
                if (value)
                    Get<Image>(obj).type = Image.Type.Sliced;
                else
                    Get<Image>(obj).type = Image.Type.Simple;
            });

            Declare<Dropdown>(obj, true);


            // Defaults to I18nLabel labels. It must be assigned before the state checks below,
            // because every label branch in this method reads it.
            bool isNormal = false;
            prop.Use<bool>("NormalText", b =>
            {
                isNormal = b;
            });

            // Label components are declared only in the Normal state. Every later Get of Text or
            // I18nLabel is guarded the same way, so other states never reach a missing component.
            if (state == UIState.Normal)
            {
                if (isNormal)
                    Declare<Text>(label, true);
                else
                    Declare<I18nLabel>(label, true);
            }

            Declare<Image>(template, true);
            Declare<ScrollRect>(template, true);

            FillX(template, 0, 0, 150, 0);
            // A top-center pivot makes the popup's top edge the reference point, and the anchored
            // y of 2 shifts that edge up by 2 units.
            Get<RectTransform>(template).pivot = new Vector2(0.5f, 1f);
            Get<RectTransform>(template).anchoredPosition = new Vector2(0f, 2f);

            // The mask clips the list rows to the viewport rect while the ScrollRect moves
            // Content.
            Declare<RectMask2D>(viewport, true);

            Fill(viewport, 0, 0, 0, 0);

            Declare<Toggle>(item, true);
            Declare<UIHover>(item, true);
            Declare<FocusHandler>(item, true);

            // WithLayout false makes UIElement.UpdateState skip the layout rebuild. The Item has
            // no Image, so its own recolor does nothing, but its cascade passes Hover/Normal on to
            // the Background's UIElement.
            Declare<UIElement>(item, true);
            Get<UIElement>(item).WithLayout = false;
            Get<Toggle>(item).transition = Selectable.Transition.None;


            // Without a toggle transition, the checked state is not animated on the row's graphic.
            Get<Toggle>(item).toggleTransition = Toggle.ToggleTransition.None;

            if (state == UIState.Normal)
            {
                if (isNormal)
                    Declare<Text>(itemLabel, true);
                else
                    Declare<I18nLabel>(itemLabel, true);
            }

            Declare<Image>(itemBackground, true);

            Declare<UIElement>(itemBackground, true);
            Get<UIElement>(itemBackground).WithLayout = false;

            // Linking content and viewport lets the ScrollRect scroll Content inside the masked
            // Viewport.
            Get<ScrollRect>(template).content = Get<RectTransform>(content);
            Get<ScrollRect>(template).viewport = Get<RectTransform>(viewport);

            Get<Dropdown>(obj).transition = Selectable.Transition.None;

            if (state == UIState.Normal)
            {
                if (isNormal)
                {
                    Get<Dropdown>(obj).captionText = Get<Text>(label);
                    Get<Dropdown>(obj).itemText = Get<Text>(itemLabel);
                }
                else
                {
                    // I18nLabel is assigned to the Text-typed caption and item fields, so it is a
                    // Text subclass.
                    Get<Dropdown>(obj).captionText = Get<I18nLabel>(label);
                    Get<Dropdown>(obj).itemText = Get<I18nLabel>(itemLabel);
                }
            }

            Get<Dropdown>(obj).template = Get<RectTransform>(template);

            // 활성화/비활성화 보다는 옵션 꺼내는 편이 맞는데,
            // 아직 자기 자신을 디자인으로 간주하지 않으니, 그럼 이렇게 비활성화 상태로 만들어둠
            template.SetActive(false);

            prop.Use<LayoutProperty>("Item", itemLayout =>
            {
                itemLayout.Use<float>("Height", height =>
                {
                    // Content and Item receive the same height value, so the Item's height is the
                    // row height.
                    FillX(content, 0, 0, height, 1);
                    FillX(item, 0, 0, height, 1);
                });

                // The caption and the row label share the Item layout, so both get the same
                // position, size and font.
                SetLayout(label, itemLayout);
                Fill(itemBackground, 0, 0, 0, 0);
                SetLayout(itemLabel, itemLayout);

                if (state == UIState.Normal)
                {
                    if (isNormal)
                    {
                        InitLabel(Get<Text>(label), itemLayout);
                        InitLabel(Get<Text>(itemLabel), itemLayout);
                    }
                    else
                    {
                        InitLabel(Get<I18nLabel>(label), itemLayout);
                        InitLabel(Get<I18nLabel>(itemLabel), itemLayout);
                    }
                }

                UseSprite(itemLayout, "Background", sprite =>
                {
                    Get<Image>(itemBackground).sprite = sprite;
                });

                // BackgroundColor also becomes UIElement.Normal, which UpdateState restores when
                // the row leaves Hover. HoverColor only stores the hover tint.
                UseColor(itemLayout, "BackgroundColor", color =>
                {
                    Get<Image>(itemBackground).color = color;
                    Get<UIElement>(itemBackground).Normal = color;
                });

                UseColor(itemLayout, "HoverColor", color =>
                {
                    Get<UIElement>(itemBackground).Hover = color;
                });
            });
        }

        /// <summary>
        /// SetSize runs before sizer.Size is read, so the font lookup under the "ko" key sees the
        /// size from this layout. The font and fontSize from that setting then replace the label's
        /// own.
        /// </summary>
        void InitLabel(Text label, LayoutProperty prop)
        {
            label.alignByGeometry = true;

            var sizer = Get<Ver2.TextResizer>(label.gameObject);

            SetSize(sizer, prop);

            SetAlign(label, prop);

            var fontSet = sizer.FontConfig.GetSetting(sizer.Size, "ko");

            label.font = fontSet.FontType;
            label.fontSize = fontSet.Size;
        }
    }
}
