/*
 * Recommends bans and picks by sampling many random continuations of the current draft into a
 * trie, then running alpha-beta minimax over the sampled moves. Ban and Pick record the real draft
 * in Banned, BluePick, RedPick and Remains. GetNowTurn reads those counts to decide which team
 * moves and how many moves it makes. A finished draft is scored by trying every order of assigning
 * a team's champions to its athletes, taken in the order given to Add, and scoring the best order
 * with the network. SetStrategy supplies the strategies that the model-based scoring paths pass
 * on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Banpick
{
    public class MonteBanPick : IBanPick
    {
        private readonly List<AthleteCache> Blue = new List<AthleteCache>();
        private readonly List<AthleteCache> Red = new List<AthleteCache>();
        private readonly List<int> BluePick = new List<int>();
        private readonly List<int> RedPick = new List<int>();
        private readonly List<int> Banned = new List<int>();
        /// <summary>
        /// Champion indices available in the constructor's patch. Remains starts as a copy of this
        /// list and loses each index that is banned or picked.
        /// </summary>
        private readonly List<int> Champions;
        private readonly List<int> Remains;
        private readonly INewNetwork Network;

        private GameConfig Config;
        private Strategy BlueStrategy;
        private Strategy RedStrategy;
        private readonly RandomWrapper Rnd;
        /// <summary>
        /// Number of sampled continuations built per recommendation.
        /// </summary>
        private readonly int K;
        private readonly int TotalTurn;
        /// <summary>
        /// 4 bans when each team has 4 players (8 picks in total), otherwise 2.
        /// </summary>
        private readonly int BanCount;
        private readonly int PlayerCount;

        /// <summary>
        /// Indexed by how many champions both teams have picked so far. Each entry names the team
        /// to move and how many consecutive picks that team has left in its run. The last entry has
        /// count 0 and ends the draft: in 2v2, four picks reach index 4, which is (Red, 0).
        /// </summary>
        private readonly (TeamType, int)[] Turns2v2 = new (TeamType,int)[]
        {
            (TeamType.Blue, 1),  (TeamType.Red, 1),
            (TeamType.Blue, 1),  (TeamType.Red, 1),
            (TeamType.Red, 0)
        };

        /// <summary>
        /// Red owns indices 1 and 2 here, so it picks twice in a row, and the count shows how many
        /// picks of that run remain (2, then 1).
        /// </summary>
        private readonly (TeamType, int)[] Turns3v3 = new (TeamType, int)[]
        {
            (TeamType.Blue, 1),  (TeamType.Red, 2),
            (TeamType.Red, 1),  (TeamType.Blue, 2),
            (TeamType.Blue, 1),  (TeamType.Red, 1),
            (TeamType.Red, 0)
        };

        private readonly (TeamType, int)[] Turns4v4 = new (TeamType, int)[]
        {
            (TeamType.Blue, 1),  (TeamType.Red, 2),
            (TeamType.Red, 1),
            (TeamType.Blue, 1),  (TeamType.Red, 1),
            (TeamType.Blue, 2),
            (TeamType.Blue, 1),  (TeamType.Red, 1),
            (TeamType.Red, 0)
        };

        /// <summary>
        /// A k of 0 is replaced by 1000. TotalTurn is the number of picks in the whole draft, two
        /// per player.
        /// </summary>
        public MonteBanPick(INewNetwork network, GameConfig config, int patch, RandomWrapper rnd, int player, int k = 100000)
        {
            Network = network;
            Champions = config.GetChampionsByPatch(patch).Select(info => config.GetChampionIndex(info.Name)).ToList();
            Remains = new List<int>(Champions);
            Config = config;
            K = k;
            if (K == 0)
                K = 1000;
            PlayerCount = player;
            TotalTurn = player * 2;
            BanCount = TotalTurn == 8 ? 4 : 2;
            Rnd = rnd;
        }

        public void SetStrategy(Strategy blue, Strategy red)
        {
            BlueStrategy = blue;
            RedStrategy = red;
        }

        public void ApplyRandomWeight(RangeInfo range) { }

        /// <summary>
        /// The order of calls fixes the athlete order: the i-th athlete added to a team receives
        /// the i-th champion of any order chosen later.
        /// </summary>
        public void Add(Athlete athlete, TeamType team)
        {
            if (team == TeamType.Blue)
            {
                Blue.Add(new AthleteCache(athlete));
            }
            else
            {
                Red.Add(new AthleteCache(athlete));
            }
        }

        /// <summary>
        /// Banned keeps the bans in order, and GetNowTurn reads its count by parity, so bans must
        /// be recorded as they happen.
        /// </summary>
        public void Ban(ChampionInfo champ)
        {
            int index = Config.GetChampionIndex(champ.Name);
            Banned.Add(index);
            Remains.Remove(index);
        }

        /// <summary>
        /// Returns this team's picks matched to athletes in the best order found, with players[i]
        /// taking order[i].
        /// </summary>
        public List<PickInfo> GetBest(TeamType team)
        {
            var players = team == TeamType.Blue ? Blue : Red;
            var picked = team == TeamType.Blue ? BluePick : RedPick;
            var enemyPicked = team == TeamType.Blue ? RedPick : BluePick;
            var order = GetBest(team, new List<int>(picked), new List<int>(enemyPicked));
            var info = new List<PickInfo>();
            for (int i = 0; i < order.Count; i++)
            {
                info.Add(new PickInfo(players[i], order[i]));
            }
            return info;
        }

        /// <summary>
        /// Tries each of the n! orders of the team's picks (6 for 3 picks, 24 for 4). With Network,
        /// every team maximizes its own stat sum. Otherwise ScoreSum returns the same
        /// blue-versus-red prediction for either team, so blue takes the highest value and red the
        /// lowest.
        /// </summary>
        private List<int> GetBest(TeamType team, List<int> myPicked, List<int> enemyPicked)
        {
            var candidates = GetPermutations(myPicked);
            if (Network is Banpick.Network || team == TeamType.Blue)
                return candidates.MaxBy(c => ScoreSum(team, c, enemyPicked));
            else
                return candidates.MinBy(c => ScoreSum(team, c, enemyPicked));
        }

        public void Pick(ChampionInfo champ, TeamType team, Athlete athlete)
        {
            int index = Config.GetChampionIndex(champ.Name);
            if (team == TeamType.Blue)
                BluePick.Add(index);
            else
                RedPick.Add(index);
            Remains.Remove(index);
        }

        /// <summary>
        /// Both methods ignore team; the side to move, and whether the move is a ban, come from the
        /// recorded draft state.
        /// </summary>
        public ChampionInfo RecommendBan(TeamType team, bool isPlayer)
        {
            return MonteCarlo(isPlayer);
        }

        public ChampionInfo RecommendPick(TeamType team, bool isPlayer)
        {
            return MonteCarlo(isPlayer);
        }

        /// <summary>
        /// Samples K continuations into the trie. Then, for each remaining champion that begins at
        /// least one sample, it plays that champion, runs minimax over its subtree and undoes the
        /// move. A player takes the largest value and an opponent the smallest.
        /// </summary>
        private ChampionInfo MonteCarlo(bool isPlayer)
        {
            var b = new List<int>(BluePick);
            var r = new List<int>(RedPick);
            var ban = new List<int>(Banned);
            var rem = new List<int>(Remains);
            // myturn is the side that moves now, and every minimax value is measured for that
            // team.
            var myturn = GetNowTurn(b, r, ban).Item1;
            int max = -1;
            float maxValue = isPlayer ? float.NegativeInfinity : float.PositiveInfinity;

            var T = new Trie();

            // Totals of the use and ban counts over the remaining champions, which Search uses to
            // normalise each champion's weight.
            var usum = rem.Sum(c => Store.Global.Get<ChampionPatch>().GetUseCount(c));
            var bsum = rem.Sum(c => Store.Global.Get<ChampionPatch>().GetBanCount(c));

            for (int it = 0; it < K; it++)
            {
                // Search receives copies, so sampling never changes b, r or ban. For a player, the
                // side to move samples as myTeam; otherwise the other side does.
                var s = Search(rem, isPlayer ? myturn : myturn.Enemy(), new List<int>(b), new List<int>(r), new List<int>(ban), usum, bsum);
                T.Add(s);
            }
            for (int i = 0; i < Remains.Count; i++)
            {
                // A result of -1 is treated as a champion that no sample began with, and that
                // champion is skipped.
                var node = T.GetNode(Remains[i]);
                if (node != -1)
                {
                    SearchAdd(Remains[i], myturn, b, r, ban);
                    // If the move leaves the same team to move, as in a double pick, that side
                    // keeps its role; otherwise the role flips.
                    float value = Minimax(myturn, T, node, b, r, ban, float.NegativeInfinity, float.PositiveInfinity, GetNowTurn(b, r, ban).Item1 == myturn ? isPlayer : !isPlayer);
                    SearchRemove(myturn, b, r, ban);
                    if (isPlayer)
                    {
                        if (maxValue < value)
                        {
                            maxValue = value;
                            max = Remains[i];
                        }
                    }
                    else
                    {
                        if (maxValue > value)
                        {
                            maxValue = value;
                            max = Remains[i];
                        }
                    }
                }
            }
            return Config.GetChampion(max);
        }

        /// <summary>
        /// Fills bans first: while fewer than BanCount bans exist, the champion becomes a ban
        /// whatever turn says.
        /// </summary>
        private void SearchAdd(int c, TeamType turn, List<int> blue, List<int> red, List<int> ban)
        {
            if (ban.Count < BanCount)
            {
                ban.Add(c);
                return;
            }
            if (turn == TeamType.Blue)
                blue.Add(c);
            else
                red.Add(c);
        }

        /// <summary>
        /// Undoes the last SearchAdd. Bans always come before picks, so when there are no picks yet
        /// the last move was a ban; otherwise turn must be the team that made the move.
        /// </summary>
        private void SearchRemove(TeamType turn, List<int> blue, List<int> red, List<int> ban)
        {
            if (blue.Count == 0 && red.Count == 0)
            {
                ban.RemoveAt(ban.Count - 1);
            }
            else if (turn == TeamType.Blue)
                blue.RemoveAt(blue.Count - 1);
            else
                red.RemoveAt(red.Count - 1);
        }

        /// <summary>
        /// Values are measured from team's side. maximize flips only when the side to move changes,
        /// so consecutive picks by one team stay on the same level. Only the trie's children are
        /// explored, and a node with no children that is not a full draft returns an infinity.
        /// </summary>
        private float Minimax(TeamType team, Trie trie, int node, List<int> blue, List<int> red, List<int> ban, float alpha, float beta, bool maximize)
        {
            var turn = GetNowTurn(blue, red, ban).Item1;
            // A full draft is scored by GetWeightDiff, which first finds the best athlete order
            // for each team.
            if (blue.Count == PlayerCount && red.Count == PlayerCount)
            {
                return GetWeightDiff(team, team == TeamType.Blue ? blue : red, team == TeamType.Blue ? red : blue);
            }
            if (maximize)
            {
                float value = float.NegativeInfinity;
                foreach (var node2 in trie.GetNext(node))
                {
                    var next = node2.Item1;
                    var champ = node2.Item2;
                    SearchAdd(champ, turn, blue, red, ban);
                    var newTurn = GetNowTurn(blue, red, ban).Item1;
                    float value2 = Minimax(team, trie, next, blue, red, ban, alpha, beta, newTurn == turn ? maximize : !maximize);
                    SearchRemove(turn, blue, red, ban);
                    value = Mathf.Max(value, value2);
                    alpha = Mathf.Max(alpha, value);
                    // Alpha-beta cut: the minimizing side above already holds a result no greater
                    // than beta, so the remaining children cannot change the outcome.
                    if (alpha >= beta)
                        break;
                }
                return value;
            }
            else
            {
                float value = float.PositiveInfinity;
                foreach (var node2 in trie.GetNext(node))
                {
                    var next = node2.Item1;
                    var champ = node2.Item2;
                    SearchAdd(champ, turn, blue, red, ban);
                    var newTurn = GetNowTurn(blue, red, ban).Item1;
                    float value2 = Minimax(team, trie, next, blue, red, ban, alpha, beta, newTurn == turn ? maximize : !maximize);
                    SearchRemove(turn, blue, red, ban);
                    value = Mathf.Min(value, value2);
                    beta = Mathf.Min(beta, value);
                    if (beta <= alpha)
                        break;
                }
                return value;
            }
        }

        /// <summary>
        /// Builds one random continuation until the draft ends and returns its moves in draft
        /// order. Each remaining champion gets a key equal to a uniform draw times its share of use
        /// counts or ban counts. The lists are sorted descending, so often used or often banned
        /// champions tend to come first. For myTeam, bans take the next champion in use order and
        /// picks are uniformly random; the other side bans in ban order and picks in use order.
        /// </summary>
        private List<int> Search(List<int> remain, TeamType myTeam, List<int> blue, List<int> red, List<int> ban, int usum, int bsum)
        {
            var usheap = new List<(float, int)>();
            var bsheap = new List<(float, int)>();

            for (int i = 0; i < remain.Count; i++)
            {
                var prob = Rnd.Range(0.0f, 1.0f) * Store.Global.Get<ChampionPatch>().GetUseCount(remain[i]) / usum;
                usheap.Add((prob, remain[i]));

                var bprob = Rnd.Range(0.0f, 1.0f) * Store.Global.Get<ChampionPatch>().GetBanCount(remain[i]) / bsum;
                bsheap.Add((bprob, remain[i]));
            }

            usheap.Sort();
            usheap.Reverse();
            bsheap.Sort();
            bsheap.Reverse();

            // vis is indexed directly by champion index and stops a champion from appearing twice
            // in one sample.
            var vis = new bool[50];
            var result = new List<int>();

            int ussearch = 0;
            int bssearch = 0;

            while(true)
            {
                var (turn, count) = GetNowTurn(blue, red, ban);
                // A count of 0 occurs only at the final table entry, once every pick is made.
                if (count == 0)
                    break;
                if (turn == myTeam)
                {
                    if (ban.Count < BanCount)
                    {
                        while (vis[usheap[ussearch].Item2]) ussearch++;
                        vis[usheap[ussearch].Item2] = true;
                        SearchAdd(usheap[ussearch].Item2, turn, blue, red, ban);
                        result.Add(usheap[ussearch].Item2);
                    }
                    else
                    {
                        // Redraws until it finds a champion not yet used in this sample.
                        var idx = remain.RandomSelect(Rnd);
                        while (vis[idx])
                            idx = remain.RandomSelect(Rnd);
                        vis[idx] = true;
                        SearchAdd(idx, turn, blue, red, ban);
                        result.Add(idx);
                    }
                }
                else
                {
                    if (ban.Count < BanCount)
                    {
                        while (vis[bsheap[bssearch].Item2]) bssearch++;
                        vis[bsheap[bssearch].Item2] = true;
                        SearchAdd(bsheap[bssearch].Item2, turn, blue, red, ban);
                        result.Add(bsheap[bssearch].Item2);
                    }
                    else
                    {
                        while (vis[usheap[ussearch].Item2]) ussearch++;
                        vis[usheap[ussearch].Item2] = true;
                        SearchAdd(usheap[ussearch].Item2, turn, blue, red, ban);
                        result.Add(usheap[ussearch].Item2);
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// During bans, the turn alternates by parity with blue on even counts: bans 0 and 2 are
        /// blue, bans 1 and 3 are red. After the bans, the pick count indexes the table and the
        /// count is clamped to the picks left. Example: 3v3 with 5 picks gives index 5, (Red, 1),
        /// and min(1, 6 - 5) = 1.
        /// </summary>
        private (TeamType, int) GetNowTurn(List<int> bluePick, List<int> redPick, List<int> banned)
        {
            if (banned.Count < BanCount)
            {
                if (banned.Count % 2 != 0)
                {
                    return (TeamType.Red, 1);
                }
                else
                {
                    return (TeamType.Blue, 1);
                }
            }
            var turns = PlayerCount == 2 ? Turns2v2 : (PlayerCount == 3 ? Turns3v3 : Turns4v4);
            var (a, b) = turns[bluePick.Count + redPick.Count];
            return (a, Mathf.Min(b, TotalTurn - (bluePick.Count + redPick.Count)));
        }

        /// <summary>
        /// With Network, the result is the sum of each champion's cached stat for the athlete at
        /// that position. Otherwise both teams' lists are rebuilt in blue-then-red order, and
        /// OrderPredict scores the pairing using both strategies.
        /// </summary>
        private float ScoreSum(TeamType team, List<int> my, List<int> enemy)
        {
            if (Network is Banpick.Network)
            {
                var players = team == TeamType.Blue ? Blue : Red;
                var champios = new List<PickInfo>();
                for (int i = 0; i < my.Count; i++)
                {
                    champios.Add(new PickInfo(players[i], my[i]));
                }
                return champios.Sum(p => p.Cache.GetStatSum(p.ChampIndex));
            }
            var model = Network as MultiNetwork;
            var b = team == TeamType.Blue ? my : enemy;
            var r = team == TeamType.Blue ? enemy : my;
            var bluePick = new List<PickInfo>();
            var redPick = new List<PickInfo>();
            for (int i = 0; i < my.Count; i++)
            {
                bluePick.Add(new PickInfo(Blue[i], b[i]));
            }
            for (int i = 0; i < my.Count; i++)
            {
                redPick.Add(new PickInfo(Red[i], r[i]));
            }
            return model.OrderPredict(bluePick, redPick, BlueStrategy, RedStrategy);
        }

        /// <summary>
        /// Orders both teams' picks for their best score, then scores from team's side. Network
        /// uses its GetWeightSum with my picks first; an IModel's prediction is negated for red;
        /// any other network scores 0.
        /// </summary>
        private float GetWeightDiff(TeamType team, List<int> myPick, List<int> enemyPick)
        {

            var bp = GetBest(TeamType.Blue, team == TeamType.Blue ? myPick : enemyPick, team == TeamType.Blue ? enemyPick : myPick);
            var rp = GetBest(TeamType.Red, team == TeamType.Red ? myPick : enemyPick, team == TeamType.Red ? enemyPick : myPick);
            var bluePick = new List<PickInfo>();
            var redPick = new List<PickInfo>();
            for (int i = 0; i < bp.Count; i++)
            {
                bluePick.Add(new PickInfo(Blue[i], bp[i]));
            }
            for (int i = 0; i < rp.Count; i++)
            {
                redPick.Add(new PickInfo(Red[i], rp[i]));
            }
            var p = new List<PickInfo>();
            var q = new List<PickInfo>();
            if (team == TeamType.Blue)
            {
                p = bluePick;
                q = redPick;
            }
            else
            {
                p = redPick;
                q = bluePick;
            }

            if (Network is Banpick.Network net)
            {
                return net.GetWeightSum(p, q);
            }
            else if (Network is IModel model)
            {
                float v = model.Predict(bluePick, redPick, BlueStrategy, RedStrategy);
                return team == TeamType.Blue ? v : -v;
            }
            else
            {
                return 0f;
            }
        }

        /// <summary>
        /// Permutate builds every order by depth-first search, marking indices as used and undoing
        /// each choice after the recursive call so the next branch starts from the same state.
        /// </summary>
        private List<List<int>> GetPermutations(List<int> arr)
        {
            var ret = new List<List<int>>();
            var used = new List<bool>();
            var pick = new List<int>();
            for (int i = 0; i < arr.Count; i++)
                used.Add(false);

            Permutate(used, arr, pick, ret);

            return ret;
        }

        private void Permutate(List<bool> used, List<int> arr, List<int> picked, List<List<int>> result)
        {
            if (picked.Count == arr.Count)
            {
                result.Add(new List<int>(picked));
                return;
            }

            for (int i = 0; i < arr.Count; i++)
            {
                if (!used[i])
                {
                    used[i] = true;
                    picked.Add(arr[i]);
                    Permutate(used, arr, picked, result);
                    used[i] = false;
                    picked.RemoveAt(picked.Count - 1);
                }
            }
        }
    }
}
