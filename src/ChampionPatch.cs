/*
 * Tracks champion results, the player's recent picks and bans, and the list of balance patches,
 * and uses them to build new patches. ApplyMatchResult feeds each finished game into the win/loss
 * tables and into rolling use/ban windows. Patch sorts the current champions by win rate, picks
 * how many weak and strong champions to change, and asks Change for one random stat shift each.
 * GetPatch and GetPatchBefore fold stored patches into one net change per champion. Change reads
 * those net changes to keep stats above fixed floors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ChampionPatch : Savable
{
    /// <summary>
    /// Every game updates Wins and Loses. Only non-practice games that include team ID 0 also
    /// update the use and ban windows.
    /// </summary>
    public void ApplyMatchResult(Game game, bool practice)
    {
        // The getters below also check these fields for null, so each one is recreated here before
        // it is written.
        if (Wins == null) Wins = new Dictionary<string, int>();
        if (Loses == null) Loses = new Dictionary<string, int>();
        if (PlayerUses == null) PlayerUses = new List<int>();
        if (UseCnts == null) UseCnts = new int[50];
        if (PlayerBans == null) PlayerBans = new List<int>();
        if (BanCnts == null) BanCnts = new int[50];

        List<string> blueChamp = game.FindChampions(c => c.Team == TeamType.Blue).Select(c => c.ID).ToList();
        List<string> blueBan = game.BlueBan;
        List<string> redChamp = game.FindChampions(c => c.Team == TeamType.Red).Select(c => c.ID).ToList();
        List<string> redBan = game.RedBan;

        // Blue counts as the winner only on a strictly higher score. On a tie such as 2-2, blue
        // champions land in Loses and red champions land in Wins.
        foreach (string name in blueChamp)
        {
            if (game.BlueScore > game.RedScore)
            {
                if (Wins.ContainsKey(name)) Wins[name]++;
                else Wins.Add(name, 1);
            }
            else
            {
                if (Loses.ContainsKey(name)) Loses[name]++;
                else Loses.Add(name, 1);
            }
        }

        foreach (string name in redChamp)
        {
            if (game.BlueScore > game.RedScore)
            {
                if (Loses.ContainsKey(name)) Loses[name]++;
                else Loses.Add(name, 1);
            }
            else
            {
                if (Wins.ContainsKey(name)) Wins[name]++;
                else Wins.Add(name, 1);
            }
        }

        // Practice games stop here, so they affect win rates but not the use and ban counts.
        if (practice) return;

        List<string> champ = null;
        List<string> ban = null;
        // Team ID 0 is the side the other code treats as "my" team. If both sides had ID 0, the
        // red lists would win because red is checked second.
        if (game.BlueTeam.ID == 0)
        {
            champ = blueChamp;
            ban = blueBan;
        }
        if (game.RedTeam.ID == 0)
        {
            champ = redChamp;
            ban = redBan;
        }

        // Neither side is team 0, so there are no player picks or bans to record.
        if (champ == null) return;

        foreach (string name in champ)
        {
            // GetChampionIndex must return 0 to 49, because UseCnts and BanCnts hold 50 slots.
            int idx = Store.Global.Config.Game.GetChampionIndex(name);
            UseCnts[idx]++;
            PlayerUses.Add(idx);
        }

        foreach (string name in ban)
        {
            int idx = Store.Global.Config.Game.GetChampionIndex(name);
            BanCnts[idx]++;
            PlayerBans.Add(idx);
        }

        // PlayerUses is a window of the 40 most recent picks, and UseCnts always equals the counts
        // over that window. With 42 entries, the two oldest are removed and their slots
        // decremented.
        while (PlayerUses.Count > 40)
        {
            UseCnts[PlayerUses[0]]--;
            PlayerUses.RemoveAt(0);
        }

        // Bans use the same scheme with a window of 20.
        while (PlayerBans.Count > 20)
        {
            BanCnts[PlayerBans[0]]--;
            PlayerBans.RemoveAt(0);
        }
    }

    /// <summary>
    /// Adds 2 to the windowed count, so a champion never picked reads 2 and one picked 3 times
    /// reads 5. A null array reads 2 for every index.
    /// </summary>
    public int GetUseCount(int idx)
    {
        if (UseCnts == null) return 2;
        return UseCnts[idx] + 2;
    }

    public int GetBanCount(int idx)
    {
        if (BanCnts == null) return 2;
        return BanCnts[idx] + 2;
    }

    /// <summary>
    /// Folds every stored patch for this champion, in the order applied, with a left Merge:
    /// ((p1·p2)·p3). With none stored, it returns an empty PatchData for the name.
    /// </summary>
    public PatchData GetPatch(string name)
    {
        List<PatchData> patch = Patches.FindAll(p => p.Name == name);
        if (patch.Count == 0) return new PatchData(name);

        return patch.Aggregate((l, r) => l.Merge(r));
    }

    /// <summary>
    /// Same fold, but only over patches listed before the first entry equal to last. If last is not
    /// in the list, every patch for the name is used.
    /// </summary>
    public PatchData GetPatchBefore(string name, PatchData last)
    {
        List<PatchData> patch = Patches.TakeWhile(p => p != last).ToList().FindAll(p => p.Name == name);
        if (patch.Count == 0) return new PatchData(name);
        return patch.Aggregate((l, r) => l.Merge(r));
    }

    public void ApplyPatch(PatchData patch)
    {
        // Order matters, because the GetPatch folds merge in list order.
        Patches.Add(patch);
    }

    private readonly List<PatchData> Patches = new List<PatchData>();
    private Dictionary<string, int> Wins = new Dictionary<string, int>();
    private Dictionary<string, int> Loses = new Dictionary<string, int>();
    private List<int> PlayerUses = new List<int>();
    private List<int> PlayerBans = new List<int>();
    private int[] UseCnts = new int[50];
    private int[] BanCnts = new int[50];

    /// <summary>
    /// Returns wins / max(1, games). A champion with no games reads 0; 3 wins and 1 loss read 0.75.
    /// </summary>
    private float GetWinRate(string name)
    {
        int w = (Wins != null && Wins.ContainsKey(name)) ? Wins[name] : 0;
        int l = (Loses != null && Loses.ContainsKey(name)) ? Loses[name] : 0;
        return (float)w / Mathf.Max(1, w + l);
    }

    /// <summary>
    /// Champions are sorted ascending by win rate. The first nerfCount entries (lowest rates) and
    /// the last buffCount entries (highest) each get one Change, whose sign follows the rate.
    /// </summary>
    public List<PatchData> Patch(GameConfig config)
    {
        List<ChampionInfo> infos = config.GetChampionsByPatch(Store.Global.Get<TodayData>(0).Patch)
                                        .OrderBy(c => GetWinRate(c.Name))
                                        .ToList();

        // With 30 champions, minCount = 1 + 26/10 = 3 and maxCount = 1 + 30/6 = 6. Integer
        // Random.Range excludes its max, so each count is drawn from 3 to 5.
        int minCount = 1 + (infos.Count - 4) / 10;
        int maxCount = 1 + infos.Count / 6;

        int nerfCount = UnityEngine.Random.Range(minCount, maxCount);
        int buffCount = UnityEngine.Random.Range(minCount, maxCount);

        // Each count is raised to at least the number of champions at or below 0.45, or at or
        // above 0.55. Champions with no games read 0 and so count as low.
        nerfCount = Mathf.Max(infos.Count(c => GetWinRate(c.Name) <= 0.45f), nerfCount);
        buffCount = Mathf.Max(infos.Count(c => GetWinRate(c.Name) >= 0.55f), buffCount);

        // A total of 6 or more is rescaled to exactly 6 by proportion, with nerfCount held to 2–4.
        // For example, 5 and 3 give round(6·5/8) = 4 and 2.
        if (nerfCount + buffCount >= 6)
        {
            nerfCount = Mathf.Clamp(Mathf.RoundToInt(6 * ((float)nerfCount / (nerfCount + buffCount))), 2, 4);
            buffCount = 6 - nerfCount;
        }

        // Intensity levels 1 and 2 replace the counts above. Level 1 draws a total of 6–8 and a
        // nerfCount of 2 to total−2; level 2 draws a total from 8 up to at most 10 and a nerfCount
        // of 3 to total−3.
        int LevelInt = (int)(Store.Global.Get<GamePlusData>(0)?.Intensity ?? 0);
        if (LevelInt == 1)
        {
            int TotalCount = UnityEngine.Random.Range(6, 9);
            nerfCount = UnityEngine.Random.Range(2, TotalCount - 1);
            buffCount = TotalCount - nerfCount;
        }
        else if (LevelInt == 2)
        {
            int TotalCount = UnityEngine.Random.Range(8, Mathf.Min(infos.Count + 1, 8 + 3));
            nerfCount = UnityEngine.Random.Range(3, TotalCount - 2);
            buffCount = TotalCount - nerfCount;
        }

        List<PatchData> buffPatch = infos.Take(nerfCount)
                                         .Select(c => Change(config, c.Name, GetWinRate(c.Name)))
                                         .ToList();

        List<PatchData> nerfPatch = infos.Skip(infos.Count - buffCount)
                                         .Select(c => Change(config, c.Name, GetWinRate(c.Name)))
                                         .ToList();

        buffPatch.AddRange(nerfPatch);

        // Win/loss tables are cleared so rates restart after each patch. The use and ban windows
        // are kept.
        Wins?.Clear();
        Loses?.Clear();
        return buffPatch;
    }

    /// <summary>
    /// The sign is negative when point is above 0.5, so strong champions are weakened and weak ones
    /// strengthened, by 0.5–1.0 times the intensity's amount. Up to 100 random draws pick one stat
    /// allowed by the champion's flags and stop at the first non-zero change. If every draw fails,
    /// an empty PatchData is returned.
    /// </summary>
    private PatchData Change(GameConfig config, string name, float point)
    {
        float SignedRandomRange = UnityEngine.Random.Range(0.5f, 1.0f);
        if (point > 0.5f) SignedRandomRange = -SignedRandomRange;

            ChampionInfo info = config.GetEntity<ChampionInfo>(name);
        PatchData current = GetPatch(name);
        PatchData data = new PatchData(name);
        PatchIntensity Intensity = (PatchIntensity)(Store.Global.Get<GamePlusData>(0)?.Intensity??0);

        for (int i = 0; i < 100; i++)
        {
            int op = UnityEngine.Random.Range(0, 6);
            if (op == 0 && info.Attribute.PatchAttack)
            {
                int pre = info.Attack + current.Attack;
                // The Max sets a floor on the patched total: pre + delta never drops below 20.
                // With pre 25 and delta −8, the result is max(−5, −8) = −5, giving 20.
                data.Attack = Mathf.Max(-pre + 20, Mathf.RoundToInt(SignedRandomRange * Intensity.AttackIntensity()));
                if (data.Attack != 0) break;
            }
            else if (op == 1 && info.Attribute.PatchMagic)
            {
                int pre = info.Magic + current.Magic;
                data.Magic = Mathf.Max(-pre + 20, Mathf.RoundToInt(SignedRandomRange * Intensity.AttackIntensity()));
                if (data.Magic != 0) break;
            }
            else if (op == 2 && info.Attribute.PatchAttackSpeed)
            {
                // BaseAttack is either a plain Action or an ActionSwitch; for a switch, the first
                // action's Delay is used.
                Action a = info.GetAction("BaseAttack");
                ActionSwitch b = info.GetAction<ActionSwitch>("BaseAttack");
                int pre = (a != null ? a.Delay : b.Actions[0].Delay) + current.AttackSpeed;
                // Speed is a delay, so the sign is flipped: weakening raises the delay. The Max
                // keeps the patched delay at 4 or more.
                data.AttackSpeed = Mathf.Max(-pre + 4, -Mathf.RoundToInt(SignedRandomRange * Intensity.AttackSpeedIntensity()));
                if (data.AttackSpeed != 0) break;
            }
            else if (op == 3 && info.Attribute.PatchDefence)
            {
                int pre = info.Defence + current.Defence;
                // Floors are 1 for defence, 500 for HP and 5 for the skill delay, applied the same
                // way as for attack.
                data.Defence = Mathf.Max(-pre + 1, Mathf.RoundToInt(SignedRandomRange * Intensity.DefenceIntensity()));
                if (data.Defence != 0) break;
            }
            else if (op == 4 && info.Attribute.PatchHp)
            {
                int pre = info.MaxHp + current.MaxHp;
                data.MaxHp = Mathf.Max(-pre + 500, Mathf.RoundToInt(SignedRandomRange * Intensity.HpIntensity()));
                if (data.MaxHp != 0) break;
            }
            else if (op == 5 && info.Attribute.PatchSkillCool)
            {
                Action act = info.GetAction("Skill");
                // Only champions that have a Skill action can have their cooldown patched.
                if (act)
                {
                    int pre = act.Delay + current.SkillCool;
                    data.SkillCool = Mathf.Max(-pre + 5, -Mathf.RoundToInt(SignedRandomRange * Intensity.SkillCoolIntensity()));
                    if (data.SkillCool != 0) break;
                }
            }
        }

        return data;
    }
}
