/*
 * After each frame's updates, passes the sprite's rectangle within its texture, scaled to the 0 to
 * 1 range, to the material's _FrameRect vector: a 64-wide rect at x 128 in a 512-wide texture
 * becomes x 0.25, width 0.125.
 */
using UnityEngine;

public class SetFrameRect : MonoBehaviour
{
    void LateUpdate()
    {
        var sprite = GetComponent<SpriteRenderer>();
        int width = sprite.sprite.texture.width;
        int height = sprite.sprite.texture.height;

        Rect rect = sprite.sprite.textureRect;
        rect.x /= width;
        rect.width /= width;
        rect.y /= height;
        rect.height /= height;

        sprite.material.SetVector("_FrameRect", new Vector4(rect.x, rect.y, rect.width, rect.height));
    }
}
