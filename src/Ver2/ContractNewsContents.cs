/*
 * Shows a contract-renewal news item as a paged list of athlete slots, four per page, where the
 * player marks each athlete as renewed (Ok) or released (Cancel). Render rebuilds the slots for
 * the current page. UpdateButtonState refreshes the slot buttons, the decided count and the gold,
 * cost and remaining-gold readout. The Ok, Cancel, AllOk and AllCancel calls change the shared Ok
 * and Cancel id sets on the ContractNews object, then refresh the display. ConfirmNews checks that
 * every athlete is decided and affordable, then charges the gold, removes released athletes,
 * applies new salaries and marks the news complete.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class ContractNewsContents : NewsContents
    {
        public Transform Container;
        public GameObject AthleteSlotPrefab;
        public Text PageLabel;
        public I18nLabel DescLabel;
        public I18nLabel StateLabel;
        public GameObject WarnLabel;
        public GameObject Rect;
        public GameObject Complete;
        public Text Gold;
        public Text Cost;
        public Text After;

        /// <summary>
        /// Number of athlete slots shown on one page; also used to compute TotalPage.
        /// </summary>
        private const int PerPage = 4;

        private readonly List<GameObject> Contents = new List<GameObject>();
        private ContractNews Info;
        /// <summary>
        /// One-based page index; it wraps between 1 and TotalPage in OnLB and OnRB.
        /// </summary>
        private int NowPage = 1;
        private int TotalPage;

        public override void Start()
        {
            base.Start();
            var input = GameObject.FindGameObjectWithTag("InputHandler").GetComponent<InputHandler>();
            input.BindButton(ButtonType.LB, 0, OnLB);
            input.BindButton(ButtonType.RB, 0, OnRB);
        }

        public void OnLB()
        {
            NowPage--;
            // Stepping back from page 1 wraps to the last page, so LB cycles through the pages.
            if (NowPage == 0)
            {
                NowPage = TotalPage;
            }
            Render();
            TriggerFocus();
        }

        public void OnRB()
        {
            NowPage++;

            // Stepping past the last page wraps back to page 1.
            if (NowPage > TotalPage)
            {
                NowPage = 1;
            }

            Render();
            TriggerFocus();
        }

        protected override void InitInternal(News news)
        {
            // Keeps the news object itself, so every selection edit below writes straight into its
            // Ok and Cancel sets.
            Info = news as ContractNews;
            Render();
        }

        public void AllOk()
        {
            var team = Store.Global.Get<TeamInfo>(0);
            // Clearing Cancel first keeps an id from being in both sets; each id is then in Ok
            // only.
            Info.Cancel.Clear();
            foreach (var athlete in team.Athletes)
            {
                Info.Ok.Add(athlete.ID);
            }

            UpdateButtonState();
        }

        public void AllCancel()
        {
            var team = Store.Global.Get<TeamInfo>(0);
            Info.Ok.Clear();
            foreach (var athlete in team.Athletes)
            {
                Info.Cancel.Add(athlete.ID);
            }

            UpdateButtonState();
        }

        private void Render()
        {
            var team = Store.Global.Get<TeamInfo>(0);
            // Drops decisions for ids that are no longer on the team, so the counts and the cost
            // sum only see current athletes.
            Info.Ok.RemoveWhere(id => team.Athletes.Find(a => a.ID == id) == null);
            Info.Cancel.RemoveWhere(id => team.Athletes.Find(a => a.ID == id) == null);
            DescLabel.text = Info.ContentsKey;

            // A completed news shows only the Complete view and skips building slots.
            if (Info.IsComplete)
            {
                Rect.SetActive(false);
                Container.gameObject.SetActive(false);
                Complete.SetActive(true);
                return;
            }

            Complete.SetActive(false);
            // Rounds up. For example, 9 athletes give (9 + 3) / 4 = 3 pages and 8 athletes give 2
            // pages.
            TotalPage = (team.Athletes.Count + PerPage - 1) / PerPage;

            var player = team.Athletes;
            // Page 2 skips 4 athletes and takes up to the next 4.
            var target = player.Skip((NowPage - 1) * PerPage).Take(PerPage).ToList();
            
            // Old slots are destroyed before new ones are built, so changing pages does not stack
            // up slots.
            foreach (var obj in Contents)
            {
                Destroy(obj);
            }
            Contents.Clear();
            foreach (var athlete in target)
            {
                var obj = Instantiate(AthleteSlotPrefab);
                obj.GetComponent<ContractSlot>().Init(this, athlete, Info);
                // Passing false keeps the prefab's local layout values instead of its world
                // position.
                obj.transform.SetParent(Container, false);
                Contents.Add(obj);
            }

            UpdateButtonState();
        }

        private void UpdateButtonState()
        {
            var team = Store.Global.Get<TeamInfo>(0);
            foreach (var obj in Contents)
            {
                obj.GetComponent<ContractSlot>().UpdateButtonState();
            }
            PageLabel.text = $"{NowPage}/{TotalPage}";
            // "now" counts the athletes decided either way, and "total" counts the whole team, not
            // just this page.
            StateLabel.SetBuildParam(new Dictionary<string, string>()
            {
                { "now", (Info.Ok.Count + Info.Cancel.Count).ToString() },
                { "total", team.Athletes.Count.ToString()}
            });
            var gold = Store.Global.Get<TodayData>(0).Gold;
            // The cost is the sum of NextSalary over the athletes marked Ok; an athlete marked
            // Cancel adds nothing.
            var cost = Info.Ok.Sum(id => team.Athletes.Find(a => a.ID == id).NextSalary);
            var after = gold - cost;
            Gold.text = gold.ToString();
            Cost.text = cost.ToString();
            After.text = after.ToString();

            // Warns when renewing everyone marked Ok would leave gold below zero.
            WarnLabel.SetActive(after < 0);
        }

        /// <summary>
        /// Moves one athlete into Ok and out of Cancel, so the two sets stay disjoint.
        /// </summary>
        public void Ok(int id)
        {
            Info.Cancel.Remove(id);
            Info.Ok.Add(id);
            UpdateButtonState();
        }

        public void Cancel(int id)
        {
            Info.Ok.Remove(id);
            Info.Cancel.Add(id);
            UpdateButtonState();
        }

        public override void ConfirmNews()
        {
            var team = Store.Global.Get<TeamInfo>(0);
            // The decision is blocked until every athlete on the team is in Ok or Cancel.
            if (Info.Ok.Count + Info.Cancel.Count < team.Athletes.Count)
            {
                Syvovan.UI.Modal.Init("news.contract.warn_count");
                return;
            }
            var cost = Info.Ok.Sum(id => team.Athletes.Find(a => a.ID == id).NextSalary);
            var today = Store.Global.Get<TodayData>(0);
            if (today.Gold < cost)
            {
                Syvovan.UI.Modal.Init("news.contract.warn");
                return;
            }
            today.Gold -= cost;
            // ToList takes a snapshot first, because removing athletes while enumerating
            // team.Athletes would change the list under the loop.
            foreach(var athlete in team.Athletes.Where(a => Info.Cancel.Contains(a.ID)).ToList())
            {
                team.RemoveAthlete(athlete);
            }
            // Only the athletes still on the team get here. Each takes its NextSalary and
            // publishes a ContractEvent for the following season.
            foreach (var athlete in team.Athletes)
            {
                athlete.Salary = athlete.NextSalary;
                EventHandler.Publish(new ContractEvent() { ID = athlete.ID, Year = athlete.PlayingSeason + 1 });
            }
            Info.IsComplete = true;
            // Re-initialising with IsComplete set makes Render switch to the Complete view.
            Init(Info, InDetail);
            if (InDetail)
            {
                Syvovan.UI.FocusStack.Pop(false);
            }
            TriggerFocus();
        }
    }
}
