using UnityEngine;

/// <summary>
/// Held by ProcessButton's DataHandler field; nothing reads it.
/// </summary>
public class GameDataHandler : MonoBehaviour
{
}
