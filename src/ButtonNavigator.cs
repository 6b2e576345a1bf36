using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Refreshes the button prompt icon every frame so it follows changes in what Config returns.
/// </summary>
public class ButtonNavigator : MonoBehaviour
{
    public Config Config;
    public ButtonType Type;
    public bool Outline;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Image>().sprite = Config.GetButton(Type, Outline); 
    }

    void Update()
    {
        GetComponent<Image>().sprite = Config.GetButton(Type, Outline); 
    }
}
