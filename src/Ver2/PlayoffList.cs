/*
 * Popup that shows the current league's playoff bracket. Opening fills the header with the league
 * name and initialises the PlayoffView without animation. The LB button closes this popup and
 * opens the RankList.
 */
using Syvovan;
using Syvovan.UI;
using UnityEngine;

namespace Ver2
{
    public class PlayoffList : PopupWindow
    {
        public InputHandler Input;
        public I18nLabel Header;
        public RankList Rank;

        void Start()
        {
            Input.BindButton(ButtonType.LB, 0, OnLB);
        }

        public void OnLB()
        {
            Close();
            Rank.Open();
        }

        protected override void OpenInternal()
        {
            League league = Store.Global.Get<TeamInfo>().Participating as League;

            Header.SetBuildParam(
                new()
                {
                    { "competition", league.Info.Name },
                }
            );
            GetComponent<PlayoffView>().Init();
        }
    }
}
