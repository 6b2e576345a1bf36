/*
 * Places an audience member with a small random jitter, picks a random animation variant and a
 * random hair sprite, and passes the hair texture and per-frame sprite geometry to the renderer's
 * material so its shader can draw hair over the body. Start runs once and sets the hair texture
 * and its rect as texture fractions. LateUpdate runs every frame after animation has picked the
 * current sprite, and writes that sprite's rect plus the hair offset and rotation that Config
 * holds for it.
 */
using UnityEngine;
public class Audience : MonoBehaviour
{
    float HairWidth = 64f;
    float HairHeight = 64f;
    public HairConfig Hair;
    public HairPosConfig Config;
    void Start()
    {
        var pos = transform.localPosition;
        pos.x += UnityEngine.Random.Range(-2f, 2f);
        pos.y += UnityEngine.Random.Range(-2f, 2f);
        // Rounding after the ±2 jitter keeps the position on whole units, so x 10 + 1.3 = 11.3
        // becomes 11.
        pos.x = Mathf.RoundToInt(pos.x);
        pos.y = Mathf.RoundToInt(pos.y);
        transform.localPosition = pos;
        // Lower y draws in front: y -40 gives order 40, which is above the order 20 that y -20
        // gets.
        GetComponent<SpriteRenderer>().sortingOrder = (int)-pos.y;

        GetComponent<Animator>().SetInteger("Type", UnityEngine.Random.Range(0, 6));

        var hair = Hair.Hairs.RandomSelect(new UnityRandom());
        var material = GetComponent<SpriteRenderer>().material;
        var rect = hair.rect;
        var textureWidth = hair.texture.width;
        var textureHeight = hair.texture.height;
        // LateUpdate divides offsets by these, so they hold the full hair texture size, not the
        // rect size.
        HairWidth = textureWidth;
        HairHeight = textureHeight;

        material.SetTexture("_HairTexture", hair.texture);
        // The rect is given as texture fractions: a rect from x 64 to 96 in a 128-wide texture
        // becomes 0.5 to 0.75.
        material.SetVector("_HairRect", new Vector4(rect.xMin / textureWidth, rect.yMin / textureHeight,
                                                        rect.xMax / textureWidth, rect.yMax / textureHeight));
    }
    void LateUpdate()
    {
        var render = GetComponent<SpriteRenderer>();
        var spriteRect = render.sprite.rect;
        var spriteTextureWidth = render.sprite.texture.width;
        var spriteTextureHeight = render.sprite.texture.height;

        var material = render.material;
        var offset = Config.GetPosition(render.sprite).Offset;
        var rotation = Config.GetPosition(render.sprite).Rotation;
        // A 90-degree pose gets an extra shift of 7 in x and 16 in y before normalizing.
        if (rotation == 90)
        {
            offset.y += 16;
            offset.x += 7;
        }
        // An offset of (16, 32) on a 64x64 hair texture gives (0.25, 0.5), which is sent negated
        // below.
        var xyOffset = new Vector2(offset.x / HairWidth, offset.y / HairHeight);
        material.SetVector("_SpriteRect", new Vector4(spriteRect.xMin / spriteTextureWidth, spriteRect.yMin / spriteTextureHeight,
                                                        spriteRect.xMax / spriteTextureWidth, spriteRect.yMax / spriteTextureHeight));
        material.SetFloat("_HairOffX", -xyOffset.x);
        material.SetFloat("_HairOffY", -xyOffset.y);
        // Degrees are converted to radians and negated, so 90 becomes about -1.571.
        material.SetFloat("_HairRotation", -rotation * Mathf.Deg2Rad);
    }
}
