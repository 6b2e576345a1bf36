/// <summary>
/// Base for all timed effects; by default it never ends by itself and blocks nothing.
/// </summary>
public class State
{
    public virtual bool IsPermanent => false;
    public virtual bool IsCancelFromHit => false;
    public virtual bool RunOnDead => false;
    /// <summary>
    /// When set, the state gets one last Run on the frame it ends, before OnEnd.
    /// </summary>
    public virtual bool RunOnEndFrame => false;
    public virtual bool BlockAct => false;
    public virtual bool BlockMove => false;
    public virtual bool IsEnd => false;

    public virtual void OnStart(Targetable c)
    {
    }

    public virtual void Run(Targetable c)
    {
    }

    public virtual void OnEnd(Targetable c)
    {
    }

    public virtual void OnAttack(Targetable attacker, Targetable attacked)
    {
    }

    public virtual void OnKillInteract(Targetable c)
    {
    }

    /// <summary>
    /// Called on the hit unit's states after each damage it takes.
    /// </summary>
    public virtual void OnAttacked(Targetable attacker, Targetable attacked)
    {
    }

    public virtual void OnRespawn(Targetable c)
    {
    }

    /// <summary>
    /// Called on a dying champion's states before the non-permanent ones are dropped.
    /// </summary>
    public virtual void OnDeath(Actionable killer, Targetable c)
    {
    }
}
