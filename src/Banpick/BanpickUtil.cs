/*
 * Runs a ban and pick phase between two ban-pick engines, keeps each engine informed of every
 * athlete, ban and pick from both sides, and packages finished games for networks that learn from
 * scores. PickInfo pairs a cached athlete with a champion index and looks up the live Athlete and
 * ChampionInfo through Store.Global on every access. INetwork.Adjust(Game) and GameResultData both
 * read a finished game's champions team by team. The first builds PickInfo lists and passes them
 * with the scores to the abstract Adjust. The second keeps a snapshot of athletes, champion names,
 * bans, strategies and scores.
 */
using System.Collections.Generic;

namespace Banpick
{
    public class PickInfo
    {
        /// <summary>
        /// Resolves the champion name to its index once, at construction.
        /// </summary>
        public PickInfo(Athlete athlete, string champ)
        {
            Cache = new AthleteCache(athlete);
            ChampIndex = Store.Global.Config.Game.GetChampionIndex(champ);
        }
        public PickInfo(AthleteCache cache, int idx)
        {
            Cache = cache;
            ChampIndex = idx;
        }
        public AthleteCache Cache;
        public int ChampIndex;
        public Athlete Athlete => Store.Global.Get<Athlete>(Cache.ID);
        public ChampionInfo Champ => Store.Global.Config.Game.GetChampion(ChampIndex);
    }
    public static class BanpickUtil
    {
        /// <summary>
        /// Casts each champion's Athlete to AthleteCache, and the cast throws for any other athlete
        /// type.
        /// </summary>
        static List<PickInfo> GetPick(Game game, TeamType team)
        {
            List<PickInfo> ret = new List<PickInfo>();
            foreach (var c in game.FindChampions(c => c.Team == team))
            {
                ret.Add(new PickInfo((AthleteCache)c.Athlete, c.InfoIndex));
            }
            return ret;
        }
        /// <summary>
        /// Reads the prediction as blue's margin: a positive value logs a blue win with that value,
        /// anything else logs a red win with its negation, so zero counts as red.
        /// </summary>
        public static void LogWinLose(MultiNetwork network, Game game)
        {
            List<PickInfo> bp = GetPick(game, TeamType.Blue);
            List<PickInfo> rp = GetPick(game, TeamType.Red);
            float pred = network.Predict(bp, rp, game.BlueStrategy, game.RedStrategy);
            if (pred > 0)
            {
                UnityEngine.Debug.Log($"Blue Win, Point: {pred}");
            }
            else
            {
                UnityEngine.Debug.Log($"Red Win, Point: {-pred}");
            }
        }
        /// <summary>
        /// Both engines may be the same object, and then every athlete, ban and pick is recorded
        /// once. Otherwise each is mirrored into both engines so their boards stay identical.
        /// playerCount selects the pick order from Turns and must be 2 to 4, and each team needs at
        /// least that many athletes.
        /// </summary>
        public static (List<PickInfo>, List<PickInfo>) RunBanpick(IBanPick blueBanpick, IBanPick redBanpick,
            Game game, int playerCount)
        {
            var bt = game.BlueTeam;
            var rt = game.RedTeam;
            
            for (int i = 0; i < playerCount; i++)
            {
                blueBanpick.Add(bt.Athletes[i], TeamType.Blue);
                if (blueBanpick != redBanpick)
                    redBanpick.Add(bt.Athletes[i], TeamType.Blue);
            }

            for (var i = 0; i < playerCount; i++)
            {
                blueBanpick.Add(rt.Athletes[i], TeamType.Red);
                if (blueBanpick != redBanpick)
                    redBanpick.Add(rt.Athletes[i], TeamType.Red);
            }
            {
                // Teams of up to three players ban once each and larger teams twice, alternating
                // blue then red.
                var banCount = playerCount <= 3 ? 1 : 2;
                for (var i = 0; i < banCount; i++)
                {
                    // blue
                    var b = blueBanpick.RecommendBan(TeamType.Blue, blueBanpick != redBanpick || bt.ID != 0);
                    blueBanpick.Ban(b);
                    if (blueBanpick != redBanpick)
                        redBanpick.Ban(b);
                    game.BlueBan.Add(b.Name);

                    var r = redBanpick.RecommendBan(TeamType.Red, blueBanpick != redBanpick || rt.ID != 0);
                    blueBanpick.Ban(r);
                    if (blueBanpick != redBanpick)
                        redBanpick.Ban(r);
                    game.RedBan.Add(r.Name);
                }
            }
            
            var blueP = new List<ChampionInfo>();
            var redP = new List<ChampionInfo>();
            
            // Picks follow the Turns row for this team size, and a team's k-th pick is played by
            // its k-th athlete. For example, with three players blue picks at turns 0, 3 and 4,
            // which go to Athletes 0, 1 and 2.
            for (var i = 0; i < playerCount * 2; i++)
            {
                if (Turns[playerCount - 2][i] == TeamType.Blue)
                {
                    var next = blueBanpick.RecommendPick(TeamType.Blue, blueBanpick != redBanpick || bt.ID != 0);
                    blueBanpick.Pick(next, TeamType.Blue, bt.Athletes[blueP.Count]);
                    if (blueBanpick != redBanpick)
                        redBanpick.Pick(next, TeamType.Blue, bt.Athletes[blueP.Count]);
                    blueP.Add(next);
                }
                else
                {
                    var next = redBanpick.RecommendPick(TeamType.Red, blueBanpick != redBanpick || rt.ID != 0);
                    blueBanpick.Pick(next, TeamType.Red, rt.Athletes[redP.Count]);
                    if (blueBanpick != redBanpick)
                        redBanpick.Pick(next, TeamType.Red, rt.Athletes[redP.Count]);
                    redP.Add(next);
                }
            }
            // The returned lists come from each engine's GetBest for its own side, not from blueP
            // and redP.
            var bttw = blueBanpick.GetBest(TeamType.Blue);
            var rttw = redBanpick.GetBest(TeamType.Red);
            return (bttw, rttw);
        }
        
        /// <summary>
        /// Row playerCount - 2 holds the 2 * playerCount pick turns for 2, 3 and 4 players.
        /// </summary>
        static readonly List<List<TeamType>> Turns = new List<List<TeamType>>()
        {
            new List<TeamType>()
            {
                TeamType.Blue, TeamType.Red, TeamType.Blue, TeamType.Red
            },
            new List<TeamType>()
            {
                TeamType.Blue, TeamType.Red, TeamType.Red, TeamType.Blue, TeamType.Blue, TeamType.Red
            },
            new List<TeamType>()
            {
                TeamType.Blue, TeamType.Red, TeamType.Red, TeamType.Blue, TeamType.Red, TeamType.Blue, TeamType.Blue, TeamType.Red
            },
        };
    }

    [System.Serializable]
    public abstract class INetwork
    {
        public abstract float GetWeightSum(List<PickInfo> picked);
        public abstract float GetWeightSum(List<PickInfo> picked, List<PickInfo> enemyPicked);
        public abstract float GetWeightDiff(List<PickInfo> my, List<PickInfo> enemy);
        public abstract float GetTierValue(string champ);

        public abstract void SoftReset();
        public abstract void CheckSoftReset();

        public abstract void Adjust(List<PickInfo> bluePick, List<PickInfo> redPick, int blueScore, int redScore);

        
        List<PickInfo> GetPick(Game game, TeamType team)
        {
            List<PickInfo> ret = new List<PickInfo>();
            foreach (var c in game.FindChampions(c => c.Team == team))
            {
                ret.Add(new PickInfo((AthleteCache)c.Athlete, c.InfoIndex));
            }
            return ret;
        }
        /// <summary>
        /// Passes blue as the first side, so BlueScore counts as that side's score.
        /// </summary>
        public void Adjust(Game game)
        {
            List<PickInfo> bp = GetPick(game, TeamType.Blue);
            List<PickInfo> rp = GetPick(game, TeamType.Red);
            Adjust(bp, rp, game.BlueScore, game.RedScore);
        }
    }

    [System.Serializable]
    public class GameResultData
    {
        public int BlueScore;
        public int RedScore;
        
        public Strategy BlueStrategy;
        public Strategy RedStrategy;
        
        public List<AthleteCache> BlueAthlete = new List<AthleteCache>();
        public List<string> BlueChamp = new List<string>();
        public List<AthleteCache> RedAthlete = new List<AthleteCache>();
        public List<string> RedChamp = new List<string>();

        public List<string> BlueBan = new List<string>();
        public List<string> RedBan = new List<string>();
        
        /// <summary>
        /// Copies the ban lists so later changes to the game's lists do not reach the snapshot.
        /// Athletes and champion names are appended in FindChampions order, so each name stays at
        /// its athlete's position.
        /// </summary>
        public GameResultData(Game game)
        {
            BlueBan = new List<string>(game.BlueBan);
            RedBan = new List<string>(game.RedBan);
            BlueStrategy = game.BlueStrategy;
            RedStrategy = game.RedStrategy;
            
            foreach (var champ in game.FindChampions(c => c.Team == TeamType.Blue))
            {
                BlueAthlete.Add((AthleteCache)champ.Athlete);
                BlueChamp.Add(champ.GetInfo().Name);
            }
            foreach (var champ in game.FindChampions(c => c.Team == TeamType.Red))
            {
                RedAthlete.Add((AthleteCache)champ.Athlete);
                RedChamp.Add(champ.GetInfo().Name);
            }

            BlueScore = game.BlueScore;
            RedScore = game.RedScore;
        }
    }
}
