/*
 * Links a slider to a float saved in PlayerPrefs under Key, with 50 as the default, and shows its
 * value rounded. The MasterVolume key also sets the global listener volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioButton : MonoBehaviour
{
    public string Key;
    public Text Value;
    public Slider Slider;

    public void Start()
    {
        Slider.value = PlayerPrefs.GetFloat(Key, 50);
        SetValue();
    }

    public void OnLeft()
    {
        Slider.value -= 1;
    }

    public void OnRight()
    {
        Slider.value += 1;
    }

    public void SetValue()
    {
        Value.text = string.Format("{0}", Mathf.RoundToInt(Slider.value));
        PlayerPrefs.SetFloat(Key, Slider.value);
        if (Key == "MasterVolume")
        {
            // The slider value is scaled by 0.01, so 75 becomes a listener volume of 0.75.
            AudioListener.volume = Slider.value * 0.01f;
        }
    }
}
