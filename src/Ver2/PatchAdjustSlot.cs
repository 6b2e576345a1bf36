/*
 * Fills one patch row for a champion, showing a single stat before and after the patch, and
 * returns whether the row should be kept. Only the first nonzero stat is used, checked in this
 * order: Attack, Magic, SkillCool, MaxHp, Defence, AttackSpeed. The before value is the champion's
 * base stat plus the offsets read from `ChampionPatch` for this entry; the after value adds this
 * patch's delta. A false result tells `PatchAdjust` to discard the row.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Ver2 {
public class PatchAdjustSlot : MonoBehaviour
{
    public Config Config;
    public Sprite Attack;
    public Sprite Defence;
    public Sprite MaxHp;
    public Sprite AttackSpeed;
    public Sprite SkillCool;

    public Image Face;
    public Image Icon;
    public I18nLabel Name;
    public I18nLabel StatName;
    public Text Pre;
    public Text After;

    public bool Init(PatchData data) {
         var info = Config.GetEntityInfo<ChampionInfo>(data.Name);
         var viewInfo = Config.GetEntityViewInfo(data.Name);
         // patch holds the offsets that the Pre value starts from, taken from ChampionPatch for
         // this champion and patch entry.
         var patch = Store.Global.Get<ChampionPatch>(0).GetPatchBefore(data.Name, data);
         Face.sprite = viewInfo.ViewPrefab.GetComponent<SpriteRenderer>().sprite;
         Name.text = info.NameKey;
         if (data.Attack != 0) {
               Icon.sprite = Attack;
               StatName.text = "champion_info.detail.attack";
               // Shown values are divided by 10 before display.
               Pre.text = $"{(info.Attack + patch.Attack) / 10}";
               After.text = $"{(info.Attack + patch.Attack + data.Attack) / 10}";
               // The row is rejected when the two shown values come out equal; for example, 123
               // and 128 both show as 12 under integer division.
               if ((info.Attack + patch.Attack)/10 == (info.Attack + patch.Attack + data.Attack)/10) {
                    return false;
               }
               return true;
         }
         else if (data.Magic != 0) {
               Icon.sprite = Attack;
               StatName.text = "champion_info.detail.attack";
               Pre.text = $"{(info.Magic + patch.Magic) / 10}";
               After.text = $"{(info.Magic + patch.Magic + data.Magic) / 10}";
               if ((info.Magic + patch.Magic) / 10 == (info.Magic + patch.Magic + data.Magic) / 10) {
                    return false;
               }
               return true;
         }
         else if (data.SkillCool != 0) {
               Icon.sprite = SkillCool;
               StatName.text = "champion.desc.skill_cool";
               int delay = info.GetAction("Skill").Delay;
               // The cooldown is in frames and is converted to seconds through the frame rate. For
               // example, Delay 120, earlier patch -10, this patch -20 at 60 fps gives 110/60 =
               // 1.8 before and 90/60 = 1.5 after. This branch never rejects the row.
               var pre = (float)(delay + patch.SkillCool) / (float)Config.Game.Setting.FramePerSecond;
               var after = (float)(delay + patch.SkillCool + data.SkillCool) / (float)Config.Game.Setting.FramePerSecond;
               Pre.text = pre.ToString("0.0");
               After.text = after.ToString("0.0");
               return true;
         }
         else if (data.MaxHp != 0) {
               Icon.sprite = MaxHp;
               StatName.text = "champion_info.detail.hp";
               Pre.text = $"{(info.MaxHp + patch.MaxHp) / 10}";
               After.text = $"{(info.MaxHp + patch.MaxHp + data.MaxHp) / 10}";
               if ((info.MaxHp + patch.MaxHp) / 10 == (info.MaxHp + patch.MaxHp + data.MaxHp) / 10) {
                    return false;
               }
               return true;
         }
         else if (data.Defence != 0) {
               Icon.sprite = Defence;
               StatName.text = "champion_info.detail.defence";
               Pre.text = $"{info.Defence + patch.Defence}";
               After.text = $"{info.Defence + patch.Defence + data.Defence}";
               return true;
         }
         else if (data.AttackSpeed != 0) {
               // The base attack may be an ActionSwitch, in which case its first action supplies
               // the frame timings.
               var action = info.GetAction("BaseAttack");
               if (!action) {
                    action = info.GetAction<ActionSwitch>("BaseAttack").Actions[0];
               }
               // One attack period in seconds is EndFrame + Delay + offset over the frame rate,
               // then inverted to attacks per second. For example, 60 frames at 60 fps gives 1.00,
               // and a -12 patch gives 48/60, which shows as 1.25.
               var pre = (float)(action.EndFrame + action.Delay + patch.AttackSpeed) / (float)Config.Game.Setting.FramePerSecond;
               pre = 1 / pre;
               var after = (float)(action.EndFrame + action.Delay + patch.AttackSpeed + data.AttackSpeed) / (float)Config.Game.Setting.FramePerSecond;
               after = 1 / after;
               Icon.sprite = AttackSpeed;
               StatName.text = "champion_info.detail.attack_speed";
               Pre.text = pre.ToString("0.00");
               After.text = after.ToString("0.00");
               return true;
         }
        // A patch with no nonzero stat yields no row.
        return false;
    }
}
}
