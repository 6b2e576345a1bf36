/*
 * Popup that lists the team's athletes. Opening turns on the mental camera and fills the list.
 * Picking an athlete pops focus and opens the property selector. Closing hides the camera and
 * reopens the weekly panel.
 */
using System.Collections.Generic;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

public class MentalAthleteSelect : Ver2.PopupWindow
{
    public WeeklyPanel Weekly;
    public MentalPropertySelect Property;
    public GameObject SlotPrefab;
    public UIList List;
    public Text Gold;
    public GameObject MentalCamera;

    private void Update()
    {
        var today = Store.Global.Get<TodayData>(0);
        Gold.text = $"{today.Gold}";
    }

    protected override void OpenInternal()
    {
        var athletes = Store.Global.Get<TeamInfo>(0).Athletes;
        MentalCamera.SetActive(true);
        List.Init(SlotPrefab, (obj, data) =>
        {
            obj.GetComponent<MentalAthleteSlot>().Init(this, data);
        }, athletes);
        // Called directly so the gold text is filled before the next frame.
        Update();
    }

    public void Select(Athlete athlete)
    {
        FocusStack.Pop(true);
        Property.Open(athlete);
    }

    public override void Close()
    {
        base.Close();
        MentalCamera.SetActive(false);
        Weekly.Open();
    }
}
