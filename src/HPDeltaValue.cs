/*
 * Shows a floating number for a change in health. Damage appears in red, or pink for poison, and
 * hops sideways; healing appears in green and drifts up. The object destroys itself after Duration
 * seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//체력에 가해진 변화량을 표시함
public class HPDeltaValue : MonoBehaviour
{
    public Text Value;
    public float Duration;

    public void Init(int value, Vector2 position, bool poison)
    {
        // The shown value is a tenth of the change, truncated but never below 1 in size: -250
        // shows 25, -5 shows 1, and 0 counts as healing and shows 1.
        if (value < 0)
            value = Mathf.Min(-1, value / 10);
        else
            value = Mathf.Max(1, value / 10);

        GetComponent<RectTransform>().anchoredPosition = position;

        if (value < 0)
            StartCoroutine(DamageRoutine(-value, poison ? new Color32(255, 79, 234,  255) : new Color32(255, 64, 64, 255)));
        else
            StartCoroutine(HealRoutine(value));
    }

    private IEnumerator DamageRoutine(int hp, Color c)
    {
        Value.color = c;
        Value.text = hp.ToString();

        float now = 0;
        var pos = GetComponent<RectTransform>().anchoredPosition;
        pos.y -= 10;

        float xSpeed = 8;
        float ySpeed = 0;
        float yForce = 500;
        float yGravity = -6000;

        while (now < Duration)
        {
            now += Time.deltaTime;

            pos.x += Time.deltaTime * xSpeed;

            // yForce starts at 500 and falls by 6000 per second, so the number speeds upward for
            // about 0.08 seconds and then falls back.
            ySpeed += Time.deltaTime * yForce;
            yForce += Time.deltaTime * yGravity;
            pos.y += Time.deltaTime * ySpeed;

            GetComponent<RectTransform>().anchoredPosition = pos;

            yield return null;
        }

        Destroy(gameObject);
    }

    private IEnumerator HealRoutine(int hp)
    {
        Value.text = hp.ToString();
        Value.color = new Color32(64, 255, 64, 255);

        float now = 0;
        var pos = GetComponent<RectTransform>().anchoredPosition;
        pos.y -= 10;
        pos.x -= 10;

        float ySpeed = 10;

        while (now < Duration)
        {
            now += Time.deltaTime;

            pos.y += Time.deltaTime * ySpeed;

            GetComponent<RectTransform>().anchoredPosition = pos;

            yield return null;
        }

        Destroy(gameObject);
    }
}
