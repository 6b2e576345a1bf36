// Stand-in for UnityEngine.Rendering's SortingGroup (Unity engine, not rebuilt).
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
