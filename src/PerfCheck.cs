/*
 * Times a block of code. The stopwatch starts in the constructor, and Dispose stops it and logs
 * the key with the elapsed milliseconds.
 */
using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// 用作记录运算用时的工具
/// </summary>
public class PerfCheck : IDisposable
{
    private readonly string Key;
    private readonly Stopwatch Watch;

    public PerfCheck(string key)
    {
        Key = key;
        Watch = new Stopwatch();
        Watch.Start();
    }

    public void Dispose()
    {
        Watch.Stop();
        UnityEngine.Debug.Log($"{Key} time: {Watch.Elapsed.TotalMilliseconds} ms");
    }
}
