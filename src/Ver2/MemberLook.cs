/*
 * Gives an athlete's portrait its own material, driven by the athlete's look indices. It sets
 * clothing and hair colours from the HairConfig palettes and binds the hair, tattoo, necklace and
 * glasses sprites as textures with their UV rectangles, so a shader can combine them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class MemberLook : MonoBehaviour
    {
        public HairConfig Hair;
        public HairPosConfig Config;

        public void Init(Athlete athlete)
        {
            Init(athlete.Look);
        }

        public void Init(AthleteLooks look)
        {
            var image = GetComponent<Image>();
            // Copying the material keeps one athlete's colours from changing every image that
            // shares the original material.
            var material = new Material(image.material);
            var spriteBounds = image.sprite.rect;
            var textureWidth = image.sprite.texture.width;
            var textureHeight = image.sprite.texture.height;

            // Turns the sprite's pixel rect into 0 to 1 texture coordinates. For example, a sprite
            // spanning x 32 to 64 in a 128 pixel wide texture gives 0.25 to 0.5.
            material.SetVector("_SpriteRect", new Vector4(
                spriteBounds.xMin / textureWidth,
                spriteBounds.yMin / textureHeight,
                spriteBounds.xMax / textureWidth,
                spriteBounds.yMax / textureHeight));

            // Each look field indexes its matching palette list, so a look index must be within
            // that list.
            var top = Hair.Tops[look.TopColor];
            var pants = Hair.Pants[look.PantsColor];
            var boots = Hair.Boots[look.BootsColor];
            var hairColor = Hair.HairColors[look.HairColor];
            material.SetColor("_TopLightColor", top.Light);
            material.SetColor("_TopDarkColor", top.Dark);
            material.SetColor("_PantsLightColor", pants.Light);
            material.SetColor("_PantsDarkColor", pants.Dark);
            material.SetColor("_BootsLightColor", boots.Light);
            material.SetColor("_BootsDarkColor", boots.Dark);
            material.SetColor("_HairNormal", hairColor.Normal);
            material.SetColor("_HairDark", hairColor.Dark);
            material.SetColor("_HairHighlight", hairColor.Highlight);
            Set(material, Hair.Hairs[look.Hair], "_HairTexture", "_HairRect");
            Set(material, Hair.Tatoos[look.FaceTatoo], "_TatooTexture", "_TatooRect");
            Set(material, Hair.Necklaces[look.Necklace], "_NecklaceTexture", "_NecklaceRect");
            Set(material, Hair.Glasses[look.Glasses], "_GlassesTexture", "_GlassesRect");

            image.material = material;
        }

        /// <summary>
        /// Binds a sprite's texture to textureKey and its normalized UV rect to rectKey, using the
        /// same conversion as _SpriteRect.
        /// </summary>
        private void Set(Material material, Sprite sprite, string textureKey, string rectKey)
        {
            var spriteBounds = sprite.rect;
            var textureWidth = sprite.texture.width;
            var textureHeight = sprite.texture.height;

            material.SetTexture(textureKey, sprite.texture);
            material.SetVector(rectKey, new Vector4(
                spriteBounds.xMin / textureWidth,
                spriteBounds.yMin / textureHeight,
                spriteBounds.xMax / textureWidth,
                spriteBounds.yMax / textureHeight));
        }
    }
}
