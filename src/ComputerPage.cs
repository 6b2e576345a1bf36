/*
 * Base page with empty hooks: by default a page can't take focus and always accepts losing it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComputerPage : MonoBehaviour
{
    public virtual bool CanFocus => false;
    
    public virtual void Init()
    {
        
    }

    public virtual void OnFocus()
    {
        
    }

    public virtual bool OnDefocus()
    {
        return true;
    }
}
