/*
 * Save record of one road tile: map coordinates, level, and a runtime-only link to its RoadNode.
 * InitRoadNode places the tile on the player's own map and marks the grid; InitRoadNodeFriend only
 * creates a display node under the friend parent.
 */
using UnityEngine;

/// <summary>
/// 存档中的一格道路
/// </summary>
public class RoadNodeSerialize
{
    public int mapX;
    public int mapY;
    public int level;

    private RoadNode roadNode;

    public RoadNode GetRoadNode()
    {
        return roadNode;
    }

    public void SetRoadNode(RoadNode node)
    {
        roadNode = node;
    }

    public Vector2Int MapPos()
    {
        return new Vector2Int(mapX, mapY);
    }

    /// <summary>
    /// 在自己的地图上生成道路（已经有道路物体时沿用）
    /// </summary>
    public void InitRoadNode()
    {
        // Reusing an existing node keeps repeated calls from stacking duplicate tiles.
        if (roadNode == null)
        {
            roadNode = RoadNode.Create(this, MapBuildingManager.Instance.GetStructureParent());
        }
        MapBuildingManager.Instance.SetMapGridFlag(new Vector2(mapX, mapY), (int)MapTileFlag.MAPFLAG_ROAD);
        if (GameDataManager.gridArray != null)
        {
            // When the building grid exists, its cell is also set to NOBUILDING.
            GameDataManager.gridArray[mapX][mapY] = GameConfig.NOBUILDING;
        }
    }

    /// <summary>
    /// 好友的道路只放进好友场景
    /// </summary>
    public void InitRoadNodeFriend()
    {
        roadNode = RoadNode.Create(this, MapBuildingManager.Instance.GetFrientMapParent());
        roadNode.isFriend = true;
    }
}
