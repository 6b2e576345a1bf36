/*
 * Closes the application through Application.Quit when a UI button calls it.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{
    public void Quit()
    {
        Application.Quit();
    }
}
