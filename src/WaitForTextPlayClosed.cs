/*
 * Yield instruction that suspends a coroutine while the player's Chat object is active.
 */
using UnityEngine;

/// <summary>
/// 等待对话框关闭的挂起指令
/// </summary>
public class WaitForTextPlayClosed : CustomYieldInstruction
{
    private TextPlayer Player;

    public WaitForTextPlayClosed(TextPlayer player)
    {
        this.Player = player;
    }

    public override bool keepWaiting => Player.Chat.activeSelf;
}
