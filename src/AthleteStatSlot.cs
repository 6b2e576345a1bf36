/*
 * Shows one athlete's name, attack and defence in three UI texts, and keeps the athlete so that
 * GetInfo returns whatever Init last received.
 */
using UnityEngine;
using UnityEngine.UI;

public class AthleteStatSlot : MonoBehaviour
{
    public Text Name;
    public Text Attack;
    public Text Defence;

    [System.NonSerialized]
    private Athlete Athlete;

    public Athlete GetInfo()
    {
        return Athlete;
    }

    public virtual void Init(Athlete athlete)
    {
        Athlete = athlete;
        Name.text = athlete.Name;
        Attack.text = athlete.Attack.ToString();
        Defence.text = athlete.Defence.ToString();
    }
}
