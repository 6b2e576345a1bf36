/*
 * Adds a localized description label under the property name built by MemberPropertySlot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class MemberPropertyDetailSlot : MemberPropertySlot
    {
        public I18nLabel Desc;

        public override void Init(AthleteProperty property)
        {
            base.Init(property);
            Desc.text = $"athlete.property.{property.Name}.desc";
        }
    }
}
