/*
 * Lists the team's athletes for streaming; picking one opens the mission popup, and closing
 * returns to the weekly panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;

public class StreamingAthleteSelect : Ver2.PopupWindow
{
    public WeeklyPanel Weekly;
    public StreamingMissionSelect Mission;

    public GameObject SlotPrefab;
    public UIList List;
    public Text Gold;

    public GameObject StreamingCamera;

    void Update()
    {
        Gold.text = $"{Store.Global.Get<TodayData>().Gold}";
    }

    /// <summary>
    /// Shows the streaming camera and builds one slot per team athlete, each linked back to this
    /// window.
    /// </summary>
    protected override void OpenInternal()
    {
        var team = Store.Global.Get<TeamInfo>().Athletes;
        StreamingCamera.SetActive(true);

        List.Init(SlotPrefab, (obj, data) =>
        {
            obj.GetComponent<StreamingAthleteSlot>().Init(this, data);
        }, team);

        Update();
    }

    public void Select(Athlete athlete)
    {
        FocusStack.Pop(true);
        Mission.Open(athlete);
    }

    public override void Close()
    {
        base.Close();
        Weekly.Open();
    }
}
