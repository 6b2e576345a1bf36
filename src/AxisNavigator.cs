using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets this Image to the axis prompt icon once at start.
/// </summary>
public class AxisNavigator : MonoBehaviour
{
    public Config Config;
    public AxisType Type;
    public bool Outline;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Image>().sprite = Config.GetAxis(Type, Outline);
    }

}
