/*
 * Supplies the numbers for streaming. GetProb gives a percentage per option type and difficulty,
 * GetValue gives an option value, and GetReward gives a gold range that widens as that percentage
 * falls. RandomNick reads nicknames from a text asset, splitting it once and caching the result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StreamingOptionValues
{
    public RangeInfo Easy;
    public RangeInfo Normal;
    public RangeInfo Hard;
}

[CreateAssetMenu(fileName = "StreamingConfig", menuName = "DataConfig/StreamingConfig")]
public class StreamingConfig : ScriptableObject
{
    public List<int> DefaultReward;
    public List<RangeInfo> DonationReward;

    public float FanCoef;
    public float StatCoef;
    public float EntertainerDonationCoef;
    public float EntertainerFanIncCoef;

    public List<StreamingOptionValues> Options;

    public RangeInfo EasyProb;
    public RangeInfo NormalProb;
    public RangeInfo HardProb;

    [SerializeField] public TextAsset NickStrings;
    [SerializeField] public List<Color> NickColors;

    /// <summary>
    /// Not serialized, so it stays null until BuildNick first runs on a loaded instance.
    /// </summary>
    [NonSerialized] private String[] Nicks;
    
    public String RandomNick {
        get 
        {
            BuildNick();
            return Nicks.RandomSelect(new UnityRandom());
        }
    }

    public int GetProb(IRandomInterface rand, Athlete info, int type, int difficult)
    {
        // Type 0 always returns 100. Other types add a stat bonus, so with StatCoef 0.5 and Attack
        // plus Defence of 60 the draw gains 30.
        if (type == 0)
            return 100;

        int statFactor = Mathf.RoundToInt((info.Attack + info.Defence) * StatCoef);

        if (difficult == 0)
            return EasyProb.RandomInt(rand) + statFactor;
        else if (difficult == 1)
            return NormalProb.RandomInt(rand) + statFactor;
        else if (difficult == 2)
            return HardProb.RandomInt(rand) + statFactor;
        else return 0;   
    }

    public int GetValue(IRandomInterface rand, int type, int difficult)
    {
        if (difficult == 0)
            return Options[type].Easy.RandomInt(rand);
        else if (difficult == 1)
            return Options[type].Normal.RandomInt(rand);
        else if (difficult == 2)
            return Options[type].Hard.RandomInt(rand);
        else return 0;  
    }

    public RangeInfo GetReward(Athlete info, int prob)
    {    
        int teamlevel = Store.Global.Get<TeamInfo>().Participating.Info.Level;

        // Each stream on the same day halves the base: prior counts 0, 1, 2, 3 give 1, 0.5, 0.25, 0.25,
        // since the factor never drops below 0.25.
        float mul = Mathf.Max(0.25f, Mathf.Pow(0.5f, Store.Global.Get<TodayData>().StreamingCount));
        
        // Fan 400 and FanCoef 2 give a correction of sqrt(400) * 2 = 40, which is added to
        // DefaultReward[teamlevel] before the day's multiplier.
        int FanCorrection = Mathf.RoundToInt(Mathf.Sqrt(info.Fan) * FanCoef);

        int gold = Mathf.RoundToInt(mul * (DefaultReward[teamlevel] + FanCorrection));
        
        var reward = new RangeInfo();

        if (prob == 100)
        {
            reward.Min = reward.Max = gold;
            return reward;
        }

        // A lower percentage pays more and spreads wider. Gold 100 at prob 50 becomes 200, giving
        // Min 200 * 95 / 100 = 190 and Max 200 * 115 / 100 = 230.
        gold = gold * 100 / prob;

        reward.Min = gold * (90 + prob / 10) / 100;
        reward.Max = gold * (120 - prob / 10) / 100;

        return reward;
    }

    private void BuildNick()
    {
        if (Nicks != null) return;
        
        // Blank lines are dropped, and once built the array is reused for the life of the object.
        Nicks = NickStrings.text.Split('\n').Where(s => s != "").ToArray();
    }
}
