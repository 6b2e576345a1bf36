/*
 * Binds gamepad Y to Process, enabled while the handler's State is below 100.
 */
using UnityEngine;


public class ProcessButton : MonoBehaviour
{
    public InputHandler Input;
    public GameDataHandler DataHandler;

    private void Awake()
    {
        Input.BindButton(ButtonType.Y, h => h.State < 100, Process);
    }

    public void Process()
    {
    }
}
