/*
 * Each frame, shows Target only while the screen is shorter than 1080 pixels.
 */
using UnityEngine;

public class Downsampling : MonoBehaviour
{
    public GameObject Target;
    void Update()
    {
        Target.SetActive(Screen.height < 1080);
    }
}
