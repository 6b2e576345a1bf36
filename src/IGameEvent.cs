/// <summary>
/// Event contract with one start hook that receives the running game.
/// </summary>
public interface IGameEvent {

    void OnStart(Game game);
}
