/// <summary>
/// Base for entities fired by a unit, which keeps the attacker and joins the attacker's game.
/// </summary>
public class Projectile : Entity
{
    public Targetable Attacker;
    public override string ID => "Projectile";
    public Projectile(Targetable attacker) : base(attacker.Game)
    {
        Attacker = attacker;
    }
}
