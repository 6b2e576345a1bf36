/// <summary>
/// Marks a static method taking one event; EventHandler.Publish calls it with each event of that
/// type.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method)]
public class SubscribeEventAttribute : System.Attribute
{
}
