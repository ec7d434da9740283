/*
 * Keeps the road tiles being laid as a doubly linked list of RoadNode objects, with First, Last
 * and Count kept in step by Add and Delete. Each add or delete also updates the tile's map grid
 * flag. It then reruns CheckAllRoads so every listed tile picks its sprite from its current
 * neighbours. AddLast is the interactive path and refreshes the road panel; AddLastForInit builds
 * level-0 tiles without touching the UI.
 */
using UnityEngine;

/// <summary>
/// 正在铺设的道路：RoadNode 组成的双向链表
/// </summary>
public class RoadList
{
    public RoadNode First;
    public RoadNode Last;
    public int Count;

    /// <summary>
    /// 在格子上放一块新路（铺路中的样子），格子标记为道路
    /// </summary>
    public RoadNode AddLast(string code, Vector2 pos)
    {
        // Vector2 coordinates are truncated to int, e.g. (3.7, 2.2) becomes tile (3, 2).
        RoadNode node = Add(code, (int)pos.x, (int)pos.y, RoadControl.Instance.CurrentRoadLevel);
        node.SetBuildingState();
        //铺路面板上的总价和繁荣度跟着变
        UI_MainMenu_Bottom.Instance.RefreshCreateRoadPanel();
        return node;
    }

    /// <summary>
    /// 开局道路：等级 0
    /// </summary>
    public RoadNode AddLastForInit(string code, Vector2Int pos)
    {
        return Add(code, pos.x, pos.y, 0);
    }

    RoadNode Add(string code, int x, int y, int level)
    {
        // A negative level is clamped to 0.
        RoadNodeSerialize data = new RoadNodeSerialize { mapX = x, mapY = y, level = level < 0 ? 0 : level };
        RoadNode node = RoadNode.Create(data, MapBuildingManager.Instance.GetStructureParent());
        node.code = code;
        // The flag is set before CheckAllRoads so that neighbouring tiles already see this tile as
        // road.
        MapBuildingManager.Instance.SetMapGridFlag(new Vector2(x, y), (int)MapTileFlag.MAPFLAG_ROAD);
        node.PreviousNode = Last;
        if (Last != null)
        {
            Last.NextNode = node;
        }
        else
        {
            First = node;
        }
        Last = node;
        Count++;
        CheckAllRoads();
        return node;
    }

    /// <summary>
    /// 从链表中去掉并销毁，格子恢复为空地
    /// </summary>
    public void Delete(RoadNode node)
    {
        if (node == null)
        {
            return;
        }
        // The flag is reset first so that the CheckAllRoads call below treats the freed tile as
        // empty.
        MapBuildingManager.Instance.SetMapGridFlag(new Vector2(node.roadNodeSerialize.mapX, node.roadNodeSerialize.mapY), (int)MapTileFlag.MAPFLAG_NORMAL);
        if (node.PreviousNode != null)
        {
            node.PreviousNode.NextNode = node.NextNode;
        }
        else
        {
            First = node.NextNode;
        }
        if (node.NextNode != null)
        {
            node.NextNode.PreviousNode = node.PreviousNode;
        }
        else
        {
            Last = node.PreviousNode;
        }
        // Clearing the links keeps the removed node from pointing back into the list.
        node.NextNode = null;
        node.PreviousNode = null;
        Count--;
        Object.Destroy(node.gameObject);
        CheckAllRoads();
        UI_MainMenu_Bottom.Instance.RefreshCreateRoadPanel();
    }

    public void CheckAllRoads()
    {
        for (RoadNode node = First; node != null; node = node.NextNode)
        {
            node.CheckOtherRoadTile();
        }
    }
}
