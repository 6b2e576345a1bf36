/// <summary>
/// Published when every upgrade in the upgrade popup is done.
/// </summary>
public struct DoneUpgradeEvent
{
}
