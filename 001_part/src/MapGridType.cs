/// <summary>
/// 地图格子的占用类型，nomarl 为空地
/// </summary>
public enum MapGridType
{
    nomarl = 0,
}
