using UnityEngine;

/// <summary>
/// Steps the window through a fixed list of 16:9 sizes, keeping the choice in PlayerPrefs, and
/// toggles fullscreen.
/// </summary>
public class ResolutionManager
{
    private static readonly Vector2Int[] Sizes =
    {
        new Vector2Int(1280, 720), new Vector2Int(1600, 900), new Vector2Int(1920, 1080), new Vector2Int(2560, 1440), new Vector2Int(3840, 2160),
    };

    // Declared after Sizes, which its constructor reads.
    public static ResolutionManager Instance { get; } = new ResolutionManager();

    private int Index = System.Math.Clamp(PlayerPrefs.GetInt("Resolution", 2), 0, Sizes.Length - 1);

    public Vector2Int Current => Sizes[Index];

    public void ToSmall()
    {
        Set(Index - 1);
    }

    public void ToLarge()
    {
        Set(Index + 1);
    }

    public void ToggleFullscreen()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }

    private void Set(int index)
    {
        // Stops at either end of the list.
        Index = System.Math.Clamp(index, 0, Sizes.Length - 1);
        PlayerPrefs.SetInt("Resolution", Index);
        Screen.SetResolution(Current.x, Current.y, Screen.fullScreen);
    }
}
