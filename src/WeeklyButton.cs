using UnityEngine;
using UnityEngine.UI;

public class WeeklyButton : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        var today = Store.Global.Get<TodayData>(0);
        // The button is highlighted once no weekly activities are left.
        GetComponent<UIHover>().Focused = (today.RemainActivity == 0);
    }
}
