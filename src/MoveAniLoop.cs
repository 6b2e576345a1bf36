/*
 * Each time the object is enabled, eases its anchored position from From to To over Time seconds,
 * again and again, with no end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveAniLoop : MonoBehaviour
{
    public Vector2 From;
    public Vector2 To;
    public float Time;
    public EasingFunction.Ease Type;

    private void OnEnable()
    {
        StartCoroutine(MoveRoutine());
    }

    IEnumerator MoveRoutine()
    {
        while (true)
        {
            // The Vector2 ends are cast to Vector3, so z stays zero and only x and y reach the
            // anchored position.
            yield return UIAnimations.Ease((Vector3)From, (Vector3)To, Type, Time, (Vector3 v) =>
            {
                GetComponent<RectTransform>().anchoredPosition = v;
            });
        }
    }
}
