/*
 * Configures an ultimate that launches rings of boomerangs. For each UltBoomerangInfo it spawns
 * Count UltBoomerang entities at the caster, spaced evenly around a circle and rotated by
 * AngleOffset. Each boomerang uses its ring's speed and radius. The effect's range is the largest
 * ring radius plus 30.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[Serializable]
public class UltBoomerangInfo
{
    public float AngleOffset;
    public int Count;
    public int Radius;
    public int Speed;
}

[CreateAssetMenu(fileName = "UltBoomerang", menuName = "ProjectileConfig/UltBoomerangEffect")]
public class UltBoomerangEffect : ActionEffect,IRange, IActionEffectOption, IOnHit
{
    public string Name;
    public List<UltBoomerangInfo> Info;
    public List<ActionEffect> OnHit;
    public int Duration;
    public int DamageRange;
    
    public override void Apply(ActionTarget user, ActionTarget Target)
    {
        var game = user.Target.Game;
        foreach (var info in Info)
        {
            for (int i = 0; i < info.Count; i++)
            {
                // Angles are in radians: the offset plus an even share of a full turn; e.g.
                // AngleOffset 90 and Count 4 give π/2, π, 3π/2 and 2π.
                var angle = Mathf.Deg2Rad * info.AngleOffset + Mathf.PI * 2 / info.Count * i;
           
                var entity = new UltBoomerang(Name, info.Speed, 
                    info.Radius, Duration, angle, user.Target, OnHit, DamageRange) { Position = user.Position};
                game.AddEntity(entity);
                game.AddEvent(new SpawnEvent(entity.Name, game.Frame, user.Position));
            }
        }
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        var range = GetEffectRange();
        return base.CanUseTo(user, target) && Vector2IntExt.DistanceSq(user.Position, target.Position) <= range * range;
    }

    public int GetEffectRange()
    {
        // Info must not be empty, because Max throws on an empty sequence.
        return Info.Max(info => info.Radius) + 30;
    }

    public RangeShape GetRangeShape()
    {
        return RangeShape.Circle;
    }

    public List<ActionEffect> GetOnHitEffect()
    {
        return OnHit;
    }
}
