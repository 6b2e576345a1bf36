/*
 * Runs batches of simulated games between two generated teams to test ban-pick strategies and a
 * win-prediction model. Start must run first: it fills the Blue and Red lists, either by
 * generating and saving new athletes or by loading them from the saved store, and it builds both
 * networks. PlayRandomMatchRoutine drafts with random or network-guided ban-pick, plays the game,
 * and feeds the result to Data, the champion patch, the panel, the value list and both networks.
 * CollectDataRoutine plays undrafted games and saves them, and CheckNetworkRoutine later replays
 * them into a fresh model. DrawFit shows the shared Fit, OnWin, OnLose and win counters.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using File = System.IO.File;
using Random = UnityEngine.Random;
using Banpick;


namespace Syvovan.Tool
{
    public class BanPickTestHandler : MonoBehaviour
    {
        public Config Config;
        public bool Reset;
        public bool WithProperty;
        public BanPickMatchPanel Panel;
        /// <summary>
        /// Matches whose index is below this use random ban-pick for both sides and are left out of
        /// the win counters.
        /// </summary>
        public int RandomCount;
        public int BlueMonteK;
        public int RedMonteK;
        public int Depth;
        public int BlueStatMin;
        public int BlueStatMax;
        public int RedStatMin;
        public int RedStatMax;
        public int ExpMin;
        public int ExpMax;
        /// <summary>
        /// Number of 100-game rounds that CheckPatchRoutine plays.
        /// </summary>
        public int PatchRound;
        /// <summary>
        /// Patch whose champion list drafts and statistics use; CreateStat instead reads the patch
        /// from TodayData.
        /// </summary>
        public int Patch;
        public bool ResetStat;
        public bool RandomStrategy;

        /// <summary>
        /// Real blue and red wins, and how often the blue network favoured each side;
        /// PlayRandomMatchRoutine counts only matches at or past RandomCount, while PlayMatch
        /// counts every record.
        /// </summary>
        private int BlueWin;
        private int RedWin;
        private int BluePickWin;
        private int RedPickWin;

        private Network redNetwork;
        private MultiNetwork blueNetwork;
        public ChampValueList View;
        public PropertyConfig Property;
        public int PlayerCount = 3;
        /// <summary>
        /// One entry per prediction: true when the sign of the prediction matched the winner, and a
        /// draw never counts as a match.
        /// </summary>
        private List<bool> Fit = new List<bool>();
        public int MatchCount = 50;

        public Text FitText1;
        public Text FitText2;
        public Text FitText3;
        /// <summary>
        /// Start fills each list with PlayerCount athletes; the match routines index them from 0 to
        /// PlayerCount-1.
        /// </summary>
        readonly List<Athlete> Blue = new List<Athlete>();
        readonly List<Athlete> Red = new List<Athlete>();
        /// <summary>
        /// Every game result played in this session, in order; CalcDistribute reads it and
        /// CollectDataMatchRoutine writes it to disk.
        /// </summary>
        private readonly List<GameResultData> Data = new List<GameResultData>(); 
        void Start()
        {
            if (Reset)
            {
                // A reset builds a fresh store and new game; it is saved once the test athletes
                // have been added below.
                Store.Global = new Store(Config, "banpick.tfm", false);
                GameData.CreateNewGame(new TeamInfo(), "", 0, Config, Config.Hair, null);

            }
            else
            {
                // Without Reset the saved store is loaded and its athletes are reused instead of
                // generated.
                Store.Global = new Store(Config, "banpick.tfm");
            }

            TeamInfo blueTeam = new TeamInfo();
            TeamInfo redTeam = new TeamInfo();
            Store.Global.Add(blueTeam);
            Store.Global.Add(redTeam);
            for (int i = 0; i < PlayerCount; i++)
            {
                if (Reset)
                {
                    AthleteStat stat = CreateStat(TeamType.Blue);
                    Athlete athlete = new Athlete(false, stat);

                    blueTeam.AddAthlete(athlete);
                    if (WithProperty)
                    {
                        athlete.Properties = Property.CreateProperties();
                    }

                    athlete.Order = i;
                    Store.Global.Add(athlete);
                    Blue.Add(athlete);
                }
                else
                {
                    // Blue takes store indices 0 to PlayerCount-1 and red takes PlayerCount
                    // onward, the order in which a Reset run adds them.
                    Blue.Add(Store.Global.Get<Athlete>(i));
                }
            }

            for (int i = 0; i < PlayerCount; i++)
            {
                if (Reset)
                {
                    AthleteStat stat = CreateStat(TeamType.Red);
                    Athlete athlete = new Athlete(false, stat);
                    if (WithProperty) athlete.Properties = Property.CreateProperties();
                    athlete.Order = i;
                    Store.Global.Add(athlete);
                    Red.Add(athlete);
                    redTeam.AddAthlete(athlete);
                }
                else
                {
                    Red.Add(Store.Global.Get<Athlete>(PlayerCount + i));
                }
                
            }

            if (Reset)
            {
                Store.Global.SaveFile();
            }

            // Only the red Network gets Init here; the blue MultiNetwork is trained with Fit after
            // each game, and red is tuned with Adjust.
            blueNetwork = new MultiNetwork();
            redNetwork = new Network();
            redNetwork.Init();
        }

        /// <summary>
        /// Builds random stats for one athlete. After a shuffle, four champions of the current
        /// TodayData patch get experience drawn from ExpMin to ExpMax. Attack and defence are drawn
        /// separately from the team's range. Random.Range with ints excludes the maximum, so
        /// BlueStatMin 40 and BlueStatMax 60 give 40 to 59 before ExpValue.ByStatValue converts
        /// them.
        /// </summary>
        private AthleteStat CreateStat(TeamType team)
        {
            var champs = Store.Global.Config.Game.GetChampionsByPatch(Store.Global.Get<TodayData>().Patch);
            new UnityRandom().Shuffle(champs);
            // Take(4) yields fewer entries if the patch has fewer than four champions.
            var expInfo = champs.Take(4).Select(c => new ChampionExp
            {
                Name = c.Name,
                Value = ExpValue.ByChampValue(Random.Range(ExpMin, ExpMax))
            }).ToList();
            if (team == TeamType.Blue)
            {
                return new AthleteStat
                {
                    Attack = ExpValue.ByStatValue(Random.Range(BlueStatMin, BlueStatMax)),
                    Defence = ExpValue.ByStatValue(Random.Range(BlueStatMin, BlueStatMax)),
                    Exp = expInfo
                };
            }

            return new AthleteStat
            {
                Attack = ExpValue.ByStatValue(Random.Range(RedStatMin, RedStatMax)),
                Defence = ExpValue.ByStatValue(Random.Range(RedStatMin, RedStatMax)),
                Exp = expInfo
            };
        }

        public void PlayRandomMatch()
        {
            StartCoroutine(PlayMultiMatch(MatchCount));
        }

        public void CheckNetwork()
        {
            StartCoroutine(MultiNetworkRoutine(20));
        }

        /// <summary>
        /// Runs the passes one after another; each pass reloads and reshuffles the file and trains
        /// a new MultiNetwork, so passes differ only in record order.
        /// </summary>
        IEnumerator MultiNetworkRoutine(int count)
        {
            for (int i = 0; i < count; i++)
            {
                yield return CheckNetworkRoutine();
            }
        }

        public IEnumerator CheckNetworkRoutine()
        {
            // Reads the list that CollectDataMatchRoutine saves under the same PlayerCount-based
            // name; File.OpenRead throws if that file does not exist yet.
            FileStream fs = File.OpenRead(Path.Combine(Application.dataPath, $"BanpickTest/data{PlayerCount}.txt"));
            BinaryFormatter formatter = new BinaryFormatter();
           
            var deserialized = (List<GameResultData>)formatter.Deserialize(fs);
            fs.Close();

            Network network = new Network();
            network.Init();
            new UnityRandom().Shuffle(deserialized);

            var tree = new MultiNetwork();
            // At most 1000 records are replayed, one per frame, and each is predicted before it
            // trains the model.
            foreach (var data in deserialized.Take(1000))
            {
                PlayMatch(tree, data);
                DrawFit();
                yield return null;
            }

        }
        
        public void CheckPatch()
        {
            StartCoroutine(CheckPatchRoutine());
        }

        /// <summary>
        /// Summarises picks and bans over either all of Data or its last 100 games. bweight counts
        /// champions on the winning side and rweight those on the losing side, whatever their
        /// colour, and a draw gives the win to red, so winRate is wins over games played. The Var
        /// fields are sums, not averages, of squared gaps from a base: 0.5 for win rate, and the
        /// mean over all champions for pick and ban rate. Every picked or banned name must be in
        /// the Patch list, or the dictionary lookup throws.
        /// </summary>
        Distribute CalcDistribute(bool isTotal)
        {
            Distribute result = new Distribute();
            Dictionary<string, int> bweight = new Dictionary<string, int>();
            Dictionary<string, int> rweight = new Dictionary<string, int>();
            Dictionary<string, int> ban = new Dictionary<string, int>();
            var champs = Config.Game.GetChampionsByPatch(Patch).Select(c => c.Name).ToList();
            foreach (var champ in champs)
            {
                bweight.Add(champ, 0);
                rweight.Add(champ, 0);
                ban.Add(champ, 0);
            }

            List<GameResultData> recent;
            if (isTotal) recent = Data;
            else recent = Data.Skip(Data.Count - 100).ToList();
            foreach (var result1 in recent)
            {
                if (result1.BlueScore > result1.RedScore)
                {
                    foreach (var b in result1.BlueChamp)
                    {
                        bweight[b] ++;
                    }

                    foreach (var b in result1.RedChamp)
                    {
                        rweight[b] ++;
                    }
                }
                else
                {
                    foreach (var b in result1.RedChamp)
                    {
                        bweight[b] ++;
                    }

                    foreach (var b in result1.BlueChamp)
                    {
                        rweight[b] ++;
                    }
                }

                foreach (var b in result1.BlueBan)
                {
                    ban[b] ++;
                }

                foreach (var b in result1.RedBan)
                {
                    ban[b] ++;
                }
            }

            int total = 0;
            int banCount = 0;
            foreach (var champ in champs)
            {
                total += bweight[champ] + rweight[champ];
                banCount += ban[champ];
            }

            float baseValue = 0.5f;
            // Each game adds 2 × PlayerCount picks, so with 3 players and 30 champions
            // baseTotalRate is 6 / 30 = 0.2, whatever the game count.
            float baseTotalRate = (float)total / champs.Count / recent.Count;
            float baseBanRate = (float)banCount / champs.Count / recent.Count;
            foreach (var champ in champs)
            {
                // Max(1, ...) gives a champion that was never picked a win rate of 0 instead of
                // dividing by zero; such a champion still adds 0.25 to WinRateVar.
                var winRate = (float)bweight[champ] / Mathf.Max(1, bweight[champ] + rweight[champ]);
                var totalWinRate = (float)(bweight[champ] + rweight[champ]) / recent.Count;
                var banrate = (float) ban[champ] / recent.Count;
                result.WinRateVar += (baseValue - winRate) * (baseValue - winRate);
                result.PickVar += (totalWinRate - baseTotalRate) * (totalWinRate - baseTotalRate);
                result.BanVar += (banrate - baseBanRate) * (banrate - baseBanRate);

                result.MinWinRate = Mathf.Min(result.MinWinRate, winRate);
                result.MaxWinRate = Mathf.Max(result.MaxWinRate, winRate);
                result.MinPickRate = Mathf.Min(result.MinPickRate, totalWinRate);
                result.MaxPickRate = Mathf.Max(result.MaxPickRate, totalWinRate);
                result.MinBanRate = Mathf.Min(result.MinBanRate, banrate);
                result.MaxBanRate = Mathf.Max(result.MaxBanRate, banrate);
            }

            return result;
        }

        /// <summary>
        /// Each round plays 100 drafted games, calls PatchGame, then sets the patch number back to
        /// the Patch field. It then records the distribution of the last 100 games and of all games
        /// so far. Both lists are written as JSON only after the last round.
        /// </summary>
        IEnumerator CheckPatchRoutine()
        {
            List<Distribute> dist = new List<Distribute>();
            List<Distribute> total = new List<Distribute>();
            for (int i = 0; i < PatchRound; i++)
            {
                yield return PlayMultiMatch(100);
                Store.Global.Get<TodayData>().PatchGame(true);
                Store.Global.Get<TodayData>().Patch = Patch;
                dist.Add(CalcDistribute(false));
                total.Add(CalcDistribute(true));
            }

            File.WriteAllText(Path.Combine(Application.dataPath, "BanpickTest/dist.json"), JsonConvert.SerializeObject(dist));
            File.WriteAllText(Path.Combine(Application.dataPath, "BanpickTest/total.json"), JsonConvert.SerializeObject(total));
        }

        /// <summary>
        /// Replays one saved result into a model; the prediction is taken before Fit, so it scores
        /// the model on a game it has not seen yet. A positive prediction means blue is expected to
        /// win. Predictions go to OnWin when blue won and to OnLose otherwise, including draws, and
        /// every record updates the win counters.
        /// </summary>
        void PlayMatch(IModel tree, GameResultData data)
        {
            List<PickInfo> blue = new List<PickInfo>();
            List<PickInfo> red = new List<PickInfo>();
            for (int i = 0; i < data.BlueAthlete.Count; i++)
            {

                // Pairs are built by position, so BlueAthlete and BlueChamp must line up index by
                // index, and the same holds for red.
                blue.Add(new PickInfo(data.BlueAthlete[i], Config.Game.GetChampionIndex(data.BlueChamp[i])));
            }

            for (int i = 0; i < data.RedAthlete.Count; i++)
            {
                red.Add(new PickInfo(data.RedAthlete[i],Config.Game.GetChampionIndex(data.RedChamp[i])));
            }

            var predict = tree.Predict(blue, red, data.BlueStrategy, data.RedStrategy);
            var isBlueUp = predict > 0;
            View.ApplyMatch(blue, red, data.BlueScore, data.RedScore);
            tree.Fit(blue, red, data.BlueScore, data.RedScore, data.BlueStrategy, data.RedStrategy);
            bool isFit = isBlueUp && data.BlueScore > data.RedScore || !isBlueUp && data.BlueScore < data.RedScore;

            Fit.Add(isFit);
            if (data.BlueScore > data.RedScore)
            {
                OnWin.Add(predict);
            }
            else
            {
                OnLose.Add(predict);
            }

            if (data.BlueScore > data.RedScore) BlueWin++;
            else RedWin++;
            if (isBlueUp) BluePickWin++;
            else RedPickWin++;
        }

        public void CollectData()
        {
            StartCoroutine(CollectDataRoutine());
        }

        public IEnumerator CollectDataRoutine()
        {

            for (int i = 0; i < MatchCount; i++)
            {
                yield return CollectDataMatchRoutine();
            }

            // Converts each result to one entry per slot, pairing blue and red by index, so both
            // teams must field the same number of champions. Attack and defence each include the
            // athlete's experience on the chosen champion.
            var res = new List<JsonGameData>();
            foreach (var data in Data)
            {
                var d = new JsonGameData();
                for (int i = 0; i < data.BlueChamp.Count; i++)
                {
                    var blue = Config.Game.GetChampionIndex(data.BlueChamp[i]);
                    var red = Config.Game.GetChampionIndex(data.RedChamp[i]);
                    var bluedata = new JsonChampData
                    {
                        Index = blue,
                        Attack = data.BlueAthlete[i].Attack + data.BlueAthlete[i].GetExp(blue),
                        Defence = data.BlueAthlete[i].Defence + data.BlueAthlete[i].GetExp(blue)
                    };
                    var reddata = new JsonChampData
                    {
                        Index = red,
                        Attack = data.RedAthlete[i].Attack + data.RedAthlete[i].GetExp(red),
                        Defence = data.RedAthlete[i].Defence + data.RedAthlete[i].GetExp(red)
                    };
                    d.Blue.Add(bluedata);
                    d.Red.Add(reddata);
                }

                d.BlueScore = data.BlueScore;
                d.RedScore = data.RedScore;
                res.Add(d);
            }

            File.WriteAllText(Path.Combine(Application.dataPath, "BanpickTest/sample.json"), JsonConvert.SerializeObject(res));
            Debug.Log("Done");
        }


        Strategy CreateRandomStrategy()
        {
            // Random.Range with ints excludes 3, so each setting is 0, 1 or 2, cast to its enum.
            return new Strategy
            {
                Timing = (StrategyUltTiming) Random.Range(0, 3),
                Combo = (StrategyUltCombo) Random.Range(0, 3),
                Distance = (StrategyAllyDistance) Random.Range(0, 3)
            };
        }

        /// <summary>
        /// Plays one game without ban-pick. After one shuffle, blue takes the first PlayerCount
        /// champions and red the next PlayerCount, so no champion is on both sides; this needs at
        /// least 2 × PlayerCount champions in the patch. The whole Data list is rewritten after
        /// every game, so the file always holds all games played so far.
        /// </summary>
        IEnumerator CollectDataMatchRoutine()
        {

            var randomSeed = Random.Range(0, 1000000000);
            // Null is passed for both teams here, while PlayRandomMatchRoutine passes the
            // athletes' teams.
            var game = new Game(PlayerCount, 1, Config.Game, null, null,
                new RandomWrapper(randomSeed), false, default, default);
            var availables = Config.Game.GetChampionsByPatch(Patch);
            new UnityRandom().Shuffle(availables);
            var blueChamps = availables.Take(PlayerCount).ToList();
            var redChamps = availables.Skip(PlayerCount).Take(PlayerCount).ToList();
            for (int k = 0; k < PlayerCount; k++)
            {
                if (ResetStat)
                {
                    Blue[k].ResetStat(CreateStat(TeamType.Blue));
                }

                game.AddChampion(blueChamps[k].Name, TeamType.Blue, Blue[k], false, false);
            }
            for (int k = 0; k < PlayerCount; k++)
            {
                if (ResetStat)
                {
                    Red[k].ResetStat(CreateStat(TeamType.Red));
                }

                game.AddChampion(redChamps[k].Name, TeamType.Red, Red[k], false, false);
            }

            if (RandomStrategy)
            {
                game.SetStrategy(CreateRandomStrategy(), CreateRandomStrategy());
            }

            var task = GameRunner.RunGameTask(game);
            yield return task;
            Data.Add(new GameResultData(game));
            var file = File.Create(Path.Combine(Application.dataPath, $"BanpickTest/data{PlayerCount}.txt"));
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(file, Data);
            file.Close();
            Debug.Log("Done");
        }

        public IEnumerator PlayMultiMatch(int count)
        {
            for (int i = 0; i < count; i++)
            {
                yield return PlayRandomMatchRoutine(i);
            }
        }

        /// <summary>
        /// Matches with an index below RandomCount draft randomly with weights from 50 to 200.
        /// Later matches use MonteBanPick, guided by that side's network and its own K value. Both
        /// sides get the same seed.
        /// </summary>
        IBanPick CreateBanpick(TeamType team, int seed, int index)
        {
            if (team == TeamType.Blue)
            {
                if (index < RandomCount)
                {
                    var pick = new RandomBanPick(Config.Game, Patch, new RandomWrapper(seed));
                    pick.ApplyRandomWeight(new RangeInfo{ Min = 50, Max = 200});
                    return pick;
                }

                return new MonteBanPick(blueNetwork, Config.Game, Patch, new RandomWrapper(seed), PlayerCount, BlueMonteK);
            }

            if (index < RandomCount)
            {
                var pick = new RandomBanPick(Config.Game, Patch, new RandomWrapper(seed));
                pick.ApplyRandomWeight(new RangeInfo{ Min = 50, Max = 200});
                return pick;
            }

            return new MonteBanPick(redNetwork, Config.Game, Patch, new RandomWrapper(seed), PlayerCount, RedMonteK);

        }
        public IEnumerator PlayRandomMatchRoutine(int index)
        {
            var randomSeed = Random.Range(0, 1000000000);
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            // With ResetStat, every athlete gets new random stats before the draft reads them.
            for (int i = 0; i < PlayerCount; i++)
            {
                if (ResetStat)
                    Blue[i].ResetStat(CreateStat(TeamType.Blue));
            }
            
            for (int i = 0; i < PlayerCount; i++)
            {
                if (ResetStat)
                    Red[i].ResetStat(CreateStat(TeamType.Red));
            }


            var game = new Game(PlayerCount, 1, Config.Game, Blue[0].Team, Red[0].Team,
                new RandomWrapper(randomSeed),
                false, default, default);

            var blueBanpick = CreateBanpick(TeamType.Blue, randomSeed, index);
            var redBanpick = CreateBanpick(TeamType.Red, randomSeed, index);
            // Both ban-pick objects are given every athlete of both teams, each with the side it
            // plays for.
            for (int k = 0; k < PlayerCount; k++)
            {
                blueBanpick.Add(Blue[k], TeamType.Blue);
                redBanpick.Add(Blue[k], TeamType.Blue);
            }
            
            for (int k = 0; k < PlayerCount; k++)
            {
                blueBanpick.Add(Red[k], TeamType.Red);
                redBanpick.Add(Red[k], TeamType.Red);
            }

            (List<PickInfo> blueBest, List<PickInfo> redBest) = BanpickUtil.RunBanpick(blueBanpick, redBanpick, game, PlayerCount);

            for (int i = 0; i < PlayerCount; i++)
            {
                game.AddChampion(blueBest[i].Champ.Name, TeamType.Blue, blueBest[i].Athlete, false, false);
            }
            for (int i = 0; i < PlayerCount; i++)
            {
                game.AddChampion(redBest[i].Champ.Name, TeamType.Red, redBest[i].Athlete, false, false);
            }
            // The prediction comes from the blue network on the drafted line-ups, before the game
            // runs and before the network is fitted with this result.
            var predict = blueNetwork.Predict(blueBest, redBest, default(Strategy), default(Strategy));
            var isBlueUp = predict > 0;
            stopwatch.Stop();


            var task = GameRunner.RunGameTask(game);
            yield return task;

            // After the game the result is saved to Data, applied to the champion patch, shown on
            // the panel and value list, and then used to tune red and train blue.
            Data.Add(new GameResultData(game));
            Store.Global.Get<ChampionPatch>().ApplyMatchResult(game, true);
            Panel.Result(game);
            View.ApplyMatch(blueBest, redBest, game.BlueScore, game.RedScore);
            redNetwork.Adjust(game, TeamType.Red);
            blueNetwork.Fit(blueBest, redBest, game.BlueScore, game.RedScore, game.BlueStrategy, game.RedStrategy);
            Fit.Add(isBlueUp && game.BlueScore > game.RedScore || !isBlueUp && game.BlueScore < game.RedScore);
            // Random-draft warm-up matches still train the models and add to Fit, but they stay
            // out of the win counters.
            if (index >= RandomCount)
            {
                if (game.BlueScore > game.RedScore) BlueWin++;
                else RedWin++;
                if (isBlueUp) BluePickWin++;
                else RedPickWin++;
            }


            DrawFit();
        }

        /// <summary>
        /// Only PlayMatch fills these, with the raw predictions split by whether blue actually won.
        /// </summary>
        private List<float> OnWin = new List<float>();
        private List<float> OnLose = new List<float>();
        void DrawFit()
        {
            // Mathf.Max with one value returns it, and a negative Skip keeps the whole list, so
            // before 50 entries every entry is shown.
            var lastedResult = Fit.Skip(Mathf.Max(Fit.Count - 50)).ToList();
            var lastedWins = OnWin.Skip(Mathf.Max(OnWin.Count - 50)).ToList();
            var lastedLoses = OnLose.Skip(Mathf.Max(OnLose.Count - 50)).ToList();
            // The first line covers the last 50 entries, the second covers the whole run and the
            // third shows the win and prediction counters; averages show 0 when a list is empty.
            FitText1.text =
                $"최근 50 경기, {lastedResult.Count(f => f)} 맞춤, 적중: {lastedResult.Count(f => f) * 100f / lastedResult.Count:0.00} %, on win : {(lastedWins.Count == 0 ? 0f : lastedWins.Average()):0.00}, on lose : {(lastedLoses.Count == 0 ? 0f : lastedLoses.Average()):0.00}";
            FitText2.text =
                $"현재 모델 {Fit.Count} 경기, {Fit.Count(f => f)} 맞춤, 적중: {Fit.Count(f => f) * 100f / Fit.Count:0.00} %, on win : {(OnWin.Count == 0 ? 0f : OnWin.Average()):0.00}, on lose : {(OnLose.Count == 0 ? 0f : OnLose.Average()):0.00}";
            FitText3.text =
                $"블루 승: {BlueWin}, 레드 승: {RedWin}, 블루 평가 승: {BluePickWin}, 레드 평가 승: {RedPickWin}";
        }
    }
}
