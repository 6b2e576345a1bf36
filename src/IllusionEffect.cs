/*
 * Spawns Illusion entities for users that can act as a champion. It targets the chosen entity, or
 * in range mode every living champion that passes CanUseTo. Each use posts a visual effect at once
 * and adds a delayed state to the target. After Delay, that state's callback builds the illusion
 * and adds it to the game.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Illusion", menuName = "EffectConfig/IllusionEffect")]
public class IllusionEffect : ActionEffect, IRange, IActionEffectOption
{
    public int Duration;
    public int MaxHp;
    public Vector2Int Offset;
    public int Range;
    public int DamageShare;
    public bool CanAttack;
    public int Delay;
    public string Effect;
    public override void Apply(ActionTarget user, ActionTarget target)
    {
        // Users that aren't IChampionable get nothing.
        if (!(user.Target is IChampionable)) return;
        var champ = (user.Target as IChampionable).AsChampion;
        if (RangeType != ActionRangeType.Range)
        {
            Use(
                champ,
                target.Target);
        }
        else
        {
            foreach (var t in user.Target.Game.GetAllLiveEntity<Champion>((c) => !c.IsDead))
            {
                if (CanUseTo(user, new ActionTarget(t)))
                {
                    Use(champ, t);
                }
            }
        }
    }

    void Use(Champion user, Targetable target)
    {
        var game = user.Game;
        game.AddEvent(new EffectEvent(target.Name, game.Frame, Effect, 0, user.Name, Vector2Int.zero, Vector2Int.zero));
        target.AddState(new DelayedApplyState(Delay, game, false, () =>
        {

            // Positions are read when the delayed callback runs, not when Use is called. The x
            // offset is mirrored when the user stands right of the target: Offset (2,1) with user
            // x 5 and target x 3 becomes (-2,1).
            Vector2Int offset = Offset;
            if (user.Position.x > target.Position.x)
            {
                offset.x = -offset.x;
            }
            Vector2Int pos = target.Position;
            // from is null when the target isn't a Champion.
            var from = target as Champion;
            var illu = new Illusion(
                user,
                CanAttack,
                Duration, MaxHp,
                DamageShare, pos, offset, from);
            game.AddEntity(illu);
        }));

    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        // Also requires a Champion target inside the circular Range around the user.
        return base.CanUseTo(user, target) && target.Target is Champion && this.IsInRange(user.Position, target.Target.Position);
    }

    public int GetEffectRange()
    {
        return Range;
    }

    public RangeShape GetRangeShape()
    {
        return RangeShape.Circle;
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2;
    }
}
