/*
 * Aim of an action: an optional entity, a grid position and a coefficient that starts at 1.
 */
using UnityEngine;

public class ActionTarget {
    public Targetable Target;
    public Vector2Int Position;
    public float Coef;

    public ActionTarget() {
        this.Target = null;
        this.Position = Vector2Int.zero;
        this.Coef = 1.0f;
    }

    public ActionTarget(Targetable champ) {
        this.Target = champ;
        // Position is copied at construction and does not follow the entity afterwards.
        this.Position = this.Target.Position;
        this.Coef = 1.0f;
    }

    public ActionTarget(Targetable champ, Vector2Int pos) {
        this.Target = champ;
        this.Position = pos;
        this.Coef = 1.0f;
    }
}
