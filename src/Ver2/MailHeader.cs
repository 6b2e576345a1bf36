/*
 * One clickable entry in the mail list for a News item. Init shows the item's icon, title and
 * season date, LateUpdate keeps the confirmation marker matched to the item's NeedConfirm flag
 * every frame, and Click reopens the item in the owning NewsPanel.
 */
using Syvovan.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class MailHeader : MonoBehaviour
    {
        public NewsConfig Config;
        public I18nLabel Title;

        public News Info;
        public Image Icon;
        public GameObject NeedConfirm;
        public I18nLabel Date;

        NewsPanel Panel;

        public void Init(NewsPanel panel, News news)
        {
            Panel = panel;
            Info = news;
            Icon.sprite = Config.IconByType[news.Type];
            Title.text = news.TitleKey;
            Date.SetBuildParam(
                new()
                {
                    {"year", news.Date.Season.ToString()},
                    {"month", news.Date.MonthStr},
                    {"week", news.Date.Week.ToString()},
                }
            );
            Title.SetBuildParam(news.TitleParam);
        }

        void LateUpdate()
        {
            NeedConfirm.SetActive(Info.NeedConfirm);
        }

        public void Click()
        {
            // Passing true opens the panel with a fully transparent dim layer instead of the usual
            // 200/255 alpha.
            Panel.Open(Info, true);
        }
    }
}
