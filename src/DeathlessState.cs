/// <summary>
/// A timed marker with no behaviour; poison checks for it to leave at least 1 HP, and the vampire
/// state checks for it to open the coffin or skip a retreat.
/// </summary>
public class DeathlessState : State
{
    private readonly Game Game;
    private readonly int Duration;
    private readonly int StartFrame;

    public override bool IsEnd { get {return Game.Frame >= StartFrame + Duration; } }

    public DeathlessState(Game game,int duration)
    {
        Game = game;
        Duration = duration;
        StartFrame = Game.Frame;
    }
}
