/*
 * Maps each parameter type to the static one-parameter [SubscribeEvent] methods of this assembly,
 * found once by reflection, and Publish calls those whose parameter type equals the event's
 * compile-time type.
 */
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The game-event bus. Publish calls every static [SubscribeEvent] method whose one parameter is
/// the event's type; an event with no subscriber does nothing. Main thread only.
/// </summary>
public static class EventHandler
{
    private static readonly Dictionary<System.Type, List<MethodInfo>> Handlers = Scan();

    public static void Publish<T>(T e)
    {
        // Matching is exact on typeof(T): handlers taking a base type or interface of the event
        // are not called.
        if (!Handlers.TryGetValue(typeof(T), out var list))
        {
            return;
        }
        var args = new object[] { e };
        foreach (var m in list)
        {
            // A handler's exception reaches the caller unwrapped, not as
            // TargetInvocationException, and the remaining handlers are skipped.
            m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    private static Dictionary<System.Type, List<MethodInfo>> Scan()
    {
        var ret = new Dictionary<System.Type, List<MethodInfo>>();
        foreach (var type in typeof(EventHandler).Assembly.GetTypes())
        {
            // DeclaredOnly keeps inherited statics from being listed again under each derived
            // type.
            foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var ps = m.GetParameters();
                if (ps.Length != 1 || m.GetCustomAttribute<SubscribeEventAttribute>() == null)
                {
                    continue;
                }
                if (!ret.TryGetValue(ps[0].ParameterType, out var list))
                {
                    ret.Add(ps[0].ParameterType, list = new List<MethodInfo>());
                }
                list.Add(m);
            }
        }
        return ret;
    }
}
