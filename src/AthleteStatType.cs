/// <summary>
/// Lists three athlete stat kinds: attack, defence and champion experience.
/// </summary>
public enum AthleteStatType
{
    Attack,
    Defence,
    ChampionExp
}
