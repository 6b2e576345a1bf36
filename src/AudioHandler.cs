using UnityEngine;

/// <summary>
/// Plays music and sound effects for every scene through its own AudioSources. It is created on
/// first use and kept across scene loads.
/// </summary>
public class AudioHandler : MonoBehaviour
{
    public AudioSource BGM;
    public AudioSource Sfx;
    public AudioSource SfxLoop;

    private static AudioHandler instance;

    private static AudioHandler Instance
    {
        get
        {
            if (!instance)
            {
                var obj = new GameObject("AudioHandler");
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<AudioHandler>();
                instance.BGM = obj.AddComponent<AudioSource>();
                instance.BGM.loop = true;
                instance.Sfx = obj.AddComponent<AudioSource>();
                instance.SfxLoop = obj.AddComponent<AudioSource>();
                instance.SfxLoop.loop = true;
            }
            return instance;
        }
    }

    /// <summary>
    /// Switches the looping music; the clip already playing is not restarted.
    /// </summary>
    public static void PlayBGM(AudioClip clip)
    {
        var bgm = Instance.BGM;
        if (bgm.clip == clip && bgm.isPlaying)
        {
            return;
        }
        bgm.clip = clip;
        bgm.Play();
    }

    public static void PlayOneShot(AudioClip clip, float volumeScale = 1f)
    {
        Instance.Sfx.PlayOneShot(clip, volumeScale);
    }

    /// <summary>
    /// Runs on this object, so the sequence goes on when the caller's object is closed.
    /// </summary>
    public static void PlayOneShot(SfxInfo sfx)
    {
        Instance.StartCoroutine(sfx.Play(Instance.Sfx));
    }

    /// <summary>
    /// A looping effect that plays until StopSfxClip.
    /// </summary>
    public static void PlaySfxClip(AudioClip clip)
    {
        Instance.SfxLoop.clip = clip;
        Instance.SfxLoop.Play();
    }

    public static void StopSfxClip()
    {
        Instance.SfxLoop.Stop();
    }
}
