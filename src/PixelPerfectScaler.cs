/*
 * Each LateUpdate matches the CanvasScaler reference resolution to the main camera's view;
 * orthographic size 5 at 16:9 gives 17.78x10.
 */
using UnityEngine;
using UnityEngine.UI;

public class PixelPerfectScaler : MonoBehaviour
{
    void LateUpdate()
    {
        var height = Camera.main.orthographicSize * 2;

        var width = height * Camera.main.aspect;

        GetComponent<CanvasScaler>().referenceResolution = new Vector2(width, height);
    }
}
