/*
 * Shows an athlete property's localized name and, when an Applyed marker is assigned, whether the
 * property applies to the given check data.
 */
using UnityEngine;
using System;

namespace Ver2
{
    public class MemberPropertySlot : MonoBehaviour
    {
        public I18nLabel Label;
        public GameObject Applyed;

        [NonSerialized]
        private AthleteProperty Prop;

        public virtual void Init(AthleteProperty property)
        {
            Prop = property;
            // The label key is built from the property name, in the form
            // athlete.property.<Name>.name.
            Label.text = $"athlete.property.{property.Name}.name";
        }

        public void UpdateApply(PropertyCheckData data)
        {
            // Slots without an Applyed marker ignore apply updates.
            if(!Applyed)
            {
                return;
            }
            Applyed.SetActive(Prop.IsApplyed(data));
        }
    }
}
