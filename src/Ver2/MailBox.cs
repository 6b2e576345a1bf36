/*
 * Popup that lists today's news as mail headers, with each header linked to the shared news panel.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Ver2 {
public class MailBox : PopupWindow
{
    public NewsConfig NewsConfig;
    public UIList HeaderList;
    public GameObject HeaderPrefab;
    public NewsPanel News;
    protected override void OpenInternal() {
        // Reverse runs on a copy, so TodayData's NewsAll keeps its stored order while the list
        // shows it backwards.
        var all = new List<News>(Store.Global.Get<TodayData>(0).NewsAll);
        all.Reverse();
        HeaderList.Init(HeaderPrefab, (obj, data) => {
            obj.GetComponent<MailHeader>().Init(News, data);
        }, all);
    }
}
}
