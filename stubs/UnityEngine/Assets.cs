// Stand-in for UnityEngine's asset types: Material, Sprite, Texture(2D), Font, AudioClip, RuntimeAnimatorController (Unity engine, not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    // Shader properties are kept by name; nothing is rendered.
    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { m_Props = new Dictionary<string, object>(source.m_Props); }
        public void SetFloat(string name, float value) => m_Props[name] = value;
        public void SetInt(string name, int value) => m_Props[name] = (float)value;
        public void SetColor(string name, Color value) => m_Props[name] = value;
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public void SetFloatArray(string name, List<float> values) => m_Props[name] = values.ToArray();
        public float GetFloat(string name) => m_Props.TryGetValue(name, out var v) && v is float f ? f : 0f;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; } = new Texture2D(1, 1);
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        /// <summary>
        /// The pivot is ignored here; Unity keeps it in Sprite.pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Font : Object { }

    public class AudioClip : Object { }

    public class RuntimeAnimatorController : Object { }
}
