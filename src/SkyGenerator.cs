/*
 * Picks a sky sprite and a cloud sprite set from the hour before the cloud generator starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SkySetting
{
    public Sprite Sky;
    public List<Sprite> Clouds;
}

public class SkyGenerator : CloudGenerator
{
    public List<SkySetting> Skys;

    public SpriteRenderer Sky;

    protected override void Start()
    {
        var today = Store.Global.Get<TodayData>(TodayData.Player);
        int mode = 0;
        // Hours 16–18 give mode 1 and hours after 18 give mode 2; for example hour 17 gives 1,
        // while hour 15 gives 0. Skys needs at least three entries.
        if (today.Hour > 15 && today.Hour <= 18) {
            mode = 1;
        } else if (today.Hour > 18) {
            mode = 2;
        }
        this.Sky.sprite = this.Skys[mode].Sky;
        // Set before base.Start is called, so anything base.Start does with CloudImages sees the
        // chosen set.
        this.CloudImages = this.Skys[mode].Clouds;

        base.Start();
    }
}
