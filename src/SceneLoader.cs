/*
 * Loading screen that loads InGameScene in the background while moving the Bat across the screen
 * in step with load progress, then plays a short attack and death sequence before letting the new
 * scene activate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public float StartX;
    public float EndX;

    public Animator Bat;
    public Animator Ghoul;
    void Start()
    {
        StartCoroutine(LoadRoutine());
    }

    private IEnumerator LoadRoutine()
    {
        yield return new WaitForSeconds(0.05f);
        AsyncOperation op = SceneManager.LoadSceneAsync("InGameScene");
        op.allowSceneActivation = false;
        // With activation held back, progress stops at 0.9, so the loop waits for that value and
        // divides by it to map progress onto 0 to 1 for the lerp.
        while (op.progress < 0.9f)
        {
            float x = Mathf.Lerp(StartX, EndX, op.progress / 0.9f);
            Bat.transform.position = new Vector3(x, Bat.transform.position.y, Bat.transform.position.z);
            yield return null;
        }
        Bat.transform.position = new Vector3(EndX, Bat.transform.position.y, Bat.transform.position.z);
        Ghoul.SetTrigger("Attack");
        yield return new WaitForSeconds(0.2f);
        Bat.SetTrigger("Dead");
        yield return new WaitForSeconds(0.5f);
        op.allowSceneActivation = true;
    }
}
