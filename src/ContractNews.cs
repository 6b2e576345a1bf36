/*
 * A news item of type 5 that needs confirmation until IsComplete is set, and that collects integer
 * IDs in the Ok and Cancel sets.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;

[Serializable]
public class ContractNews : News
{
    public bool IsComplete;
    public HashSet<int> Ok = new HashSet<int>();
    public HashSet<int> Cancel = new HashSet<int>();

    public override int Type => 5;
    public override bool NeedConfirm => !IsComplete;
    
    public ContractNews(SeasonTime date) : base(date, "news.contract.title", new Dictionary<string, string>(), 
                                                                  "news.contract.contents", new Dictionary<string, string>())
    {
        
    }
}
