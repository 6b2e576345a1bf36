/*
 * Summons a Ghoul for the caster at the caster's position plus Offset, scaling its stats from the
 * caster. The aimed target is not used.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Ghoul", menuName = "Config/GhoulEffect")]
public class GhoulEffect : ActionEffect
{
    public int Hp;
    public int Attack;
    public int Defence;
    public float AttackCoef;
    public float HpCoef;
    public Vector2Int Offset;

    public List<ActionBase> Actions;
    public override void Apply(ActionTarget user, ActionTarget Target)
    {
        Vector2Int pos = user.Target.Position + Offset;
        // Attack scales with the caster's Attack, but HP scales with the caster's Defence. For
        // example, Defence 20 and HpCoef 2.5 add 50 to Hp.
        int realAttack = (int)(user.Target.Attack * AttackCoef);
        int realHp = (int)(user.Target.Defence * HpCoef);
        Ghoul ghoul = new Ghoul(user.Target as Champion, pos, Hp + realHp, Attack + realAttack, Defence, Actions);
        user.Target.Game.AddEntity(ghoul);
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
