/*
 * Popup that shows one champion's combat stats and its record in each competition the player's
 * team has entered. Open pushes the popup's focus, queries those competitions once and keeps the
 * result, starts at the last one, and calls Init. Init turns the champion's actions plus patch
 * data into display values and then calls InitStat, which fills the season panel for the
 * competition at CompetitionIndex. LB and RB cycle through the champions of today's patch, and LT
 * and RT step between competitions.
 */
using Syvovan.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class ChampDetailInfoUI : PopupWindow
    {
        public Config Config;

        public InputHandler Input;
        private ChampionInfo Selected;

        public I18nLabel Header;
        public Image Face;
        public I18nLabel Category;
        public I18nLabel Name;
        public I18nLabel Desc;

        public Text Attack;
        public Text AttackSpeed;
        public Text Range;
        public Text Defence;
        public Text Hp;
        public Text MoveSpeed;
        public I18nLabel SkillCool;
        public I18nLabel SkillDesc;
        public I18nLabel UltDesc;

        public I18nLabel StatDesc;

        public I18nLabel SeasonDesc;
        public Text Match;
        public I18nLabel BanpickRate;
        public I18nLabel WinRate;
        public Text Rate;
        public Text Deal;
        public Text Tank;
        public Text Heal;

        public Image SkillIcon;
        public Image UltIcon;

        [NonSerialized]
        private List<Competition> Competitions;
        /// <summary>
        /// Index into Competitions. The Lefts and Rights arrows are hidden at the first and last
        /// entries.
        /// </summary>
        private int CompetitionIndex;

        public List<GameObject> Lefts;
        public List<GameObject> Rights;

        private void Start()
        {
            Input.BindButton(ButtonType.LB, 0, OnLeft);
            Input.BindButton(ButtonType.RB, 0, OnRight);
            Input.BindButton(ButtonType.LT, 0, OnLT);
            Input.BindButton(ButtonType.RT, 0, OnRT);
        }

        public void Open(ChampionInfo info)
        {
            FocusStack.Push(GetComponent<CanvasGroup>(), true);

            if (Competitions == null)
            {
                // The query runs only on the first Open, and later opens reuse its result.
                Competitions = Store.Global.Query<Competition>(c => c.Teams.Contains(Store.Global.Get<TeamInfo>()));
            }
            // Starts at the last competition in query order. Open expects at least one entry,
            // since an empty list gives an index of -1.
            CompetitionIndex = Competitions.Count - 1;
            Init(info);
        }

        private void Init(ChampionInfo info)
        {
            Selected = info;
            Category.text = info.Category.ToKey();

            Header.SetBuildParam(new Dictionary<string, string>
            {
                { "name", info.NameKey },
            });
            Face.sprite = Config.GetEntityViewInfo(info.Name).Idle[1];
            Face.SetNativeSize();
            // Doubles the sprite's native size.
            Face.GetComponent<RectTransform>().sizeDelta *= 2f;

            Name.text = info.NameKey;
            Desc.text = info.DescKey;

            PatchData patchData = Store.Global.Get<ChampionPatch>().GetPatch(info.Name);
            Action baseAttack = info.GetAction("BaseAttack");
            // If there is no plain BaseAttack action, falls back to the first action of a
            // BaseAttack ActionSwitch.
            if (!baseAttack)
            {
                baseAttack = info.GetAction<ActionSwitch>("BaseAttack").Actions[0];
            }
            // Seconds per attack are (EndFrame + Delay + patch AttackSpeed) frames divided by the
            // frame rate, and the next line inverts that into attacks per second. For example, 50
            // frames at 60 fps is about 0.833 s, shown as 1.20.
            float sp = (float)(baseAttack.EndFrame + baseAttack.Delay + patchData.AttackSpeed) / Config.Game.Setting.FramePerSecond;
            sp = 1 / sp;
            // Range is read from the first base attack effect that implements IRange.
            int range = (baseAttack.Effects.Find(e => e is IRange) as IRange).GetEffectRange();
            MoveEffect moveEffect = info.GetAction("Move").Effects.Find(e => e is MoveEffect) as MoveEffect;

            // Cooldown in seconds is the Skill action's Delay (0 if there is no Skill action) plus
            // the patch's SkillCool, both in frames, divided by the frame rate. For example, 240 +
            // 60 frames at 60 fps shows 5.0.
            float cdSum = (float)(info.GetAction("Skill") ? info.GetAction("Skill").Delay : 0) / Config.Game.Setting.FramePerSecond;
            cdSum += (float)patchData.SkillCool / Config.Game.Setting.FramePerSecond;

            // Shows the larger of patched physical and magic attack, divided by 10 as an integer.
            // For example, 125 against 90 shows 12.
            Attack.text = string.Format("{0}", Mathf.Max(info.Attack + patchData.Attack, info.Magic + patchData.Magic) / 10);
            AttackSpeed.text = sp.ToString("0.00");
            Range.text = range.ToString();

            Defence.text = (info.Defence + patchData.Defence).ToString();
            // Max HP is divided by 10 as an integer too.
            Hp.text = string.Format("{0}", (info.MaxHp + patchData.MaxHp) / 10);
            MoveSpeed.text = moveEffect.Speed.ToString();

            SkillCool.SetBuildParam(new Dictionary<string, string>
            {
                { "time", cdSum.ToString("0.0") }
            });

            SkillDesc.text = info.SkillDescKey;
            UltDesc.text = info.UltDescKey;

            SkillIcon.sprite = info.Attribute.SkillIcon;
            UltIcon.sprite = info.Attribute.UltIcon;

            InitStat();
        }

        private void InitStat()
        {
            SeasonDesc.SetBuildParam(new Dictionary<string, string>
            {
                { "season", Competitions[CompetitionIndex].Season.ToString() },
                { "league", Competitions[CompetitionIndex].Info.Name },
            });

            // Finds the single stat record for the selected competition, then the selected
            // champion's entry in it.
            ChampionRankStat stat = Store.Global.QuerySingle<CompetitionChampionStat>(
                s => s.Competition == Competitions[CompetitionIndex]).GetStat(Selected.Name);

            Match.text = stat.GameCount.ToString();
            BanpickRate.SetBuildParam(new Dictionary<string, string>
            {
                { "value", string.Format("{0:0.0}", stat.BanpickRate * 100f) },
                { "ban", stat.BanCount.ToString() },
                { "pick", stat.PickCount.ToString() },
            });
            WinRate.SetBuildParam(new Dictionary<string, string>
            {
                { "value", string.Format("{0:0.0}", stat.WinRate * 100f) },
                { "win", stat.WinCount.ToString() },
                { "lose", stat.LoseCount.ToString() },
            });

            // The ratio is shown to two decimals, so 2.5 becomes "2.50:1".
            Rate.text = string.Format("{0:0.00}:1", stat.Rate);

            Deal.text = stat.AverDeal.ToString("0");
            Tank.text = stat.AverTank.ToString("0");
            Heal.text = stat.AverHeal.ToString("0");

            // Arrow visibility matches the bounds checks in OnLT and OnRT.
            foreach (GameObject left in Lefts)
            {
                left.SetActive(CompetitionIndex != 0);
            }
            foreach (GameObject right in Rights)
            {
                right.SetActive(CompetitionIndex != Competitions.Count - 1);
            }
        }

        public void OnLeft()
        {
            int patch = Store.Global.Get<TodayData>().Patch;
            List<ChampionInfo> list = Config.Game.GetChampionsByPatch(patch);
            // Steps back one place and wraps. Adding Count before the modulo keeps the value from
            // going negative, so index 0 of 5 gives (0 + 4) % 5 = 4.
            int index = ((list.FindIndex(info => info == Selected) + list.Count - 1) % list.Count);
            // C# % keeps the sign of the dividend, so this adds Count back if the remainder is
            // still negative.
            if (index < 0) index += list.Count;
            Init(list[index]);
        }

        public void OnRight()
        {
            int patch = Store.Global.Get<TodayData>().Patch;
            List<ChampionInfo> list = Config.Game.GetChampionsByPatch(patch);
            // Steps forward one place and wraps to 0 after the last entry. If Selected is not in
            // the list, FindIndex gives -1, which also lands on index 0.
            int index = ((list.FindIndex(info => info == Selected) + 1) % list.Count);
            Init(list[index]);
        }

        public void OnLT()
        {
            if (CompetitionIndex == 0)
            {
                return;
            }
            CompetitionIndex--;
            InitStat();
        }

        public void OnRT()
        {
            if (CompetitionIndex == Competitions.Count - 1)
            {
                return;
            }
            CompetitionIndex++;
            InitStat();
        }
    }
}
