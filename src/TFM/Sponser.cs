/*
 * Builds sponsor offers for a league season and judges whether each offer's condition has been
 * met. Sponser.Generate reads the team's current competition and config tables, rolls income and
 * four material amounts, sometimes attaches an item, and picks a Condition subclass by its type
 * name. Every Condition reads its progress live from the global TodayData entry: NowSeasonStat for
 * State and NowState, and PreSeasonStat for PreState. A condition therefore stores only its
 * target, never its progress. ConditionStat accumulates the per-match and per-game figures these
 * checks compare against, and each subclass renders localized text through I18nString templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using UnityEngine;

namespace TFM
{
    public static class SponserStateExt
    {
        /// <summary>
        /// Maps the state to a localization key; any value other than Progress or Succeed falls
        /// through to the failed key.
        /// </summary>
        public static string ToKey(this SponserState state)
        {
            if (state == SponserState.Progress)
            {
                return "sponser.state.progress";
            }
            else if (state == SponserState.Succeed)
            {
                return "sponser.state.succeed";
            }
            else
            {
                return "sponser.state.failed";
            }
        }

    }
    [Serializable]
    public class Sponser
    {
        public string Key;
        public int[] Materials = new int[4];
        public Condition Condition;
        public int Income;
        public SponserState State;

        public SponserItem Item;

        /// <summary>
        /// Localization key for the sponsor name, formed from Key.
        /// </summary>
        public string Name
        {
            get
            {
                return "sponser.name." + Key;
            }
        }

        public string BuildCondition()
        {
            return Condition.ToString();
        }
        /// <summary>
        /// Fills the income template's "income" placeholder with the integer income.
        /// </summary>
        public string BuildIncome()
        {
            var i18n = new I18nString("sponser.income", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "income", Income.ToString()}
            };
            return i18n.Build(data);
        }

        /// <summary>
        /// Needs an entry in leagueConfig.SponserCondition whose Key equals type, since its
        /// GetInt(level) supplies the target of every condition kind. Champions for the current
        /// patch are fetched and shuffled for every type, but only ChampCondition uses them, taking
        /// the first three names (or fewer if the patch has fewer). An unrecognized type name
        /// throws InvalidOperationException.
        /// </summary>
        private static Condition GenerateCondition(Config config, LeagueConfig leagueConfig, string type, int level)
        {
            var cond = leagueConfig.SponserCondition.Find(c => c.Key == type);
            var champs = config.Game.GetChampionsByPatch(Store.Global.Get<TodayData>(0).Patch);
            RandomInterfaceExt.Shuffle(new UnityRandom(), champs);

            switch (type)
            {
                case "RankCondition":
                    return new RankCondition(cond.GetInt(level));
                case "KillCondition":
                    return new KillCondition(cond.GetInt(level));
                case "DeathCondition":
                    return new DeathCondition(cond.GetInt(level));
                case "WinCondition":
                    return new WinCondition(cond.GetInt(level));
                case "ChampCondition":
                    return new ChampCondition(cond.GetInt(level), champs.Take(3).Select(c => c.Name).ToList());
                case "ShutoutCondition":
                    return new ShutoutCondition(cond.GetInt(level));
                case "WinStreakCondition":
                    return new WinStreakCondition(cond.GetInt(level));
                case "LoseStreakCondition":
                    return new LoseStreakCondition(cond.GetInt(level));
                default:
                    throw new InvalidOperationException();

            }
        }
        /// <summary>
        /// Sizes the offer from the competition the team is taking part in. The league config is
        /// obtained with an as-cast, and conditionType selects both the reward multiplier and the
        /// condition. The returned sponsor's State is not set here.
        /// </summary>
        public static Sponser Generate(Config config, string key, string conditionType, int conditionLevel)
        {
            var comp = Store.Global.Get<TeamInfo>(0).Participating.Info;
            var leagueConfig = config.GetCompetitionConfigByLevel(comp.Level) as LeagueConfig;
            var sponserConfig = config.Sponser.Data.Find(c => c.Key == key);
            var rewardConfigData = config.Sponser.RewardData.Find(c => c.Key == conditionType);
            var materials = new int[4];
            for (int i = 0; i < 4; i++)
            {
                // Each of the four materials is rolled on its own: floor(range roll * level
                // multiplier * 0.1). For example, a roll of 50 with multiplier 2 gives floor(50 *
                // 2 * 0.1) = 10.
                materials[i] = Mathf.FloorToInt(leagueConfig.SponserMaterialRange.RandomInt() * rewardConfigData.GetFloat(conditionLevel) * 0.1f);
            }
            SponserItem item = null;
            // An item can appear only at condition level 2 and only if the sponsor config lists
            // items, with a 30% chance per generation.
            if (conditionLevel == 2 && sponserConfig.Items.Count > 0 && UnityEngine.Random.Range(0f, 1f) <= 0.3f)
            {
                item = sponserConfig.Items.RandomSelect(new UnityRandom());
            }

            return new Sponser
            {
                Key = key,
                Income = Mathf.FloorToInt(comp.Sponser.RandomInt() * rewardConfigData.GetFloat(conditionLevel) * 0.1f),
                Materials = materials,
                Condition = GenerateCondition(config, leagueConfig, conditionType, conditionLevel),
                Item = item
            };
        }
    }


    /// <summary>
    /// Running season totals that conditions compare against. Current streaks reset on the opposite
    /// result, and the Max fields keep the highest streak seen.
    /// </summary>
    [Serializable]
    public class ConditionStat
    {
        public int Kill;
        public int Death;
        public int MaxLoseStreak;

        public int NowLoseStreak;
        public int MaxWinStreak = 0;
        public int NowWinStreak = 0;
        public int Win;
        public int ShutoutWin;

        public bool IsEnd;
        public bool LeagueEnd;

        public int Rank = 1; // Only End
        public Dictionary<string, int> Champions = new Dictionary<string, int>();
        /// <summary>
        /// A champion never picked counts as zero uses instead of throwing on the missing key.
        /// </summary>
        public int UseCount(string champ)
        {
            if (!Champions.ContainsKey(champ))
            {
                return 0;
            }
            return Champions[champ];
        }

        /// <summary>
        /// Only strictly more sets won counts as a win, so an equal score goes to the loss branch.
        /// For example, 2-0 adds a win and a shutout, 2-1 adds a win only, and 1-1 counts as a
        /// loss.
        /// </summary>
        public void ApplyMatch(int winSet, int loseSet)
        {
            if (winSet > loseSet)
            {
                Win++;
                NowWinStreak++;
                MaxWinStreak = Mathf.Max(MaxWinStreak, NowWinStreak);
                NowLoseStreak = 0;
                if (loseSet == 0)
                {
                    ShutoutWin++;
                }
            }
            else
            {
                NowWinStreak = 0;
                NowLoseStreak++;
                MaxLoseStreak = Mathf.Max(MaxLoseStreak, NowLoseStreak);
            }
        }

        /// <summary>
        /// Every entry in pick adds one use, so a name listed twice in one game counts twice.
        /// </summary>
        public void ApplyGame(int kill, int death, List<string> pick)
        {
            Kill += kill;
            Death += death;
            foreach (var c in pick)
            {
                if (Champions.ContainsKey(c))
                {
                    Champions[c]++;
                }
                else
                {
                    Champions.Add(c, 1);
                }
            }

        }
    }

    [Serializable]
    public abstract class Condition
    {
        /// <summary>
        /// The base class always reports Progress; subclasses override it with their own success
        /// and failure rules.
        /// </summary>
        public virtual SponserState State => SponserState.Progress;
        public string PreState => BuildState("sponser.condition_state.pre", PreStat);
        public string NowState => BuildState("sponser.condition_state.now", Stat);

        /// <summary>
        /// Resolved from the global store on every access, so state and text change as soon as the
        /// season stats change.
        /// </summary>
        protected ConditionStat Stat => Store.Global.Get<TodayData>(0).NowSeasonStat;
        protected ConditionStat PreStat => Store.Global.Get<TodayData>(0).PreSeasonStat;
        /// <summary>
        /// Subclasses fill their own template with the given stat, so PreState shows the previous
        /// season and NowState shows the current one.
        /// </summary>
        protected abstract string BuildState(string when, ConditionStat stat);
    }

    [Serializable]
    public class RankCondition : Condition
    {
        public int Rank;
        public RankCondition(int rank)
        {
            Rank = rank;
        }

        /// <summary>
        /// Stays in Progress until IsEnd is set, not LeagueEnd as the other conditions use. A
        /// smaller rank number passes, so a target of 3 succeeds for ranks 1 to 3.
        /// </summary>
        public override SponserState State
        {
            get
            {
                if (!Stat.IsEnd)
                {
                    return SponserState.Progress;
                }
                else if (Stat.Rank <= Rank)
                {
                    return SponserState.Succeed;
                }
                else
                {
                    return SponserState.Failed;
                }
            }
        }

        protected override string BuildState(string when, ConditionStat stat)
        {
            var i18n = new I18nString("sponser.condition_state.rank", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "state", when},
                { "rank", stat.Rank.ToString()}
            };
            return i18n.Build(data);
        }

        public override string ToString()
        {
            var i18n = new I18nString("sponser.condition.rank", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "rank", Rank.ToString()}
            };
            return i18n.Build(data);

        }
    }

    [Serializable]
    public class KillCondition : Condition
    {
        public int Kill;

        public KillCondition(int kill)
        {
            Kill = kill;
        }

        /// <summary>
        /// Fails only when the league has ended short of the target, and succeeds as soon as kills
        /// reach it, even mid-league.
        /// </summary>
        public override SponserState State
        {
            get
            {
                if (Stat.LeagueEnd && Stat.Kill < Kill)
                {
                    return SponserState.Failed;
                }
                else if (Stat.Kill >= Kill)
                {
                    return SponserState.Succeed;
                }
                else
                {
                    return SponserState.Progress;
                }
            }
        }
        protected override string BuildState(string when, ConditionStat stat)
        {
            var i18n = new I18nString("sponser.condition_state.kill", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "state", when},
                { "kill", stat.Kill.ToString()}
            };
            return i18n.Build(data);
        }

        public override string ToString()
        {
            var i18n = new I18nString("sponser.condition.kill", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "kill", Kill.ToString()}
            };
            return i18n.Build(data);

        }
    }

    [Serializable]
    public class DeathCondition : Condition
    {
        public int Death;

        public DeathCondition(int death)
        {
            Death = death;
        }

        /// <summary>
        /// Reversed rule: exceeding the limit fails at once, while equaling it is allowed. With a
        /// limit of 10, ending the league on 10 deaths succeeds, but an 11th death fails
        /// immediately.
        /// </summary>
        public override SponserState State
        {
            get
            {
                if (Stat.Death > Death)
                {
                    return SponserState.Failed;
                }
                else if (Stat.LeagueEnd)
                {
                    return SponserState.Succeed;
                }
                else
                {
                    return SponserState.Progress;
                }
            }
        }
        protected override string BuildState(string when, ConditionStat stat)
        {
            var i18n = new I18nString("sponser.condition_state.death", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "state", when},
                { "death", stat.Death.ToString()}
            };
            return i18n.Build(data);
        }

        public override string ToString()
        {
            var i18n = new I18nString("sponser.condition.death", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "death", Death.ToString()}
            };
            return i18n.Build(data);

        }
    }

    [Serializable]
    public class WinCondition : Condition
    {
        public int Win;
        public WinCondition(int win)
        {
            Win = win;
        }
        /// <summary>
        /// Succeeds once the win total reaches the target; it fails only if the league ends first.
        /// </summary>
        public override SponserState State
        {
            get
            {
                if (Stat.Win >= Win)
                {
                    return SponserState.Succeed;
                }
                else if (Stat.LeagueEnd)
                {
                    return SponserState.Failed;
                }
                else
                {
                    return SponserState.Progress;
                }

            }
        }

        protected override string BuildState(string when, ConditionStat stat)
        {
            var i18n = new I18nString("sponser.condition_state.win", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "state", when},
                { "win", stat.Win.ToString()}
            };
            return i18n.Build(data);
        }

        public override string ToString()
        {
            var i18n = new I18nString("sponser.condition.win", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "win", Win.ToString()}
            };
            return i18n.Build(data);

        }
    }

    [Serializable]
    public class ChampCondition : Condition
    {
        public int Use;
        public List<string> Champs;
        public ChampCondition(int use, List<string> champ)
        {
            Use = use;
            Champs = champ;
        }

        /// <summary>
        /// Total uses across all listed champions taken together. For example, with Use = 5 and
        /// uses of 2, 0 and 3, the sum is 5 and the condition succeeds.
        /// </summary>
        private int Count => Champs.Sum(c => Stat.UseCount(c));
        public override SponserState State
        {
            get
            {
                if (Count >= Use)
                {
                    return SponserState.Succeed;
                }
                else if (Stat.LeagueEnd)
                {
                    return SponserState.Failed;
                }
                else
                {
                    return SponserState.Progress;
                }

            }
        }

        /// <summary>
        /// Sums over the stat passed in rather than Stat, so PreState counts uses from the previous
        /// season.
        /// </summary>
        protected override string BuildState(string when, ConditionStat stat)
        {
            var i18n = new I18nString("sponser.condition_state.champ", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "state", when},
                { "use", Champs.Sum(c => stat.UseCount(c)).ToString()}
            };
            return i18n.Build(data);
        }

        public override string ToString()
        {
            // Each champion name is lowercased into a "champion." localization key, and the names
            // are joined with commas.
            var champs = string.Join(",", Champs.Select(c => I18n.Info.Table.Get("champion." + c.ToLower())));
            var i18n = new I18nString("sponser.condition.champ", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "champs", champs},
                { "use", Use.ToString()}
            };
            return i18n.Build(data);

        }
    }

    [Serializable]
    public class ShutoutCondition : Condition
    {
        public int Value;
        public ShutoutCondition(int value)
        {
            Value = value;
        }
        /// <summary>
        /// Compares the count of wins with zero sets lost against Value, succeeding early or
        /// failing at league end.
        /// </summary>
        public override SponserState State
        {
            get
            {
                if (Stat.ShutoutWin >= Value)
                {
                    return SponserState.Succeed;
                }
                else if (Stat.LeagueEnd)
                {
                    return SponserState.Failed;
                }
                else
                {
                    return SponserState.Progress;
                }

            }
        }

        protected override string BuildState(string when, ConditionStat stat)
        {
            var i18n = new I18nString("sponser.condition_state.shutout", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "state", when},
                { "value", stat.ShutoutWin.ToString()}
            };
            return i18n.Build(data);
        }

        public override string ToString()
        {
            var i18n = new I18nString("sponser.condition.shutout", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "value", Value.ToString()}
            };
            return i18n.Build(data);
        }
    }

    [Serializable]
    public class WinStreakCondition : Condition
    {
        public int Value;
        public WinStreakCondition(int value)
        {
            Value = value;
        }
        /// <summary>
        /// Judged on MaxWinStreak, not the current streak, so once the target streak is reached a
        /// later loss does not undo success.
        /// </summary>
        public override SponserState State
        {
            get
            {
                if (Stat.MaxWinStreak >= Value)
                {
                    return SponserState.Succeed;
                }
                else if (Stat.LeagueEnd)
                {
                    return SponserState.Failed;
                }
                else
                {
                    return SponserState.Progress;
                }

            }
        }

        protected override string BuildState(string when, ConditionStat stat)
        {
            var i18n = new I18nString("sponser.condition_state.win_streak", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "state", when},
                { "streak", stat.MaxWinStreak.ToString()}
            };
            return i18n.Build(data);
        }

        public override string ToString()
        {
            var i18n = new I18nString("sponser.condition.win_streak", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "streak", Value.ToString()}
            };
            return i18n.Build(data);
        }
    }

    [Serializable]
    public class LoseStreakCondition : Condition
    {
        public int Value;
        public LoseStreakCondition(int value)
        {
            Value = value;
        }
        /// <summary>
        /// Fails as soon as the longest losing run reaches Value, even if wins follow. With Value
        /// 3, three losses in a row fail it for good; otherwise it succeeds at league end.
        /// </summary>
        public override SponserState State
        {
            get
            {
                if (Stat.MaxLoseStreak >= Value)
                {
                    return SponserState.Failed;
                }
                else if (Stat.LeagueEnd)
                {
                    return SponserState.Succeed;
                }
                else
                {
                    return SponserState.Progress;
                }

            }
        }

        protected override string BuildState(string when, ConditionStat stat)
        {
            var i18n = new I18nString("sponser.condition_state.lose_streak", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "state", when},
                { "streak", stat.MaxLoseStreak.ToString()}
            };
            return i18n.Build(data);
        }

        public override string ToString()
        {
            var i18n = new I18nString("sponser.condition.lose_streak", I18n.Info.Table);
            var data = new Dictionary<string, string>
            {
                { "streak", Value.ToString()}
            };
            return i18n.Build(data);
        }
    }
}
