/*
 * InputField that swaps to its Focused sprite state while being edited, adds itself to
 * InputHandler.BlockSwap on each focused frame, and ends editing when a gamepad's A button is
 * pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ConsoleInputField : InputField
{
    private SpriteState Normal;
    private SpriteState Focused;
    protected override void Start()
    {
        base.Start();
        // The sprite state set in the Inspector is kept so Update can restore it once editing
        // stops.
        Normal = spriteState;
        Focused = new SpriteState
        {
            disabledSprite = Normal.disabledSprite,
            highlightedSprite = Normal.highlightedSprite,
            pressedSprite = Normal.pressedSprite,
            selectedSprite = Normal.disabledSprite,
        };
    }

    void Update()
    {
        if (Application.isPlaying)
        {
            if (isFocused)
            {
                InputHandler.BlockSwap.Add(gameObject);
            }
            if (isFocused)
            {
                spriteState = Focused;
            }
            else
            {
                spriteState = Normal;
            }
        }

        var gamepad = UnityEngine.InputSystem.Gamepad.current;
        // Without a connected gamepad only the sprite handling runs.
        if (gamepad == null)
            return;
        if (gamepad.aButton.wasPressedThisFrame)
        {
            DeactivateInputField();
        }
    }
}
