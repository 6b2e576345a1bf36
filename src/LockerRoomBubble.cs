/*
 * Shows a speech bubble. It word-wraps the text to a fixed width, sizes itself to fit, fades in,
 * types the text one character at a time, waits a second and fades out. Wrapping is measured with
 * the Text component's layout generator, with best-fit turned off and the scale fixed, so
 * measurements use the plain font size.
 */
using System.Linq;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0660
#pragma warning disable CS0661

public class LockerRoomBubble : MonoBehaviour
{
    public Text Chat;
    public float Width = 170f;

    public System.Collections.IEnumerator Run(string text, float speed)
    {
        Chat.text = "";
        string[] words = text.Split(' ');
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // The 300 height is only room for the measurer; only the width limits the lines.
        var settings = Chat.GetGenerationSettings(new Vector2(Width, 300f));
        settings.resizeTextForBestFit = false;
        settings.resizeTextMinSize = settings.resizeTextMaxSize = settings.fontSize;
        settings.scaleFactor = 1f;

        // Split always returns at least one element, so words[0] exists even for an empty string.
        builder.Append(words[0]);
        foreach (string word in words.Skip(1))
        {
            builder.Append(' ');
            builder.Append(word);
            // A line breaks once it would exceed Width minus 20, which is 150 for the default 170.
            if (Chat.cachedTextGeneratorForLayout.GetPreferredWidth(builder.ToString(), settings) > Width - 20f)
            {
                // Removes the space and word just added and restarts the word on a new line. A
                // single word wider than the limit still sits alone on its line.
                builder.Remove(builder.Length - word.Length - 1, word.Length + 1);
                builder.AppendLine();
                builder.Append(word);
            }
        }

        // Adds padding of 22 in width and 26 in height around the measured text.
        float width = Chat.cachedTextGeneratorForLayout.GetPreferredWidth(builder.ToString(), settings) + 22;
        float height = Chat.cachedTextGeneratorForLayout.GetPreferredHeight(builder.ToString(), settings) + 26;
        GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        text = builder.ToString();
        builder.Clear();

        yield return UIAnimations.Ease(0f, 1f, EasingFunction.Ease.EaseOutExpo, 0.2f,
        (alpha) =>
        {
            GetComponent<CanvasGroup>().alpha = alpha;
        });

        // speed is the total typing time: 2 seconds over 40 characters waits 0.05 per character,
        // and inserted line breaks count as characters.
        float perText = speed / text.Length;
        for (int i = 0; i < text.Length; i++)
        {
            builder.Append(text[i]);
            Chat.text = builder.ToString();
            yield return new WaitForSeconds(perText);
        }
        yield return new WaitForSeconds(1f);
        yield return UIAnimations.Ease(1f, 0f, EasingFunction.Ease.EaseOutExpo, 0.2f,
        (alpha) =>
        {
            GetComponent<CanvasGroup>().alpha = alpha;
        });
    }
}
