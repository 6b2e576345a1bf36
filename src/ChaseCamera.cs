/*
 * Each frame after the other updates, copies the target's x and y and keeps this object's own z.
 */
using UnityEngine;

public class ChaseCamera : MonoBehaviour
{
    public Transform Target;

    private void LateUpdate()
    {
        if (!Target)
            return;
        transform.position = new Vector3(Target.position.x, Target.position.y, transform.position.z);
    }
}
