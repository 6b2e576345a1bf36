// Stand-in for UnityEngine.UI's graphics: Graphic, MaskableGraphic, Text, Image, VertexHelper, BaseMeshEffect (Unity engine, not rebuilt).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Holds what the scripts set; nothing is drawn, so dirty marks rebuild nothing.
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;
        Material m_Material;
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get => m_Material ?? (s_DefaultMaterial ??= new Material()); set => m_Material = value; }
        public RectTransform rectTransform => GetComponent<RectTransform>();
        public virtual void SetNativeSize() { }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        /// <summary>
        /// Always returns the point unchanged, whereas Unity snaps it to whole pixels when the
        /// canvas is set to pixel perfect.
        /// </summary>
        public Vector2 PixelAdjustPoint(Vector2 point) => point;
        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [System.NonSerialized] TextGenerator m_TextCache, m_TextCacheForLayout;
        protected string m_Text = "";
        protected bool m_DisableFontTextureRebuiltCallback = false;
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool supportRichText { get; set; } = true;
        public bool alignByGeometry { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public VerticalWrapMode verticalOverflow { get; set; }
        public TextGenerator cachedTextGenerator => m_TextCache ??= new TextGenerator();
        public TextGenerator cachedTextGeneratorForLayout => m_TextCacheForLayout ??= new TextGenerator();
        /// <summary>
        /// Fixed at 1, so the sizes measured below are never divided by a scale, whereas Unity
        /// takes this from the canvas scale factor and the font.
        /// </summary>
        public float pixelsPerUnit => 1f;
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            generationExtents = extents, fontSize = fontSize, lineSpacing = lineSpacing, scaleFactor = pixelsPerUnit,
            resizeTextForBestFit = resizeTextForBestFit, resizeTextMinSize = resizeTextMinSize, resizeTextMaxSize = resizeTextMaxSize,
        };
        public virtual float preferredWidth => cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)) / pixelsPerUnit;
        public virtual float preferredHeight => cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, GetGenerationSettings(new Vector2(rectTransform.rect.size.x, 0f))) / pixelsPerUnit;
    }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        /// <summary>
        /// Uses the sprite's rect size as it is. Unity divides that size by pixelsPerUnit, also
        /// sets anchorMax to anchorMin, and only does this for the Simple and Filled types.
        /// </summary>
        public override void SetNativeSize() { if (sprite) rectTransform.sizeDelta = sprite.rect.size; }
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        public void Clear() => m_Verts.Clear();
        public void AddUIVertexQuad(UIVertex[] verts) => m_Verts.AddRange(verts);
    }

    public abstract class BaseMeshEffect : UIBehaviour { }
}
