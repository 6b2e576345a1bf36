/*
 * Stat state that raises the holder's max HP by AddValue each time the holder is attacked, then
 * posts max HP, effect and stack events.
 */
using UnityEngine;

public class OgreState : AddStatState
{

    public OgreState(Game game, int addValue, string effect) : base(game, -1, true, new StatBuff())
    {
        AddValue = addValue;
        Effect = effect;
    }

    StatBuff OgreBuff = new StatBuff();
    int AddValue;
    string Effect;

    public override void OnAttacked(Targetable attacker, Targetable attacked)
    {
        OgreBuff.MaxHp += AddValue;
        // The same buff object keeps growing, so each hit adds to the earlier ones: AddValue 10
        // after three hits gives +30 max HP.
        Buff = OgreBuff;

        // Hp is capped at the current max HP.
        if (attacked.Hp >= attacked.MaxHp) attacked.Hp = attacked.MaxHp;

        Game.AddEvent(new ChangeMaxHpEvent(attacked.Name, Game.Frame,
            attacked.MaxHp, attacked.Hp, attacked.Shield, attacked.Poison));
        Game.AddEvent(new EffectEvent(attacked.Name, Game.Frame, Effect, -1, Vector2Int.zero));
        Game.AddEvent(new StackEvent(attacked.Name, Game.Frame));

    }
}
