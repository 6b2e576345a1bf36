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
}
