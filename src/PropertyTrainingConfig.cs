/*
 * Editor-created asset holding two costs, SingleChangeCost and AllChangeCost.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PropertyTrainingConfig", menuName = "DataConfig/PropertyTrainingConfig")]
public class PropertyTrainingConfig : ScriptableObject
{
    public int SingleChangeCost;
    public int AllChangeCost;
}
