/*
 * Sorts patch rows into a buff column and a nerf column. Any row whose slot `Init` returns false
 * is destroyed. Every frame the object resizes its own height to the bottom edge of the taller
 * column.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Ver2 {
public class PatchAdjust : MonoBehaviour
{
    public RectTransform UpRect;
    public RectTransform DownRect;
    public GameObject AdjustSlot;

    public void Init(List<PatchData> patches) {
        foreach (var item in patches) {
            var slot = GameObject.Instantiate(AdjustSlot);
            // Init returns false when the row would show no visible change, so that row is
            // destroyed instead of placed.
            if (!slot.GetComponent<PatchAdjustSlot>().Init(item)) {
                GameObject.Destroy(slot);
            }
            else {
                if (item.IsBuff) {
                    slot.transform.SetParent(UpRect, false);
                }
                else {
                    slot.transform.SetParent(DownRect, false);
                }
            }
        }
    }

    void Update() {
        // Each column's bottom is its downward offset plus its height; for example, a y of -10 and
        // a height of 100 give 110. The larger of the two becomes this height.
        var h = Mathf.Max(-UpRect.anchoredPosition.y + UpRect.rect.height, -DownRect.anchoredPosition.y + DownRect.rect.height);
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, h);
    }
}
}
