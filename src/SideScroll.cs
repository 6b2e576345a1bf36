/*
 * Scrolls three background tiles sideways while playing, moving in whole units and moving the tile
 * that leaves one side around to the other end.
 */
using System.Collections.Generic;
using UnityEngine;

public class SideScroll : MonoBehaviour
{
    public List<Transform> Background;
    public float Width;
    public float Speed;
    private bool IsPlaying;
    private float Distance;
    private int RealDistance;

    public void Play(bool isPlaying)
    {
        IsPlaying = isPlaying;
    }

    void Update()
    {
        if (!IsPlaying)
        {
            return;
        }
        // The float total is rounded, and only the change in the rounded value is applied, so no
        // fraction is lost. At Speed 30 with 0.016 s frames, the totals 0.48 and 0.96 give moves
        // of 0 and then 1.
        Distance = Distance + Speed * Time.deltaTime;
        int distanceInt = Mathf.RoundToInt(Distance);
        int addInt = distanceInt -  RealDistance;
        foreach (var background in Background)
        {
            background.transform.Translate(addInt, 0, 0);
        }

        RealDistance = RealDistance + addInt;
        // The list stays ordered left to right with exactly three tiles. Moving left, a tile past
        // -Width goes Width right of the third tile and to the list end. Moving right is the
        // mirror case.
        if(Speed < 0)
        {
            var first = Background[0];
            if(first.localPosition.x < -Width)
            {
                first.localPosition = new Vector3(Background[2].localPosition.x + Width, 0, 0);
                Background.RemoveAt(0);
                Background.Add(first);
            }
        }
        else
        {
            var last = Background[2];
            if(last.localPosition.x > Width)
            {
                last.localPosition = new Vector3(Background[0].localPosition.x - Width, 0, 0);
                Background.RemoveAt(2);
                Background.Insert(0, last);
            }
        }
        
    }
}
