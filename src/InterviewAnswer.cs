/*
 * Fills each answer label with its option's localization key and passes the chosen index on to the
 * interview contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ver2;

public class InterviewAnswer : MonoBehaviour
{
    public List<I18nLabel> Answers;

    [NonSerialized]
    InterviewContents Contents;

    public void Init(InterviewContents contents, string key)
    {
        Contents = contents;
        for (int i = 0; i < Answers.Count; i++) {
            // Label i gets key select[i] for this topic, so the list order must match the option
            // order.
            Answers[i].text = $"news.interview.{key}.select[{i}]";
        }
    }

    public void Answer(int index)
    {
        Contents.Answer(index);
    }
}
