using UnityEngine;

/// <summary>
/// Start and Update have empty bodies.
/// </summary>
public class ScreenButton : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
