/*
 * Shows one entity's kills plus assists and, when that athlete's team ID is 0, publishes the total
 * as a GhostStackEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class GhostView : MonoBehaviour
{
    public Text StackText;
    public void Init(GameView view, int id)
    {
        view.Subscribe<MatchStatEvent>(id, OnMatchStat);
    }

    private void OnMatchStat(MatchStatEvent context)
    {
        StackText.text = $"{context.Stat.Kill + context.Stat.Assist}";
        if (Store.Global.Get<Athlete>(context.ID).Team?.ID == 0)
        {
            EventHandler.Publish(new GhostStackEvent {Stack = (context.Stat.Kill + context.Stat.Assist)});
        }
    }
}
