/*
 * Unity component whose Start and Update callbacks are empty.
 */
using UnityEngine;

public class TestCompression : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
