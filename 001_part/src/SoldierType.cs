/// <summary>
/// 士兵种类，值与GameConfig.SoldierType相同，用作PlayerData.soldierUpgradeInstances的下标
/// </summary>
public enum SoldierType
{
    /// <summary>
    /// Values run 0 to 3 with no gaps, one per index.
    /// </summary>
    INFANTRY = 0,
    ARCHER = 1,
    GUNNER = 2,
    CAVALRY = 3,
}
