// Stand-in for Unity's Input System package: InputValue, PlayerInput, Gamepad, ButtonControl (Unity package, not rebuilt).
namespace UnityEngine.InputSystem
{
    // The value of an action, as PlayerInput sends it to the On<Action>(InputValue) messages.
    public class InputValue
    {
        readonly object m_Value;
        public InputValue(object value) { m_Value = value; }
        public TValue Get<TValue>() where TValue : struct => m_Value is TValue v ? v : default;
        public bool isPressed => m_Value is float f ? f >= 0.5f : m_Value is bool b && b;
    }

    public class PlayerInput : MonoBehaviour
    {
        public string currentControlScheme { get; set; } = "Keyboard&Mouse";
    }

    // No gamepad is attached unless one is set as current.
    public class Gamepad
    {
        public static Gamepad current { get; set; }
        public Controls.ButtonControl aButton { get; } = new Controls.ButtonControl();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        public bool wasPressedThisFrame { get; set; }
    }
}
