// Stand-in for UnityEngine's TextGenerator, TextGenerationSettings and UIVertex (Unity engine, not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
    }

    public struct TextGenerationSettings
    {
        public Vector2 generationExtents;
        public int fontSize;
        public float lineSpacing;
        public float scaleFactor;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool generateOutOfBounds;
    }

    // Measures text as if every glyph were half the font size wide (full size for wide scripts such
    // as Hangul and CJK) and every line fontSize * lineSpacing high; no glyphs are built.
    public class TextGenerator
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        public IList<UIVertex> verts => m_Verts;

        static float Width(char c) => c < 0x1100 ? 0.5f : 1f;

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            float max = 0;
            foreach (var line in (str ?? "").Split('\n'))
            {
                float w = 0;
                foreach (var c in line) w += Width(c);
                max = Math.Max(max, w);
            }
            return max * settings.fontSize * settings.scaleFactor;
        }

        // Lines wrap at the width of generationExtents when it is set.
        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            if (string.IsNullOrEmpty(str)) return 0f;
            float limit = settings.generationExtents.x;
            int lines = 0;
            foreach (var line in str.Split('\n'))
            {
                lines++;
                float w = 0;
                foreach (var c in line)
                {
                    float cw = Width(c) * settings.fontSize;
                    if (limit > 0 && w > 0 && w + cw > limit) { lines++; w = 0; }
                    w += cw;
                }
            }
            return lines * settings.fontSize * settings.lineSpacing * settings.scaleFactor;
        }

        public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context)
        {
            m_Verts.Clear();
            return true;
        }
    }
}
