/*
 * Holds one recruitment slot's state, timer, type and tab. Result keeps the recruited athlete.
 */
using ActionT = System.Action<Newtonsoft.Json.JsonSerializer>;
using System;
using FuncT = System.Func<Newtonsoft.Json.JsonSerializer>;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class RecruitInfo
{
    public enum State
    {
        Empty = 0,
        Progress,
        Result,
    }
    public State NowState;
    public int Wait;
    public string Type;
    public Athlete Result;
    public int Tab;

    public bool NeedCheck = false;
}
