/*
 * Walks a locker-room character through a list of grid points at a constant Speed, switching the
 * Move animation and which way it faces. It can also snap the character to its recorded
 * destination. Move stores the final point in Last before walking, so SetPos can later stop every
 * walk and place the character there at once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Syvovan;

public class LockerRoomPeople : MonoBehaviour
{
    public delegate void AfterMove();
    public float Speed;
    public bool IsInMove = false;
    /// <summary>
    /// Destination of the latest Move call, used by SetPos.
    /// </summary>
    public Vector2 Last;
    public bool IsChair = false;

    public void SetPos()
    {
        StopAllCoroutines();

        IsInMove = false;
        GetComponent<Animator>().SetBool("Move", false);
        this.transform.position = Last;

        gameObject.SetActive(true);
        // Characters with a CoachHairMover face unflipped. Everyone else is flipped, and chair
        // users switch to Sit.
        if (GetComponent<CoachHairMover>())
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = true;
            if (IsChair)
            {
                GetComponent<Animator>().SetBool("Sit", true);
            }
        }
    }

    public IEnumerator Move(List<Vector2Int> pos, AfterMove callback = null)
    {
        // Recorded before walking, so a skip still lands on the target; an empty list throws here.
        Last = pos[pos.Count - 1];
        // MoveTo is a lazy iterator, so nothing moves until the caller runs it.
        return MoveTo(pos, callback);
    }

    public IEnumerator MoveTo(List<Vector2Int> pos, AfterMove callback = null)
    {
        GetComponent<Animator>().SetBool("Move", true);
        IsInMove = true;
        foreach (var p in pos)
        {
            yield return this.MoveTo(p);
        }
        GetComponent<Animator>().SetBool("Move", false);
        IsInMove = false;
        callback?.Invoke();
    }

    // target까지 Targetspeed로 이동
    public IEnumerator MoveTo(Vector2Int pos)
    {
        Vector2 start = this.transform.position;
        Vector2 end = pos;
        float d = Vector2.Distance(start, end);
        // 30 units at Speed 60 take 0.5 seconds; zero distance skips the loop.
        float duration = d / this.Speed;

        float t = 0f;
        // When x is equal, the previous facing is kept.
        if (end.x < start.x)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }
        else if (end.x > start.x)
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }
        while (t < duration)
        {
            t = Mathf.Min(t + Time.deltaTime, duration);
            float r = t / duration;
            this.transform.position = Vector2.Lerp(start, end, r);
            yield return null;
        }
        // Sets the exact endpoint, which the lerp may not reach.
        this.transform.position = end;
    }
}
