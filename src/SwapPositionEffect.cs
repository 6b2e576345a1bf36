/*
 * Swaps the caster with an enemy after a delay. Apply chooses the living entity of another team
 * with the largest distance by MaxBy and plays Effect on both at once. It then adds a
 * DelayedApplyState whose callback swaps positions, emits teleport events and roots the swapped
 * entity. CanUseTo only requires one living enemy and ignores the given target.
 */
using System.Linq;
using System.Numerics;
using UnityEngine;

[CreateAssetMenu(fileName = "SwapPositionEffect", menuName = "MoveConfig/SwapPositionEffect")]
public class SwapPositionEffect : ActionEffect
{
    public int BlockMoveDuration;
    public int Delay;
    
    public string Effect;
    public string RootEffect;
    
    public override void Apply(ActionTarget user, ActionTarget target)
    {
        // 이 effect를 사용할 수 있는 지는 exhaustive하게 검사
        var swapped = user.Target.Game.GetAllLiveEntity<Targetable>(c => !c.IsDead && c.Team != user.Target.Team)
            .MaxBy(c => c.Distance(user.Target));

        var game = user.Target.Game;
        
        // An empty Effect string skips the start visuals, and both start events are placed at the
        // caster's position.
        if (Effect != "")
        {
            game.AddEvent(new EffectEvent(user.Target.Name, game.Frame, Effect, -1, user.Position));
            game.AddEvent(new EffectEvent(swapped.Name, game.Frame, Effect, -1, user.Position));
        }

        user.Target.AddState(new DelayedApplyState(Delay, game, () =>
        {
            // The swap is checked again when the delay ends; if the chosen entity died or gained
            // SuperArmor in the meantime, neither side moves.
            if (swapped.IsDead || swapped.SuperArmor)
            {
                return;
            }
            
            // The enemy's position is held in a temporary variable so that the two assignments
            // exchange the positions.
            var p = swapped.Position;
            swapped.Position = user.Target.Position;
            user.Target.Position = p;

            game.AddEvent(new TeleportEvent(user.Target.Name, game.Frame, user.Target.Position));
            game.AddEvent(new TeleportEvent(swapped.Name, game.Frame, swapped.Position));
            
            // After the swap the enemy gets a BlockMoveState for BlockMoveDuration, and RootEffect
            // is shown on it for the same duration.
            swapped.AddState(new BlockMoveState(game, BlockMoveDuration));
            
            game.AddEvent(new TargetEffectEvent(swapped.Name, game.Frame, RootEffect, BlockMoveDuration, swapped.Name, Vector2Int.zero));
        }));
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        // 적이 1명 이상은 있어야 함
        return user.Target.Enemies.Where(e => !e.IsDead).Count() > 0;
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
