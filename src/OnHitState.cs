/*
 * Carries a list of effects and an icon for a fixed number of frames. It applies nothing itself;
 * it only exposes Effects for other code to read while it lasts.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnHitState : State, IIconState
{
    private readonly Game Game;
    private readonly int StartFrame;
    private readonly int Duration;
    public readonly List<ActionEffect> Effects;

    public override bool IsEnd => Game.Frame >= StartFrame + Duration;

    public string Icon { get; private set; }

    public OnHitState(Game game, int duration, List<ActionEffect> effects, string icon)
    {
        Game = game;
        StartFrame = Game.Frame;
        Duration = duration;
        Effects = effects;
        Icon = icon;
    }
}
