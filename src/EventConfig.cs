/*
 * Holds an event's name and the athlete and energy amounts it lists as needed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EventConfig", menuName = "Config/EventConfig")]
public class EventConfig : ScriptableObject
{
    public string Name;
    public int NeedAthlete;
    public int NeedEnergy;

    public void Apply()
    {
        
    }
}
