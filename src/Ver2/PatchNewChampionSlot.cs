/*
 * Shows a new champion's sprite and localized name, both looked up in Config by the champion's
 * entity name.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Ver2 {
public class PatchNewChampionSlot : MonoBehaviour
{
    public Config Config;
    public Image Face;
    public I18nLabel Name;

    public void Init(string name) {
         var info = Config.GetEntityInfo<ChampionInfo>(name);
         var viewInfo = Config.GetEntityViewInfo(name);
         Face.sprite = viewInfo.ViewPrefab.GetComponent<SpriteRenderer>().sprite;
         Name.text = info.NameKey;
    }
}
}
