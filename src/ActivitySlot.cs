/*
 * Component that only stores a string key, DescKey, set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivitySlot : MonoBehaviour
{
    public string DescKey;
}
