/*
 * Reveals localized messages one character at a time, page by page, through a static API over the
 * single scene instance. View fills the state and starts the Play coroutine, which advances
 * viewIndex and pageIndex on a timer, while ChatViewer polls PlayingMessage each frame. Skip,
 * bound to A, jumps a line ahead or, at the very end, opens the choices or closes the box. Choice
 * then runs the picked callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Keeps a coroutine waiting until the text is fully shown, a choice is open, or nothing plays.
/// </summary>
public class WaitForChatPlayEnd : CustomYieldInstruction
{
    public override bool keepWaiting => Chat.IsRunning;
}

/// <summary>
/// Keeps waiting until the box closes, through Skip without choices or through Choice.
/// </summary>
public class WaitForChatEnd : CustomYieldInstruction
{
    public override bool keepWaiting => Chat.IsPlaying;
}

public class ChoiceInfo
{
    public string Name;
    public delegate void OnChoice();
    public OnChoice Callback;
}

public class MessageInfo
{
    public string Title;
    public string[] Messages;
    public bool IsBigChoice;
    public ChoiceInfo[] Choices;
}

public class Chat : MonoBehaviour
{
    private static Chat instance;
    public InputHandler Input;

    /// <summary>
    /// State is reset and the box hidden before the callback runs, so the callback can open a new
    /// View, which would be dropped while isPlaying were still true.
    /// </summary>
    public static void Choice(int idx)
    {
        instance.isPlaying = false;
        instance.isChocing = false;
        instance.Viewer.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        instance.Info.Choices[idx].Callback();
    }

    public static string NowTitle
    {
        get
        {
            return instance.Info.Title;
        }
    }

    public static string NowPageMessage
    {
        get
        {
            return instance.Info.Messages[instance.pageIndex];
        }
    }

    public static string PlayingMessage
    {
        get
        {
            // Shows at most two lines, the full previous line and the current one up to viewIndex;
            // with TextPerLine 10 and viewIndex 13 it gives chars 0–9, a newline, then chars
            // 10–13.
            var line = instance.viewIndex / instance.TextPerLine;
            var pageStart = line * instance.TextPerLine;
            var viewLastIndex = instance.viewIndex - pageStart + 1;
            var now = NowPageMessage.Substring(pageStart, viewLastIndex);

            if (line != 0)
            {
                var pre = NowPageMessage.Substring((line - 1) * instance.TextPerLine, instance.TextPerLine);
                // Non-breaking spaces keep the Text component from re-wrapping these fixed-width
                // lines at word boundaries.
                return (pre + "\n" + now).Replace(' ', '\u00A0');
            }

            return now.Replace(' ', '\u00A0');
        }
    }

    private bool isPlaying;
    public static bool IsPlaying
    {
        get
        {
            return instance.isPlaying;
        }
    }

    public static bool IsRunning
    {
        get
        {
            // True until the last character of the last page is reached.
            if (!instance.isPlaying || instance.isChocing)
                return false;
            return
                instance.pageIndex != instance.Info.Messages.Length - 1 ||
                instance.viewIndex != NowPageMessage.Length - 1;
        }
    }

    private bool isChocing;
    private Coroutine playRoutine;

    public float PlaySpeed;
    public int TextPerLine;
    private int pageIndex;
    private int viewIndex;
    public GameObject Viewer;
    private MessageInfo Info;
    private void Awake()
    {
        instance = this;
        Input.BindButton(ButtonType.A, h => IsPlaying, OnA);
    }

    public void OnA()
    {
        Skip();
    }

    public static void View(string titleKey, params string[] messageKey)
    {
        View(new Dictionary<string, string>(), titleKey, messageKey);
    }

    public static void View(Dictionary<string, string> param, string titleKey, params string[] messageKey)
    {

        var title = new I18nString(titleKey, I18n.Info.Table, false);
        var messages = messageKey.Select(k => new I18nString(k, I18n.Info.Table, false)).ToArray();
        // With Choices left empty, Skip at the end closes the box instead of opening a choice
        // panel.
        View(new MessageInfo
        {
            Title = title.Build(param),
            Messages = messages.Select(m => m.Build(param)).ToArray(),
            Choices = new ChoiceInfo[] { }
        });
    }

    public static void View(I18nString title, params I18nString[] message)
    {
        View(new MessageInfo
        {
            Title = title.Build(),
            Messages = message.Select(m => m.Build()).ToArray(),
            Choices = new ChoiceInfo[] { }
        });
    }

    public static void View(MessageInfo info)
    {
        // A call made while a message still plays is dropped, not queued.
        if (instance.isPlaying)
            return;

        instance.Info = info;
        instance.viewIndex = 0;
        instance.pageIndex = 0;
        instance.isPlaying = true;

        if (instance.Viewer.GetComponent<ChatViewer>().TitleText)
            instance.Viewer.GetComponent<ChatViewer>().TitleText.text = "";
        instance.Viewer.GetComponent<ChatViewer>().ChatText.text = "";
        instance.Viewer.GetComponent<ChatViewer>().BigChoiceBase.SetActive(false);
        instance.Viewer.GetComponent<ChatViewer>().SmallChoiceBase.SetActive(false);

        instance.Viewer.SetActive(true);

        if (instance.playRoutine != null)
            instance.StopCoroutine(instance.playRoutine);
        instance.playRoutine = instance.StartCoroutine(instance.Play());
    }

    public static void Skip()
    {
        if (!instance.isPlaying || instance.isChocing)
            return;

        if (instance.pageIndex == instance.Info.Messages.Length - 1 && instance.viewIndex == NowPageMessage.Length - 1)
        {
            if (instance.Info.Choices.Length != 0)
            {
                instance.isChocing = true;
                instance.Viewer.GetComponent<ChatViewer>().OpenChoice(instance.Info.IsBigChoice, instance.Info.Choices);
            }
            else
            {
                instance.isPlaying = false;
                instance.Viewer.SetActive(false);
            }

            return;
        }

        // Jumps to the next line's first character, clamped to the page's last one; with
        // TextPerLine 10 on a 25-character page, presses move viewIndex 3 to 10, 20, then 24. Skip
        // never changes pageIndex.
        var end = (instance.viewIndex / instance.TextPerLine + 1) * instance.TextPerLine;
        end = Mathf.Min(end, NowPageMessage.Length - 1);
        instance.viewIndex = end;
    }

    private IEnumerator Play()
    {
        // Runs until viewIndex on the last page reaches its Length, one past the end; PlaySpeed 20
        // reveals a character every 0.05 seconds.
        while (instance.pageIndex != instance.Info.Messages.Length - 1 || viewIndex != NowPageMessage.Length)
        {
            yield return new WaitForSeconds(1f / PlaySpeed);

            instance.viewIndex++;
            if (instance.viewIndex == NowPageMessage.Length && instance.pageIndex < instance.Info.Messages.Length - 1)
            {
                instance.viewIndex = 0;
                instance.pageIndex++;
            }
        }

        // Stepping back to the last character makes IsRunning false and lets Skip's end check
        // match.
        viewIndex = NowPageMessage.Length - 1;
    }
}
