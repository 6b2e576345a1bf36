using UnityEngine;
using UnityEngine.UI;

public class VersionText : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Shows the build version from the player settings.
        GetComponent<Text>().text = "Ver " + Application.version;
    }
}
