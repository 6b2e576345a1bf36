using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Has no behaviour.
/// </summary>
public class GridView : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
