/*
 * Marker component holding a Used flag that defaults to true.
 */
using UnityEngine;
public class SelectedIndicator : MonoBehaviour
{
    public bool Used = true;
}
