/*
 * Stores the last gold amount and four material amounts obtained.
 */
using System;
[Serializable]
public class KeepData : Savable
{
    public int LastGetGold;
    public int[] LastGetMaterials = new int[4];
}
