/*
 * Lays out a patch news item as two stacked blocks. The new-champion block is added only when
 * there are new champions. The adjustment block is anchored below it and added only when there are
 * stat patches. The object's height is then set from an estimated row count.
 */
using UnityEngine;

namespace Ver2 {
public class PatchContents : NewsContents
{
    public GameObject NewChampPrefab;
    public GameObject AdjustPrefab;
    protected override void InitInternal(News news) {
        ObjectPool.ClearChild(transform);
        var data = news as PatchNews;
        var height = 0f;
        if (data.NewChamps.Count != 0) {
            var c = GameObject.Instantiate(NewChampPrefab);
            c.transform.SetParent(transform, false);
            c.GetComponent<PatchNewChampion>().Init(data.NewChamps);
            height = -c.GetComponent<RectTransform>().rect.height;
        }
        // With no stat patches the method ends here, before the height is set.
        if (data.Patches.Count == 0) {
            return;
        }
        var a = GameObject.Instantiate(AdjustPrefab);
        a.transform.SetParent(transform, false);
        a.GetComponent<RectTransform>().anchoredPosition = new Vector2(a.GetComponent<RectTransform>().anchoredPosition.x, height);
        a.GetComponent<PatchAdjust>().Init(data.Patches);
        // The estimate uses 26 per patch entry plus 15 padding. For example, an 80-high champion
        // block and 4 patches give -80 - 104 - 15 = -199, so the height becomes 199.
        height -= data.Patches.Count * 26;
        height -= 15f;
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, -height);
    }
}
}
