/*
 * Gradient options: global or local mode, and four gradient directions.
 */
using UnityEngine.UI;
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
public enum GradientMode {
    Global,
    Local
}

public enum GradientDir {
    Vertical,
    Horizontal,
    DiagonalLeftToRight,
    DiagonalRightToLeft
}

}
