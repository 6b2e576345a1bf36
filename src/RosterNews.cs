using System;
using System.Collections.Generic;
using ZeroFormatter;

[Serializable]
public class RosterNews : News
{
    public int MaxCount;
    public int MinCount;
    public bool IsComplete;
    public List<int> FirstTeam;
    public string TimeKey;

    public override int Type => 4;
    public override bool NeedConfirm => !IsComplete;
}
