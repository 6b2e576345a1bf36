/*
 * An animator state behaviour that sets the XDir float parameter back to zero each time its state
 * is entered; leaving the state does nothing.
 */
using UnityEngine;

public class EndActionBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetFloat("XDir", 0f);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
