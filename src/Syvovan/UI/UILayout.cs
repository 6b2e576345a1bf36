/*
 * Connects a GameObject to a layout text asset. Build parses the text and creates or updates the
 * GameObject hierarchy, while SetLayout, run once on first enable, parses again and binds the
 * existing UIElements to the parsed nodes. CreateByType maps a type name from the layout text to
 * its node class.
 */
using System;
using UnityEngine;

namespace Syvovan.UI
{
    public class UILayout : MonoBehaviour
    {
        public UILayoutConfig LayoutConfig;

        public TextAsset Layout;

        /// <summary>
        /// Guards SetLayout so the binding happens only once per component instance.
        /// </summary>
        private bool IsInitLayout;

        /// <summary>
        /// Each access parses the text again and returns a fresh tree, so two uses in a row never
        /// share node objects.
        /// </summary>
        private LayoutNode Builder
        {
            get
            {
                var parser = new NodeParser(LayoutConfig);
                var state = new ParsingState(Layout.text);
                var res = parser.Parse(state);
                return res;
            }
        }

        private void OnEnable()
        {
            SetLayout();
        }

        public void SetLayout()
        {
            if (IsInitLayout)
            {
                return;
            }

            IsInitLayout = true;
            // Binding starts from this object's UIElement; the walk over its children is done by
            // LayoutNode.SetLayout.
            Builder.SetLayout(GetComponent<UIElement>());
        }

        public void Build()
        {
            Builder.Build(gameObject);
        }

        /// <summary>
        /// Unknown type names throw InvalidOperationException, and the name matching is
        /// case-sensitive.
        /// </summary>
        public static LayoutNode CreateByType(UILayoutConfig config, string type, string name, LayoutProperty property)
        {
            LayoutNode node = null;

            switch (type)
            {
                case "Empty":
                    node = new LayoutNode(config, name, property);
                    break;
                case "Image":
                    node = new ImageNode(config, name, property);
                    break;
                case "Label":
                    node = new LabelNode(config, name, property);
                    break;
                case "I18nLabel":
                    node = new I18nLabelNode(config, name, property);
                    break;
                case "Button":
                    node = new ButtonNode(config, name, property);
                    break;
                case "List":
                    node = new ListNode(config, name, property);
                    break;
                case "Grid":
                    node = new GridNode(config, name, property);
                    break;
                case "Dropdown":
                    node = new DropdownNode(config, name, property);
                    break;
                default:
                    throw new InvalidOperationException("invalid node type: " + type);
            }

            return node;
        }
    }
}
