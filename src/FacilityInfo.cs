/*
 * A serializable set of facility limits, speeds, costs and feature unlock flags. Fields without an
 * initializer start at zero or false, and Upgraded starts at 1.
 */
using System;

[Serializable]
public class FacilityInfo
{
    public long Upgraded = 1;
    public int AthleteLimit = 6;
    public int SimulationLimit = 1;
    public int EquipSlotLimit;
    public int EquipSpeed = 10;
    public int EquipCost;
    public int RecruitUsable = 1;
    public int RecruitLimit = 1;
    public int RecruitSpeed;
    public int SponserLimit = 1;
    public int TrainingLimit = 3;
    public int MaxActivity = 1;
    public int MaxStrategy = 1;
    public int RecruitCost;
    public int ContractCost;
    public int Property;
    public bool CanUseCategoryNew = false;
    public bool CanUseComboStrategy = false;
    public bool CanUseDistanceStrategy = false;
}
