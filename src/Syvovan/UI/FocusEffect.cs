/*
 * Base hook component that FocusStack calls with OnEffect when a group is shown and OffEffect when
 * it is hidden. The methods are empty here.
 */
using UnityEngine;

namespace Syvovan.UI
{
    public class FocusEffect : MonoBehaviour
    {
        public virtual void OnEffect() { }
        public virtual void OffEffect() { }
    }
}
