/*
 * Shows a point icon as lit or unlit by swapping between two sprites.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class TrainingPoint : MonoBehaviour
    {
        public Sprite On;
        public Sprite Off;

        public void SetState(bool isOn)
        {
            GetComponent<Image>().sprite = isOn ? On : Off;
        }
    }
}
