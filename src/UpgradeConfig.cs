/*
 * Applies facility upgrades recorded as bits in a 64-bit mask. UpgradeConfig checks its
 * prerequisites and its own bit in Facility.Upgraded. Its Apply takes the Cost from today's gold,
 * then calls Upgrade on its type with its ID. Upgrade sets the ID bit and raises one facility
 * value, so each ID takes effect once; ToType gives the localization key for a type.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UpgradeTypeExt
{
    public static string ToType(this UpgradeType type)
    {
        switch(type)
        {
            case UpgradeType.GamingHouse:  return "upgrade.type.gaming_house";
            case UpgradeType.Training:  return "upgrade.type.training";
            case UpgradeType.Simulation:  return "upgrade.type.simulation";
            case UpgradeType.RecruitLimit:  return "upgrade.type.recruit_limit";
            case UpgradeType.RecruitCost:  return "upgrade.type.recruit_cost";
            case UpgradeType.RecruitSpeed:  return "upgrade.type.recruit_speed";
            case UpgradeType.RecruitTypeScouter:  return "upgrade.type.recruit_type_scouter";
            case UpgradeType.RecruitTypeVeteran:  return "upgrade.type.recruit_type_veteran";
            case UpgradeType.RecruitTypeRookie:  return "upgrade.type.recruit_type_rookie";
            case UpgradeType.RecruitTypeSuperRookie:  return "upgrade.type.recruit_type_super_rookie";
            case UpgradeType.SponserLimit:  return "upgrade.type.sponser_limit";
            case UpgradeType.SponserType:  return "upgrade.type.sponser_type";
            case UpgradeType.EquipMake:  return "upgrade.type.equip_make";
            case UpgradeType.EquipCost:  return "upgrade.type.equip_cost";
            case UpgradeType.EquipSlot:  return "upgrade.type.equip_slot";
            case UpgradeType.EquipSpeed:  return "upgrade.type.equip_speed";
            case UpgradeType.ContractCost:  return "upgrade.type.contract_cost";
            case UpgradeType.Property:  return "upgrade.type.property";
            case UpgradeType.CategoryNewChamp:  return "upgrade.type.training_category";
            case UpgradeType.MaxActivity:  return "upgrade.type.activity_count";
            case UpgradeType.MaxStrategy:  return "upgrade.type.strategy_count";
            case UpgradeType.StrategyCombo:  return "upgrade.type.strategy_combo";
            case UpgradeType.StrategyDistance:  return "upgrade.type.strategy_distance";
        }
        return "";
    }

    public static void Upgrade(this UpgradeType type, int id)
    {
        FacilityInfo facility = Store.Global.Get<TodayData>().Facility;

        // Each ID needs a distinct value from 0 to 63. C# uses only the low six bits of a long
        // shift count, so 64 maps to the same bit as 0.
        if ((facility.Upgraded & (1L << id)) != 0) return;

        // The bit is set before the effect, so the SponserType case, which changes nothing else,
        // still marks the upgrade done.
        facility.Upgraded |= (1L << id);

        switch (type)
        {
            case UpgradeType.GamingHouse:
                facility.AthleteLimit += 2;
                break;
            case UpgradeType.Training:
                facility.TrainingLimit += 1;
                break;
            case UpgradeType.Simulation:
                // Today's remaining count rises with the limit, so the new simulation can be used
                // the same day; MaxActivity below does the same.
                Store.Global.Get<TodayData>().RemainSimulation += 1;
                facility.SimulationLimit += 1;
                break;
            case UpgradeType.RecruitLimit:
                facility.RecruitLimit += 1;
                break;  
            case UpgradeType.RecruitCost:
                // RecruitConfig reads RecruitCost as a percentage in Cost * (100 - discount) /
                // 100. Two upgrades take 20 off, so a cost of 500 becomes 400.
                facility.RecruitCost += 10;
                break;
            case UpgradeType.RecruitSpeed:
                facility.RecruitSpeed += 1;
                break;
            case UpgradeType.RecruitTypeScouter:
                // Recruit types are flags: bit 1 scouter, bit 2 rookie, bit 3 veteran and bit 4
                // super rookie; bit 0 is not set here.
                facility.RecruitUsable |= 1 << 1;
                break;
            case UpgradeType.RecruitTypeVeteran:
                facility.RecruitUsable |= 1 << 3;
                break;
            case UpgradeType.RecruitTypeRookie:
                facility.RecruitUsable |= 1 << 2;
                break;
            case UpgradeType.RecruitTypeSuperRookie:
                facility.RecruitUsable |= 1 << 4;
                break;
            case UpgradeType.SponserLimit:
                facility.SponserLimit += 1;
                break;
            case UpgradeType.EquipMake:
            case UpgradeType.EquipSlot:
                // The slot at the current limit is marked Wait before the limit grows. With a
                // limit of 2, Makings[2] opens and the limit becomes 3, so Makings needs an entry
                // at that index. EquipMake and EquipSlot share this effect.
                Store.Global.Get<TodayData>().Makings[facility.EquipSlotLimit].State = MakingState.Wait;
                facility.EquipSlotLimit += 1;
                break;
            case UpgradeType.EquipSpeed:
                // A speed of exactly 20 jumps by 10 and any other by 5, giving 10, 15, 20, 30, 35.
                if (facility.EquipSpeed == 20)
                {
                    facility.EquipSpeed += 10;
                    break;
                }
                facility.EquipSpeed += 5;
                break;
            case UpgradeType.EquipCost:
                facility.EquipCost += 1;
                break;
            case UpgradeType.ContractCost:
                facility.ContractCost += 10;
                break;
            case UpgradeType.Property:
                facility.Property += 10;
                break;
            case UpgradeType.CategoryNewChamp:
                facility.CanUseCategoryNew = true;
                break;
            case UpgradeType.MaxActivity:
                facility.MaxActivity++;
                Store.Global.Get<TodayData>().RemainActivity += 1;
                break;
            case UpgradeType.MaxStrategy:
                facility.MaxStrategy++;
                break;
            case UpgradeType.StrategyCombo:
                facility.CanUseComboStrategy = true;
                break;
            case UpgradeType.StrategyDistance:
                facility.CanUseDistanceStrategy = true;
                break;
            case UpgradeType.SponserType:
                break;
        }

    }
}

[CreateAssetMenu(fileName = "UpgradeConfig", menuName = "DataConfig/UpgradeConfig")]
public class UpgradeConfig : ScriptableObject
{
    public int ID;
    public Sprite Icon;
    public UpgradeType Type;
    public int Level;
    public int Cost;
    public List<UpgradeConfig> Pre;

    public bool OkPre 
    {
        get 
        {
            long upgraded = Store.Global.Get<TodayData>().Facility.Upgraded;
            // Every prerequisite's bit must be set, and an empty Pre list passes.
            foreach(var property in Pre)
            {
                if ((upgraded & (1L << property.ID)) == 0)
                    return false;
            }
            return true;
        }
    }

    public bool IsDone
    {
        get 
        {
            return (Store.Global.Get<TodayData>().Facility.Upgraded & (1L << ID)) != 0;
        }
    }

    public void Apply()
    {
        // With too little gold the call does nothing, leaving gold and the mask unchanged.
        if (Store.Global.Get<TodayData>().Gold < Cost)
        {
            return;
        }
        
        Store.Global.Get<TodayData>().Gold -= Cost;
        Type.Upgrade(ID);
    }
}
