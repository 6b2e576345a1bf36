/*
 * When its canvas group gains focus, selects GamingHouse so that navigation starts there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Syvovan.UI;

public class WorldMap : MonoBehaviour
{
    public GameObject GamingHouse;
    
    public void OnCanvasGroupFocused()
    {
        EventSystem.current.SetSelectedGameObject(GamingHouse);
    }
}
