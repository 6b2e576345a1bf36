/*
 * Suspends until IsPlaying becomes true, such as when PlayRoutine starts or Pause(false) resumes
 * typing.
 */
using UnityEngine;

/// <summary>
/// 等待播报开始的挂起指令
/// </summary>
public class WaitForTextPlayStart : CustomYieldInstruction
{
    private TextPlayer Player;

    public WaitForTextPlayStart(TextPlayer player)
    {
        this.Player = player;
    }

    public override bool keepWaiting => !Player.IsPlaying;
}
