/*
 * A news entry for an interview that stays pending until it is answered. It passes fixed title and
 * pre-ask text keys with empty parameter maps to News, and records the reporter, question types
 * and chosen answer.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class InterviewNews : News
{
    public string Key;
    public bool IsComplete;
    public int ReporterIndex;
    public int AnswerIndex;
    public List<int> Types;
    public List<InterviewResponse> Positive = new List<InterviewResponse>();
    public List<InterviewResponse> Negative = new List<InterviewResponse>();

    public InterviewNews(SeasonTime date, string key, int reporterIndex, List<int> types) : base(date, "news.interview.title", new Dictionary<string, string>(), "news.interview.pre_ask", new Dictionary<string, string>())
    {
        Key = key;
        ReporterIndex = reporterIndex;
        IsComplete = false;
        Types = types;
    }

    public override int Type => 8;
    /// <summary>
    /// The entry asks for confirmation only while IsComplete is false, so setting it true releases
    /// the confirmation.
    /// </summary>
    public override bool NeedConfirm => !IsComplete;
}
