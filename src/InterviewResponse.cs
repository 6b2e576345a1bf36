/*
 * Holds one interview answer: an athlete look, a name key and the chosen answer index.
 */
using System;
using ZeroFormatter;

[Serializable]
public class InterviewResponse
{
    public AthleteLooks Look;
    public string NameKey;
    public int Answer;
}
