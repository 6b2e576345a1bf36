/*
 * Declares small serializable records that the config assets keep in lists, plus a coroutine that
 * plays a sound effect's clips in sequence. Config looks these records up by Name or Type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

[Serializable]
public class LeagueMeta
{
    public string Name;
}
[Serializable]
public class SpawnRect
{
    public int X;
    public int Y;
    public int Width;
    public int Height;
    /// <summary>
    /// Builds a new RectInt from the four fields on each read.
    /// </summary>
    public RectInt Rect
    {
        get
        {
            return new RectInt(X,Y,Width,Height);
        }
    }
}

[Serializable]
public class ButtonInfo
{
    public ButtonType Type;
    public Sprite Image;
    public Sprite Outline;
    public Sprite Keyboard;
}

[Serializable]
public class AxisInfo
{
    public AxisType Type;
    public Sprite Image;
    public Sprite Outline;
}

[Serializable]
public class EntityViewInfo
{
    public string Name;
    public GameObject ViewPrefab;
    public Sprite Face;
    public List<Sprite> BaseAttack;
    public List<Sprite> Idle;
    public Sprite Hit;
}

[Serializable]
public class EffectInfo
{
    public string Name;
    public GameObject EffectPrefab;
}
[Serializable]
public class SfxInfo
{
    public string Name;
    public List<DelayClip> Plays;
    public int LoopCount;
    public int LoopS;
    public int LoopE;

    /// <summary>
    /// Runs as a coroutine. Each clip first waits its Delay, then PlayOneShot lets it overlap
    /// earlier clips. After that, the LoopS to LoopE range, both ends included, repeats LoopCount
    /// times. With four clips, LoopS 1, LoopE 2 and LoopCount 2, the play order is 0,1,2,3,1,2,1,2.
    /// </summary>
    public IEnumerator Play(AudioSource source)
    {
        if(source == null) yield break;
        foreach(var clip in Plays)
        {
            if(clip.Delay != 0)
            {
                yield return new WaitForSeconds(clip.Delay);
            }
            source.PlayOneShot(clip.Clip, clip.Volume);
        }
        for(int l=0;l<this.LoopCount;++l)
        {
            for(int i = this.LoopS; i <= this.LoopE; ++i)
            {
                if(Plays[i].Delay != 0)
                {
                    yield return new WaitForSeconds(Plays[i].Delay);
                }
                source.PlayOneShot(Plays[i].Clip, Plays[i].Volume);
            }
        }
    }
}

[Serializable]
public class DelayClip
{
    public float Delay;
    public AudioClip Clip;
    public float Volume = 1f;
}
