/*
 * Saves the global store to file, then opens a modal confirming the save.
 */
using UnityEngine;

public class SaveButton : MonoBehaviour
{
    public void Click()
    {
        Store.Global.SaveFile();
        Syvovan.UI.Modal.Init("save.saved", null, "common.close", null);
    }
}
