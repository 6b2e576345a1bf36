/*
 * Shows this object only when the saved NewGamePlus value is above zero; this is checked once at
 * start.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGamePlusButton : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(PlayerPrefs.GetInt("NewGamePlus", 0) > 0);
    }
}
