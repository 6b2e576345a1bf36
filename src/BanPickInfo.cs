/*
 * Fills a champion detail panel for the entity in focus. The view data gives the face sprite and
 * the name key. The champion entry looked up by that name in Config feeds the five stat widgets,
 * the icons and the description keys. The global ChampionPatch store adds its value to the skill
 * cooldown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BanPickInfo : MonoBehaviour
{
    public Config Config;
    public Image Face;
    public I18nLabel Name;
    public ChampionDescStat Attack;
    public ChampionDescStat Defence;
    public ChampionDescStat Heal;
    public ChampionDescStat Range;
    public ChampionDescStat Speed;
    public I18nLabel SkillDesc;
    public I18nLabel SkillCooltime;
    public I18nLabel UltDesc;
    public I18nLabel Category;
    public Image SkillIcon;
    public Image UltIcon;

    private EntityViewInfo Info;

    public void Init(EntityViewInfo view)
    {
        // Calling Init again with the same view is skipped, so repeated calls don't rebuild the
        // panel.
        if (Info == view)
        {
            return;
        }
        Info = view;
        Name.text = "champion." + view.Name.ToLower();
        Face.sprite = view.ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        var no = Config.Game.GetEntity<ChampionInfo>(view.Name);
        Attack.Init(no);
        Defence.Init(no);
        Heal.Init(no);
        Range.Init(no);
        Speed.Init(no);
        SkillIcon.sprite = no.Attribute.SkillIcon;
        UltIcon.sprite = no.Attribute.UltIcon;
        var patches = Store.Global.Get<ChampionPatch>(0);
        var patch = patches.GetPatch(no.Name);
        // The cooldown in seconds is the Skill action's delay, or zero if there is no Skill
        // action, plus the patch's SkillCool, both counted in frames and divided by
        // FramePerSecond; for example, 30 + 60 frames at 60 per second gives 1.5, shown as "1.5".
        var a = (float)(no.GetAction("Skill") ? no.GetAction("Skill").Delay : 0) / Config.Game.Setting.FramePerSecond;
        a = a + ((float)patch.SkillCool / Config.Game.Setting.FramePerSecond);

        SkillCooltime.SetBuildParam(new Dictionary<string, string>
        {
            { "time", a.ToString("0.0") }
        });
        SkillDesc.text = no.SkillDescKey;
        UltDesc.text = no.UltDescKey;
        // A category outside these five cases leaves the previous label text in place.
        switch (no.Category)
        {
            case ChampionCategory.Melee:
                Category.text = "champion.category.melee";
                break;
            case ChampionCategory.Ranger:
                Category.text = "champion.category.ranger";
                break;
            case ChampionCategory.Magic:
                Category.text = "champion.category.magician";
                break;
            case ChampionCategory.Priest:
                Category.text = "champion.category.priest";
                break;
            case ChampionCategory.Assassin:
                Category.text = "champion.category.assassin";
                break;
        }
    }
}
