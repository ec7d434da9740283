/// <summary>
/// 建筑大类（模板 buildingType 的数值，与 GameConfig.BUILDINGTYPE 一致）
/// </summary>
public enum EGridType
{
    ProducePoint = 1,
    Business = 3,
    HomeCity = 4,       //民居：建好即完成
    Factory = 6,
}
