/*
 * Sets up a Text label from layout values: text, color, size through the TextResizer, and
 * alignment. Best fit is turned off only in the Normal state.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace Syvovan.UI
{
    #nullable enable
    [System.Serializable]
    class LabelNode : LayoutNode
    {
        public LabelNode(UILayoutConfig config, string name, LayoutProperty properties) : base(config, name, properties)
        {
        }

        /// <summary>
        /// This is the hook subclasses override; I18nLabelNode returns its I18nLabel here.
        /// </summary>
        protected virtual Text GetLabel(GameObject obj)
        {
            return Get<Text>(obj);
        }

        protected override void BuildInternal(GameObject obj, UIState state, LayoutProperty prop)
        {
            var label = GetLabel(obj);

            label.alignByGeometry = true;

            Ver2.TextResizer sizer = Get<Ver2.TextResizer>(obj);

            prop.Use<string>("Text", text =>
                {
                    label.text = text;
                });

            if (state == UIState.Normal)
                label.resizeTextForBestFit = false;

            UseColor(prop, "Color", color =>
            {
                label.color = color;
            });

            // Resize runs after SetSize so the size from this layout is the one the resizer
            // applies.
            SetSize(sizer, prop);

            sizer.Resize();

            SetAlign(label, prop);
        }
    }
}
