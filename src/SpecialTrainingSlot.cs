/*
 * Clickable slot that remembers its window, index and sub and passes them to
 * SpecialTrainingSelect.Select when clicked; SetFocus shows its highlight.
 */
using UnityEngine;

public class SpecialTrainingSlot : MonoBehaviour
{
    public UIHover Button;
    public GameObject Background;

    SpecialTrainingSelect UI;
    int Idx;
    int Sub;

    public void SetFocus(bool isFocus)
    {
        Button.Focused = isFocus;
        // The background is optional, so slots without one only change the hover state.
        if (Background)
        {
            Background.SetActive(isFocus);
        }
    }

    /// <summary>
    /// Attack, defence and champion slots leave sub at 0, which selects plain training.
    /// </summary>
    public void Init(SpecialTrainingSelect ui, int idx, int sub = 0)
    {
        UI = ui;
        Idx = idx;
        Sub = sub;
    }

    public void Select()
    {
        UI.Select(Idx, Sub);
    }
}
