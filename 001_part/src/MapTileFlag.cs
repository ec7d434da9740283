/// <summary>
/// 地图格子标记：0 空地，1 道路，2 建筑占用，3/4 建筑门口
/// </summary>
public enum MapTileFlag
{
    MAPFLAG_NORMAL = 0,
    MAPFLAG_ROAD = 1,
    MAPFLAG_OCCUPIED = 2,
    MAPFLAG_BUILDINGDOORUP = 3,
    MAPFLAG_BUILDINGDOORDOWN = 4,
}
