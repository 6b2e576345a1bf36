/*
 * Click loads the InGameScene scene; ResetStore clears the global Store reference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadButton : MonoBehaviour
{
    public string InGameScene;
    public void Click()
    {
        SceneManager.LoadScene(InGameScene);
    }

    public void ResetStore()
    {
        Store.Global = null;
    }
}
