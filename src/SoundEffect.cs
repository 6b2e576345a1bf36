/*
 * Plays the configured clip named SfxName on this object's AudioSource when started.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour
{
    public Config Config;
    public string SfxName;

    public void Start()
    {
        StartCoroutine(Config.GetClip(SfxName).Play(GetComponent<AudioSource>()));
    }
}
