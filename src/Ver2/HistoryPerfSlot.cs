/*
 * Fills one history row for a competition, as seen from the player's team in the global store. The
 * row shows the logo and season name, a placement label and the league record. It also shows the
 * kill and assist leaders when they may be shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
	public class HistoryPerfSlot : MonoBehaviour
	{
		public Config Config;

		public Image CompetitionIcon;

		public I18nLabel CompetitionName;

		public I18nLabel State;

		public I18nLabel Stat;

		public GameObject BestKill;

		public GameObject BestKillNone;

		public MemberLook BestKillLook;

		public I18nLabel BestKillName;

		public I18nLabel BestKillValue;

		public GameObject BestAssist;

		public GameObject BestAssistNone;

		public MemberLook BestAssistLook;

		public I18nLabel BestAssistName;

		public I18nLabel BestAssistValue;

		public void Init(Competition c)
		{
			TeamInfo teamInfo = Store.Global.Get<TeamInfo>();
			CompetitionConfig competitionConfigByLevel = Config.GetCompetitionConfigByLevel(c.Info.Level);
			CompetitionIcon.sprite = competitionConfigByLevel.Logo;
			CompetitionName.SetBuildParam(new System.Collections.Generic.Dictionary<string, string>
			{
				{ "year", $"{c.Season}" },
				{
					"league",
					competitionConfigByLevel.Name
				}
			});
			// A finished league or tournament gets a placement label; an unfinished competition
			// shows only the progress label.
			if (c.IsEnd)
			{
				if (c is League { Winner: var winner } league)
				{
					if (winner == teamInfo)
					{
						State.text = "save.state_worlds5";
					}
					else if (league.Second == teamInfo)
					{
						State.text = "save.state_worlds4";
					}
					else
					{
						State.text = "member.rank";
					}
					// The rank parameter is supplied whichever of the three league labels was
					// picked.
					State.SetBuildParam(new System.Collections.Generic.Dictionary<string, string> { 
					{
						"rank",
						league.GetRank(teamInfo).ToString()
					} });
				}
				else if (c is Tournament { Winner: var winner2 } tournament)
				{
					if (winner2 == teamInfo)
					{
						State.text = "save.state_worlds5";
					}
					else if (tournament.Second == teamInfo)
					{
						State.text = "save.state_worlds4";
					}
					else if (tournament.TeamOrder[3].Contains(teamInfo))
					{
						State.text = "save.state_worlds3";
					}
					else if (tournament.TeamOrder[2].Contains(teamInfo))
					{
						State.text = "save.state_worlds2";
					}
					else if (tournament.TeamOrder[1].Contains(teamInfo))
					{
						State.text = "save.state_worlds1";
					}
					else
					{
						State.text = "save.state_worlds0";
					}
				}
			}
			else
			{
				State.text = "history.progress";
			}
			if (c is League league2)
			{
				MatchResult r = league2.GetMatchResult(teamInfo);
				// Rank is 1 plus the number of results that compare above this team's result, so
				// tied teams share a rank; two results above gives rank 3.
				int value = 1 + league2.MatchResults.Where((MatchResult cr) => cr.CompareTo(r) > 0).Count();
				Stat.text = "history.match_result";
				Stat.SetBuildParam(new System.Collections.Generic.Dictionary<string, string>
				{
					{ "rank", $"{value}" },
					{
						"win",
						$"{r.Win}"
					},
					{
						"lose",
						$"{r.Lose}"
					},
					{
						"diff",
						string.Format("{0:+#;-#;+0}", r.WinSet - r.LoseSet)
					}
				});
			}
			else
			{
				Stat.text = "history.null";
			}
			if (c.IsEnd)
			{
				// Takes the last entry of each list built with isDesc true; an empty list makes
				// Last throw.
				PlayerResult playerResult = c.GetKillRankList(isDesc: true).Last();
				PlayerResult playerResult2 = c.GetAssistRankList(isDesc: true).Last();
				// A player is shown only if on this team, or teamless with a name that today's
				// data does not mark unpublished; otherwise the placeholder is shown.
				if (playerResult.Athlete.Team == teamInfo || (playerResult.Athlete.Team == null && !Store.Global.Get<TodayData>().IsUnpublishedName(playerResult.Athlete.Name)))
				{
					BestKill.SetActive(value: true);
					BestKillNone.SetActive(value: false);
					BestKillLook.Init(playerResult.Athlete);
					BestKillName.text = playerResult.Athlete.Name;
					BestKillValue.SetBuildParam(new System.Collections.Generic.Dictionary<string, string> { 
					{
						"value",
						$"{playerResult.Kill}"
					} });
				}
				else
				{
					BestKillNone.SetActive(value: true);
					BestKill.SetActive(value: false);
				}
				if (playerResult2.Athlete.Team == teamInfo || (playerResult2.Athlete.Team == null && !Store.Global.Get<TodayData>().IsUnpublishedName(playerResult2.Athlete.Name)))
				{
					BestAssist.SetActive(value: true);
					BestAssistNone.SetActive(value: false);
					BestAssistLook.Init(playerResult2.Athlete);
					BestAssistName.text = playerResult2.Athlete.Name;
					BestAssistValue.SetBuildParam(new System.Collections.Generic.Dictionary<string, string> { 
					{
						"value",
						$"{playerResult2.Assist}"
					} });
				}
				else
				{
					BestAssistNone.SetActive(value: true);
					BestAssist.SetActive(value: false);
				}
			}
			else
			{
				// With the competition still running, both placeholders are shown.
				BestKillNone.SetActive(value: true);
				BestAssistNone.SetActive(value: true);
				BestKill.SetActive(value: false);
				BestAssist.SetActive(value: false);
			}
		}
	}
}
