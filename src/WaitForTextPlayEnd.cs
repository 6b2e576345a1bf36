/*
 * Suspends while IsPlaying is true, so it resumes at a pause marker, on Pause(true) or at
 * completion.
 */
using UnityEngine;

/// <summary>
/// 等待播报结束的挂起指令
/// </summary>
public class WaitForTextPlayEnd : CustomYieldInstruction
{
    private TextPlayer Player;

    public WaitForTextPlayEnd(TextPlayer player)
    {
        this.Player = player;
    }

    public override bool keepWaiting => Player.IsPlaying;
}
