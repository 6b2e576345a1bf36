/*
 * Line renderer joining two objects; each frame its endpoints are set relative to its own
 * position. It destroys itself once the target is missing or inactive.
 */
using UnityEngine;

public class GunnerUltLine : MonoBehaviour
{
    public GameObject From;
    public GameObject Target;
    public void Update()
    {
        if (!Target || !Target.gameObject.activeSelf)
        {
            Destroy(gameObject);
            return;
        }
        GetComponent<LineRenderer>().SetPosition(0, From.transform.position - transform.position);
        GetComponent<LineRenderer>().SetPosition(1, Target.transform.position - transform.position);
    }
}
