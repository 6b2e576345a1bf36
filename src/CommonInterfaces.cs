/// <summary>
/// Small interfaces: one exposes an icon string, one returns random int or float values in a range.
/// </summary>
internal interface IIconState
{
    string Icon { get; }
}

public interface IRandomInterface
{
    int Range(int min, int max);
    float Range(float min, float max);
}
