/*
 * Drives a car sprite between a structure and its nearest depot along road tiles, with a state
 * machine run every second frame unless the cargo wait flag is set. FindStartNode places the car
 * at the first node of the structure-to-depot route, FindTargetRoadNode takes that route's last
 * node, CheckTargetValid runs A* and PathFindingGo walks it. On arrival the car targets the
 * structure end, searches from the depot-to-structure route, walks back in PathFindingComeback,
 * then loops to FindTargetRoadNode. The states share roadList, targetMapPos, nextNodePos and
 * newPath.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class CarPathFinding : MonoBehaviour
{

    /// <summary>
    /// World units per second passed to MoveTowards; because movement runs only on even frames, the
    /// car covers about half this distance per second.
    /// </summary>
    float moveSpeed = 2f;

    public enum CarAiState
    {
        FindStartNode,
        FindTargetRoadNode,
        CheckTargetValid,
        PathFindingGo,
        PathEndAndFindStructureRoadNode,
        CheckStructureRoadNodeValid,
        PathFindingComeback
    }

    private enum CarDir
    {
        LeftUp,
        RightUp,
        LeftDown,
        RightDown
    }

    private CarDir curDir;

    public UnityArmatureComponent model;

    private Vector3Int targetMapPos;

    private List<RoadNode> roadList;

    private bool newPath = false;

    [HideInInspector]
    public int structureInsId = -1;

    private CarAiState aiState = CarAiState.FindStartNode;

    [HideInInspector]
    public bool isCargoWati = false;

    private Transform mTransform;


    void Start()
    {
        mTransform = transform;
    }

    public void ResetCar()
    {
        roadList = null;
        newPath = false;
        structureInsId = -1;
        aiState = CarAiState.FindStartNode;

    }


    void SetRun(CarDir dir)
    {
        curDir = dir;
        // Up directions play animation 3 and down directions 1; flipX mirrors the art and is set
        // for LeftUp and RightDown.
        switch (curDir)
        {
            case CarDir.LeftUp:
                model.animation.Play(model.animation.animationNames[3]);
                model.armature.flipX = true;
                break;
            case CarDir.RightUp:
                model.animation.Play(model.animation.animationNames[3]);
                model.armature.flipX = false;
                break;
            case CarDir.LeftDown:
                model.animation.Play(model.animation.animationNames[1]);
                model.armature.flipX = false;
                break;
            case CarDir.RightDown:
                model.animation.Play(model.animation.animationNames[1]);
                model.armature.flipX = true;
                break;
            default:
                break;
        }
    }

    void StopRun()
    {
        // Idle animations mirror SetRun: 2 for up and 0 for down, with the same flips. Each call
        // also spawns a looping cargo box over the car.
        switch (curDir)
        {
            case CarDir.LeftUp:
                model.animation.Play(model.animation.animationNames[2]);
                model.armature.flipX = true;
                break;
            case CarDir.RightUp:
                model.animation.Play(model.animation.animationNames[2]);
                model.armature.flipX = false;
                break;
            case CarDir.LeftDown:
                model.animation.Play(model.animation.animationNames[0]);
                model.armature.flipX = false;
                break;
            case CarDir.RightDown:
                model.animation.Play(model.animation.animationNames[0]);
                model.armature.flipX = true;
                break;
            default:
                break;
        }

        CreateCarGoObj(UICargoBoxScr.CargoState.Loop);
    }

    void Update()
    {
        // The AI runs on even frames only, halving its update rate.
        if (Time.frameCount % 2 != 0)
        {
            return;
        }
        if (!isCargoWati)
        {
            updateCarAi();
        }
    }

    //找一个路点，车出生点
    public RoadNode FindStandRoadNode()
    {
        if (GameDataManager.roadList.Count == 0)
        {
            return null;
        }
        // Returns a random road node, or null when the map has no roads.
        return GameDataManager.roadList[Random.Range(0, GameDataManager.roadList.Count)].GetRoadNode();
    }

    public float GetZorder()
    {
        if (model == null)
        {
            return 0;
        }
        // Depth follows the y position, scaled by MathTools.m_tan30 and offset by 50; 0 without a
        // model.
        return mTransform.position.y * MathTools.m_tan30 + 50;
    }

    public void PathMovement()
    {
        // A null head node hides the car and restarts the AI from FindStartNode.
        if (roadList[0] == null)
        {
            newPath = false;
            StopRun();
            model.gameObject.SetActive(false);
            SetHeroAiState(CarAiState.FindStartNode);
            return;
        }
        float z = GetZorder();

        // Both points use the current depth so only x and y decide the distance and the step.
        Vector3 pos = new Vector3(mTransform.localPosition.x, mTransform.localPosition.y, z);
        Vector3 nextPos = new Vector3(nextNodePos.x, nextNodePos.y, z);
        // MoveTowards lands exactly on the target, so the distance reaches 0 and the else branch
        // takes over at each node.
        if (Vector3.Distance(pos, nextPos) > 0)
        {
            mTransform.localPosition = Vector3.MoveTowards(pos, nextPos, moveSpeed * Time.deltaTime);
        }
        else
        {


            //下一个点列表还有点
            if (roadList.Count > 1)
            {
                //取出已经走过的
                roadList.RemoveAt(0);

                if (roadList.Count > 0)
                {
                    //下一步的点
                    RoadNode roadNode = roadList[0];
                    if (roadList[0] == null)
                    {
                        newPath = false;
                        StopRun();
                        model.gameObject.SetActive(false);
                        SetHeroAiState(CarAiState.FindStartNode);
                        return;
                    }

                    // Next target in local map space; the direction below compares it with the
                    // car's current position.
                    nextNodePos = MapBuildingManager.Instance.GetWroldLocalPosByMapXY(roadNode.MapPos.x, roadNode.MapPos.y);

                    Vector3 nextNodePos1 = new Vector3(nextNodePos.x, nextNodePos.y, z);

                    //上方 上坡
                    if (nextNodePos1.y < pos.y)
                    {
                        //右边
                        if (nextNodePos1.x > pos.x)
                        {
                            SetRun(CarDir.RightDown);
                        }
                        //左边
                        else
                        {
                            SetRun(CarDir.LeftDown);
                        }
                    }
                    //下坡
                    else
                    {
                        //右边
                        if (nextNodePos1.x > pos.x)
                        {
                            SetRun(CarDir.RightUp);
                        }
                        //左边
                        else
                        {
                            SetRun(CarDir.LeftUp);
                        }
                    }

                }

            }
            //没有路点了
            else
            {
                // One node left means the path is done: after going out the car looks for the
                // structure end, after coming back it starts a new trip to the depot end.
                newPath = false;
                StopRun();

                if (aiState == CarAiState.PathFindingGo)
                {
                    SetHeroAiState(CarAiState.PathEndAndFindStructureRoadNode);
                }
                else if (aiState == CarAiState.PathFindingComeback)
                {
                    SetHeroAiState(CarAiState.FindTargetRoadNode);
                }

            }
        }
    }

    private void CreateCarGoObj(UICargoBoxScr.CargoState state)
    {
        GameObject obj = InstanceManager.Instance.GetUIObj("UI_cargoBox");
        UICargoBoxScr cargoBoxScr = obj.GetComponent<UICargoBoxScr>();
        if (cargoBoxScr)
        {
            cargoBoxScr.Init(mTransform, state, this);
        }
    }

    public void SetCargoisWati(bool state)
    {
        isCargoWati = state;
    }



    public void updateCarAi()
    {
        switch (aiState)
        {

            case CarAiState.FindStartNode:
                FindStartNode();
                break;
            case CarAiState.FindTargetRoadNode:
                FindTargetRoadNode();
                break;
            case CarAiState.CheckTargetValid:
                CheckTargetValid();
                break;
            case CarAiState.PathFindingGo:
                PathFinding();
                break;
            case CarAiState.PathEndAndFindStructureRoadNode:
                // Uses the first node of the structure-to-depot route as the return target; a
                // missing structure or depot hides the car and restarts.
                RoadNode targetRoadNode = null;
                if (GameDataManager.GetStructureByInsId(structureInsId) != null)
                {
                    Structure depot = GameDataManager.GetShortestPathDepot(structureInsId);
                    if (depot == null)
                    {
                        Debug.Log("------------------------找不到仓库");
                        model.gameObject.SetActive(false);
                        SetHeroAiState(CarAiState.FindStartNode);
                        return;
                    }
                    List<RoadNode> roadNodes = GameDataManager.GetShortestRoadNodes(structureInsId, depot.structureData.instanceId);

                    //在仓库路点中找出当前link的仓库
                    RoadNode reslVal = roadNodes[0];
                    if (reslVal != null)
                    {
                        targetRoadNode = reslVal;
                    }

                }
                if (targetRoadNode == null)
                {
                    model.gameObject.SetActive(false);
                    SetHeroAiState(CarAiState.FindStartNode);
                    return;
                }
                targetMapPos = targetRoadNode.MapPos;
                SetHeroAiState(CarAiState.CheckStructureRoadNodeValid);
                break;
            case CarAiState.CheckStructureRoadNodeValid:

                Structure depot2 = GameDataManager.GetShortestPathDepot(structureInsId);
                // Start is the first node of the depot-to-structure route, the reverse of the one
                // used going out.
                Vector3Int resStartpos = GameDataManager.GetShortestRoadNodes(depot2.structureData.instanceId, structureInsId)[0].MapPos;
                // Grid size comes from the jagged gridArray: its length and the length of its
                // first row.
                AStar astar = new AStar(GameDataManager.gridArray, GameDataManager.gridArray.Length, GameDataManager.gridArray[0].Length);
                int result = astar.search(new Vector2Int(resStartpos.x, resStartpos.y), new Vector2Int(targetMapPos.x, targetMapPos.y), out roadList);
                // -1 or 0 retries by choosing the target again; 1 starts the return walk; any
                // other value leaves the state unchanged so this check reruns next tick.
                if (result == -1 || result == 0)
                {
                    SetHeroAiState(CarAiState.PathEndAndFindStructureRoadNode);
                }
                else if (result == 1)
                {
                    newPath = true;
                    SetHeroAiState(CarAiState.PathFindingComeback);
                }
                break;
            case CarAiState.PathFindingComeback:

                if (newPath == true)
                {
                    PathMovement();
                }
                break;
        }
    }


    public void FindTargetRoadNode()
    {

        RoadNode targetRoadNode = null;
        if (GameDataManager.GetStructureByInsId(structureInsId) != null)
        {
            //找出最近仓库
            Structure depot = GameDataManager.GetShortestPathDepot(structureInsId);
            if (depot != null)
            {
                //找出当前仓库路点
                List<RoadNode> roadNodes = GameDataManager.GetShortestRoadNodes(structureInsId, depot.structureData.instanceId);
                // The last node of the structure-to-depot route is the depot end the car drives
                // to.
                RoadNode reslVal = roadNodes[roadNodes.Count-1];
                if (reslVal != null)
                {
                    targetRoadNode = reslVal;
                }
            }
        }
        if (targetRoadNode == null)
        {
            model.gameObject.SetActive(false);
            SetHeroAiState(CarAiState.FindStartNode);
            return;
        }
        // Shown only once a target exists; the failure path above hides it.
        model.gameObject.SetActive(true);
        targetMapPos = targetRoadNode.MapPos;
        SetHeroAiState(CarAiState.CheckTargetValid);

    }

    public void CheckTargetValid()
    {
        Structure depot2 = GameDataManager.GetShortestPathDepot(structureInsId);
        Vector3Int resStartpos = GameDataManager.GetShortestRoadNodes(structureInsId, depot2.structureData.instanceId)[0].MapPos;
        AStar astar = new AStar(GameDataManager.gridArray, GameDataManager.gridArray.Length, GameDataManager.gridArray[0].Length);
        int result = astar.search(new Vector2Int(resStartpos.x, resStartpos.y), new Vector2Int(targetMapPos.x, targetMapPos.y), out roadList);
        // A failed search returns to FindTargetRoadNode, so the two states alternate each AI tick
        // until a path is found.
        if (result == -1 || result == 0)
        {
            SetHeroAiState(CarAiState.FindTargetRoadNode);
        }
        else if (result == 1)
        {
            newPath = true;
            SetHeroAiState(CarAiState.PathFindingGo);
        }
    }

    public void FindStartNode()
    {
        RoadNode targetRoadNode = null;

        if (GameDataManager.GetStructureByInsId(structureInsId) != null)
        {
            //当前该建筑路点的集合(获取第一个作为初始位置)
            Structure depot2 = GameDataManager.GetShortestPathDepot(structureInsId);
            if (depot2 != null)
            {
                // The start point is the first node of the structure-to-depot route, looked up
                // again as a RoadNode to get its world position.
                Vector3Int resStartpos = GameDataManager.GetShortestRoadNodes(structureInsId, depot2.structureData.instanceId)[0].MapPos;
                RoadNode roadNode1 = GameDataManager.GetRoadNode(new Vector2(resStartpos.x, resStartpos.y));
                if (roadNode1 != null)
                {
                    targetRoadNode = roadNode1;
                }
            }
        }
        if (targetRoadNode == null)
        {
            // Without a start node the state stays FindStartNode and is retried on the next AI
            // tick.
            return;
        }

        Vector3 pos = targetRoadNode.WorldPos;
        // The car is moved under the map parent and shown idle at the start node before it targets
        // the depot.
        model.sortingOrder = 4;
        mTransform.SetParent(MapBuildingManager.Instance.GetMapParent());
        mTransform.position = pos;
        StopRun();
        SetHeroAiState(CarAiState.FindTargetRoadNode);


    }

    public void PathFinding()
    {

        if (newPath == true)
        {
            PathMovement();
        }
    }

    public void PathEnd(HeroData hero)
    {
    }

    //ai 状态
    public void SetHeroAiState(CarAiState aiState)
    {
        // Entering a moving state loads nextNodePos from roadList[0], so the A* search must have
        // filled roadList first.
        this.aiState = aiState;

        if (this.aiState == CarAiState.PathFindingGo || this.aiState == CarAiState.PathFindingComeback)
        {
            nextNodePos = MapBuildingManager.Instance.GetWroldLocalPosByMapXY(roadList[0].MapPos.x, roadList[0].MapPos.y);
        }

    }

    private Vector3 nextNodePos;

    public Vector3Int GetGridPosition(Vector2 worldPosition)
    {
        // Truncates the already rounded coordinates into a cell with z 0.
        Vector2 location = GetGridCoOrdsWithWorldPos(worldPosition);
        return new Vector3Int((int)location.x, (int)location.y, 0);

    }

    public Vector2 GetGridCoOrdsWithWorldPos(Vector2 position)
    {
        // The offset is map origin minus point, converted from isometric half-tile units: one
        // TileWidthHalf in x and one TileHeightHalf in y give x (1+1)/2 = 1 and y (1-1)/2 = 0.
        // Absolute values are taken before rounding, so an offset and its negation map to the same
        // cell.
        Vector2 realWorldPosition = new Vector3(MapBuildingManager.Instance.GetMapParent().position.x, MapBuildingManager.Instance.GetMapParent().position.y) - new Vector3(position.x, position.y, 0);
        float x = ((realWorldPosition.x / GameConfig.TileWidthHalf) + (realWorldPosition.y / GameConfig.TileHeightHalf)) / 2;
        float y = ((realWorldPosition.y / GameConfig.TileHeightHalf) - (realWorldPosition.x / GameConfig.TileWidthHalf)) / 2;
        x = Mathf.Round(Mathf.Abs(x));
        y = Mathf.Abs(y);
        y = Mathf.Round(y);
        return new Vector2(x, y);
    }

}
