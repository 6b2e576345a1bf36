/*
 * Tracks an item-making job: remaining and total work, the amounts used of four material kinds,
 * and a state that draws a new seed each time it is set. Make turns Used into cumulative
 * thresholds per rank and level and draws one seeded number. It picks the smallest threshold not
 * below that number, then returns a random item of that rank and level that has FromMaking set.
 * The time values divide work by the facility's EquipSpeed, rounded up.
 */
using System;
using System.Linq;
using UnityEngine;
[Serializable]
public class ItemMaking
{
    public int RemainWork;
    public int TotalWork;
    private int ResultSeed;
    /// <summary>
    /// Ceiling division: RemainWork 10 with EquipSpeed 4 gives (10 + 3) / 4 = 3.
    /// </summary>
    public int RemainTime { get => (RemainWork + Store.Global.Get<TodayData>(0).Facility.EquipSpeed - 1) / Store.Global.Get<TodayData>(0).Facility.EquipSpeed; }

    MakingState state = MakingState.Locked;
    public MakingState State
    {
        get => state; set
        {
            state = value;
            // Any assignment, even of the same state, reseeds, so the result of Make stays the
            // same only between state changes.
            ResultSeed = UnityEngine.Random.Range(0, 1000000000);
        }
    }

    public int[] Used = new int[4];
    public int ExpectTime => (Used[0] + Used[1] + Used[2] + Used[3] + Store.Global.Get<TodayData>(0).Facility.EquipSpeed - 1) / Store.Global.Get<TodayData>(0).Facility.EquipSpeed;

    public ItemConfig Make(Config config)
    {
        RandomWrapper random = new RandomWrapper(ResultSeed);
        float[,] lvRating = new float[4, 5];
        for(int i=0;i<4;++i)
        {
            // With Used all zero, rank 0 gets level 1 at 0.0875, levels 2 to 4 at 0.1 and level 0
            // at 0.25. Rank 1 gets level 1 at 0.3375 and level 0 at 0.5.
            lvRating[i, 1] = i * 0.25f + 0.5f * 0.175f + Used[i] * 0.003f;
            lvRating[i, 2] = lvRating[i, 1] + 0.5f * 0.025f + Used[i] * 0.0015f;
            lvRating[i, 3] = lvRating[i, 2] + Used[i] * 0.001f;
            lvRating[i, 4] = lvRating[i, 3] + Used[i] * 0.0004f;
            lvRating[i, 0] = (i + 1) * 0.25f;
        }
        float f = random.Range(0f, 1f);

        int selRank = 0, selLv = 0;
        float min = 2f;
        for (int i = 0; i < 4; i++)
            for ( int j = 0; j < 5; j++)
                if (f <= lvRating[i, j] && min>lvRating[i,j])
                {
                    selRank = i;
                    selLv = j;
                    min = lvRating[i, j];
                }
        // The same seeded random also picks the item, so one seed fixes the whole outcome.
        return config.Items[selRank].Where(i => i.Level == selLv && i.FromMaking).ToList().RandomSelect(random);
    }
}
