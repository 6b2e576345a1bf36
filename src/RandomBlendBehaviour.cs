/*
 * On entering its animator state, sets the Blend parameter to a random 0 or 1, since integer Range
 * excludes 2.
 */
using UnityEngine;
using static UnityEngine.Random;

public class RandomBlendBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetFloat("Blend", Range(0, 2));
    }
}
