/*
 * Records a set of used champion names with a win flag; Contains does an exact name match against
 * Uses, which must be set first.
 */
using ActionT = System.Action<Newtonsoft.Json.JsonSerializer>;
using System.Collections.Generic;
using System;
using FuncT = System.Func<Newtonsoft.Json.JsonSerializer>;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class ChampionUseInfo
{
    public List<string> Uses;
    public bool IsWin;

    public bool Contains(string champ) => Uses.Contains(champ);
}
