/// <summary>
/// A handler bound in InputHandler, with the predicate that must hold for it to run.
/// </summary>
public class InputAction<T>
{
    public T Func;
    public InputPred Pred;
}
