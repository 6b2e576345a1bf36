/*
 * Each frame, shows Warn while any of today's recruits still has NeedCheck set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WarnRecruit: MonoBehaviour
{
    public GameObject Warn;

    private void Update()
    {
        Warn.SetActive(Store.Global.Get<TodayData>(0).Recruits.Any(r => r.NeedCheck));
    }
}
