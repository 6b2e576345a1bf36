/*
 * Serializable attack, defence and experience adjustments.
 */
using System;

[Serializable]
public class StatAdjust
{
    public int Attack;
    public int Defence;
    public int[] Exps;
}
