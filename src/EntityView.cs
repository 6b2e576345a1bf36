/*
 * Base view that stores the game view and the entity; its Update sets the draw order from the
 * object's height.
 */
using UnityEngine;

public class EntityView : MonoBehaviour {
    private Entity info;
    protected GameView View;

    public virtual Entity Info {
        get { return info; }
    }

    public virtual void Init(GameView view, Entity e) {
        View = view;
        info = e;
        transform.localScale = new Vector3(1, 1, 1);
    }

    protected virtual void Update() {
        var renderer = GetComponent<SpriteRenderer>();
        if (renderer) {
            // Higher y draws behind: y 2.7 gives order -2.
            renderer.sortingOrder = -(int) transform.localPosition.y;
        }
    }
}
