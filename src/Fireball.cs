/*
 * A short-lived entity that applies its magic effect to the target from its own position on its
 * sixth run and removes itself on its eleventh run.
 */
using UnityEngine;

public class Fireball : Entity
{
    public MagicEffect Magic;
    public ActionTarget Target;
    private Targetable Attacker;
    public override string ID => "Fireball";
    private int frame;
    public Fireball(Targetable attacker, ActionTarget target, MagicEffect magic) : base(attacker.Game)
    {
        Attacker = attacker;
        Target = target;
        this.Magic = magic;
    }
    public override void Run()
    {
        if (frame == 5)
        {
            Magic.Apply(new ActionTarget(Attacker, Position), Target);
        }
        if (frame == 10)
        {
            Game.RemoveEntity(this);
            return;
        }
        frame++;
    }
}
