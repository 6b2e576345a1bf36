/*
 * Shows a plain news item by putting its text key and parameters onto one label.
 */
using UnityEngine;
namespace Ver2 {
public class NormalNewsContents : NewsContents {
    public I18nLabel Contents;
    protected override void InitInternal(News news) {
        this.Contents.text = news.ContentsKey;
        this.Contents.SetBuildParam(news.ContentsParam);
    }
}
}
