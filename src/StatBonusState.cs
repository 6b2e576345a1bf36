/// <summary>
/// A permanent state that never ends and holds flat attack and defence bonuses set at construction.
/// </summary>
public class StatBonusState : State
{
    public int Attack, Defence;

    public override bool IsEnd => false;
    public override bool IsPermanent => true;

    public StatBonusState(int attack, int defence)
    {
        Attack = attack;
        Defence = defence;
    }
}
