/*
 * Feeds one property's name and description keys into an I18nLabel as build parameters.
 */
using System.Collections.Generic;
using Syvovan;
using Syvovan.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AthletePropertySlot : MonoBehaviour
{
    public I18nLabel Text;

    public void Init(AthleteProperty property)
    {
        // A null property falls back to the "null" keys, the same ones the info slot uses for
        // athletes without properties.
        var name = property == null ? "null" : property.Name;
        Text.SetBuildParam(new Dictionary<string, string>
        {
            {"name", "athlete.property." +  name + ".name"},
            {"desc", "athlete.property." + name + ".desc"}
        });
    }
}
