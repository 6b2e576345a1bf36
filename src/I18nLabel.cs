/*
 * Text whose stored text is a translation key: while playing, each read of text builds the I18n
 * table entry with the SetBuildParam parameters, and layout sizing and mesh generation use that
 * result. Refresh and SetBuildParam mark vertices and layout dirty so a new table or new
 * parameters show on the next rebuild.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class I18nLabel : Text
{
    private readonly UIVertex[] m_TempVerts = new UIVertex[4];
    Dictionary<string, string> param = new Dictionary<string, string>();

    public override string text
    {
        get
        {
            // The string is rebuilt on every read, including each mesh build and each preferred
            // size query.
            if (Application.isPlaying && I18n.Info)
                return new I18nString(base.text, I18n.Info.Table, false).Build(param);
            return base.text;
        }
        set
        {
            base.text = value;
        }
    }

    public void Refresh()
    {
        SetVerticesDirty();
        SetLayoutDirty();
    }

    public void SetBuildParam(Dictionary<string, string> param)
    {
        // The dictionary is kept by reference, so later changes to it show after the next Refresh.
        this.param = param;
        SetVerticesDirty();
        SetLayoutDirty();
    }

    public override float preferredWidth
    {
        get
        {
            if (Application.isPlaying)
            {
                // Measured on the translated text, not the stored key, so layout groups size to
                // what is displayed.
                var settings = GetGenerationSettings(Vector2.zero);
                return cachedTextGeneratorForLayout.GetPreferredWidth(text, settings) / pixelsPerUnit;
            }
            return base.preferredWidth;
        }
    }

    public override float preferredHeight
    {
        get
        {
            if (Application.isPlaying)
            {
                var settings = GetGenerationSettings(new Vector2(rectTransform.rect.size.x, 0.0f));
                return cachedTextGeneratorForLayout.GetPreferredHeight(text, settings) / pixelsPerUnit;
            }

            return base.preferredHeight;
        }
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        if (!I18n.Info)
        {
            base.OnPopulateMesh(toFill);
            return;
        }

        if (font == null)
            return;

        // Set during generation so font texture rebuilds caused by this generation are ignored by
        // this label.
        m_DisableFontTextureRebuiltCallback = true;

        Vector2 extents = rectTransform.rect.size;

        var settings = GetGenerationSettings(extents);
        cachedTextGenerator.PopulateWithErrors(text, settings, gameObject);

        // Apply the offset to the vertices
        IList<UIVertex> verts = cachedTextGenerator.verts;
        float unitsPerPixel = 1 / pixelsPerUnit;
        int vertCount = verts.Count;

        if (vertCount <= 0)
        {
            toFill.Clear();
            return;
        }
        // Offset that snaps the first vertex to the pixel grid; generator vertices are in pixels,
        // so each is scaled by 1/pixelsPerUnit first.
        Vector2 roundingOffset = new Vector2(verts[0].position.x, verts[0].position.y) * unitsPerPixel;
        roundingOffset = PixelAdjustPoint(roundingOffset) - roundingOffset;
        toFill.Clear();
        if (roundingOffset != Vector2.zero)
        {
            for (int i = 0; i < vertCount; ++i)
            {
                // Vertices come in fours per glyph quad; i & 3 picks the slot, so i 5 goes to slot
                // 1, and a quad is emitted after slot 3.
                int tempVertsIndex = i & 3;
                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                m_TempVerts[tempVertsIndex].position.x += roundingOffset.x;
                m_TempVerts[tempVertsIndex].position.y += roundingOffset.y;
                if (tempVertsIndex == 3)
                    toFill.AddUIVertexQuad(m_TempVerts);
            }
        }
        else
        {
            for (int i = 0; i < vertCount; ++i)
            {
                int tempVertsIndex = i & 3;
                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                if (tempVertsIndex == 3)
                    toFill.AddUIVertexQuad(m_TempVerts);
            }
        }
        m_DisableFontTextureRebuiltCallback = false;
    }
}
