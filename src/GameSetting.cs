/*
 * Asset holding global match parameters: frame rate, game length, respawn and assist timings, map
 * size and radius, and the blue and red spawn areas.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameSetting", menuName = "Config/GameSetting")]
public class GameSetting : ScriptableObject
{
    public int FramePerSecond;
    public int GameLength;
    public int RespawnTime;
    public int Width;
    public int Height;
    public int Radius;
    public int AssistFrame;
    public SpawnRect BlueSpawn;
    public SpawnRect RedSpawn;
}
