/*
 * Game events aimed at one athlete, each run through OnStart against the game. Each looks up the
 * athlete's champions by ID, then either rejects the athlete's request or adds a state to the
 * first champion found. An athlete with no champion in the game makes the event do nothing.
 */
using System;

/// <summary>
///  玩家ban选英雄
/// </summary>
public class GamePickBonusEvent : IAthleteTargetGameEvent
{
    public string Champ;
    public Athlete Target { get; set; }
    public void OnStart(Game game)
    {
        var champs = game.FindChampions(c => c.Athlete.ID == Target.ID);
        if (champs.Count == 0) return;

        // Only the first matching champion is checked; any other champion ID rejects the request
        // instead of granting the bonus.
        if (champs[0].ID != Champ)
        {
            Target.RejectRequest();
        }
        else
        {
            champs[0].AddState(new PickBonusState());
        }
    }
}

public class GameBanEvent : IAthleteTargetGameEvent
{
    public string Champ;
    public Athlete Target { get; set; }

    public void OnStart(Game game)
    {
        if (game.FindChampions(c => c.Athlete.ID == Target.ID).Count == 0) return;
        // The request is rejected when the named champion is in neither team's ban list.
        if (!game.BlueBan.Contains(Champ) && !game.RedBan.Contains(Champ))
        {
            Target.RejectRequest();
        }
    }
}

public class GameStatBonusEvent : IAthleteTargetGameEvent
{
    public int Attack;
    public int Defence;
    public Athlete Target { get; set; }

    public void OnStart(Game game)
    {
        var champs = game.FindChampions(c => c.Athlete.ID == Target.ID);
        if (champs.Count == 0) return;
        champs[0].AddState(new StatBonusState(Attack, Defence));
    }
}
