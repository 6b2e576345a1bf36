// Stand-in for UnityEngine's built-in components: Animator, AudioSource, Camera, Canvas(Group), renderers, ParticleSystem (Unity engine, not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>
        /// Always 0 here; Unity gives the state's length in seconds.
        /// </summary>
        public float length { get; }
    }

    // Nothing is animated: the parameters are kept as set (a copy starts without them, as in Unity).
    public class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<string, (AnimatorControllerParameterType type, object value)> m_Params = new Dictionary<string, (AnimatorControllerParameterType, object)>();
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>
        /// Lists only parameters set so far; Unity lists those its controller defines.
        /// </summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var result = new List<AnimatorControllerParameter>();
                foreach (var p in m_Params) result.Add(new AnimatorControllerParameter { name = p.Key, type = p.Value.type });
                return result.ToArray();
            }
        }
        T Get<T>(string name) => m_Params.TryGetValue(name, out var p) && p.value is T v ? v : default;
        public void SetBool(string name, bool value) => m_Params[name] = (AnimatorControllerParameterType.Bool, value);
        public void SetFloat(string name, float value) => m_Params[name] = (AnimatorControllerParameterType.Float, value);
        public void SetInteger(string name, int value) => m_Params[name] = (AnimatorControllerParameterType.Int, value);
        public void SetTrigger(string name) => m_Params[name] = (AnimatorControllerParameterType.Trigger, true);
        public void ResetTrigger(string name) => m_Params[name] = (AnimatorControllerParameterType.Trigger, false);
        public bool GetBool(string name) => Get<bool>(name);
        public float GetFloat(string name) => Get<float>(name);
        public int GetInteger(string name) => Get<int>(name);
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    // Nothing is heard: a played clip counts as playing until Stop.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    // An orthographic camera looking along z.
    public class Camera : Behaviour
    {
        public static Camera main { get { var go = GameObject.FindGameObjectWithTag("MainCamera"); return go ? go.GetComponent<Camera>() : null; } }
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Fixed at 16:9 here; Unity derives it from the screen or target texture.
        /// </summary>
        public float aspect { get; set; } = 16f / 9f;
        /// <summary>
        /// Ignores the camera's rotation, which Unity applies.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var d = position - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public class Renderer : Component
    {
        Material m_Material;
        [System.NonSerialized] bool m_OwnMaterial;
        public bool enabled { get; set; } = true;
        // As in Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get { if (!m_OwnMaterial) { m_Material = m_Material ? new Material(m_Material) : new Material(); m_OwnMaterial = true; } return m_Material; }
            set { m_Material = value; m_OwnMaterial = true; }
        }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public void SetPosition(int index, Vector3 position)
        {
            while (m_Positions.Count <= index) m_Positions.Add(default);
            m_Positions[index] = position;
        }
    }

    public class ParticleSystem : Component
    {
        float m_Radius = 1f;
        public ShapeModule shape => new ShapeModule(this);

        public struct ShapeModule
        {
            readonly ParticleSystem m_System;
            internal ShapeModule(ParticleSystem system) { m_System = system; }
            public float radius { get => m_System.m_Radius; set => m_System.m_Radius = value; }
        }
    }
}
