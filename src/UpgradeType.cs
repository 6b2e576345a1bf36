/// <summary>
/// Upgrade kinds. GamingHouse levels act as the tabs of the upgrade popup; the rest cover
/// recruiting, sponsors, equipment, contracts, property and strategy.
/// </summary>
public enum UpgradeType
{
    GamingHouse,
    Training,
    Simulation,
    RecruitLimit,
    RecruitCost,
    RecruitSpeed,
    RecruitTypeScouter,
    RecruitTypeVeteran,
    RecruitTypeRookie,
    RecruitTypeSuperRookie,
    SponserLimit,
    SponserType,
    EquipMake,
    EquipCost,
    EquipSlot,
    EquipSpeed,
    ContractCost,
    Property,
    MaxActivity,
    CategoryNewChamp,
    MaxStrategy,
    StrategyCombo,
    StrategyDistance,
}
