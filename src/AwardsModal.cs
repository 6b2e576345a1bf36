/*
 * Cancel pops the top entry off FocusStack, passing true.
 */
using UnityEngine;
using Syvovan.UI;
using UnityEngine.EventSystems;

public class AwardsModal : MonoBehaviour
{
    public void Cancel()
    {
        FocusStack.Pop(true);
    }
}
