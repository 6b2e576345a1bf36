/*
 * Loads the SceneName scene on Start, or whenever Change is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{
    public string SceneName;

    private void Start()
    {
        Change();
    }

    public void Change()
    {
        SceneManager.LoadScene(SceneName);
    }
}
