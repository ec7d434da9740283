/*
 * A road tile that draws itself with a SpriteRenderer whose sprite is chosen from its level and a
 * four-character neighbour code. Create builds the GameObject, links the node and its save data
 * both ways, and sets a first sprite. CheckOtherRoadTile later recomputes the code from the
 * neighbours and reloads the sprite. Neighbours come from the shared map grid flags, or, for
 * friend towns, from sibling road nodes under the same parent. Colour tints mark the laying and
 * removal states.
 */
using UnityEngine;

/// <summary>
/// 地图上的一格道路。同时是铺路时 RoadList 链表的一个节点。
/// 外观由等级和四周道路决定：code 四位依次为 x-1, y+1, x+1, y-1 方向是否有路
/// </summary>
public class RoadNode : MonoBehaviour
{
    public RoadNodeSerialize roadNodeSerialize;
    public RoadNode NextNode;
    public RoadNode PreviousNode;
    public string code = "0000";
    public bool isFriend;

    private SpriteRenderer spriteRenderer;

    public static RoadNode Create(RoadNodeSerialize data, Transform parent)
    {
        GameObject go = new GameObject("road_" + data.mapX + "_" + data.mapY);
        go.transform.SetParent(parent);
        go.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY(data.mapX, data.mapY);
        go.AddComponent<SpriteRenderer>();
        RoadNode node = go.AddComponent<RoadNode>();
        node.roadNodeSerialize = data;
        // The back-link lets the save data find this node later; InitRoadNode reuses it instead of
        // creating another.
        data.SetRoadNode(node);
        // This first sprite uses the default code "0000" until the neighbours are checked.
        node.RefreshSprite();
        return node;
    }

    SpriteRenderer Renderer
    {
        get
        {
            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }
            return spriteRenderer;
        }
    }

    public Vector3Int MapPos
    {
        get { return new Vector3Int(roadNodeSerialize.mapX, roadNodeSerialize.mapY, 0); }
    }

    public Vector3 WorldPos
    {
        get { return transform.position; }
    }

    /// <summary>
    /// 把等级和位置写回存档数据（确认铺路时调用）
    /// </summary>
    public void UpdateRoadNodeData()
    {
        roadNodeSerialize.SetRoadNode(this);
        MapBuildingManager.Instance.SetMapGridFlag(new Vector2(roadNodeSerialize.mapX, roadNodeSerialize.mapY), (int)MapTileFlag.MAPFLAG_ROAD);
    }

    //铺路中：半透明
    public void SetBuildingState()
    {
        Renderer.color = new Color(1f, 1f, 1f, 0.6f);
    }

    //待拆除：红色
    public void SetDestroyState()
    {
        Renderer.color = new Color(1f, 0.3f, 0.3f, 1f);
    }

    public void ClearState()
    {
        Renderer.color = Color.white;
    }

    //好友城镇的道路不接收点击：道路没有碰撞体，点击本来就落不到它上面
    public void SetIgnoreLayer()
    {
    }

    bool HasRoad(int x, int y)
    {
        // Friend tiles never set grid flags, so neighbours are found by scanning every sibling
        // under the same parent, one full pass per direction.
        if (isFriend)
        {
            Transform parent = transform.parent;
            for (int i = 0; i < parent.childCount; i++)
            {
                RoadNode node = parent.GetChild(i).GetComponent<RoadNode>();
                if (node != null && node.roadNodeSerialize.mapX == x && node.roadNodeSerialize.mapY == y)
                {
                    return true;
                }
            }
            return false;
        }
        // On the player's own map, a neighbour counts only if its grid flag is exactly the road
        // flag.
        return MapBuildingManager.Instance.GetMapGridFlag(new Vector2(x, y)) == (int)MapTileFlag.MAPFLAG_ROAD;
    }

    /// <summary>
    /// 按四周的道路重新选择外观
    /// </summary>
    public void CheckOtherRoadTile()
    {
        int x = roadNodeSerialize.mapX;
        int y = roadNodeSerialize.mapY;
        // Example: with roads only to the left (x-1) and below (y-1), the code is "1001".
        code = (HasRoad(x - 1, y) ? "1" : "0") + (HasRoad(x, y + 1) ? "1" : "0")
            + (HasRoad(x + 1, y) ? "1" : "0") + (HasRoad(x, y - 1) ? "1" : "0");
        RefreshSprite();
    }

    void RefreshSprite()
    {
        string spriteName = MapBuildingManager.Instance.GetRoadSpriteName(roadNodeSerialize.level, code);
        // The sprite is loaded from Resources/Road on every refresh; a missing name leaves the
        // sprite null.
        Renderer.sprite = Resources.Load<Sprite>("Road/" + spriteName);
    }
}
