/// <summary>
/// Prevents movement until its duration, counted from creation, runs out. On start it removes
/// hit-cancelable states. If an earlier BlockMoveState exists, it adds its own duration to that one
/// and zeroes its own, so it ends at once.
/// </summary>
public class BlockMoveState : State, IIconState
{
    private Game Game;
    private int StartFrame;
    private int Duration;

    public override bool BlockMove => true;
    public override bool IsEnd => Game.Frame >= StartFrame + Duration;
    public string Icon => "BlockMoveState";

    public BlockMoveState(Game game, int duration)
    {
        Game = game;
        StartFrame = game.Frame;
        Duration = duration;
    }

    public override void OnStart(Targetable c)
    {
        c.RemoveState(s => s.IsCancelFromHit);

        var state = c.FindState<BlockMoveState>();
        if (state != null && state != this)
        {
            state.Duration += Duration;
            Duration = 0;
        }
    }
}
