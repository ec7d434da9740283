/*
 * Moves an NPC around an isometric road map as a small state machine. Update advances it once per
 * frame through updateNpcAi. FindStartNode first places the NPC on a random road node. The NPC
 * then picks another random road node as its target, asks AStar for a route from its current grid
 * cell, and walks the returned node list one node at a time. Each reached node is removed from the
 * shared roadList, and after the last one the NPC goes back to picking a target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.UI;

public class NpcPathFinding : MonoBehaviour
{

    /// <summary>
    /// DragonBones armature whose animation and flipX SetRun drives; GetZorder returns 0 while it
    /// is null.
    /// </summary>
    public   UnityArmatureComponent model;
    /// <summary>
    /// Indexed by position: 0 plays on placement, 1 for steps whose next node lies lower, 2 for
    /// steps going up.
    /// </summary>
    private  string[] animNames = { "npc_1_stand_front", "npc_1_walk_front", "npc_1_walk_back" };
    public   Transform mTransform;
    private float moveSpeed = 1f;


    private NpcDir curDir;
    /// <summary>
    /// Chosen in PathMovement by comparing the next node's x and y with the current position.
    /// </summary>
    enum NpcDir { LeftUp,RightUp,LeftDown,RightDown};

    /// <summary>
    /// Downward steps flip when going left and upward steps flip when going right, so one clip per
    /// vertical direction covers both sides.
    /// </summary>
    void SetRun(NpcDir dir)
    {
        curDir = dir;

        switch (curDir)
        {
            case NpcDir.LeftUp:
                model.animation.Play(animNames[2]);
                model.armature.flipX = false;
                break;
            case NpcDir.RightUp:
                model.animation.Play(animNames[2]);
                model.armature.flipX = true;
                break;
            case NpcDir.LeftDown:
                model.animation.Play(animNames[1]);
                model.armature.flipX = true;
                break;
            case NpcDir.RightDown:
                model.animation.Play(animNames[1]);
                model.armature.flipX = false;
                break;
        }
    }

    /// <summary>
    /// Grid cell picked by FindTargetRoadNode and read on a later frame by CheckTargetValid.
    /// </summary>
    Vector3Int targetMapPos;
    /// <summary>
    /// Route filled by AStar.search; element 0 is the node currently walked to, and PathMovement
    /// drops it on arrival.
    /// </summary>
    List<RoadNode> roadList;
    /// <summary>
    /// Set only after a search returned 1; PathFinding moves the NPC only while it is true.
    /// </summary>
    bool newPath = false;
    #region RoadNode AI
    /// <summary>
    /// 查询白色的，站立路径节点。
    /// </summary>
    /// <returns></returns>
    public RoadNode FindStandRoadNode()
    {
        if (GameDataManager.roadList.Count == 0)
            return null;
        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Count-2; a one-entry list gives index 0.
        return GameDataManager.roadList[UnityEngine.Random.Range(0, GameDataManager.roadList.Count - 1)].GetRoadNode();
    }

    /// <summary>
    /// 根据坐标计算出在世界地图中的grid坐标
    /// </summary>
    /// <param name="worldPosition"></param>
    /// <returns></returns>
    public Vector3Int GetGridPosition(Vector2 worldPosition)
    {
        Vector2 newPos = GetGridCoOrdsWithWorldPos(worldPosition);
        return new Vector3Int((int)newPos.x, (int)newPos.y, 0);
    }

    public Vector2 GetGridCoOrdsWithWorldPos(Vector2 position)
    {
        // Offset from the given point to the map parent's origin, in world units.
        Vector2 imageStartPos = new Vector3(MapBuildingManager.Instance.GetMapParent().position.x, MapBuildingManager.Instance.GetMapParent().position.y) - new Vector3(position.x, position.y,0);
        float posXWithSizeTile = imageStartPos.x / GameConfig.TileWidthHalf;
        float posYWithSizeTile = imageStartPos.y / GameConfig.TileHeightHalf;
        // Turns the offset, measured in half tiles, into isometric grid axes; e.g. 2 half-widths
        // in x and 4 half-heights in y give coX 3 and coY 1, so cell (3,1).
        float coX = (posYWithSizeTile + posXWithSizeTile) / 2;
        float coY = (posYWithSizeTile - posXWithSizeTile) / 2;
        // Absolute values are taken before rounding, so the returned cell coordinates are never
        // negative.
        float ax = Mathf.Round(Mathf.Abs(coX));
        coY = Mathf.Abs(coY);
        float ay = Mathf.Round(coY);
        return new Vector2(ax, ay);
    } 
    #endregion

    // Use this for initialization
    void Start()
    {
        mTransform = transform;
    }

    public float GetZorder()
    {
        if (model == null)
            return 0;
        // Depth derived from world y; PathMovement gives it to both points it compares, so the
        // measured distance depends only on x and y.
        return (mTransform.position.y * MathTools.m_tan30 + 50f);
    }

    Vector3 nextNodePos;

    public void PathMovement()
    {
        // 移动
        float newValue = GetZorder() ;

        Vector3 heroPos = new Vector3(mTransform.localPosition.x, mTransform.localPosition.y, newValue);
        Vector3 targetPos = new Vector3(nextNodePos.x, nextNodePos.y, newValue);
        // MoveTowards lands exactly on the target once it is within one step, so this distance
        // reaches zero on arrival.
        if (Vector3.Distance(heroPos, targetPos) > 0)
        {
            mTransform.localPosition = Vector3.MoveTowards(heroPos, targetPos, moveSpeed * Time.deltaTime);
        }
        else
        {
            // More than one node left means the reached node was not the last, so it is dropped
            // and the next becomes the target.
            if (roadList.Count > 1)
            {
                roadList.RemoveAt(0);
                if (roadList.Count > 0)
                {
                    RoadNode road = roadList[0];
                    nextNodePos = MapBuildingManager.Instance.GetWroldLocalPosByMapXY(road.MapPos.x, road.MapPos.y);
                    Vector3 nextPos = new Vector3(nextNodePos.x, nextNodePos.y, newValue);
                    // A lower y means stepping down the screen, which uses the front-facing walk
                    // clip.
                    if (nextPos.y < heroPos.y)
                    {
                        if (nextPos.x > heroPos.x)
                        {
                            SetRun(NpcDir.RightDown);
                        }
                        else
                        {
                            SetRun(NpcDir.LeftDown);
                        }
                    }
                    else
                    {
                        if (nextPos.x > heroPos.x)
                        {
                            SetRun(NpcDir.RightUp);
                        }
                        else
                        {
                            SetRun(NpcDir.LeftUp);
                        }
                    }
                }
            }
            else
            {
                // Route finished: clearing newPath stops movement until the next successful
                // search.
                newPath = false;
                SetHeroAiState(GameConfig.HeroAiState.FindTargetRoadNode);
            }
        }
    }

    /// <summary>
    /// FindHerohouse has no handler here, so the NPC does nothing while in that state.
    /// </summary>
    public void updateNpcAi()
    {
        switch (aiState)
        {
            case GameConfig.HeroAiState.FindStartNode:
                FindStartNode();
                break;
            case GameConfig.HeroAiState.FindTargetRoadNode:
                FindTargetRoadNode();
                break;
            case GameConfig.HeroAiState.CheckTargetValid:
                CheckTargetValid();
                break;
            case GameConfig.HeroAiState.PathFinding:
                PathFinding();
                break;
            case GameConfig.HeroAiState.PathEnd:
                PathEnd();
                break;
        }
    }

    /// <summary>
    /// 寻找路径节点
    /// </summary>
    public void FindTargetRoadNode()
    {
        RoadNode roadNode = FindStandRoadNode();
        if (roadNode == null)
            return;
        targetMapPos = roadNode.MapPos;
        SetHeroAiState(GameConfig.HeroAiState.CheckTargetValid);
    }


    /// <summary>
    /// 寻路路径路节点是否合法
    /// </summary>
    public void CheckTargetValid()
    {
        Vector3Int curNodePos = GetGridPosition(mTransform.position);
        // The grid's outer length is passed as the first dimension and its first row's length as
        // the second.
        AStar astar = new AStar(GameDataManager.gridArray, GameDataManager.gridArray.Length, GameDataManager.gridArray[0].Length);
        int searState = astar.search(new Vector2Int(curNodePos.x, curNodePos.y), new Vector2Int(targetMapPos.x, targetMapPos.y), out roadList);
        //-1,0,1.搜索结果。-1,找不到终点；1.店，找到了。0：路径的起点，终点相同。
        if (searState == -1 || searState == 0)
        {
            // No route, or the NPC is already at the target: another target is picked next frame.
            SetHeroAiState(GameConfig.HeroAiState.FindTargetRoadNode);
        }
        else if (searState == 1)
        {
            newPath = true;
            SetHeroAiState(GameConfig.HeroAiState.PathFinding);
        }
    }

    /// <summary>
    /// 寻找进入地图的位置
    /// </summary>
    public void FindStartNode()
    {
        RoadNode roadNode = FindStandRoadNode();
        if (roadNode == null)
            return;
        Vector3 startPos = roadNode.WorldPos;
        if (model != null)
        {
            model.sortingOrder = 4;
            // Scaling and reparenting happen on placement; later movement works in the map
            // parent's local space.
            mTransform.localScale *= 0.6f;
            mTransform.SetParent(MapBuildingManager.Instance.GetMapParent());
        }
        mTransform.position = startPos;

        model.animation.Play(animNames[0]);
        SetHeroAiState(GameConfig.HeroAiState.FindTargetRoadNode);
    }

    public void PathFinding()
    {
        if (newPath)
            PathMovement();
    }

    public void PathEnd()
    {

    }

    /// <summary>
    /// 切换英雄AI状态
    /// </summary>
    /// <param name="aiState"></param>
    public void SetHeroAiState(GameConfig.HeroAiState aiState)
    {
        this.aiState = aiState;
        switch (aiState)
        {
            case GameConfig.HeroAiState.FindStartNode:
                break;
            case GameConfig.HeroAiState.FindHerohouse:
                break;
            case GameConfig.HeroAiState.FindTargetRoadNode:
                break;
            case GameConfig.HeroAiState.CheckTargetValid:
                break;
            case GameConfig.HeroAiState.PathFinding:
                // Reached only after a search returned 1 and filled roadList, so this primes the
                // first target before PathMovement runs.
                nextNodePos = MapBuildingManager.Instance.GetWroldLocalPosByMapXY(roadList[0].MapPos.x, roadList[0].MapPos.y);
                break;
            case GameConfig.HeroAiState.PathEnd:
                break;
        }
    }
    private float speedTime = 0;
    /// <summary>
    /// Starting in FindStartNode makes the first Update place the NPC on the map.
    /// </summary>
    private GameConfig.HeroAiState aiState = GameConfig.HeroAiState.FindStartNode;
    // Update is called once per frame
    void Update()
    {
        updateNpcAi();
    }
}
