/*
 * Plain record of one game: both scores and per-side champion lists, which start empty rather than
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 用作记录比赛数据的数据结构
/// </summary>
public class JsonGameData
{
    public int BlueScore;
    public int RedScore;
    public List<JsonChampData> Blue = new List<JsonChampData>();
    public List<JsonChampData> Red = new List<JsonChampData>();
}
