/*
 * Exposes FocusStack.Push as component methods, for a CanvasGroup or for the CanvasGroup on a
 * GameObject.
 */
using Syvovan.UI;
using UnityEngine;

public class GroupPusher : MonoBehaviour
{
    public void Push(CanvasGroup group)
    {
        FocusStack.Push(group);
    }

    public void PushObject(GameObject obj)
    {
        FocusStack.Push(obj.GetComponent<CanvasGroup>());
    }
}
