/*
 * Applies the "Sprite", "Sliced" and "Color" layout values to the node's Image component.
 * ButtonNode reuses this build inside its sprite callback.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace Syvovan.UI
{
    [System.Serializable]
    class ImageNode : LayoutNode
    {
        public ImageNode(UILayoutConfig config, string name, LayoutProperty properties) : base(config, name, properties)
        {
        }

        protected override void BuildInternal(GameObject obj, UIState state, LayoutProperty prop)
        {
            Image image = Get<Image>(obj);

            UseSprite(prop, "Sprite", sprite =>
            {
                image.sprite = sprite;
            });

            prop.Use<bool>("Sliced", value =>
            {
                // Sliced uses the sprite's borders for nine-slice stretching. Simple stretches the
                // whole sprite.
                if (value)
                    image.type = Image.Type.Sliced;
                else
                    image.type = Image.Type.Simple;
            });

            UseColor(prop, "Color", color =>
            {
                image.color = color;
            });
        }
    }
}
