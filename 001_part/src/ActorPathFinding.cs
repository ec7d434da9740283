/*
 * Runs a per-hero state machine that lets heroes wander the road map. Each updateHeroAi call reads
 * the hero's stored AI state and runs at most one step. SetHeroAiState stores the next state and
 * may trigger side effects. The usual path is FindStartNode, then FindHeroHouse (or
 * StandAndNoHouseHint), then FindTargetRoadNode, then CheckTargetValid, then PathFinding, which
 * loops back to FindTargetRoadNode once the path ends. Heroes without a model go through
 * SpawnMode, which builds the model after a random delay. Heroes in work or onhook state have
 * their model destroyed.
 */
using UnityEngine;
using DragonBones;
using System.Collections.Generic;
using System;
using System.Collections;

public class ActorPathFinding
{
    /// <summary>
    /// Picks a uniformly random road from GameDataManager.roadList. It returns null when the list
    /// is empty, and every caller then returns without changing state, so the same step is retried
    /// on the next update.
    /// </summary>
    public RoadNode FindStandRoadNode()
    {
        if (GameDataManager.roadList.Count == 0)
        {
            return null;
        }
        else
        {
            return GameDataManager.roadList[UnityEngine.Random.Range(0, GameDataManager.roadList.Count)].GetRoadNode();
        }
    }

    /// <summary>
    /// Derives depth from world y: for example, y = 2 gives 2 * MathTools.m_tan30 + 50. A hero with
    /// no model gets 0.
    /// </summary>
    public float GetZorder(HeroData hero)
    {
        if (hero == null || hero.GetHero()==null || hero.GetHero().model == null)
        {

            return 0;
        }
        else
        {
            return hero.GetHero().transform.position.y * MathTools.m_tan30   +  50;
        }
    }

    /// <summary>
    /// Advances the hero one frame toward targetHero.roadList[0], so that list must be non-empty,
    /// as CheckTargetValid leaves it. Once a node is reached, it is dropped and the facing for the
    /// next node is chosen. When the last node is reached, the walk ends.
    /// </summary>
    public void PathMovement(HeroData hero)
    {
        var targetHero = hero.GetHero();
        if (targetHero == null)
        {
            return;
        }

        Vector3 tempWorldPos = MapBuildingManager.Instance.GetWroldLocalPosByMapXY(targetHero.roadList[0].MapPos.x, targetHero.roadList[0].MapPos.y);


        float zOrder = GetZorder(hero);

        // Both points carry the same zOrder, so the distance check and the movement depend only on
        // x and y.
        Vector3 localPosition = new Vector3(targetHero.transform.localPosition.x, targetHero.transform.localPosition.y , zOrder);

        Vector3 targetPosition = new Vector3(tempWorldPos.x , tempWorldPos.y , zOrder);
        if (Vector3.Distance(localPosition, targetPosition) > 0)
        {
            // MoveTowards never overshoots, so the distance eventually reaches exactly 0, and the
            // else branch depends on that to detect arrival.
            targetHero.transform.localPosition = Vector3.MoveTowards(localPosition, targetPosition, targetHero.moveSpeed * Time.deltaTime);

        }
        else
        {
            // The final node is never removed, so reaching it falls through to the end-of-path
            // branch below.
            if (targetHero.roadList.Count > 1)
            {
                targetHero.roadList.RemoveAt(0);

                if (targetHero.roadList.Count >0)
                {
                    RoadNode offset = targetHero.roadList[0];
                    Vector3 tempWorldPos2 = MapBuildingManager.Instance.GetWroldLocalPosByMapXY(offset.MapPos.x, offset.MapPos.y);
                    Vector3 targetPosition2 = new Vector3(tempWorldPos2.x, tempWorldPos2.y , zOrder);
                    // Facing is picked by direction from the current position to the next node:
                    // down-right uses animation 4 unflipped, down-left uses 3 flipped, up-right
                    // uses 2 flipped and up-left uses 1 unflipped. Index 0 is the idle animation
                    // used when the hero stops.
                    if (targetPosition2.y < localPosition.y)
                    {
                        if (targetPosition2.x > localPosition.x)
                        {
                            hero.GetHero().model.animation.Play(hero.animationsName()[4],-1);
                            hero.GetHero().model.armature.flipX = false;
                           
                        }
                        else
                        {
                            hero.GetHero().model.animation.Play(hero.animationsName()[3],-1);
                            hero.GetHero().model.armature.flipX = true;

                           
                        }
                    }
                    else
                    {
                        if (targetPosition2.x > localPosition.x)
                        {
                            hero.GetHero().model.animation.Play(hero.animationsName()[2],-1);
                            hero.GetHero().model.armature.flipX = true;

                           
                        }
                        else
                        {
                            hero.GetHero().model.animation.Play(hero.animationsName()[1],-1);
                            hero.GetHero().model.armature.flipX = false;

                           
                        }
                    }
                }
            }
            else
            {
                // Clearing newPath means that any later PathFinding call for this hero restarts at
                // FindStartNode instead of moving.
                targetHero.newPath = false;
                hero.GetHero().model.animation.Play(hero.animationsName()[0],-1);

                SetHeroAiState(hero, GameConfig.HeroAiState.FindTargetRoadNode);
            }
        }
    }

    public void updateHeroAi(HeroData hero)
    {
        //简单点直接释放
        if (hero.IsWorkState() || hero.IsOnhookState())
        {
            // Clearing the reference matters: once the hero leaves these states,
            // FindTargetRoadNode sees no model and sends it to FindStartNode, which sends it to
            // SpawnMode to rebuild the model.
            if (hero.GetHero()!=null)
            {
                UnityEngine.Object.Destroy(hero.GetHero().gameObject);
                hero.SetHero(null);
            }

            return;
        }

        // SpawnMode and any unlisted state have no case here, so a hero waiting for its model
        // coroutine does nothing on these calls.
        switch ((GameConfig.HeroAiState)hero.GetAiSate())
        {
            case GameConfig.HeroAiState.FindStartNode:
                FindStartNode(hero);
                break;
            case GameConfig.HeroAiState.FindHerohouse:
                FindHeroHouse(hero);
                break;
            case GameConfig.HeroAiState.FindTargetRoadNode:
                FindTargetRoadNode(hero);
                break;
            case GameConfig.HeroAiState.CheckTargetValid:
                CheckTargetValid(hero);
                break;
            case GameConfig.HeroAiState.PathFinding:
                PathFinding(hero);
                break;
            case GameConfig.HeroAiState.PathEnd:
                PathEnd(hero);
                break;
            case GameConfig.HeroAiState.StandAndNoHouseHint:
                RunStandAndNoHouseHint(hero);
                break;
        }
    }

    /// <summary>
    /// Polls on each call until an empty hero house exists, then re-runs the full house check in
    /// FindHeroHouse.
    /// </summary>
    public void RunStandAndNoHouseHint(HeroData heroData)
    {
        StructureData newhouse = GameDataManager.FindEmptyHeroHouse();
        if (newhouse== null)
        {
            return;
        }
        SetHeroAiState(heroData, GameConfig.HeroAiState.FindHerohouse);
     
    }

    /// <summary>
    /// With no roads the state stays unchanged and the step is retried. A hero whose model is gone
    /// is restarted at FindStartNode.
    /// </summary>
    public void FindTargetRoadNode(HeroData hero)
    {

        RoadNode offset = FindStandRoadNode();
        if (offset == null)
        {
            return;
        }

        if (hero.GetHero()==null)
        {
            SetHeroAiState(hero, GameConfig.HeroAiState.FindStartNode);
            return;
        }

        hero.GetHero().targetMapPos = offset.MapPos;
        SetHeroAiState(hero, GameConfig.HeroAiState.CheckTargetValid);
    }

    /// <summary>
    /// Runs A* over GameDataManager.gridArray, which must have at least one row because its width
    /// is read from gridArray[0]. Results 0 and -1 send the hero to pick a new target. Result 1
    /// fills targetHero.roadList through the out parameter and starts walking. Any other result
    /// leaves the state as it is, so the same search runs again on the next call.
    /// </summary>
    public void CheckTargetValid(HeroData hero)
    {


      
        Hero targetHero = hero.GetHero();

        if (targetHero==null)
        {
            return;
        }

        Vector3Int fromPos = GetGridPosition(targetHero.transform.position);
        AStar star = new AStar(GameDataManager.gridArray, GameDataManager.gridArray.Length, GameDataManager.gridArray[0].Length);


        var toPos = targetHero.targetMapPos;
        int result = star.search(new Vector2Int(fromPos.x, fromPos.y),
            new Vector2Int(toPos.x, toPos.y), out targetHero.roadList);

        if (result == 0 || result == -1)
        {
            SetHeroAiState(hero, GameConfig.HeroAiState.FindTargetRoadNode);
            return;
        }

        if (result == 1)
        {
            hero.GetHero().newPath = true;
            SetHeroAiState(hero, GameConfig.HeroAiState.PathFinding);
        }

    }

    void StartCoroutineHeroMode(HeroData heroData)
    {
        CoroutineProvider.Instance().StartCoroutine(InitHeroModeAsync(heroData));
    }


    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so each spawn waits a whole
    /// number of seconds from 1 to 39. Spawns are spread out that way. The state stays SpawnMode
    /// until the model is built.
    /// </summary>
    public IEnumerator InitHeroModeAsync(HeroData heroData)
    {
     
        yield return new WaitForSeconds(UnityEngine.Random.Range(1, 40));

        InitHeroMode(heroData);

        SetHeroAiState(heroData, GameConfig.HeroAiState.FindStartNode);
    }

    /// <summary>
    /// Builds a model only if none exists, so a second coroutine for the same hero does nothing.
    /// The new model gets the same scale, sorting order and map parent that FindStartNode applies.
    /// </summary>
    void InitHeroMode(HeroData heroData)
    {
        if (heroData.GetHero() == null)
        {
            GameObject newHero = ActorsManager.SpawnActorModel(heroData.roleModelId).gameObject;
            Hero roleNode = newHero.AddComponent<Hero>();
            roleNode.model = newHero.GetComponent<UnityArmatureComponent>();
            roleNode.model.sortingOrder = 4;
            roleNode.transform.localScale = Vector3.one * 0.6f;
            roleNode.data = heroData;
            heroData.SetHero(roleNode);
            roleNode.transform.SetParent(MapBuildingManager.Instance.GetMapParent());
        }
    }

    /// <summary>
    /// Places an existing model on a random road node in idle pose. It then checks for a house or
    /// goes straight to choosing a target. A missing model sends the hero to SpawnMode instead.
    /// </summary>
    public void FindStartNode(HeroData hero)
    {
        RoadNode corner = FindStandRoadNode();

        if ( corner== null)
        {
            return;
        }
        Vector3 tempVector3 = corner.WorldPos;

        if (hero.GetHero()==null)
        {
            SetHeroAiState(hero, GameConfig.HeroAiState.SpawnMode);
            return;
        }
        var roleNode = hero.GetHero();
        roleNode.model.sortingOrder = 4;
        roleNode.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        roleNode.transform.SetParent(MapBuildingManager.Instance.GetMapParent());
        hero.GetHero().transform.position = tempVector3;

        hero.GetHero().model.animation.Play(hero.animationsName()[0],-1);

        if (hero.HadHeroHouse())
        {
            SetHeroAiState(hero, GameConfig.HeroAiState.FindTargetRoadNode);
        }else
        {
            SetHeroAiState(hero, GameConfig.HeroAiState.FindHerohouse);
        }

    }


    /// <summary>
    /// A house counts only if one is empty and its structure is in the normal animation state.
    /// Otherwise the need-house tip flag is raised and StandAndNoHouseHint keeps polling.
    /// </summary>
    public void FindHeroHouse(HeroData hero)
    {
        StructureData newhouse = GameDataManager.FindEmptyHeroHouse();
        if (newhouse == null)
        {
            hero.SetHeroNeedHouseTip(true);
            SetHeroAiState(hero, GameConfig.HeroAiState.StandAndNoHouseHint);
            return;
        }

        if (newhouse.GetStructure().IsNormalAnimState()==false)
        {
            hero.SetHeroNeedHouseTip(true);
            SetHeroAiState(hero, GameConfig.HeroAiState.StandAndNoHouseHint);
            return;
        }

        hero.SetHeroNeedHouseTip(false);
        SetHeroAiState(hero, GameConfig.HeroAiState.FindTargetRoadNode);
    }

    /// <summary>
    /// Walking continues only while newPath is set by CheckTargetValid. Otherwise, or without a
    /// model, the hero restarts at FindStartNode.
    /// </summary>
    public void PathFinding(HeroData hero)
    {
        if (hero.GetHero() == null)
        {
            SetHeroAiState(hero, GameConfig.HeroAiState.FindStartNode);
            return;
        }

        if (hero.GetHero().newPath)
        {
            PathMovement(hero);
        } else
        {
            SetHeroAiState(hero, GameConfig.HeroAiState.FindStartNode);
        }
    }

    public void PathEnd(HeroData hero)
    {

    }

    /// <summary>
    /// The state is stored before the side effects run, so a hero put in SpawnMode stays there
    /// until InitHeroModeAsync moves it on. StandAndNoHouseHint re-applies the depth so a standing
    /// hero keeps sorting correctly.
    /// </summary>
    public void SetHeroAiState(HeroData hero , GameConfig.HeroAiState aiState)
    {
        hero.SetAiState(aiState);
        switch (aiState)
        {
            case GameConfig.HeroAiState.StandAndNoHouseHint:
                if (hero.GetHero() != null)
                {
                    float zOrder = GetZorder(hero);
                    Vector3 localPosition = new Vector3(hero.GetHero().transform.localPosition.x, hero.GetHero().transform.localPosition.y, zOrder);
                    hero.GetHero().transform.localPosition = localPosition;
                }
                
                break;

            case GameConfig.HeroAiState.SpawnMode:

                StartCoroutineHeroMode(hero);

                break;
        }
    }


    #region 网格
    /// <summary>
    /// Truncates the rounded grid coordinates to ints, and z is always 0.
    /// </summary>
    public Vector3Int GetGridPosition(Vector2 worldPosition)
    {
        
        Vector2 gridCoOrds = GetGridCoOrdsWithWorldPos(worldPosition);
        return new Vector3Int((int)gridCoOrds.x , (int)gridCoOrds.y, 0);
    }
   

    /// <summary>
    /// Inverts the isometric projection using the offset from the map parent to the position,
    /// measured in half-tile units. For example, an offset of (TileWidthHalf, TileHeightHalf) gives
    /// x = (1 + 1) / 2 = 1 and y = (1 - 1) / 2 = 0, so the result is (1, 0). Both axes are made
    /// non-negative before rounding, and Mathf.Round sends exact .5 values to the even neighbour.
    /// </summary>
    public Vector2 GetGridCoOrdsWithWorldPos(Vector2 position)
    {
        Vector2 tempPos = new Vector3(MapBuildingManager.Instance.GetMapParent().position.x, MapBuildingManager.Instance.GetMapParent().position.y) - new Vector3(position.x, position.y, 0);
        float x = (tempPos.x / GameConfig.TileWidthHalf + tempPos.y / GameConfig.TileHeightHalf) / 2;
        float y = (tempPos.y / GameConfig.TileHeightHalf - tempPos.x / GameConfig.TileWidthHalf) / 2;
        float axisX = Mathf.Round(Mathf.Abs(x));
        y = Mathf.Abs(y);
        float axisY = Mathf.Round(y);
        return new Vector2(axisX, axisY);
    }
    #endregion
}
