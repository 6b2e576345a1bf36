using UnityEngine;

/// <summary>
/// Dresses an athlete's body sprite from its looks (clothing and hair colours, hair and accessory
/// sprites) and, like Syvovan.CoachHairMover, sends the per-frame hair offset so the overlays follow
/// the animation.
/// </summary>
public class HairMover : MonoBehaviour
{
    public HairConfig Hair;
    public HairPosConfig Config;
    private float HairWidth = 64f;
    private float HairHeight = 64f;

    public void Init(Athlete athlete)
    {
        Init(athlete.Look);
    }

    /// <summary>
    /// Look fields are indices into the config lists and must be within their range.
    /// </summary>
    public void Init(AthleteLooks look)
    {
        Material mat = GetComponent<SpriteRenderer>().material;
        var top = Hair.Tops[look.TopColor];
        var pants = Hair.Pants[look.PantsColor];
        var boots = Hair.Boots[look.BootsColor];
        var hairColor = Hair.HairColors[look.HairColor];
        mat.SetColor("_TopLightColor", top.Light);
        mat.SetColor("_TopDarkColor", top.Dark);
        mat.SetColor("_PantsLightColor", pants.Light);
        mat.SetColor("_PantsDarkColor", pants.Dark);
        mat.SetColor("_BootsLightColor", boots.Light);
        mat.SetColor("_BootsDarkColor", boots.Dark);
        mat.SetColor("_HairNormal", hairColor.Normal);
        mat.SetColor("_HairDark", hairColor.Dark);
        mat.SetColor("_HairHighlight", hairColor.Highlight);
        Set(mat, Hair.Hairs[look.Hair], "_HairTexture", "_HairRect");
        Set(mat, Hair.Tatoos[look.FaceTatoo], "_TatooTexture", "_TatooRect");
        Set(mat, Hair.Necklaces[look.Necklace], "_NecklaceTexture", "_NecklaceRect");
        Set(mat, Hair.Glasses[look.Glasses], "_GlassesTexture", "_GlassesRect");
        // Offsets are normalised by the hair texture's full size, as CoachHairMover does.
        HairWidth = Hair.Hairs[look.Hair].texture.width;
        HairHeight = Hair.Hairs[look.Hair].texture.height;
    }

    private void Set(Material mat, Sprite sprite, string textureKey, string rectKey)
    {
        Rect rect = sprite.rect;
        int textureWidth = sprite.texture.width;
        int textureHeight = sprite.texture.height;
        mat.SetTexture(textureKey, sprite.texture);
        mat.SetVector(rectKey, new Vector4(rect.xMin / textureWidth, rect.yMin / textureHeight, rect.xMax / textureWidth, rect.yMax / textureHeight));
    }

    /// <summary>
    /// Runs in LateUpdate so it reads the body sprite after the animator has set it for the frame.
    /// </summary>
    void LateUpdate()
    {
        SpriteRenderer spr = GetComponent<SpriteRenderer>();
        Rect rect = spr.sprite.rect;
        int textureWidth = spr.sprite.texture.width;
        int textureHeight = spr.sprite.texture.height;
        Material mat = spr.material;
        var pos = Config.GetPosition(spr.sprite);
        Vector2Int offset = pos.Offset;
        if (pos.Rotation == 90f)
        {
            offset.y += 16;
            offset.x += 7;
        }
        mat.SetVector("_SpriteRect", new Vector4(rect.xMin / textureWidth, rect.yMin / textureHeight, rect.xMax / textureWidth, rect.yMax / textureHeight));
        mat.SetFloat("_HairOffX", -offset.x / HairWidth);
        mat.SetFloat("_HairOffY", -offset.y / HairHeight);
        mat.SetFloat("_HairRotation", -pos.Rotation * Mathf.Deg2Rad);
    }
}
