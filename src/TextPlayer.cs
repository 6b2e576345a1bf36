/*
 * Types a localized line into Label, one character per TimePerChar, inside PlayRoutine. The A
 * button skips the typing or, once the text is complete, hides Chat. IsPlaying doubles as the
 * running flag and the pause flag, so both Pause and a '&' marker halt the loop. The wait
 * instructions poll IsPlaying and Chat's active state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 对话框文字播报器
/// </summary>
public class TextPlayer : MonoBehaviour
{
    public float TimePerChar; //播报速度
    public GameObject Chat; //对话框对象
    public GameObject Button; //确认按钮
    public Text Label; //文本

    /// <summary>
    /// This is false before play, at a pause marker, after Pause(true) and after completion; the
    /// wait instructions read it.
    /// </summary>
    public bool IsPlaying; //正在播报

    private bool CompletePlaying; //播报完成

    private bool IsSkip; //跳过

    public InputHandler Input; //输入handler

    private void Start()
    {
        Input.BindButton(ButtonType.A, 0, OnA);
    }

    public void OnA()
    {
        // Both checks run on one press. A skip leaves CompletePlaying false until the loop
        // finishes, so that press does not also close the dialog.
        if (!CompletePlaying && IsPlaying) Skip();
        if (CompletePlaying) End(); //确认按钮，如果没播放完则跳过，播放完则关闭
    }

    /// <summary>
    /// 播报i18n文字
    /// </summary>
    /// <param name="key"></param>
    public void Play(string key)
    {
        Play(key, new Dictionary<string, string>());
    }

    public void Play(string key, Dictionary<string, string> data)
    {
        var str = new I18nString(key, I18n.Info.Table, false).Build(data);
        Label.text = "";
        StartCoroutine(PlayRoutine(str));
    }

    private IEnumerator PlayRoutine(string str)
    {
        IsPlaying = true;
        CompletePlaying = false;
        Chat.SetActive(true);
        Button.SetActive(false);
        var pre = new StringBuilder(); //始终保持基础字符串不变
        var suf = new StringBuilder(); //额外字符串
        var index = 0;
        var isInColor = false;
        var usePause = false; //是否使用了一次暂停
        while (index < str.Length)
        {
            while (!IsPlaying) yield return null; //暂停

            // While skipping, no wait is taken, so the rest of the text up to a pause marker is
            // built in the same frame.
            if (!IsSkip) yield return new WaitForSeconds(TimePerChar);
            if (str[index] == '#') //转换颜色
            {
                if (isInColor)
                {
                    isInColor = false;
                    pre.Append("</color>");
                    suf.Clear();
                    index++;
                }
                else
                {
                    isInColor = true;
                    // The seven characters starting at '#' become the tag, so "#ff0000" gives
                    // <color=#ff0000>. The next '#' closes it, and suf holds the closing tag
                    // meanwhile so the partial text stays valid markup.
                    pre.Append("<color=" + str.Substring(index, 7) + ">");
                    suf.Append("</color>");
                    index += 7;
                }
            }
            else if (str[index] == '&' && !usePause) //暂停
            {
                // Only the first '&' pauses; later ones fall through to the last branch and are
                // shown. Skip is also reset here, so typing is timed again after resuming.
                IsPlaying = false;
                IsSkip = false;
                usePause = true;
                index++;
            }
            else if (str[index] == '|') //换行
            {
                pre.AppendLine();
                index++;
            }
            else
            {
                pre.Append(str[index]);
                index++;
            }

            Label.text = $"{pre}{suf}";
        }

        IsSkip = false;
        IsPlaying = false;
        CompletePlaying = true;
        Button.SetActive(true);
        while (Chat.activeSelf) yield return null;
    }

    public void Skip()
    {
        IsSkip = true;
    }

    public void End()
    {
        Chat.SetActive(false);
    }

    public void Pause(bool pause)
    {
        IsPlaying = !pause;
    }
}
