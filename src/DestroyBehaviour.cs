/*
 * Destroys the animator's GameObject when the animator leaves this behaviour's state.
 */
using UnityEngine;

public class DestroyBehaviour : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Object.Destroy(animator.gameObject);
    }
}
