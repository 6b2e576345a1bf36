/*
 * Spins the object about z at Speed degrees per second.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
    public float Speed;
    
    private void Update()
    {
        transform.Rotate(0, 0, Speed * Time.deltaTime);
    }
}
