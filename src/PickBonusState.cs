/// <summary>
/// A permanent marker state that never ends, with a constant bonus value of 5.
/// </summary>
public class PickBonusState : State
{
    public const int Value = 5;

    public override bool IsEnd => false;
    public override bool IsPermanent => true;
}
