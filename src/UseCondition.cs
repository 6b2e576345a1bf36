using UnityEngine;

public class UseCondition : ScriptableObject
{
    /// <summary>
    /// The base condition never blocks anything. Subclasses narrow it.
    /// </summary>
    public virtual bool CanUseTo(Actionable user, Targetable target)
    {
        return true;
    }

    /// <summary>
    /// Runs when an action with this condition is used.
    /// </summary>
    public virtual void Apply(Targetable user, ActionTarget target)
    {
    }
}
