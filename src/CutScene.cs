/*
 * Plays the intro cut scene. Start plays the music, pushes the layer onto the focus stack and
 * picks one font size that fits every text, then runs CutSceneRoutine. That routine calls RunChat
 * for each text key and swaps the background image between them. Each RunChat fades the background
 * in, types the wrapped text one character at a time, waits until Update clears WaitNext on any
 * key, then fades out. After the last text it opens the new game panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CutScene : MonoBehaviour
{
    public NewGamePanel NewGame;
    public SpriteRenderer Background;
    public List<Sprite> Images;
    public float RunTextSpeed;
    public Text Chat;
    public CanvasGroup Layer;
    public AudioClip BGM;
    public GameObject Next;

    private IEnumerator Routine;
    private bool Done;
    private bool OnNext;
    private bool WaitNext;

    private void Start()
    {
        AudioHandler.PlayBGM(BGM);
        Syvovan.UI.FocusStack.Push(Layer, false);
        CalculateSize();
        Routine = CutSceneRoutine();
        StartCoroutine(Routine);
    }

    private IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(0.2f);
        yield return UIAnimations.Ease(0, 1, EasingFunction.Ease.EaseOutExpo, 0.5f, c =>
        {
            Background.color = new Color(c, c, c, 1);
        });
        yield return new WaitForSeconds(0.2f);
    }

    private IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(0.2f);
        yield return UIAnimations.Ease(1, 0, EasingFunction.Ease.EaseOutExpo, 0.5f, c =>
        {
            Background.color = new Color(c, c, c, 1);
        });
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Wraps the localized text by hand, except for Russian and Chinese, which are returned
    /// unwrapped. Words are added one by one, and when the measured width exceeds the box width
    /// minus 20, the last word moves to a new line. If the wrapped height exceeds the box height
    /// minus 5, five newlines are returned to mark the text as too tall.
    /// </summary>
    public string Build(string key)
    {
        var Lang = PlayerPrefs.GetString("Language", "en");
        if (Lang == "ru" || Lang == "zh-Hans" || Lang == "zh-Hant")
        {
            return I18n.Info.Table.Get(key);
        }

        var message = I18n.Info.Table.Get(key).Split(' ');
        StringBuilder builder = new StringBuilder();

        var generator = Chat.GetGenerationSettings(Chat.rectTransform.rect.size);
        generator.resizeTextForBestFit = false;
        // Measuring at a fixed font size and scale 1 keeps best fit from shrinking the text while
        // widths are tested.
        generator.resizeTextMinSize = generator.resizeTextMaxSize = generator.fontSize;
        generator.scaleFactor = 1;

        builder.Append(message[0]);
        foreach (var a in message.Skip(1))
        {
            builder.Append(' ');
            builder.Append(a);
            if (Chat.cachedTextGeneratorForLayout.GetPreferredWidth(builder.ToString(), generator) > Chat.rectTransform.rect.size.x - 20)
            {
                builder.Remove(builder.Length - a.Length - 1, a.Length + 1);
                builder.AppendLine();
                builder.Append(a);
            }
        }
        if (Chat.cachedTextGeneratorForLayout.GetPreferredHeight(builder.ToString(), generator) > (Chat.rectTransform.rect.size.y - 5))
        {
            return "\n\n\n\n\n";
        }

        return builder.ToString();
    }

    private void CalculateSize()
    {
        var key = new string[] {
            "cutscene.text1",
            "cutscene.text2",
            "cutscene.text3",
            "cutscene.text4",
            "cutscene.text5",
            "cutscene.text6",
            "cutscene.text7",
        };

        // Tries sizes from 40 downward and keeps the first size at which every text wraps to at
        // most two lines. Text that is too tall splits into six pieces on its five newlines, so it
        // always fails this test.
        for (int size = 40; size >= 1; size--)
        {
            Chat.fontSize = size;
            if (key.Select(k =>
            {
                var a = Build(k);
                return a.Split('\n');
            }).Max(e => e.Length) < 3)
            {
                break;
            }
        }
    }

    public void Update()
    {
        // The wait ends even on a key still held from the previous text, because anyKey reports
        // held keys and not only new presses.
        OnNext = Input.anyKey;
        if (WaitNext && OnNext)
        {
            WaitNext = false;
        }

        Next.SetActive(WaitNext);
    }

    IEnumerator RunChat(string key, bool fadein = true, bool fadeout = true)
    {
        if (fadein)
        {
            yield return FadeIn();
        }

        var message = Build(key);
        StringBuilder builder = new StringBuilder();
        foreach (var c in message)
        {
            builder.Append(c);
            Chat.text = builder.ToString();
            yield return new WaitForSeconds(RunTextSpeed);
        }
        WaitNext = true;
        while (WaitNext)
        {
            yield return null;
        }
        Chat.text = "";
        if (fadeout)
        {
            yield return FadeOut();
        }
    }

    private IEnumerator CutSceneRoutine()
    {
        yield return new WaitForSeconds(1);
        yield return RunChat("cutscene.text1");
        Background.sprite = Images[0];
        yield return RunChat("cutscene.text2");
        Background.sprite = Images[1];
        yield return RunChat("cutscene.text3");
        Background.sprite = Images[2];
        yield return RunChat("cutscene.text4");
        Background.sprite = Images[3];
        yield return RunChat("cutscene.text5");
        Background.sprite = Images[4];
        // The last two texts share the final image: text6 fades in but not out, and text7 does
        // neither, so the image stays lit into the new game panel.
        yield return RunChat("cutscene.text6", true, false);
        yield return RunChat("cutscene.text7", false, false);
        Done = true;
        NewGame.Open();
    }
}
