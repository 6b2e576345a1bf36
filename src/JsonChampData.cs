/*
 * Plain record of one champion in a game: index, attack, defence.
 */
using System;
using UnityEngine;

/// <summary>
/// 用作记录比赛英雄的数据结构
/// </summary>
public class JsonChampData
{
    public int Index;
    public int Attack;
    public int Defence;
        
}
