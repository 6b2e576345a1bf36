/// <summary>
/// A ChampionView whose Init only forwards to the base, changing nothing.
/// </summary>
public class CoffinView : ChampionView
{
    public override void Init(GameView view, Entity e)
    {
        base.Init(view, e);
    }
}
