/*
 * Popup that shows one News item. Open sets the title, rebuilds the content list from the prefab
 * configured for the news type, and pushes the panel's own CanvasGroup on FocusStack. Update
 * advances a timer that keeps a dim-area click from closing the panel during its first second, and
 * it keeps the scroll hints shown only while pad input is active.
 */
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class NewsPanel : PopupWindow
    {
        public NewsConfig Config;
        public I18nLabel Title;
        public UIList View;
        public Image Dimmed;

        float Alpha = 200f / 255f;
        public GameObject Scroll;
        public GameObject ScrollText;
        float LoadTime;
        /// <summary>
        /// This overload pushes the focus entry itself rather than going through PopupWindow.Open,
        /// so OpenInternal and OpenAfter do not run here.
        /// </summary>
        public void Open(News news, bool fromMail = false)
        {
            LoadTime = 0;
            Dimmed.color = new Color(
                Dimmed.color.r,
                Dimmed.color.g,
                Dimmed.color.b,
                fromMail ? 0 : Alpha);
            Title.text = news.TitleKey;
            Title.SetBuildParam(news.TitleParam);
            View.Clear();
            View.Add(
                Config.NewsByType[news.Type],
                (obj, data) =>
                {
                    obj.GetComponent<NewsContents>().Init(data);
                },
                news
            );
            View.FitHeight();
            FocusStack.Push(GetComponent<CanvasGroup>());
            
            Scroll.SetActive(InputHandler.IsPad);
            ScrollText.SetActive(InputHandler.IsPad);
        }

        public void DimmedClose()
        {
            // Strictly more than one second must have passed since Open reset LoadTime to 0.
            if (LoadTime > 1)
                Close();
        }

        void Update()
        {
            LoadTime += Time.deltaTime;
           
            Scroll.SetActive(InputHandler.IsPad);
            ScrollText.SetActive(InputHandler.IsPad);
        }
    }
}
