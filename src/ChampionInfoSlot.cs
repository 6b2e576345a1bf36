using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot showing one champion's face and name.
/// </summary>
public class ChampionInfoSlot : MonoBehaviour
{
    public Image Face;
    public I18nLabel Name;

    protected EntityViewInfo Info;

    public void Init(EntityViewInfo view)
    {
        Info = view;
        Face.sprite = view.Face;
        // The name is a translation key made from the lower-cased entity name.
        Name.text = "champion." + view.Name.ToLower();
    }

    public EntityViewInfo GetInfo()
    {
        return Info;
    }

    /// <summary>
    /// Called by the slot's UI event when it is chosen.
    /// </summary>
    public virtual void OnSelect()
    {
    }
}
