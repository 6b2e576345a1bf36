/// <summary>
/// Tutorial steps, declared from the info screen through to the game.
/// </summary>
public enum TutorialPhase
{
    TutorialInfo,
    TutorialWin,
    TutorialSelectWait,
    TutorialSelect,
    TutorialBanpick,
    TutorialBanpickWait,
    TutorialBan,
    TutorialPick,
    TutorialSwap,
    TutorialGame,
}
