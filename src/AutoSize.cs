/*
 * Every Update and again in LateUpdate, sets this RectTransform's sizeDelta to Target's plus
 * padding on each side; Target 100x40 with paddings 8 and 4 gives 116x48.
 */
using UnityEngine;

public class AutoSize : MonoBehaviour
{
    public RectTransform Target;
    public float XPadding;
    public float YPadding;

    // Update is called once per frame
    void Update()
    {
        UpdateSize();
    }

    void LateUpdate()
    {
        UpdateSize();
    }

    void UpdateSize()
    {
        var rect = GetComponent<RectTransform>();
        var size = Target.sizeDelta;
        size.x += XPadding * 2;
        size.y += YPadding * 2;
        rect.sizeDelta = size;
    }
}
