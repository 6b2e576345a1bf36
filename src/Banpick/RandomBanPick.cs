/*
 * Draft participant that tracks bans, picks and athletes like the network-driven version but
 * recommends by drawing at random from the champions still available. Add, Ban and Pick only
 * record state. RecommendBan and RecommendPick each draw one remaining champion with the injected
 * Rnd and change nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace Banpick
{
    public class RandomBanPick : IBanPick
    {
        #region Member
        private readonly List<ChampionInfo> Champions;
        /// <summary>
        /// Copy of Champions that Ban and Pick shrink; recommendations draw only from it.
        /// </summary>
        private readonly List<ChampionInfo> Remains;
        private readonly List<Athlete> Blue = new List<Athlete>();
        private readonly List<Athlete> Red = new List<Athlete>();
        private readonly List<ChampionInfo> BluePick = new List<ChampionInfo>();
        private readonly List<ChampionInfo> RedPick = new List<ChampionInfo>();
        private readonly List<ChampionInfo> Banned = new List<ChampionInfo>();
        private readonly RandomWrapper Rnd;
        #endregion

        #region Main
        public RandomBanPick(GameConfig config, int patch, RandomWrapper rnd)
        {
            Champions = config.GetChampionsByPatch(patch);
            Remains = new List<ChampionInfo>(Champions);
            Rnd = rnd;
        }
        #endregion

        #region Function
        public void Add(Athlete athlete, TeamType team)
        {
            if (team == TeamType.Blue)
                Blue.Add(athlete);
            else
                Red.Add(athlete);
        }

        /// <summary>
        /// Has no effect for this random strategy.
        /// </summary>
        public void ApplyRandomWeight(RangeInfo range)
        {
        }

        public void Ban(ChampionInfo champ)
        {
            Banned.Add(champ);
            Remains.Remove(champ);
        }

        public List<PickInfo> GetBest(TeamType team)
        {
            var champs = team == TeamType.Blue ? BluePick : RedPick;
            var athletes = team == TeamType.Blue ? Blue : Red;
            // Pairs picks with athletes in the order each was added; Zip stops at the shorter
            // list, so extra picks or athletes without a pick are left out.
            return champs.Zip(athletes, (c, a) => new PickInfo(a, c.Name)).ToList();
        }

        public void Pick(ChampionInfo champ, TeamType team, Athlete athlete)
        {
            if (team == TeamType.Blue)
                BluePick.Add(champ);
            else
                RedPick.Add(champ);
            Remains.Remove(champ);
        }

        public ChampionInfo RecommendBan(TeamType team, bool isMine)
        {
            // Team and isMine are ignored; the draw depends only on Rnd and Remains.
            return Remains.RandomSelect(Rnd);
        }

        public ChampionInfo RecommendPick(TeamType team, bool isMine)
        {
            return Remains.RandomSelect(Rnd);
        }
        #endregion
    }
}
