/*
 * Configures a summoned sprit that spawns beside the target and applies Effect over its Duration.
 * CanUseTo first rejects targets beyond SpawnRange. It then requires the base check and at least
 * one living enemy of the caster within Effect's range of the target point. Because
 * IsInEffectRange casts Effect to IRange, Effect must implement that interface.
 */
using System.Numerics;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Vector2Int = UnityEngine.Vector2Int;

[CreateAssetMenu(fileName = "Sprit", menuName = "Config/SpritEffect")]
public class SpritEffect : ActionEffect
{
    public string Name;
    public int Duration;
    public int AttackSpeed;
    public int SpawnRange;
    public ActionEffect Effect;
    public bool LiveWithCaster;
    public string AttackAudio;
    public override void Apply(ActionTarget user, ActionTarget target)
    {
        // The sprit spawns at a fixed offset of (+4, -4) from the target's position.
        Vector2Int offset = new Vector2Int(4, -4);
        var position = target.Target.Position + offset;
        
        var sprit = new Sprit(Name, AttackAudio, Duration, LiveWithCaster, AttackSpeed, position, user.Target, Effect);
        var game = user.Target.Game;
        game.AddEntity(sprit);
        game.AddEvent(new SpawnEvent(sprit.Name, game.Frame, position));
    }

    private bool IsInEffectRange(ActionTarget user, ActionTarget target)
    {
        var range = (IRange)Effect;
        
        foreach (var enemy in user.Target.Enemies)
        {
            if (enemy.IsDead) continue;
            
            // One living enemy within range of the target point is enough, and the target itself
            // need not be an enemy.
            if(range.IsInRange(target.Position, enemy.Position))
                return true;
        }

        return false;
    }
    
    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        if (user.Target.Distance(target.Target) > SpawnRange * SpawnRange)
        {
            return false;
        }
        
        // range 안에 target도 있는지 확인
        return base.CanUseTo(user, target) && IsInEffectRange(user, target);
    }
    
    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
