/*
 * Steps the volume while pad A is held on this focused button. A press steps once. After a delay
 * it keeps stepping until A is released or focus moves away.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour
{
    public bool IsLeft;

    bool Pressed = false;
    public AudioButton Audio;
    float PressTime;

    void Start()
    {
        var pad = GameObject.FindGameObjectWithTag("InputHandler").GetComponent<InputHandler>();
        pad.BindButton(ButtonType.A, h => InputHandler.IsPad && InputHandler.Focused == gameObject, OnPress);
        pad.BindRelease(ButtonType.A, 0, OnRelease);
    }

    public void OnPress()
    {
        Pressed = true;
        // Starting at -0.6 against the 0.025 threshold gives about 0.625 seconds before the first
        // repeat.
        PressTime = -0.6f;
        UpdateVolume();
    }

    void UpdateVolume()
    {
        if (IsLeft)
        {
            Audio.OnLeft();
            return;
        }
        Audio.OnRight();
    }

    public void OnRelease()
    {
        Pressed = false;
    }

    void Update()
    {
        // Moving pad focus away also ends the hold.
        if (Pressed && InputHandler.IsPad && InputHandler.Focused != gameObject)
        {
            Pressed = false;
        }

        if (!Pressed)
        {
            return;
        }

        PressTime += Time.deltaTime;
        if (PressTime >= 0.025f)
        {
            UpdateVolume();
            // Reset to 0, so repeats come every 0.025 seconds but at most once per frame.
            PressTime = 0;
        }
    }
}
