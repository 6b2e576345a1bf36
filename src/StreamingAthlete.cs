/*
 * Athlete figure for the streaming scene: Init puts it at StartPoint with every animator flag
 * cleared, and Move walks it to EndPoint and switches it to the gaming pose.
 */
using System.Collections;
using UnityEngine;

public class StreamingAthlete : MonoBehaviour
{
    public Transform StartPoint;
    public Transform EndPoint;
    public float Speed;

    public void Init()
    {
        transform.position = StartPoint.transform.position;
        GetComponent<Animator>().SetBool("Move", false);
        GetComponent<Animator>().SetBool("Gaming", false);
        GetComponent<Animator>().SetBool("StreamingFail", false);
        GetComponent<Animator>().SetBool("StreamingSuccess", false);
    }

    public void Move()
    {
        StartCoroutine(MoveRoutine());
    }

    IEnumerator MoveRoutine()
    {
        GetComponent<Animator>().SetBool("Move", true);
        // Only x is eased, so the height stays the same during the walk; the duration is 1 / Speed
        // seconds, so a Speed of 2 takes 0.5 seconds.
        yield return UIAnimations.Ease(StartPoint.transform.position.x, EndPoint.transform.position.x, EasingFunction.Ease.Linear, 1.0f / Speed, (x) =>
        {
            transform.position = new Vector2(x, transform.position.y);
        });
        GetComponent<Animator>().SetBool("Move", false);
        // Snaps to the full end position, including y, after the walk.
        this.transform.position = EndPoint.transform.position;
        GetComponent<Animator>().SetBool("Gaming", true);
    }
}
