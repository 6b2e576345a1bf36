/*
 * Shows one champion slot. ChampKey keeps the raw name for matching the selection, and the label
 * key uses the lowercased name.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * 一般对抗视窗中技能列表物件
 * 显示技能图片、名称、等级
 */
public class ScrimChampion : MonoBehaviour
{
    public Config Config;
    public Image Face;
    public I18nLabel Name;
    public Text Level;
    public string ChampKey;

    public void Init(string name, int level)
    {
        ChampKey = name;
        Face.sprite = Config.GetEntityViewInfo(name).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        Name.text = "champion." + name.ToLower();
        Level.text = level.ToString();
    }
}
