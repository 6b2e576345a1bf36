/*
 * Builds the team statistics screens. TeamStat lists, by name, the teams in the competition that
 * team record 0 takes part in, and gives each row the shared TeamStatMember window.
 * TeamStatMember.Open fills a team's first-team athletes and recent matches into two tabs that LB
 * and RB switch. Each TeamStatMemberSlot is a foldable athlete row. Its champion details are built
 * the first time it unfolds, and its height is animated while the parent list is rebuilt.
 * TeamStatMatchSide, TeamStatPickban and TeamStatMemberDetail fill one match side's picks, one
 * pick face and one champion stat row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Syvovan.UI;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using ZeroFormatter;

namespace Ver2 
{
	public class TeamStat : PopupWindow
	{
		public Transform View;
		public GameObject SlotPrefab;
		public TeamStatMember Members;

		/// <summary>
		/// Rows are built on the first open only, and later opens keep them as they are.
		/// </summary>
		private bool IsInit;
		protected override void OpenInternal() {
			if (this.IsInit) { return; }
			this.IsInit = true;

			var comp = Store.Global.Get<TeamInfo>(0).Participating;
			var list = new List<TeamInfo>(comp.Teams);
			// Beyond 10 teams, Participating must be a Tournament. TeamOrder[0] is read as the
			// upper order and TeamOrder[1] as the lower.
			if (list.Count > 10) { // Tournament
				var tournament = comp as Tournament;
				var upper = tournament.TeamOrder[0];
				var lower = tournament.TeamOrder[1];
				// Before day 40, the half of the upper order that holds team 0 is shown. If its
				// index is below 8 the first 8 teams are shown, otherwise the rest. FindIndex
				// gives -1 when the team is absent, which also picks the first 8. From day 40 on,
				// the lower order is shown.
				if (Store.Global.Get<TodayData>(0).Time.Day < 40) {
					if (upper.FindIndex(t => t.ID == 0) < 8) { // Is My Team in uppper 8
						list = upper.Take(8).ToList();
					} else {
						list = upper.Skip(8).ToList();
					}
				} else {
					list = new List<TeamInfo>(lower);
				}
			}
			list.Sort((l, r) => l.Name.CompareTo(r.Name));
			View.ClearChild();
			foreach (var team in list) {
				// Rows come from the object pool after old children are cleared.
				var obj = ObjectPool.Pull(this.SlotPrefab);
				obj.GetComponent<TeamStatSlot>().Init(this.Members, team);
				obj.transform.SetParent(this.View, false);
			}
		}
	}

	public class TeamStatMember : PopupWindow
	{
		public InputHandler Input;
		public TeamLogoConfig LogoConfig;
		public Image Logo;
		public Text Name;
		public UIList View;
		public UIList Matches;
		public GameObject MatchSlot;
		public GameObject Slot;
		public GameObject MemberPanel;
		public GameObject MatchPanel;
		public Button MemberTab;
		public Button MatchTab;

		/// <summary>
		/// The tab choice carries over between Open calls, since Open does not reset it.
		/// </summary>
		bool IsMemberTab = true;
		private void Start() {
			// Both shoulder buttons flip the same tab state.
			this.Input.BindButton(ButtonType.LB, 0, this.ToggleTab);
			this.Input.BindButton(ButtonType.RB, 0, this.ToggleTab);
		}
		public void Open(TeamInfo team) {
			this.Logo.sprite = LogoConfig.Symbol[team.Symbol];
			this.Name.text = team.Name;
			this.InitMembers(team);
			this.InitMatches(team);
			this.UpdateState();
			FocusStack.Push(this.GetComponent<CanvasGroup>(), true);
		}

		private void InitMembers(TeamInfo team) {
			View.Init<Athlete>(Slot, (obj, data) => {
				// Each row gets the scroll content so it can rebuild that layout while its height
				// animates.
				obj.GetComponent<TeamStatMemberSlot>().Init(data, View.GetComponent<ScrollRect>().content);
			}, team.Athletes.Where(a => a.Belong == AthleteBelong.FirstTeam).ToList());
		}
		
		private void InitMatches(TeamInfo team) {
			var today = Store.Global.Get<TodayData>(0);
			// The query covers this season's games with the team on either side. It is reversed
			// and cut to 15, so the last 15 results of the query are shown, newest of them first.
			var stats = Store.Global.Query<GameStat>(s => s.Season == today.Time.Season && (s.BlueTeam == team || s.RedTeam == team));
			stats.Reverse();
			stats = stats.Take(15).ToList();
			Matches.Init<GameStat>(MatchSlot, (obj, data) => {
				obj.GetComponent<TeamStatMatchSlot>().Init(data, team);
			}, stats);

		}

		private void UpdateState() {
			// The active tab's button is disabled and only its panel is shown.
			this.MemberTab.interactable = !this.IsMemberTab;
			this.MemberPanel.SetActive(this.IsMemberTab);

			this.MatchTab.interactable = this.IsMemberTab;
			this.MatchPanel.SetActive(!this.IsMemberTab);

			// Both lists scroll back to the top on every tab change.
			this.View.GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
			this.Matches.GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
		}

		private void ToggleTab() {
			this.IsMemberTab = !this.IsMemberTab;
			this.UpdateState();
		}

		public void SetTab(bool isMember) {
			this.IsMemberTab = isMember;
			this.UpdateState();
		}
	}

	public class TeamStatMemberSlot : MonoBehaviour
	{
		public GameConfig GameConfig;
		public GameObject ExpSlot;
		public GameObject DetailSlot;
		public MemberLook Look;
		public I18nLabel Name;
		public Text Attack;
		public Text Defence;
		public Text Kill;
		public Text Assist;
		public Transform Exp;
		public RectTransform FoldedData;
		public GameObject UnfoldIndicator;
		public GameObject FoldIndicator;
		private RectTransform List;

		bool IsFold = true;
		/// <summary>
		/// Unfolded height is the detail content's height plus 30. Folded height is 20.
		/// </summary>
		private int UnfoldHeight { get { return (int)FoldedData.rect.height + 30; }}

		public void SwitchFold() {
			// Details are built before the toggle so UnfoldHeight measures real content.
			this.InitDetail();

			this.IsFold = !this.IsFold;

			this.UnfoldIndicator.SetActive(this.IsFold);
			this.FoldIndicator.SetActive(!this.IsFold);
			// Stops an unfinished animation so two eases don't fight over the height.
			this.StopAllCoroutines();
			this.StartCoroutine(SwitchFoldRoutine());
		}

		IEnumerator SwitchFoldRoutine() {
			var size = this.GetComponent<RectTransform>();
			var from = size.rect.height;
			var toHeight = this.IsFold ? 20 : this.UnfoldHeight;;
			// Eases to the target over 0.5 seconds. Each step sets the height and rebuilds the
			// parent list so the rows below follow.
			yield return UIAnimations.Ease(from, toHeight, EasingFunction.Ease.EaseOutExpo, 0.5f, h => {
					size.sizeDelta = new Vector2(size.sizeDelta.x, h);
					LayoutRebuilder.ForceRebuildLayoutImmediate(List);
			});
		}

		/// <summary>
		/// Snaps to the folded or unfolded height without animation.
		/// </summary>
		private void OnEnable() {
			var size = this.GetComponent<RectTransform>();
			var toHeight = this.IsFold ? 20 : this.UnfoldHeight;;
			size.sizeDelta = new Vector2(size.sizeDelta.x, toHeight);
		}

		bool IsInitDetail;
		private void InitDetail() {
			if (this.IsInitDetail) { return; }
			this.IsInitDetail = true;

			// Looks the athlete up again by the ID saved in Init.
			var athlete= Store.Global.Get<Athlete>(this.ID);
			var comp = athlete.Team.Participating;
			// Only champions picked at least once are kept, highest win rate first.
			var champList = GameStat.GetChampionRanks(this.GameConfig, athlete)
											.OrderBy(v => -v.WinRate)
											.Where(v => v.PickCount > 0)
											.ToList();

			var temp = new List<GameObject>();
			foreach (Transform obj in this.FoldedData) {
				temp.Add(obj.gameObject);
			}
			// The first child of FoldedData is kept and every other child goes back to the pool.
			foreach (var detail in temp.Skip(1)) {
				ObjectPool.Push(detail);
			}
			foreach (var champ in champList) {
				var obj = ObjectPool.Pull(this.DetailSlot);
				obj.GetComponent<TeamStatMemberDetail>().Init(champ);
				obj.transform.SetParent(this.FoldedData, false);
			}
			LayoutRebuilder.ForceRebuildLayoutImmediate(this.FoldedData);
		}

		int ID;
		public void Init(Athlete athlete, RectTransform list) {
			this.List = list;
			this.ID = athlete.ID;
			// A reused row must rebuild its details for the new athlete and starts folded.
			IsInitDetail = false;
			
			this.IsFold = true;
			var size = this.GetComponent<RectTransform>();
			size.sizeDelta = new Vector2(size.sizeDelta.x, 20);

			var temp = new List<GameObject>();
			foreach (Transform obj in this.Exp.transform) {
				temp.Add(obj.gameObject);
			}
			foreach (var exp in temp) {
				ObjectPool.Push(exp);
			}
			foreach (var exp in athlete.GetExps()) {
				var obj = ObjectPool.Pull(this.ExpSlot);
				obj.GetComponent<MemberChampSlot>().Init(exp, true);
				obj.transform.SetParent(this.Exp, false);
			}

			this.Look.Init(athlete);
			this.Name.text = athlete.Name;
			this.Attack.text = athlete.Attack.ToString();
			this.Defence.text = athlete.Defence.ToString();
			var result = athlete.Team.Participating.GetPlayerResult(athlete);
			this.Kill.text = result.Kill.ToString();
			this.Assist.text = result.Assist.ToString();

			this.UnfoldIndicator.SetActive(this.IsFold);
			this.FoldIndicator.SetActive(!this.IsFold);
		}
	}

	public class TeamStatMatchSide : MonoBehaviour {
		public TeamLogoConfig LogoConfig;
		public Image Logo;
		public Text Name;
		public Transform Picks;
		public GameObject PickSlot;

		public void Init(TeamInfo team, List<string> picks) {
			this.Logo.sprite = this.LogoConfig.Symbol[team.Symbol];
			this.Name.text = team.Name;
			
			// Old pick faces are cleared before the new picks are added in order.
			this.Picks.ClearChild();
			foreach (var name in picks) {
				var pickObj = ObjectPool.Pull(this.PickSlot);
				pickObj.GetComponent<TeamStatPickban>().Init(name);
				pickObj.transform.SetParent(Picks, false);
			}
		}
	}

	public class TeamStatPickban : MonoBehaviour {
		public Config Config;
		public Image Face;

		public void Init(string name) {
			var facePrefab = Config.GetEntityViewInfo(name).ViewPrefab;
			this.Face.sprite = facePrefab.GetComponent<SpriteRenderer>().sprite;
		}
	}

	public class TeamStatMemberDetail : MonoBehaviour {
		public Config Config;
		public UILayoutConfig Layout;
		public Image Face;
		public I18nLabel Name;
		public Text Match;
		public Text Win;
		public Text Lose;
		public Text WinRate;
		public Text Rate;
		public Text Deal;
		public Text Tank;
		public Text Heal;

		public void Init(ChampionRankStat stat) {
			var facePrefab = this.Config.GetEntityViewInfo(stat.Name).ViewPrefab;
			this.Face.sprite = facePrefab.GetComponent<SpriteRenderer>().sprite;

			this.Name.text = "champion."+stat.Name.ToLower();
			// A win rate of 0.5234 shows as 52.3% and gets the Stat52 colour, because it is at
			// least 0.52 but below 0.55.
			this.WinRate.text = string.Format("{0:0.0}%", stat.WinRate * 100);
			if (stat.WinRate >= 0.55f) {
				this.WinRate.color = this.Layout.GetColor("Stat55");
			} else if (stat.WinRate >= 0.52f) {
				this.WinRate.color = this.Layout.GetColor("Stat52");
			} else if (stat.WinRate >= 0.48f) {
				this.WinRate.color = this.Layout.GetColor("Stat48");
			} else if (stat.WinRate >= 0.45f) {
				this.WinRate.color = this.Layout.GetColor("Stat45");
			} else {
				this.WinRate.color = this.Layout.GetColor("Stat0");
			}
			this.Match.text = stat.PickCount.ToString();
			this.Win.text = stat.WinCount.ToString();
			this.Lose.text = stat.LoseCount.ToString();
			// A Rate of 2.5 shows as 2.50:1.
			this.Rate.text = string.Format("{0:0.00}:1", stat.Rate);
			// The averages are rounded to whole numbers.
			this.Deal.text = stat.AverDeal.ToString("0");
			this.Tank.text = stat.AverTank.ToString("0");
			this.Heal.text = stat.AverHeal.ToString("0");
		}
	}
}
