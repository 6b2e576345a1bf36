/*
 * A Unity component holding a drive name and a 10 MiB save size constant; its lifecycle methods
 * are empty.
 */
using UnityEngine;

public class NintendoHandler : MonoBehaviour
{
    public const string Drive = "TFM";
    public const int SaveDataSize = 1024 * 1024 * 10;
    private static NintendoHandler Instance;

    void Awake()
    {
    }

    void OnDestroy()
    {
    }
}
