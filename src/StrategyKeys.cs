/// <summary>
/// Turns each strategy enum into the display key that describes it as applied. Every None value
/// shares the same null key.
/// </summary>
public static class StrategyKeys
{
    /// <summary>
    /// Values outside None, Early and Late give an empty key.
    /// </summary>
    public static string Applyed(this StrategyUltTiming timing) => timing switch
    {
        StrategyUltTiming.None => "stadium.strategy.null",
        StrategyUltTiming.Early => "stadium.strategy.timing.applyed.early",
        StrategyUltTiming.Late => "stadium.strategy.timing.applyed.late",
        _ => "",
    };

    /// <summary>
    /// Values outside None, Same and Separate give an empty key.
    /// </summary>
    public static string Applyed(this StrategyUltCombo combo) => combo switch
    {
        StrategyUltCombo.None => "stadium.strategy.null",
        StrategyUltCombo.Same => "stadium.strategy.combo.applyed.same",
        StrategyUltCombo.Separate => "stadium.strategy.combo.applyed.separate",
        _ => "",
    };

    /// <summary>
    /// Values outside None, Near and Far give an empty key.
    /// </summary>
    public static string Applyed(this StrategyAllyDistance distance) => distance switch
    {
        StrategyAllyDistance.None => "stadium.strategy.null",
        StrategyAllyDistance.Near => "stadium.strategy.distance.applyed.near",
        StrategyAllyDistance.Far => "stadium.strategy.distance.applyed.far",
        _ => "",
    };
}
