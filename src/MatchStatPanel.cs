/*
 * Shows one athlete's kill, death and assist counts and a tenth of their damage dealt, damage
 * taken and healing. The panel also slides horizontally between ViewX and HideX. After InitMatch
 * subscribes it, it updates only on stat events whose ID matches the one given to Init.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MatchStatPanel : MonoBehaviour
{
    public Text Kill;
    public Text Death;
    public Text Assist;
    public Text Deal;
    public Text Tank;
    public Text Heal;

    public float ViewX;
    public float HideX;
    public bool ViewState;

    public MatchStat Stat;

    private int ID;

    public void Init(int id)
    {
        ID = id;
        Stat = new MatchStat();
        RebuildStat();
    }

    public void SetViewState(bool state)
    {
        ViewState = state;

        var rect = GetComponent<RectTransform>();

        // Stops any slide still running, so two eases don't fight over the x position.
        StopAllCoroutines();
        StartCoroutine(state
            ? MoveRoutine(rect.anchoredPosition.x, ViewX)
            : MoveRoutine(rect.anchoredPosition.x, HideX));
    }

    private IEnumerator MoveRoutine(float from, float to)
    {
        var rt = GetComponent<RectTransform>();

        yield return UIAnimations.Ease(from, to,
            EasingFunction.Ease.EaseOutExpo, 0.6f,
            x => rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y));
    }

    private void OnStat(MatchStatEvent context)
    {
        if (ID != context.ID)
            return;

        Stat = context.Stat;
        RebuildStat();
    }

    private void RebuildStat()
    {
        // Skips the update when the Kill label is missing or destroyed.
        if (!Kill)
            return;

        Kill.text = Stat.Kill.ToString();
        Death.text = Stat.Death.ToString();
        Assist.text = Stat.Assist.ToString();

        // Dealing, tanking and healing are shown divided by 10.
        Deal.text = $"{Stat.Dealing / 10}";
        Tank.text = $"{Stat.Tanking / 10}";
        Heal.text = $"{Stat.Healing / 10}";
    }

    public void InitMatch(GameView view)
    {
        SetViewState(true);

        view.Subscribe<MatchStatEvent>(OnStat);
    }
}
