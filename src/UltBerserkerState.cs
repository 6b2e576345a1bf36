/// <summary>
/// A timed stat buff whose Cut value BerserkerState reads, setting its ratio to 100 minus Cut.
/// </summary>
public class UltBerserkerState : AddStatState
{
    public int Cut;

    public UltBerserkerState(Game game, int duration, bool permanent, StatBuff buff, string name, int cut)
        : base(game, duration, permanent, buff, name)
    {
        Cut = cut;
    }


}
