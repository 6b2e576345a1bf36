/*
 * Each time the object is enabled, it jumps to 1.2 scale and eases back to 1 over 0.4 s.
 */
using UnityEngine;

public class ItemSlotHover : MonoBehaviour
{
    public void OnEnable()
    {
        transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        StartCoroutine(UIAnimations.Ease(1.2f, 1f, EasingFunction.Ease.EaseOutExpo, 0.4f, (v)
            => {
                transform.localScale = new Vector3(v, v, v);
            }));
    }
}
