/*
 * Builds a button on top of the image build: it declares hover and focus handlers and gets a
 * Button. Inside the "Sprite" callback it runs the image build and links the Button to the Image.
 * It also turns off the Button's own visual transition.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

#nullable enable

namespace Syvovan.UI
{
    [System.Serializable]
    class ButtonNode : ImageNode
    {
        public ButtonNode(UILayoutConfig config, string name, LayoutProperty properties) : base(config, name, properties)
        {
        }

        protected override void BuildInternal(GameObject obj, UIState state, LayoutProperty prop)
        {
            Declare<UIHover>(obj, true);
            Declare<FocusHandler>(obj, true);

            Button button = Get<Button>(obj);

            UseSprite(prop, "Sprite", sprite =>
            {
                // The image build and the Button.image link both sit inside the sprite callback,
                // so they happen only when UseSprite invokes it.
                base.BuildInternal(obj, state, prop);

                button.image = Get<Image>(obj);
            });
            // With Transition.None the Selectable applies no tint or sprite swap of its own, so
            // hover colors come from UIElement state handling instead.
            button.transition = Selectable.Transition.None;
        }
    }
}
