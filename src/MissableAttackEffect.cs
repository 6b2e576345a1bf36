/*
 * Attack effect that can miss. A random roll decides between showing only the miss effect, or
 * running the base attack and then showing the hit effect.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "MissableAttack", menuName = "Config/MissableAttackEffect")]
public class MissableAttackEffect : AttackEffect
{
    public int MissProb;
    public string MissEffect;
    public string HitEffect;

    protected override void Use(ActionTarget user, Targetable target)
    {
        var game = user.Target.Game;
        // The attack misses when the roll is at most MissProb.
        if (user.Target.Game.Random.Range(0, 100) <= MissProb)
        {
            game.AddEvent(new EffectEvent(target.Name, game.Frame, MissEffect, -1, Vector2Int.zero));
        }
        else
        {
            base.Use(user, target);
            game.AddEvent(new EffectEvent(target.Name, game.Frame, HitEffect, -1, Vector2Int.zero));
        }
    }
}
