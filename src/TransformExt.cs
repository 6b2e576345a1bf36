using UnityEngine;

public static class TransformExt
{
    /// <summary>
    /// Returns every child to the ObjectPool.
    /// </summary>
    public static void ClearChild(this Transform t)
    {
        ObjectPool.ClearChild(t);
    }
}
