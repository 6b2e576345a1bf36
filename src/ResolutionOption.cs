/*
 * Steps the resolution down or up through ResolutionManager and each frame shows the current one
 * as x by y, e.g. 1920x1080.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionOption : MonoBehaviour
{
    public Text NowOption;

    public void Left()
    {
        ResolutionManager.Instance.ToSmall();
    }

    public void Right()
    {
        ResolutionManager.Instance.ToLarge();
    }

    private void Update()
    {
        var resol = ResolutionManager.Instance.Current;
        NowOption.text = $"{resol.x}x{resol.y}";
    }
}
