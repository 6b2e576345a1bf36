/*
 * Draws athlete properties from a table whose entries each carry a name, a type and a chance.
 * GetRandom picks an entry by name, CreateProperty finds one more property for an athlete who
 * already holds some, and CreateProperties builds a fresh set of up to three. Entries of type "X"
 * may share a type; any other type appears at most once in a result.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class PropertyProb
{
    public string Name;
    public string Type;
    public float Prob;
}

[CreateAssetMenu(fileName = "PropertyConfig", menuName = "DataConfig/propertyConfig")]
public class PropertyConfig : ScriptableObject
{
    public List<PropertyProb> Properties;

    public AthleteProperty GetRandom()
    {        
        return AthleteProperty.Create(
            Properties.RandomSelect(new UnityRandom()).Name
        );
    }

    public AthleteProperty CreateProperty(List<AthleteProperty> has)
    {
        List<PropertyProb> choiceFilter = new List<PropertyProb>(); 

        foreach(AthleteProperty h in has)
        {
            // Held properties whose name is not in Properties add no entry here.
            PropertyProb held = Properties.Find((PropertyProb p) => {return p.Name == h.Name;});
            if (held != null) choiceFilter.Add(held);
        }
        
        // Entries are tried in list order and the first to pass wins, so earlier entries are
        // favoured; null means none passed.
        foreach(PropertyProb p in Properties)
        {
            if (choiceFilter.Find((PropertyProb s) => {return s.Name == p.Name; }) != null) continue;

            // An entry passes with a chance of about Prob; Prob 1 always passes, since the roll
            // never exceeds 1.
            if (Random.Range(0f, 1f) > p.Prob) continue;

            PropertyProb preProp = choiceFilter.Find((PropertyProb pre) => { return pre.Type == p.Type; });

            if (p.Type != "X" && preProp != null) continue;

            return AthleteProperty.Create(p.Name);    
        }

        return null;
    }

    public List<AthleteProperty> CreateProperties()
    { 
        List<AthleteProperty> props = new List<AthleteProperty>();
        
        List<PropertyProb> choice = new List<PropertyProb>();

        foreach(PropertyProb p in Properties)
        {
            if (Random.Range(0f, 1f) > p.Prob) continue;
            
            PropertyProb preProp = choice.Find((PropertyProb pre) => { return pre.Type == p.Type; });

            // A second property of an already chosen non-X type replaces the earlier one on a coin
            // flip; otherwise it is dropped.
            if (p.Type != "X" && preProp != null)
            {
                if (Random.Range(0f, 1f) > 0.5f) continue;   
                choice.Remove(preProp);
            }

            choice.Add(p);
        }
        
        new UnityRandom().Shuffle(choice);

        props = choice
            .Take(3)
            .Select<PropertyProb, AthleteProperty>(
                (p) => AthleteProperty.Create(p.Name))
            .ToList();      

        // An empty draw still yields one property, created from the name "null".
        if (props.Count == 0)
            props.Add(AthleteProperty.Create("null")); 

        return props;
    }
}
