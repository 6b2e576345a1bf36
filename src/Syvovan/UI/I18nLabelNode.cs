/*
 * A label build that works on an I18nLabel component instead of a plain Text. Overriding GetLabel
 * is the only change; LabelNode's text, color, size and alignment setup runs unchanged.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace Syvovan.UI
{
    [System.Serializable]
    class I18nLabelNode : LabelNode
    {
        public I18nLabelNode(UILayoutConfig config, string name, LayoutProperty properties) : base(config, name, properties)
        {
        }

        protected override Text GetLabel(GameObject obj)
        {
            return Get<I18nLabel>(obj);
        }
    }
}
