/*
 * Spins this transform about Z by Speed degrees per second while Play(true) is in effect.
 */
using UnityEngine;

public class Gear : MonoBehaviour
{
    public float Speed;
    private bool IsRun;

    public void Play(bool play)
    {
        IsRun = play;
    }

    void Update()
    {
        if (!IsRun)
        {
            return;
        }
        transform.Rotate(0, 0, Speed * Time.deltaTime);
    }
}
