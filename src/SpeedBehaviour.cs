/*
 * On state entry, speeds up the animator and the champion's EffectRunner so the clip finishes
 * within ActionPlayingTime; both are reset to 1 on exit.
 */
using UnityEngine;

public class SpeedBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var champ = animator.GetComponent<ChampionView>();
        if (!champ) return;

        var time = champ.ActionPlayingTime;
        // Clips shorter than the action time keep normal speed. A 2 s clip with time 1 s gives
        // speed 2, so it ends after 1 s.
        if (stateInfo.length < time) return;

        animator.speed = stateInfo.length / time;
        champ.EffectRunner.speed = stateInfo.length / time;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // This reset runs even without a ChampionView; only the EffectRunner reset needs the
        // component.
        animator.speed = 1;

        var champ = animator.GetComponent<ChampionView>();
        if (!champ) return;

        champ.EffectRunner.speed = 1;
    }
}
