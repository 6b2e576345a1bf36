/*
 * Shows one champion on the squad screen. The sprite comes from the view prefab, the name key is
 * lowercased, and the athlete's experience for that champion is passed as "value".
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * 编队画面中技能视图
 * 设置技能图片、名称、经验值
 */
public class SquadChampion : MonoBehaviour
{
    public Config Config;
    public Image Face;
    public I18nLabel Name;
    public I18nLabel Exp;

    public void Init(Athlete info, string name)
    {
        EntityViewInfo viewInfo = Config.GetEntityViewInfo(name);
        Face.sprite = viewInfo.ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        Name.text = "champion." + name.ToLower();
        Exp.SetBuildParam(new System.Collections.Generic.Dictionary<string, string> { { "value", info.GetExp(name).ToString() } });
    }
}
