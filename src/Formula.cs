/*
 * Integer combat math. Damage rounds Attack * 100 / (100 + Defence) up, so 50 against 20 gives 42.
 * ApplySpeed returns frames * 100 / speed, at least 1.
 */
using UnityEngine;

public static class Formula
{
    public static int Damage(int Attack, int Defence)
    {
        return (Attack * 100 + 99 + Defence) / Mathf.Max(50, 100 + Defence);
    }

    public static int DefencePoint(int hp, int defence)
    {
        return hp * Mathf.Max(50, 100 + defence) / 100;
    }

    public static int ApplySpeed(int frame, int speed)
    {
        if (frame == 0) return 0;
        return Mathf.Max((frame * 100) / speed, 1);
    }
}
