/*
 * Every frame, sets the AudioSource volume from the PlayerPrefs float under Key, scaled by 0.01,
 * so the default 50 gives 0.5.
 */
using UnityEngine;

public class VolumeChanger : MonoBehaviour
{
    public string Key;
    void Update()
    {
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Key, 50) * 0.01f;
    }
}
