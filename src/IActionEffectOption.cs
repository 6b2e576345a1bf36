/// <summary>
/// Marks an option an effect can offer, looked up with ActionPlayer.GetByOption.
/// </summary>
public interface IActionEffectOption
{
}
