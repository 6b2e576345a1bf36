/*
 * Creates one chat line with a random nickname in a random colour and then resizes its rect to the
 * height of the text.
 */
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;

public class StreamingChat : MonoBehaviour
{
    public UILayoutConfig Layout;
    public StreamingConfig Config;

    public void Init(string chat)
    {
        // Colours are written as hex for the rich-text color tags below.
        var color = ColorUtility.ToHtmlStringRGB(Config.NickColors.RandomSelect(new UnityRandom()));
        var name = Config.RandomNick;
        var chatColor = ColorUtility.ToHtmlStringRGB(Layout.GetColor("DarkGrey"));
        var msg = $"<color=#{color}>{name} :</color> <color=#{chatColor}>{chat}</color>";

        GetComponent<Text>().text = msg;

        var width = GetComponent<RectTransform>().sizeDelta.x;
        // The height is measured at the current width with best fit turned off and a scale of 1,
        // so it is based on the plain font size.
        var set = GetComponent<Text>().GetGenerationSettings(new Vector2(width, 300));
        set.resizeTextForBestFit = false;
        set.resizeTextMinSize = set.resizeTextMaxSize = set.fontSize;
        set.scaleFactor = 1.0f;
        var height = GetComponent<Text>().cachedTextGeneratorForLayout.GetPreferredHeight(msg, set);

        GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
    }
}
