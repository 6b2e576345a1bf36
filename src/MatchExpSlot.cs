/*
 * Animates one row of a post-match progress bar. An Init method sets the icon, then a coroutine
 * holds the start state for half a second and lerps the bar over the given duration, redrawing
 * every frame. Experience rows fill from prev to next, while condition rows lerp an integer score
 * shifted by 50. The running routine is kept in Move so Skip can stop it and draw the final state
 * at once, using the values stored in Prev, Next, PreValue and Value.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.UI;

public class MatchExpSlot : MonoBehaviour
{
    public Config Config;
    public ConditionConfig ConditionConfig;
    public Image Icon;
    public Sprite Defence;
    public GameObject Champion;
    public Image Face;
    public RectTransform Blue;
    public RectTransform Yellow;
    public RectTransform Bar;
    public Text ValueText;
    IEnumerator Move;

    float Prev;
    float Next;
    int PreValue;
    int Value; //레벨종류는 int
    bool ConditionDraw;

    public void InitAttack(float duration, float prev, float next, int value)
    {
        ExpMove(duration, prev, next, value);
    }
    public void InitDefence(float duration, float prev, float next, int value)
    {
        Icon.sprite = Defence;
        ExpMove(duration, prev, next, value);
    }
    public void InitChamp(string name, float duration, float prev, float next, int value)
    {
        Icon.gameObject.SetActive(false);
        Champion.SetActive(true);
        Face.sprite = Config.GetEntityViewInfo(name).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        ExpMove(duration, prev, next, value);
    }
    public void InitCondition(float duration, int prev, int after)
    {
        // Once set, ConditionDraw puts Skip and DrawBar in condition mode; nothing here clears it.
        ConditionDraw = true;
        PreValue = prev;
        Value = after;
        Icon.sprite =  ConditionConfig.GetConditionSprite(prev, 0);
        ConditionMove(duration, prev, after);
    }

    void ExpMove(float duration, float prev, float next, int value)
    {
        Prev = prev;
        Next = next;
        Value = value;
        Move = ExpMoveRoutine(duration, prev, next, value);
        StartCoroutine(Move);
    }

    void ConditionMove(float duration, int prev, int after)
    {
        PreValue = prev;
        Value = after;
        Move = ConditionMoveRoutine(duration, prev, after);
        StartCoroutine(Move);
    }

    public void Skip()
    {
        StopCoroutine(Move);
        
        // Skipping draws the end state at once: ratio 1 for a condition row, fill Next for an
        // experience row.
        if (ConditionDraw)
        {
            DrawCondition(1f, PreValue, Value);
            return;
        }
        Draw(Prev, Next, Value);
    }
    IEnumerator ConditionMoveRoutine(float duration, int pre, int after )
    {
        DrawCondition(0f, pre, after);
        yield return new WaitForSeconds(0.5f);
        float t = 0;
        while(t < duration)
        {
            // Clamping t makes the last frame draw ratio exactly 1 before the loop ends.
            t = Mathf.Min(t + Time.deltaTime, duration);
            var ratio = t / duration;
            DrawCondition(ratio, pre, after);
            yield return null;
        }
    }

    IEnumerator ExpMoveRoutine(float duration, float prev, float next, int value)
    {
        // Starts with an empty yellow part so the initial fill is what shows during the 0.5 s
        // pause.
        Draw(prev, prev, value);
        yield return new WaitForSeconds(0.5f);
        float t = 0;
        while(t < duration)
        {
            t = Mathf.Min(t + Time.deltaTime, duration);
            var ratio = t / duration;
            var val = Mathf.Lerp(prev, next, ratio);
            Draw(prev, val, value);
            yield return null;
        }
    }

    void DrawCondition(float ratio, int pre, int after)
    {
        var val = Mathf.Lerp(pre, after, ratio);
        // Scores are shifted by 50 and scaled by 0.01 into bar fractions: pre -20 gives 0.3, and a
        // lerped 30 gives 0.8, shown as text 80.
        DrawBar((pre + 50) * 0.01f, (val + 50) * 0.01f);
        if(ValueText)
        {
            ValueText.text = (Mathf.RoundToInt(val) + 50).ToString();
        }
        Icon.sprite = ConditionConfig.GetConditionSprite(Mathf.RoundToInt(val), 0);
    }

    void Draw(float prev, float now, int value)
    {
        DrawBar(prev, now);
        if(ValueText)
        {
            // The integer part of the fill is added to value: value 4 with now 1.3 shows 5.
            ValueText.text = (value + Mathf.FloorToInt(now)).ToString();
        }
    }

    void DrawBar(float prev, float now)
    {
        // An experience fill of 1 or more wraps once: the bar restarts empty and shows only the
        // overflow, so prev 0.7 and now 1.2 draw blue 0 and yellow 0.2.
        if (now >= 1 && !ConditionDraw)
        {
            prev = 0;
            now -= 1;
        }
        Blue.sizeDelta = new Vector2(prev * Bar.rect.width, Blue.sizeDelta.y);
        Yellow.sizeDelta = new Vector2((now - prev) * Bar.rect.width, Yellow.sizeDelta.y);
        Yellow.anchoredPosition =new Vector2(prev * Bar.rect.width, 0);
    }
}
