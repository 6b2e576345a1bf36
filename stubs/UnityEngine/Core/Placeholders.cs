// Stand-in for the Unity namespaces that scripts import but use nothing from: Serialization, Playables, Assertions, Networking (Unity engine, not rebuilt).
namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Playables
{
    public interface IPlayable { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
