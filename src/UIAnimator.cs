/*
 * On each enable, cycles the Image through Frames, Seconds per frame. It loops for good unless
 * PlayOnce is set; then it stops after the last frame and stays active only if OnStop is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAnimator : MonoBehaviour
{
    public List<Sprite> Frames;
    public float Seconds;
    public bool PlayOnce;
    public bool OnStop;

    private void OnEnable()
    {
        StartCoroutine(AnimatorRoutine());
    }

    private IEnumerator AnimatorRoutine()
    {
        var now = 0;
        do
        {
            GetComponent<Image>().sprite = Frames[now];
            yield return new WaitForSeconds(Seconds);
            now = (now + 1) % Frames.Count;
        } while (!PlayOnce || now != 0);

        gameObject.SetActive(OnStop);
    }
}
