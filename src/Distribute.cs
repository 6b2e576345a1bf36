/*
 * Serializable holder for the spread, maximum and minimum of champion win, pick and ban rates.
 * Each minimum starts at 10.
 */
using System;
using UnityEngine;

/// <summary>
/// 用作查看英雄分布时的数据结构
/// </summary>
[Serializable]
class Distribute
{
    public float WinRateVar;
    public float PickVar;
    public float BanVar;
        
    public float MaxWinRate;
    public float MaxPickRate;
    public float MaxBanRate;
        
    public float MinWinRate = 10;
    public float MinPickRate = 10;
    public float MinBanRate = 10;
}
