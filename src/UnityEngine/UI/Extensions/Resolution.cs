/*
 * Resolution modes for segments or lines, and auto or manual navigation.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public enum ResolutionMode
    {
        None,
        PerSegment,
        PerLine
    }

    public enum NavigationMode
    {
        Auto,
        Manual
    }
}
