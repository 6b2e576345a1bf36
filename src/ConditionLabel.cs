/*
 * Sets this object's Image sprite from the condition config, given a condition and an optional add
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConditionLabel : MonoBehaviour
{
    public ConditionConfig Config;
    
    public void Init(int condition, int add = 0)
    {
        GetComponent<Image>().sprite = Config.GetConditionSprite(condition, add);
    }
}
