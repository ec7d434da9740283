/// <summary>
/// 建筑大类（与BuildingTemplate.buildingType比较）
/// </summary>
public static class BUILDINGTYPE
{
    /// <summary>
    /// These are plain ints rather than an enum, so they compare to buildingType directly without
    /// casts.
    /// </summary>
    public const int RESOURCE = 1;
    public const int BARRACKS = 2;
    public const int DEFENCE = 7;
    public const int BATTLEFIELD = 8;
}
