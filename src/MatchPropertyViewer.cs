/*
 * Hides the property panel during selection, tutorial, ban-pick waiting and locker-room phases,
 * and while the strategy panel is open. Otherwise it shifts the panel's x according to whether the
 * slot's swap card or stat panel is showing, then runs the base viewer's LateUpdate.
 */
using UnityEngine;

public class MatchPropertyViewer : PropertyViewer
{
    public MatchHandler Match;

    public int NormalX = 0;
    public int SwapX = 0;
    public int InGameX = 0;

    protected override void LateUpdate()
    {
        // Without a match handler, not even the base LateUpdate runs.
        if (!Match) return;

        if (Match.Phase == MatchPhase.Select ||
            Match.Phase == MatchPhase.Tutorial ||
            Match.Phase == MatchPhase.WaitBanPick ||
            Match.Phase == MatchPhase.LockerRoom ||
            Match.StrategyPanel.gameObject.activeSelf)
        {
            Properties.SetActive(false);
            return;
        }

        var me = GetComponent<MatchAthleteSlot>();
        // A visible swap card takes precedence over the stat panel when choosing the panel's x.
        if (me.SwapCard.IsView())
        {
            Properties.transform.localPosition = new Vector3(SwapX, 0f, 0f);
        }
        else
        {
            Properties.transform.localPosition = me.Stat.ViewState ? new Vector3(InGameX, 0f, 0f) : new Vector3(NormalX, 0f, 0f);
        }

        base.LateUpdate();
    }
}
