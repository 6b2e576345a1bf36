/*
 * Match roles (dealer, tanker, healer) and description categories for stats.
 */
using System;

public enum MatchPosition
{
    Dealer,
    Tanker,
    Healer
}

public enum DescType
{
    Attack,
    Defence,
    Heal,
    Range,
    Speed
}
