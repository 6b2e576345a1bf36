/*
 * Savable records: LotteryData keeps its own copy of the given selection list, while
 * LotteryWeekData has no fields.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LotteryData : Savable
{
    public List<int> Selected;

    public LotteryData() { }

    public LotteryData(List<int> selected)
    {
        Selected = new List<int>(selected);
    }
}

[Serializable]
public class LotteryWeekData: Savable
{

    public LotteryWeekData()
    {
    }
}
