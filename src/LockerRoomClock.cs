/*
 * Shows the stored current time as four digit sprites each frame, indexing Digit by tens and
 * units: 09:45 picks sprites 0, 9, 4 and 5, so Digit needs at least ten entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockerRoomClock : MonoBehaviour
{
    public List<Sprite> Digit;
    public SpriteRenderer Hour1, Hour2, Minute1, Minute2;
    
    public void Update()
    {
        var today = Store.Global.Get<TodayData>((int)TodayID.Today);
        Hour1.sprite = Digit[today.Hour / 10];
        Hour2.sprite = Digit[today.Hour % 10];
        Minute1.sprite = Digit[today.Minute / 10];
        Minute2.sprite = Digit[today.Minute % 10];
    }
}
