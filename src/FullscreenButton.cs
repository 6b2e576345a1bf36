/*
 * Toggles fullscreen through ResolutionManager and each frame sets State to the localization key
 * for fullscreen or windowed mode.
 */
using UnityEngine;

public class FullscreenButton : MonoBehaviour
{
    public I18nLabel State;

    public void Toggle()
    {
        ResolutionManager.Instance.ToggleFullscreen();
    }

    void Update()
    {
        if (Screen.fullScreen)
        {
            State.text = "setting.fullscreen";
        }
        else
        {
            State.text = "setting.window";
        }
    }
}
