/*
 * Recommends bans and picks for a two-team draft by scoring candidate lineups with an INetwork
 * model. Callers register athletes per team with Add and report each Ban and Pick; these shrink
 * the shared Remains pool and grow each side's pick list. Recommendations read that draft state
 * but do not change it. RecommendPick runs a depth-limited alpha-beta search over future picks,
 * taking turn order from GetTurn and scoring leaves through GetWeightDiff. RecommendBan draws at
 * random among the highest-scoring bans. Both score a team by trying every assignment of its
 * athletes to its champions via GetCombinations and keeping the best.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Banpick
{
    public class NetworkBanPick : IBanPick
    {
        #region Member
        private readonly List<ChampionInfo> Champions;
        private readonly List<ChampionInfo> Remains;
        private readonly List<Athlete> Blue = new List<Athlete>();
        private readonly List<Athlete> Red = new List<Athlete>();
        private readonly List<ChampionInfo> BluePick = new List<ChampionInfo>();
        private readonly List<ChampionInfo> RedPick = new List<ChampionInfo>();
        private readonly List<ChampionInfo> Banned = new List<ChampionInfo>();
        private readonly INetwork Network;
        private readonly RandomWrapper Rnd;
        private readonly int Depth;
        /// <summary>
        /// Per-champion values keyed by name; null until ApplyRandomWeight is called.
        /// </summary>
        private Dictionary<string, float> Weight;
        #endregion
        #region Main
        public NetworkBanPick(INetwork network, GameConfig config, int patch, RandomWrapper rnd, int depth = 0)
        {
            Network = network;

            Champions = config.GetChampionsByPatch(patch);
            // A separate copy, so Ban and Pick shrinking the pool leave Champions whole.
            Remains = new List<ChampionInfo>(Champions);
            Depth = depth;
            Rnd = rnd;
        }

        public void ApplyRandomWeight(RangeInfo range)
        { 
            // Each call replaces the whole table, giving every patch champion a fresh draw from
            // range scaled by 0.01, e.g. a draw of 50 stores 0.5.
            Weight = new Dictionary<string, float>();
            foreach(var c in Champions)
                Weight[c.Name] = range.RandomFloat(Rnd) * 0.01f;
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

        public void Ban(ChampionInfo champ)
        {
            Banned.Add(champ);
            // List.Remove drops only the first match and does nothing if the champion is already
            // gone.
            Remains.Remove(champ);
        }

        /// <summary>
        /// Returns the lineup, among every athlete-to-champion assignment of the team's current
        /// picks, that the network sums highest; with no picks yet that is the single empty lineup.
        /// </summary>
        public List<PickInfo> GetBest(TeamType team)
        {
            return GetBest(team, team == TeamType.Blue ? BluePick : RedPick);
        }

        private List<PickInfo> GetBest(TeamType team, List<ChampionInfo> picked)
        {
            return GetCombinations(team, picked)
                .MaxBy(c => Network.GetWeightSum(c));
        }

        /// <summary>
        /// The athlete is not stored; which athlete plays which champion is worked out later by
        /// GetCombinations.
        /// </summary>
        public void Pick(ChampionInfo champ, TeamType team, Athlete athlete)
        {
            if (team == TeamType.Blue)
                BluePick.Add(champ);
            else
                RedPick.Add(champ);
            Remains.Remove(champ);
        }

        /// <summary>
        /// Mutable pairing so RecommendBan can normalize the weights in place after sorting.
        /// </summary>
        class BanWeight {
            public float Weight;
            public ChampionInfo Info;
        }
        public ChampionInfo RecommendBan(TeamType team, bool isMine)
        {
            // Blue scores a ban as what the champion would add to Red minus what it would add to
            // Blue; Red scores it only by what it would add to Blue.
            var remain = Remains.Select(c => new BanWeight {
                Weight = team == TeamType.Blue
                    ? GetWeightSum(team.Enemy(), c) - GetWeightSum(team, c)
                    : GetWeightSum(team.Enemy(), c),
                Info = c
            }).ToList();
            remain.Sort((l, r) => r.Weight.CompareTo(l.Weight));
            var topN = remain.Take(4).ToList();
            // Dividing by the top four's total makes those four shares sum to 1; e.g. top weights
            // 4, 3, 2, 1 become 0.4, 0.3, 0.2, 0.1.
            var maxSum = topN.Aggregate(0f, (acc, r) => acc + r.Weight);
            foreach (var c in remain)
                c.Weight /= maxSum;
                
            var randW = Rnd.Range(0f, 1f);
            // Each candidate claims its share of the draw in order: with randW 0.65 the first
            // (0.4) fails, leaving 0.25, and the second (0.3) is returned.
            foreach (var c in remain) {
                if (c.Weight >= randW)
                    return c.Info;
                randW -= c.Weight;
            }
            // Reached when the draw outlasts every share; falls back to the last of the top
            // entries.
            return topN[topN.Count - 1].Info;
        }

        public ChampionInfo RecommendPick(TeamType team, bool isMine)
        {
            // Uses the search depth given at construction; isMine is not consulted.
            return RecommendPick(team, Depth);
        }

        public ChampionInfo RecommendPick(TeamType team, int depth = 0)
        {
            // Copies, because GetValue adds and removes trial picks on these lists while it
            // searches.
            var picked = new List<ChampionInfo>(team == TeamType.Blue ? BluePick : RedPick);
            var enemyPicked = new List<ChampionInfo>(team == TeamType.Red ? BluePick : RedPick);
            var remain = new List<ChampionInfo>(Remains);
            // Item2 is the best first pick; it is null when no champion remains.
            return GetValue(team, picked, enemyPicked, remain, depth).Item2;
        }

        /// <summary>
        /// picked is the total number of picks made so far. The table gives the side owning each of
        /// the eight pick slots, so there are more than eight entries once picked reaches 8; from 8
        /// on the current team keeps the turn.
        /// </summary>
        private TeamType GetTurn(TeamType team, int picked)
        {
            if (picked >= 8)
                return team;
            // Indexed by picks already made: after Blue's first pick (picked 1) Red picks twice,
            // then Blue twice, Red twice, and Blue last.
            return new[]{
                TeamType.Blue,
                TeamType.Red,
                TeamType.Red,
                TeamType.Blue, 
                TeamType.Blue, 
                TeamType.Red, 
                TeamType.Red,
                TeamType.Blue
            }[picked];
        }

        /// <summary>
        /// Minimax with alpha-beta pruning: levels with isMax try each remaining champion for the
        /// searching team and keep the highest value; the other levels try each one for the enemy
        /// and keep the lowest.
        /// </summary>
        private (float, ChampionInfo) GetValue(TeamType team, List<ChampionInfo> myPick, List<ChampionInfo> enemyPick, List<ChampionInfo> remains, int depth, float alpha = float.NegativeInfinity, float beta = float.PositiveInfinity, bool isMax = true)
        {
            // Depth must drop below zero before the search stops, so depth 0 still tries one pick;
            // it also stops once myPick holds as many champions as Blue has athletes and enemyPick
            // as many as Red.
            if (depth < 0 || myPick.Count == Blue.Count && enemyPick.Count == Red.Count)
                return (GetWeightDiff(team, myPick, enemyPick), null);
            // With no remaining champions the loop is skipped, and this level returns this
            // infinity with a null champion.
            var max = isMax ? float.NegativeInfinity : float.PositiveInfinity;
            ChampionInfo maxChamp = null;
            // Each trial pick is removed again before the next candidate or before breaking out,
            // so the shared lists are unchanged when this call returns.
            foreach (var c in remains) {
                if (isMax)
                    myPick.Add(c);
                else
                    enemyPick.Add(c);
                // Each branch gets its own pool, so sibling branches still see the trial champion
                // as available.
                var newRemain = new List<ChampionInfo>(remains);
                newRemain.Remove(c);

                // The next level maximizes when the next pick is the searching team's and minimizes
                // when it is the enemy's, so two picks in a row by the same side keep the same role.
                var (value, _) = GetValue(team, myPick, enemyPick, newRemain, depth - 1, alpha, beta, GetTurn(team, myPick.Count + enemyPick.Count) == team);
                if (isMax) {
                    // The strict comparison keeps the first champion among ties.
                    if (value > max) {
                        max = value;
                        maxChamp = c;
                    }
                    alpha = Mathf.Max(alpha, value);
                    // The minimizing level above already has a choice no worse than beta, so the
                    // remaining siblings cannot change its result.
                    if (beta <= alpha)
                    {
                        if(isMax)
                            myPick.RemoveAt(myPick.Count - 1);
                        else 
                            enemyPick.RemoveAt(enemyPick.Count - 1);
                        break;
                    }
                } else {
                    if (value < max) {
                        max = value;
                        maxChamp = c;
                    }
                    beta = Mathf.Min(beta, value);
                    // The maximizing level above can already reach alpha, so this branch cannot
                    // beat it.
                    if (beta <= alpha)
                    {
                        if(isMax)
                            myPick.RemoveAt(myPick.Count - 1);
                        else 
                            enemyPick.RemoveAt(enemyPick.Count - 1);
                        break; // α cut
                    }
                }

                if (isMax)
                    myPick.RemoveAt(myPick.Count - 1);
                else 
                    enemyPick.RemoveAt(enemyPick.Count - 1);
            }
            return (max, maxChamp);
        }

        /// <summary>
        /// Leaf score: the enemy is fixed to its best lineup by network sum, and the searching team
        /// takes whichever assignment of its athletes maximizes the network's difference against
        /// it.
        /// </summary>
        private float GetWeightDiff(TeamType team, List<ChampionInfo> myPick, List<ChampionInfo> enemyPick)
        {
            var picked = new List<ChampionInfo>(myPick);
            var enemyPicked = new List<ChampionInfo>(enemyPick);
            var comb = GetCombinations(team, picked);
            var enemy = GetBest(team.Enemy(), enemyPicked);
            return comb.Max(c => Network.GetWeightDiff(c, enemy));
        }

        /// <summary>
        /// Scores champ as a hypothetical next pick for team: its current picks plus champ, with
        /// athletes assigned as well as possible, against the enemy's current best lineup.
        /// </summary>
        public float GetWeightSum(TeamType team, ChampionInfo champ)
        {
            var picked = new List<ChampionInfo>(team == TeamType.Blue ? BluePick : RedPick);
            var enemyPicked = new List<ChampionInfo>(team == TeamType.Red ? BluePick : RedPick);
            picked.Add(champ);
            var comb = GetCombinations(team, picked);
            var enemy = GetBest(team.Enemy());
            return comb.Max(c => Network.GetWeightSum(c, enemy));
        }

        /// <summary>
        /// Builds one lineup per ordered choice of picked.Count distinct athletes, pairing the i-th
        /// chosen athlete with picked[i]; e.g. 5 athletes and 2 picks give 5 × 4 = 20 lineups.
        /// </summary>
        private List<List<PickInfo>> GetCombinations(TeamType team, List<ChampionInfo> picked)
        {
            var athletes = team == TeamType.Blue ? Blue : Red;
            var result = new List<List<Athlete>>();
            var picked2 = new List<Athlete>();
            var used = new List<bool>();
            while (used.Count < athletes.Count)
                used.Add(false);
            Permutate(athletes, used, picked2, picked.Count, result);

            var res = new List<List<PickInfo>>();
            foreach(var r in result) {
                var pick = new List<PickInfo>();
                for(int i = 0; i < r.Count; i ++)
                    pick.Add(new PickInfo(r[i], picked[i].Name));
                res.Add(pick);
            }
            return res;
        }

        /// <summary>
        /// Backtracking: marks an athlete used, recurses, then unmarks it, so each ordering of
        /// count distinct athletes is reached once, in index order; if count exceeds the number of
        /// athletes, no lineup is produced.
        /// </summary>
        private void Permutate(List<Athlete> athletes, List<bool> used, List<Athlete> picked, int count, List<List<Athlete>> result)
        {
            if(picked.Count == count)
            {
                // Stores a copy because picked keeps being edited as the recursion unwinds.
                result.Add(new List<Athlete>(picked));
                return;
            }
            for (int i = 0; i < athletes.Count; i++)
            {
                if (!used[i])
                {
                    used[i] = true;
                    picked.Add(athletes[i]);

                    Permutate(athletes, used, picked, count, result);

                    used[i] = false;
                    picked.RemoveAt(picked.Count - 1);
                }
            }
        }

        /// <summary>
        /// Draws from the remaining pool through a new UnityRandom instance.
        /// </summary>
        public ChampionInfo RandomPick()
        {
            return Remains.RandomSelect(new UnityRandom());
        }
        #endregion
    }
}
