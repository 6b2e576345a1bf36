/*
 * Integer stepper that wraps around: with Min 1 and Max 3, Left from 1 gives 3 and Right from 3
 * gives 1, and each change rewrites Label if set. Its handlers match the messages LRSelector
 * sends.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Left/RightNベトするのでLRSelector
/// </summary>
public class LRIntSelector : MonoBehaviour
{
    public int Min;
    public int Max;
    public int Value;
    public Text Label;
    // Start is called before the first frame update
    void Start()
    {
        SetLabelText();
    }

    public void OnLeftSelect()
    {
        Value--;
        if (Value < Min)
        {
            Value = Max;
        }
        SetLabelText();
    }

    public void OnRightSelect()
    {
        Value++;
        if (Value > Max)
        {
            Value = Min;
        }
        SetLabelText();
    }

    void SetLabelText()
    {
        if (Label)
        {
            Label.text = Value.ToString();
        }
    }
}
