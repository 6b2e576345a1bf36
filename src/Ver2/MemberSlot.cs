/*
 * Builds one roster row for an athlete: champion experience badges, potential stars, look, name,
 * stats, salary, age and condition. Clicking the row opens the shared MemberDetail for that
 * athlete. The slot stores only the ID, so Info and IsRemove read the athlete from the global
 * store each time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Ver2
{
    /// <summary>
    /// 팀 UI에 등록되는 선수 정보
    /// </summary>
    public class MemberSlot : MonoBehaviour
    {
        public HairConfig HairConfig;
        public GameConfig GameConfig;

        public GameObject StarSlot;
        public List<GameObject> Exps;
        public List<GameObject> Stars;
        public MemberLook Look;

        public I18nLabel Name;
        public Text Attack;
        public Text Defence;
        public Text Salary;
        public Text Age;
        public ConditionLabel Condition;

        public int ID;

        /// <summary>
        /// True once the athlete no longer belongs to a team.
        /// </summary>
        public bool IsRemove => (Store.Global.Get<Athlete>(ID).Team == null);
        public Athlete Info => Store.Global.Get<Athlete>(ID);

        public void Init(MemberDetail detail, Athlete athlete)
        {
            ID = athlete.ID;
            var exps = athlete.GetExps();

            // Shows one badge per experience entry and hides the rest, so Exps needs at least as
            // many entries as the athlete has experiences.
            for (var i = 0; i < exps.Count; ++i)
            {
                Exps[i].SetActive(true);
                Exps[i].GetComponent<MemberChampSlot>().Init(exps[i], true);
            }

            for(var i = exps.Count; i < Exps.Count; ++i)
            {
                Exps[i].SetActive(false);
            }

            // Shows a number of stars equal to Potential and hides the others, so Stars needs at
            // least Potential entries.
            for (var i = 0; i < athlete.Potential; ++i)
            {
                Stars[i].SetActive(true);
            }

            for(var i = athlete.Potential; i < Stars.Count; ++i)
            {
                Stars[i].SetActive(false);
            }

            Look.Init(athlete);
            Name.text = athlete.Name;
            Attack.text = athlete.Attack.ToString();
            Defence.text = athlete.Defence.ToString();
            Salary.text = athlete.NextSalary.ToString();
            Age.text = athlete.Age.ToString();
            Condition.Init(athlete.Condition, 0);

            // Clearing earlier listeners means a re-initialised slot opens only the current
            // athlete's details.
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(
                delegate
                {
                    detail.Open(athlete);
                });
        }
    }
}
