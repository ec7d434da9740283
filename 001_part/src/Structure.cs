/*
 * Drives one placed building on the map through its whole life: placement and editing on the tile
 * grid, a once-per-second countdown for creation or upgrade, a production cycle, and a delivery
 * car that shuttles goods between the building and the depot at the end of the shortest road.
 * Nearly all saved state lives in the shared structureData object, and the component itself mainly
 * holds scene references, caches and timers. Update runs the build countdown every frame, a
 * production tick whose interval shrinks with the player's buff ratio, and a one-second tick that
 * advances the car state machine. Placement goes through SetControlState_Edit and then PutDown or
 * CancelPutDown, and animation states go through SetBuildingState or ResumeBuildingState, whose
 * completion callbacks (CreatSucc, SetUpgradeSucc) fire from TimeOver. Listeners added in Awake
 * and InitBuildData are removed in OnDestroy, and subclasses fill in the empty virtual hooks for
 * animation and UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using DragonBones;
using cakeslice;

/// <summary>
/// Base component for map buildings; subclasses such as Bank are reached through "this as Bank"
/// casts, and the virtual methods with empty bodies are the points where they plug in animation and
/// panels.
/// </summary>
public class Structure : MonoBehaviour {
    /// <summary>
    /// Vertical lift in local units applied while editing or previewing. SetControlState_Edit adds
    /// it to the building, scaffold, effects and tile hints, and SetControlState_Normal removes it
    /// again, subtracting it from the effects rather than resetting them, so the two calls must
    /// alternate or the effects drift by 0.3 each time.
    /// </summary>
    public const float EditState_OffsetY = 0.3f;

    [HideInInspector]
    public StructureData structureData = null;

    /// <summary>
    /// One marker per tile the building covers. Their world positions are turned into grid cells by
    /// IsAllTileHintOK and GetGridsMapPosition, so the count and layout of this array define the
    /// building's footprint.
    /// </summary>
    public GameObject[] okHints = null;
    /// <summary>
    /// The door marker's grid cell, together with doorDirection and structureData.direction,
    /// decides which footprint cell gets a door flag and which neighbouring tile is the road
    /// entrance.
    /// </summary>
    public GameObject door = null;
    public GameConfig.TileFlag doorDirection;

    [HideInInspector]
    public Vector2[] okHintPos = null;

    public GameObject[] shadows = null;
    public GameObject[] hideFlag = null;
    public GameObject buildingGameObject = null;
    public GameObject buidingGameObjectBroken = null;
    /// <summary>
    /// Scaffold object shown instead of buildingGameObject while the building is in the creating
    /// state.
    /// </summary>
    public GameObject building_CreatingObj = null;
    [HideInInspector]
    public Animation animation = null;
    public UnityArmatureComponent[] effects_Building = null;
    public UnityArmatureComponent[] effects_Click = null;
    public GameObject[] walls = null;
    public UnityArmatureComponent[] Fireworks = null;
    /// <summary>
    /// Animation components of the walls that have one, collected in Awake and played by
    /// PlayWallAnims before the walls are hidden.
    /// </summary>
    List<Animation> wallsAnimations = new List<Animation>();
    [HideInInspector]
    public int buildStartTime = 0;
    [HideInInspector]
    public int currentRealtime = 0;
    [HideInInspector]
    public Vector3 lastPosition;
    [HideInInspector]
    public int LastAnimState;
    [NonSerialized]
    public int LastState_Control = -1;
    [HideInInspector]
    public GameObject upgradeFastBtn;
    public Transform timerPos;
    [HideInInspector]
    public UI_building_time timer;
    [HideInInspector]
    public UnityArmatureComponent[] buildingArmatures;
    public UnityArmatureComponent buildingArmature;
    public GameObject buildGameObjectParent;
    [HideInInspector]
    public UI_build_speedup btn_SpeedUp;
    [HideInInspector]
    public bool isUpgrading = false;
    public Transform pivotTrans;

    /// <summary>
    /// Values stored in structureData.State_Control: normal, or editing while the player drags the
    /// building.
    /// </summary>
    [NonSerialized]
    public const int STATE_CONTROL_NORMAL = 0;
    [NonSerialized]
    public const int STATE_CONTROL_EDITING = 1;

    /// <summary>
    /// Values stored in structureData.State_Animation. SetBuildingState dispatches on them, and the
    /// production and car ticks in Update are skipped while the state is preview or creating.
    /// </summary>
    [NonSerialized]
    public const int STATE_ANIM_NORMAL = 0;
    [NonSerialized]
    public const int STATE_ANIM_PREVIEW = 1;
    [NonSerialized]
    public const int STATE_ANIM_CREATING = 2;
    [NonSerialized]
    public const int STATE_ANIM_UPGRADING = 3;

    [NonSerialized]
    public bool IsFocus;

    /// <summary>
    /// Values of structureData.direction. CancelPutDown rotates by 180 times the direction and sets
    /// flipX for DIR_LEFT_DOWN, so only the values 0 and 1 are expected.
    /// </summary>
    [NonSerialized]
    public const int DIR_LEFT_DOWN = 1;
    [NonSerialized]
    public const int DIR_RIGHT_DOWN = 0;

    /// <summary>
    /// One display label per produce state, in the same order as the PRODUCESTATE constants 0 to 4.
    /// </summary>
    private String[] producestates = new String[] { "生产停止", "生产中", "收获", "生产完成", "没有路" };

    /// <summary>
    /// Template of the level that lists every item this building line can produce. Its
    /// produceItems, produceTime, produceCount, metrails and openLevel lists are all indexed by
    /// CurrentProduceItemIndex. InitBuildData sets it only when the template has canProduce == 1
    /// and a positive produceAllItemsBuildingLevelId, and the production and car code reads it
    /// without a null check.
    /// </summary>
    public BuildingTemplate maxBuildTemp;
    public List<GameItemTemplate> gameItems;

    public GameObject structureState;

    /// <summary>
    /// Holds one entry per child transform, inactive ones included, and that entry is null when the
    /// child has no Outline; SetOutlineEnabled skips the nulls.
    /// </summary>
    private List<Outline> outlines;

    /// <summary>
    /// Cache of the template's buildingType; -1 means not read yet. The Is*Structure properties
    /// fill it on first use, and nothing here resets it when the template changes.
    /// </summary>
    public int buildingType = -1;

    // 生产状态
    public const int PRODUCESTATE_STOP = 0;      //未生产
    public const int PRODUCESTATE_RUN = 1;       //生产中
    public const int PRODUCESTATE_GATHER = 2;    //收集中
    public const int PRODUCESTATE_OVER = 3;      //生产结束/收集中
    /// <summary>
    /// Set for a factory or business that has no road path to a depot (carryTimeMax is 0);
    /// RefreshProduceState leaves this state once a path appears.
    /// </summary>
    public const int PRODUCESTATE_NOROAD = 4;

    /// <summary>
    /// Seconds gathered from Time.deltaTime; Update runs one production tick each time this reaches
    /// 1 minus the player's buff ratio, then sets it back to 0.
    /// </summary>
    public float timeforProduce = 0.0f;
    /// <summary>
    /// One-second accumulator that drives RunCar and the hero strength drain from Update.
    /// </summary>
    public float timeforRefresh = 0.0f;

    /// <summary>
    /// Optional callback set by a panel that shows this building; it is invoked after car loading,
    /// car unloading and the start of each production run.
    /// </summary>
    public System.Action updateUI;

    /// <summary>
    /// Optional callback invoked whenever the produce state enters stop or run, so a listening
    /// panel can redraw.
    /// </summary>
    public System.Action refreshProduceState;

    /// <summary>
    /// Two-step flag for the gather state: CheckProduceRun sets it to 0 when entering gather, the
    /// first gather tick plays the gather animation and sets it to 1, and the next tick moves on to
    /// the over state.
    /// </summary>
    public int timeforGather = 0;

    /// <summary>
    /// One-way travel time to the nearest depot, carspeed times the number of road nodes. 0 means
    /// no reachable depot, which stops the car loop and puts factories and businesses into the
    /// no-road state.
    /// </summary>
    private int carryTimeMax = 0;

    /// <summary>
    /// Visual car on the map, spawned by CheckCar, returned to the pool by HideMyCar, and listed in
    /// GameDataManager.cars while it exists.
    /// </summary>
    public CarPathFinding myCar;
    /// <summary>
    /// Road node count of the last path computed by GetCarCarryTime or GetReturnTime; CheckCar
    /// spawns a car only when it is at least 3.
    /// </summary>
    private int roadnodecount = 0;

    public GameObject speedUpProducePivot;
    public Build_productionStates ui_ProductionStates;

    /// <summary>
    /// Seconds counted toward the next hero strength drain in CheckEnteredHeroStrength.
    /// </summary>
    private int useHeroStrengthTime = 0;

    public Transform mTransform;
    /// <summary>
    /// Position seen at the last depth refresh; LateUpdate compares against it.
    /// </summary>
    private Vector3 lastPos = Vector3.zero;

    /// <summary>
    /// Most recent speed-up effect spawned by PlayAdsBuffEffect; frame_event returns it to the
    /// pool.
    /// </summary>
    private GameObject structureProduceSpeedUpBuffEffect;

    /// <summary>
    /// Map cell (mapX in x, mapY in y) where the building last stood in normal mode. It is recorded
    /// on entering edit mode, on entering the normal state and in PutDown, and CancelPutDown moves
    /// the building back there.
    /// </summary>
    private Vector3 lastNormalPos = Vector3.zero;

    /// <summary>
    /// Runs before any other method of the component, so it prepares everything the rest of the
    /// class reads without checks: data, hidden hints and effects, the outline list, wall
    /// animations, event listeners, armatures and hint positions.
    /// </summary>
    void Awake() {
        mTransform = transform;
        if(structureState != null) {
            structureState.SetActive(false);
        }
        if(structureData == null) {
            Debug.Log("====================== ; " + structureData);
            structureData = new StructureData();
        }

        SetHintEnabled(false);
        animation = GetComponent<Animation>();
        SetFireWorksEnable(false);
        foreach(GameObject wall in walls) {
            wall.SetActive(enabled);
        }

        SetClickEffectEnable(false);

        SetBuildingEffectEnable(false);

        if(hideFlag != null) {
            foreach(GameObject hide in hideFlag) {
                hide.SetActive(false);
            }
        }

        Vector2 pos = Camera.main.WorldToScreenPoint(mTransform.position);

        outlines = new List<Outline>();
        // Passing true includes inactive children, so parts that are hidden now still get their
        // outline switched when focus changes.
        Transform[] trans = GetComponentsInChildren<Transform>(true);

        foreach(Transform o in trans) {
            Outline outline = o.GetComponent<Outline>();
            outlines.Add(outline);
        }

        // Runs after the outline list is built so the outlines really are switched off, and the
        // click effects with them.
        SetFocus(false);

        foreach(GameObject w in walls) {
            Animation anim = w.GetComponent<Animation>();

            if(anim) {
                wallsAnimations.Add(anim);
            }
        }

        // These three listeners are removed in OnDestroy; a destroyed building would otherwise
        // still receive ad, map move and state events.
        EventCenter.AddListener<int>(EventCenter.EventType.RewardedAdClosed, CheckAdsEvent);

        EventCenter.AddListener<int>(EventCenter.EventType.MoveMap, MoveMapProcess);

        EventCenter.AddListener<int[]>(EventCenter.EventType.ChangeStructureState, StateChange);

        // Read from buildingGameObject as it is at start; SetUpgradeSucc and SetBuildingOutward
        // later swap the model without refilling this array.
        buildingArmatures = buildingGameObject.GetComponentsInChildren<UnityArmatureComponent>();
        // Taken before SetControlState_Edit can add the edit lift, so these are the untouched
        // prefab positions.
        okHintPos = new Vector2[okHints.Length];
        for(int i = 0; i < okHints.Length; i++) {
            okHintPos[i] = okHints[i].transform.localPosition;
        }
    }

    /// <summary>
    /// Called on every MoveMap event: a building on screen may spawn an NPC and its car, and one
    /// off screen hands its car back to the pool.
    /// </summary>
    private void MoveMapProcess(int _type) {
        if(IsInScreen(gameObject)) {
            CheckNpcs();
            CheckCar();
        } else {
            HideMyCar();
        }
    }

    /// <summary>
    /// Does work only while the map is being dragged. On screen, when building display is turned
    /// off it shows the hideFlag placeholders; otherwise it hides them and shows the scaffold
    /// during creation or the model in other states. Off screen it hides the placeholders or, with
    /// display on, the scaffold or the model.
    /// </summary>
    public void CheckBuildingGameObject() {
        if(!MapBuildingManager.Instance.IsDragMap) {
            return;
        }

        if(IsInScreen(mTransform.gameObject)) {
            if(!UIManager.Instance.isShowBuildings) {
                foreach(GameObject hide in hideFlag) {
                    if(!hide.activeSelf) {
                        hide.SetActive(true);
                    }
                }
                return;
            }

            foreach(GameObject hide in hideFlag) {
                if(hide.activeSelf) {
                    hide.SetActive(false);
                }
            }

            if(IsCreatingAnimState()) {
                if(building_CreatingObj != null) {
                    building_CreatingObj.SetActive(true);
                }
                return;
            }

            ShowStructrueObject();
        } else {
            if(!UIManager.Instance.isShowBuildings) {
                foreach(GameObject hide in hideFlag) {
                    if(hide.activeSelf) {
                        hide.SetActive(false);
                    }
                }
                return;
            }

            if(IsCreatingAnimState()) {
                if(building_CreatingObj != null) {
                    building_CreatingObj.SetActive(false);
                }
                return;
            }

            HideStructureObject();
        }
    }

    /// <summary>
    /// Virtual so subclasses can show extra parts; the base class only turns the model on.
    /// </summary>
    public virtual void ShowStructrueObject() {
        if(buildingGameObject != null) {
            buildingGameObject.SetActive(true);
        }
    }

    public virtual void HideStructureObject() {
        if(buildingGameObject != null) {
            buildingGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Event values of 99 or more are ignored. Lower values are compared with this building's
    /// buildingType, and only a matching building that is on screen plays the speed-up effect.
    /// </summary>
    private void CheckAdsEvent(int _event) {
        if(_event >= 99) {
            return;
        }
        if(_event != structureData.GetBuildingTemplate().buildingType) {
            return;
        }
        if(!IsInScreen(gameObject)) {
            return;
        }

        StartCoroutine(PlayAdsBuffEffect());
    }

    /// <summary>
    /// Waits 1.2 seconds, then spawns a pooled effect at the building, plays its animation and
    /// listens for completion so frame_event can return it to the pool.
    /// </summary>
    IEnumerator PlayAdsBuffEffect() {
        yield return new WaitForSeconds(1.2f);
        structureProduceSpeedUpBuffEffect = ResourcesManager.SpawnEffect("effect_speedup");
        structureProduceSpeedUpBuffEffect.transform.position = mTransform.position;
        UnityArmatureComponent eff = structureProduceSpeedUpBuffEffect.GetComponent<UnityArmatureComponent>();
        eff.animation.Play("speedup");
        eff.AddEventListener(DragonBones.EventObject.COMPLETE, frame_event);
    }

    /// <summary>
    /// On completion the listener is removed before the effect goes back to the pool, so a reused
    /// effect does not call into this building.
    /// </summary>
    void frame_event(string type, EventObject evt) {
        if(type.Equals(EventObject.COMPLETE)) {
            if(structureProduceSpeedUpBuffEffect != null) {
                structureProduceSpeedUpBuffEffect.GetComponent<UnityArmatureComponent>().RemoveEventListener(DragonBones.EventObject.COMPLETE, frame_event);
                ResourcesManager.RecoverEffect(structureProduceSpeedUpBuffEffect);
            }
        }
    }

    /// <summary>
    /// buildingType is read from the template on the first access of any of these three properties
    /// and reused afterwards.
    /// </summary>
    public bool IsProduceStructure {
        get {
            if(buildingType == -1) {
                buildingType = structureData.GetBuildingTemplate().buildingType;
            }
            return buildingType == (int)EGridType.ProducePoint;
        }
    }

    public bool IsFactoryStructure {
        get {
            if(buildingType == -1) {
                buildingType = structureData.GetBuildingTemplate().buildingType;
            }
            return buildingType == (int)EGridType.Factory;
        }
    }

    public bool IsBusinessStructure {
        get {
            if(buildingType == -1) {
                buildingType = structureData.GetBuildingTemplate().buildingType;
            }
            return buildingType == (int)EGridType.Business;
        }
    }

    /// <summary>
    /// Only business, factory and produce point buildings get a travel time; for other types
    /// carryTimeMax keeps whatever value it had.
    /// </summary>
    public void ProcessCarryTimeMax() {
        int bt = structureData.GetBuildingTemplate().buildingType;
        if(bt == (int)EGridType.Business ||
            bt == (int)EGridType.Factory ||
            bt == (int)EGridType.ProducePoint) {
            carryTimeMax = GetCarCarryTime();
        }
    }

    /// <summary>
    /// Car state machine advanced once per second from Update; each call makes at most one step.
    /// Stop becomes loading when a route exists (a produce point also needs goods in its depot).
    /// Loading calls CarLoading, which sets the trip time, fills the car and switches to going to
    /// the depot. While going, transportTime is refreshed until it is 1 or less, then the car
    /// unloads, CarReachDepot runs, the return time is set, and the car heads back. On return
    /// CarReturn empties the car and loading starts again.
    /// </summary>
    public void RunCar() {
        if(!MapBuildingManager.Instance.IsMyScene) {
            return;
        }

        // Nothing moves during preview or creation, or while the maps are still being spawned.
        if(structureData.State_Animation == STATE_ANIM_PREVIEW
          || structureData.State_Animation == STATE_ANIM_CREATING
          || GameMain.Instance.IsSpawnMapsStep()) {
            return;
        }

        if(!IsProduceStructure && !IsFactoryStructure && !IsBusinessStructure) {
            return;
        }

        if(structureData.car.IsStopState()) {
            if(carryTimeMax > 0) {
                if(IsProduceStructure) {
                    if(structureData.depot.Grids.Count > 0) {
                        structureData.car.SetLoadingState();
                        return;
                    }
                } else {
                    structureData.car.SetLoadingState();
                    return;
                }
            }
        } else if(structureData.car.IsLoadingState()) {
            // A route lost while loading, for example after a road change reset carryTimeMax to 0,
            // sends the car back to the stop state.
            if(carryTimeMax <= 0) {
                structureData.car.SetStopState();
            } else {
                CarLoading(carryTimeMax);
                if(updateUI != null) {
                    updateUI();
                }
            }
        } else if(structureData.car.IsGoDepotState()) {

            structureData.car.RefreshCarryTime();

            if(structureData.car.transportTime <= 1) {
                structureData.car.SetUnloadState();
                return;
            }
        } else if(structureData.car.IsUnloadState()) {
            CarReachDepot();

            // The return time is worked out from the depot recorded by GetCarCarryTime, so
            // GetCarCarryTime must have run for this trip.
            structureData.car.transportTimeMax = GetReturnTime();
            structureData.car.transportTime = structureData.car.transportTimeMax;

            structureData.car.SetReturnState();
            if(updateUI != null) {
                updateUI();
            }
        } else if(structureData.car.IsReturnState()) {
            structureData.car.RefreshCarryTime();

            if(structureData.car.transportTime <= 1) {
                CarReturn();
                structureData.car.SetLoadingState();
            }
        }
    }

    /// <summary>
    /// Trip time is carryTime minus the buff share, never below 3. For carryTime 20 and a buff
    /// ratio of 0.25, buffRatio is 5 and the trip takes 15; a carryTime of 2 gives 3. A business
    /// then moves whatever the car holds into its own depot. A produce point or factory sorts its
    /// depot, clears the car and loads goods, and in every case the car finishes in the
    /// going-to-depot state, even when nothing was loaded.
    /// </summary>
    private void CarLoading(int carryTime) {
        int buffRatio = 0;

        int buffIdIndex = GameConfig.GetCarTimeTypeByStructureType(structureData.GetBuildingTemplate().buildingType);
        if(buffIdIndex != -1) {
            if(GameMain.player.IsProduceBuffRun(buffIdIndex)) {
                float ratio = GameMain.player.GetProduceBuffRatio(buffIdIndex);
                buffRatio = (int)(ratio * carryTime);
            }
        }
        int calRes = carryTime - buffRatio;

        if(calRes < 3) {
            calRes = 3;
        }
        structureData.car.transportTime = calRes;
        structureData.car.transportTimeMax = calRes;

        int id = maxBuildTemp.produceItems[CurrentProduceItemIndex].id;
        int itemCount = structureData.depot.GetItemCount(id);

        int capacity = GetCarLimitCapacity();

        if(structureData.GetBuildingTemplate().buildingType == (int)EGridType.Business) {
            List<StructureDepotGrid> grids = structureData.car.depot.Grids;
            for(int i = 0; i < grids.Count; i++) {
                StructureDepotGrid grid = grids[i];
                if(grid.count > 0) {
                    structureData.AddDepot(grid.id, grid.count);
                }
            }
            structureData.car.depot.Grids.Clear();
        } else if(structureData.GetBuildingTemplate().buildingType == (int)EGridType.ProducePoint || (int)EGridType.Factory == structureData.GetBuildingTemplate().buildingType) {
            List<StructureDepotGrid> carryGrids = new List<StructureDepotGrid>();

            // The depot is sorted on the current item id before grids are picked, so which five
            // grids the car takes follows that order.
            structureData.depot.Sort(id);
            structureData.car.depot.Grids.Clear();

            if(IsFactoryStructure) {
                List<StructureDepotGrid> grids = structureData.car.depot.Grids;
                for(int i = 0; i < grids.Count; i++) {
                    StructureDepotGrid grid = grids[i];
                    if(grid.count > 0) {
                        structureData.AddDepot(grid.id, grid.count);
                    }
                }

                for(int j = 0; j < structureData.depot.Grids.Count; j++) {
                    GameItemTemplate gameItemTemp = ItemTemplateManager.GetGameItemTemplate(structureData.depot.Grids[j].id);

                    // A factory carries only grids whose item type is not Material, so its input
                    // materials stay in the depot for production.
                    if((IsFactoryStructure && gameItemTemp.itemType != (int)GameConfig.ItemType.Material)
                        || (IsBusinessStructure && gameItemTemp.itemType != (int)GameConfig.ItemType.Material && gameItemTemp.itemType != (int)GameConfig.ItemType.Special)) {
                        carryGrids.Add(structureData.depot.Grids[j]);
                    }
                }
            } else {
                for(int j = 0; j < structureData.depot.Grids.Count; j++) {
                    carryGrids.Add(structureData.depot.Grids[j]);
                }
            }

            // At most the first five chosen grids are loaded, each capped at the car capacity.
            // With capacity 10, a grid of 25 moves 10 and leaves 15 in the building.
            for(int j = 0; j < 5; j++) {
                if(j < carryGrids.Count) {
                    StructureDepotGrid grid = carryGrids[j];
                    int cId = grid.id;
                    int cItemCount = grid.count;
                    cItemCount = cItemCount > capacity ? capacity : cItemCount;
                    structureData.DeleteDepot(grid.id, cItemCount);
                    structureData.car.AddDepot(grid.id, cItemCount);
                }
            }
        }


        structureData.car.SetGoDepotState();
    }

    /// <summary>
    /// Same rule as CarLoading: carspeed times the road nodes from the depot back to this building,
    /// minus the buff share, floored at 3. If the recorded depot no longer exists the raw time is 0
    /// and the result is 3. It also updates roadnodecount as a side effect.
    /// </summary>
    private int GetReturnTime() {
        int speed = structureData.GetBuildingTemplate().carspeed;

        Structure ownerStructure = GameDataManager.GetStructureByInsId(structureData.car.destDepotInsId);

        int returnTime = 0;
        if(ownerStructure != null) {
            int scount = GetNearestCanReachDepotGrids(ownerStructure, this);
            returnTime = speed * scount;
            this.roadnodecount = scount;
        }

        int buffRatio = 0;
        int buffIdIndex = GameConfig.GetCarTimeTypeByStructureType(structureData.GetBuildingTemplate().buildingType);
        if(buffIdIndex != -1) {
            if(GameMain.player.IsProduceBuffRun(buffIdIndex)) {
                float ratio = GameMain.player.GetProduceBuffRatio(buffIdIndex);
                buffRatio = (int)(ratio * returnTime);
            }
        }
        int calRes = returnTime - buffRatio;

        if(calRes < 3) {
            calRes = 3;
        }

        return calRes;
    }

    /// <summary>
    /// Finds the depot with the shortest path and records it in car.destDepotInsId for the return
    /// trip, then returns carspeed times the road node count. Returns 0 when there is no depot,
    /// which the callers treat as no route.
    /// </summary>
    public int GetCarCarryTime() {
        int speed = structureData.GetBuildingTemplate().carspeed;
        Structure ownerStructure = GameDataManager.GetShortestPathDepot(structureData.instanceId);
        int carryTime = 0;
        if(ownerStructure != null) {
            structureData.car.destDepotInsId = ownerStructure.structureData.instanceId;
            int scount = GetNearestCanReachDepotGrids(this, ownerStructure);
            carryTime = speed * scount;
            this.roadnodecount = scount;
        }
        return carryTime;
    }

    //计算、记录车的转运路径，取得路径数量
    private int GetNearestCanReachDepotGrids(Structure start, Structure dest) {
        // The order of the arguments matters: GetCarCarryTime passes this building first and the
        // depot second, and GetReturnTime passes them the other way round.
        return GameDataManager.GetShortestRoadNodes(start.structureData.instanceId, dest.structureData.instanceId).Count;
    }

    //背包容量=背包基础容量+科技增加值
    private int GetCarLimitCapacity() {
        return structureData.car.depot.limitCapacity + GetTechValue_CarryCapacity();
    }

    /// <summary>
    /// Moves the car's goods into the building depot, filling each item up to limitCapacity: it
    /// adds the smaller of the car count and the free room. With a capacity of 50, 45 held and 10
    /// in the car, only 5 are added, and the car depot is cleared whatever did not fit. A stopped
    /// building that now has its materials starts producing again.
    /// </summary>
    private void CarReturn() {
        int destCapacity = structureData.depot.limitCapacity;
        for(int i = 0; i < structureData.car.depot.Grids.Count; i++) {
            int t = structureData.car.depot.Grids[i].id;
            int c = structureData.car.depot.Grids[i].count;

            int nc = structureData.depot.GetItemCount(t);

            if(c >= destCapacity - nc) {
                structureData.AddDepot(t, destCapacity - nc);
            } else {
                structureData.AddDepot(t, c);
            }
        }
        structureData.car.depot.ClearDepot();

        if(IsProduceStop()) {
            if(CanProduce()) {
                SetProduceState(PRODUCESTATE_RUN);
            } else {
                CheckProduceStructureState();
            }
        }
    }

    /// <summary>
    /// First stores each car grid in the player's warehouse up to the free room for that item.
    /// Whatever did not fit is converted into temporary bank coins at price_Coin each. For example,
    /// 8 items with room for 5 store 5 and pay 3 times the price. The car grids are cleared at the
    /// end.
    /// </summary>
    private void putCarItem2WareDepot() {
        WareHouseDepot warehouse = GameMain.player.wareHouseDepot;

        List<StructureDepotGrid> grids = structureData.car.depot.Grids;

        for(int i = 0; i < grids.Count; i++) {
            StructureDepotGrid grid = grids[i];

            int limitCount = warehouse.GetEmptyCount(grid.id);
            if(limitCount > 0) {
                int count = grid.count;
                if(count > limitCount) {
                    count = limitCount;
                }
                warehouse.Add(grid.id, count);
                grid.count -= count;
            }
        }

        int sCoin = 0;
        for(int i = 0; i < grids.Count; i++) {
            StructureDepotGrid grid = grids[i];
            if(grid.count > 0) {
                GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(grid.id);
                sCoin += itemTemplate.price_Coin * grid.count;
            }
        }
        if(sCoin > 0) {
            GameDataManager.GetBank()?.AddTempCoin(sCoin);
        }

        structureData.car.depot.Grids.Clear();
    }

    /// <summary>
    /// Always unloads into the warehouse first. A business or factory then loads materials for its
    /// current recipe: for each material id (every other entry of the pair list, so the required
    /// counts are skipped) it takes the smaller of the warehouse stock and the car capacity,
    /// provided the building depot still has room for that id.
    /// </summary>
    private void CarReachDepot() {
        putCarItem2WareDepot();
        //从仓库取出货物，进入背包
        if(structureData.GetBuildingTemplate().buildingType == (int)EGridType.ProducePoint) {
        } else if(structureData.GetBuildingTemplate().buildingType == (int)EGridType.Business || (int)EGridType.Factory == structureData.GetBuildingTemplate().buildingType) {
            int[] metarails = maxBuildTemp.metrails[CurrentProduceItemIndex];
            int limitCount = GetCarLimitCapacity();
            for(int i = 0; i < metarails.Length; i += 2) {
                int id = metarails[i];

                int destCount = structureData.depot.limitCapacity - structureData.depot.GetItemCount(id);
                int count = GameMain.player.wareHouseDepot.GetItemCount(id);

                if(count > 0 && destCount > 0) {
                    int cc = limitCount;
                    if(count < limitCount) {
                        cc = count;
                    }
                    GameMain.player.wareHouseDepot.Delete(id, cc);
                    structureData.car.depot.Add(id, cc);
                }
            }
        }
    }


    /// <summary>
    /// Per-frame hook for subclasses, called last in Update.
    /// </summary>
    public virtual void updateOwn() {

    }

    // 打开建筑物的界面
    public void OpenUI() {
        // Clicks are ignored while building clicks are locked. A finished building opens its
        // panel. A building under construction or upgrade opens the speed-up dialog with the
        // diamond cost of the remaining time, fixed at 2 during the guide; only the upgrade case
        // also offers entering the building panel.
        if(!UIManager.Instance.CanClickBuilding) {
            return;
        }
        if(structureData.GetStructure().IsNormalAnimState()) {
            OpenStructureUI();
        } else {
            int needDiamond = MathTools.GetDiamondsSpeedup(structureData.BuildingTime);

            if(UI_Guide.Instance != null) {
                if(UI_Guide.Instance.isGuide) {
                    needDiamond = 2;
                }
            }

            if(structureData.GetStructure().IsCreatingAnimState()) {
                UI_build_SpeedupAndEnter.Instance.Open(this, needDiamond, null, SpeedUp, structureData.GetStructure().transform.position);
            } else if(structureData.GetStructure().IsUpgradingAnimState()) {
                UI_build_SpeedupAndEnter.Instance.Open(this, needDiamond, OpenStructureUI, SpeedUp, structureData.GetStructure().transform.position);
            }
        }
    }

    public virtual void OpenStructureUI() {}

    /// <summary>
    /// The four GetTechValue methods differ only in the tech group passed to GetTechInsId (0 coin,
    /// 1 carry time, 2 produce count, 3 carry capacity), and each returns 0 when no tech center
    /// exists.
    /// </summary>
    public int GetTechValue_Coin() {
        TechCenter center = GameDataManager.GetTechCenter();
        if(center == null) {
            return 0;
        }
        int techGroupId = 0;
        int instanceId = structureData.GetBuildingTemplate().GetTechInsId(techGroupId);
        return center.GetTechValue(instanceId);
    }

    int GetTechValue_CarryTime() {
        TechCenter center = GameDataManager.GetTechCenter();
        if(center == null) {
            return 0;
        }
        int techGroupId = 1;
        int instanceId = structureData.GetBuildingTemplate().GetTechInsId(techGroupId);
        return center.GetTechValue(instanceId);
    }

    int GetTechValue_ProduceCount() {
        TechCenter center = GameDataManager.GetTechCenter();
        if(center == null) {
            return 0;
        }
        int techGroupId = 2;
        int instanceId = structureData.GetBuildingTemplate().GetTechInsId(techGroupId);
        return center.GetTechValue(instanceId);
    }

    public int GetTechValue_CarryCapacity() {
        TechCenter center = GameDataManager.GetTechCenter();
        if(center == null) {
            return 0;
        }
        int techGroupId = 3;
        int instanceId = structureData.GetBuildingTemplate().GetTechInsId(techGroupId);
        return center.GetTechValue(instanceId);
    }

    //收集加工量 
    public int GetItemProcudeCount() {
        // Adds the tech bonus to the base count of the current item, for example 4 + 2 = 6.
        // SetOverState uses this for every building type except business.
        int gCount = maxBuildTemp.produceCount[CurrentProduceItemIndex];
        int tCount = GetTechValue_ProduceCount();
        return gCount + tCount;
    }

    public bool isProcudeCountAddition() {
        return GetTechValue_ProduceCount() > 0;
    }

    //收集金币价值 
    public int GetCoinCount() {
        // Item price raised by the tech percentage and rounded down: a price of 30 with 15 tech
        // gives 30 × 1.15 = 34.5, so 34.
        int cValue = ItemTemplateManager.GetGameItemTemplate(maxBuildTemp.produceItems[CurrentProduceItemIndex].id).price_Coin;
        int tValue = GetTechValue_Coin();
        return (int)System.Math.Floor(cValue * (1 + tValue / 100f));
    }

    public bool isCoinAddition() {
        return GetTechValue_Coin() > 0;
    }

    public int WaterValue {
        get {
            return structureData.GetBuildingTemplate().addWater;
        }
    }

    public int SteamValue {
        get {
            return structureData.GetBuildingTemplate().addSteam;
        }
    }

    public int ProsperityValue {
        get {
            return structureData.GetBuildingTemplate().addProsperity;
        }
    }

    /// <summary>
    /// The cost comes from the remaining BuildingTime. During the guide it is fixed at 2 and the
    /// balance is not checked; otherwise the method returns without any message when the player
    /// lacks diamonds. Confirming the dialog calls TimeOver, which finishes the build at once.
    /// </summary>
    public void SpeedUp() {
        int needDiamond = MathTools.GetDiamondsSpeedup(structureData.BuildingTime);

        if(UI_Guide.Instance != null && UI_Guide.Instance.isGuide) {
            needDiamond = 2;
        } else {
            if(!GameMain.player.HadEnoughDiamond(needDiamond)) {
                return;
            }
        }

        UI_build_submenu_speedup.Instance.OpenForStructureSpeedup(this, needDiamond, TextConstant.StructureSpeedUpHint, TimeOver);
    }

    public void SpeedupByAds() {
        //建造时间
        structureData.BuildingTime -= GameConfig.AdsSpeedupUpgradeSeconds;
        // Each ad use is counted here; BuildingTime may drop to zero or below, in which case the
        // countdown completes on its next one-second step.
        structureData.AdsCanSpeedupCreateAndUpgrade += 1;
    }

    /// <summary>
    /// Sets up a brand-new building: a fresh instance id, template, full upgrade time and level.
    /// maxBuildTemp is assigned here, so production and car code work only after this call. For
    /// smallType 14 one soldier upgrade entry at level 1 is added per GameConfig.SoldierIds item,
    /// with InstanceId equal to its index. Producing buildings also subscribe to road changes,
    /// which OnDestroy undoes under the same condition.
    /// </summary>
    public void InitBuildData(int id) {
        structureData.SetStructure(this);

        structureData.instanceId = GameDataManager.GetStructureNewInstanceId();
        structureData.id = id;  // 拿到编号去GameData表查找相应信息
        structureData.SetBuildingTemplate(StructureTemplateManager.GetBuildingData(id));

        structureData.BuildingTime = structureData.GetBuildingTemplate().upgradeTime;
        structureData.level = structureData.GetBuildingTemplate().Level;

        if(structureData.GetBuildingTemplate().canProduce == 1) {
            if(structureData.GetBuildingTemplate().produceAllItemsBuildingLevelId > 0) {
                maxBuildTemp = StructureTemplateManager.GetBuildingData(structureData.GetBuildingTemplate().produceAllItemsBuildingLevelId);

                gameItems = maxBuildTemp.produceItems;

                structureData.curItemProduceTimeMax = maxBuildTemp.produceTime[CurrentProduceItemIndex];
            }
        }

        if(structureData.GetBuildingTemplate().smallType == 14) {
            for(int si = 0; si < GameConfig.SoldierIds.Length; si++) {
                int sId = GameConfig.SoldierIds[si];
                GameMain.player.soldierUpgradeInstances.Add(new SoldierUpgradeInstance {
                    InstanceId = si,
                    templateId = sId,
                    Level = 1
                });
            }
        }

        if(IsProduceStructure || IsFactoryStructure || IsBusinessStructure) {
            EventCenter.AddListener<bool>(EventCenter.EventType.RoadChange, RefreshProduceStateWithRoadchange);
        }
    }

    /// <summary>
    /// Formats seconds as hh:mm:ss with zero padding, and negative input shows as 00:00:00.
    /// TimeSpan.Hours wraps at 24, so 3725 gives "01:02:05" while 90061 (one day plus 3661 seconds)
    /// gives "01:01:01".
    /// </summary>
    public string GetTime(int seconds) {
        if(seconds <= 0) {
            seconds = 0;
        }

        StringBuilder sb = new StringBuilder();

        TimeSpan span = new TimeSpan(0, 0, 0, seconds, 0);

        string hour = span.Hours.ToString();
        if(span.Hours < 10) {
            sb.Append("0");
        }
        sb.Append(hour + ":");

        string minute = span.Minutes.ToString();
        if(span.Minutes < 10) {
            sb.Append("0");
        }
        sb.Append(minute + ":");

        string second = span.Seconds.ToString();
        if(span.Seconds < 10) {
            sb.Append("0");
        }
        sb.Append(second);

        return sb.ToString();
    }

    /// <summary>
    /// These three properties only forward to structureData so subclasses and panels can read
    /// production progress directly.
    /// </summary>
    public float curItemProduceTimeMax {
        get {
            return structureData.curItemProduceTimeMax;
        }
        set {
            structureData.curItemProduceTimeMax = value;
        }
    }

    public float curItemProduceTime {
        get {
            return structureData.curItemProduceTime;
        }
        set {
            structureData.curItemProduceTime = value;
        }
    }

    public int CurrentProduceItemIndex {
        get {
            return structureData.CurrentProduceItemIndex;
        }
        set {
            structureData.CurrentProduceItemIndex = value;
        }
    }



    /// <summary>
    /// curItemProduceTime counts down, so the rate falls from 1 to 0 as production advances; a
    /// maximum of 0 or less reports 1.
    /// </summary>
    public float GetProgressRate() {
        if(curItemProduceTimeMax <= 0) {
            return 1;
        }

        return curItemProduceTime / curItemProduceTimeMax;
    }

    public string GetProgressRateTime() {
        return GetTime((int)curItemProduceTime);
    }

    /// <summary>
    /// Reached through SetBuildingState(STATE_ANIM_UPGRADING). The remaining time is taken from the
    /// next level's upgradeTime while the template stays at the current level until SetUpgradeSucc
    /// runs. The building panels are closed and the player data is saved.
    /// </summary>
    public void StartUpgrade() {
        //已建造的建筑物等级
        structureData.level = structureData.GetBuildingTemplate().Level;
        isUpgrading = true;
        BuildingTemplate nextBuildingDataTemp = StructureTemplateManager.GetBuildingData(structureData.GetBuildingTemplate().nextLevelId);
        structureData.BuildingTime = nextBuildingDataTemp.upgradeTime;

        StartUpgrade(structureData.BuildingTime, structureData.GetBuildingTemplate().GetName(), SetUpgradeSucc);

        if(structureData.GetBuildingTemplate().smallType == 13) {
            MtaForGame.TrackBeginCityTownLevel(structureData.level + 1);
        }

        CheckTownUpdradeGift();

        UIManager.Instance.CloseUI("UI_build_herohouse");
        UIManager.Instance.CloseUI("UI_build_hh_update");

        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Offers the town gift package only when it was not bought and the building has smallType 13
    /// at template level 3 to 7.
    /// </summary>
    public void CheckTownUpdradeGift() {
        if(LocalDataManager.HadBuyTownUpgrade) {
            return;
        }

        int createdLevel = structureData.GetBuildingTemplate().Level;

        if(structureData.GetBuildingTemplate().smallType == 13 && createdLevel > 2 && createdLevel < 8) {
            UIManager.Instance.OpenUI("UI_GiftPackage");
            UI_GiftPackage.Instance.Init(UI_GiftPackage.GiftType.TownGift);
        }
    }

    /// <summary>
    /// Finishes a home-city building at once, with no walls or fireworks: it shows the model, hides
    /// the scaffold, returns the timer to the pool, sets the normal state, updates the quest
    /// counters and saves.
    /// </summary>
    public void CreateSuccWithoutEffect() {
        buildingGameObject.SetActive(true);
        building_CreatingObj.SetActive(false);

        if(timer != null) {
            ResourcesManager.AddBuildingTimeUI(timer);
            timer = null;
        }
        isUpgrading = false;

        SetBuildingState(STATE_ANIM_NORMAL);

        QuestionManager.Instance.AddStructure(structureData.GetBuildingTemplate().smallType, structureData.GetBuildingTemplate().Level, 1);

        QuestionManager.Instance.AddStructure(structureData.GetBuildingTemplate().smallType, 0, 1);

        QuestionManager.Instance.AddCreateStructure(structureData.GetBuildingTemplate().smallType, 1);

        if(structureData.GetBuildingTemplate().buildingType == (int)EGridType.Business) {
            QuestionManager.Instance.AddBussinessStructureCount(1);
        }

        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Timer callback when creation ends. Running coroutines are stopped first so older wall and
    /// firework coroutines cannot hide objects after SetCompleteState starts new ones. It then sets
    /// the produce state, shows the bank coin hint, shows the completion hint unless the world map
    /// is open, puts a homeless hero into a new hero house, reports resource values, updates quests
    /// and header meters, and tells the guide the build finished.
    /// </summary>
    public void CreatSucc() {
        StopAllCoroutines();

        SetCompleteState();

        if(timer != null) {
            ResourcesManager.AddBuildingTimeUI(timer);
            timer = null;
        }
        isUpgrading = false;

        CheckProduceStructureState();

        if(structureData.GetBuildingTemplate().smallType == (int)SmallType.bank) {
            Bank bank = this as Bank;
            if(bank && bank.goldcoinhint) {
                bank.goldcoinhint.SetActive(true);
            }
        }

        if(!UIManager.Instance.IsUIOpenByName("UI_map")) {
            List<string> names;
            List<Sprite> icons;
            List<int> values;
            GetCurrentLevelOpenProduceItems(structureData.GetBuildingTemplate(), out names, out icons, out values);
            UI_hint_common.Instance.Show(string.Format(TextConstant.CommHint_CreateOK, structureData.GetBuildingTemplate().GetName()),
                names, icons, values);
        }

        if(structureData.GetBuildingTemplate().smallType == (int)SmallType.HeroHouse) {

            if(structureData.EnterHeroInsId == -1) {
                HeroData heroData = GameDataManager.FindNoHouseHero();
                if(heroData != null) {
                    structureData.SetHerohouseFinded(heroData);
                }
            }
        }

        if(structureData.GetBuildingTemplate().addProsperity > 0) {
            MtaForGame.TrackProsperityValue(GameDataManager.ProsperityValue);
        }

        if(structureData.GetBuildingTemplate().addSteam > 0) {
            MtaForGame.TrackSteamValue(GameDataManager.SteamValue);
        }

        if(structureData.GetBuildingTemplate().addWater > 0) {
            MtaForGame.TrackWaterValue(GameDataManager.WaterValue);
        }

        QuestionManager.Instance.AddStructure(structureData.GetBuildingTemplate().smallType, structureData.GetBuildingTemplate().Level, 1);

        QuestionManager.Instance.AddStructure(structureData.GetBuildingTemplate().smallType, 0, 1);

        QuestionManager.Instance.AddCreateStructure(structureData.GetBuildingTemplate().smallType, 1);

        if(structureData.GetBuildingTemplate().buildingType == (int)EGridType.Business) {
            QuestionManager.Instance.AddBussinessStructureCount(1);
        }

        UI_HeadInfo.Instance.SetPrpsperityValue(GameDataManager.ProsperityValue);

        UI_HeadInfo.Instance.SetWaterMeter();

        UI_HeadInfo.Instance.SetSteamMeter();

        if(UI_Guide.Instance != null) {
            if(UI_Guide.Instance.isGuide) {
                int[] tempArr2 = {GameConfig.GUIDE_WAITEVENT_WAITBUILDFINISHED, 1};
                EventCenter.Broadcast<int[]>(EventCenter.EventType.ChooseSoldierForGuide, tempArr2);
            }
        }
    }

    /// <summary>
    /// Builds three parallel lists for the completion hint. At most one resource entry comes first,
    /// with prosperity checked before water and water before steam, using a fixed item template for
    /// the icon and name. It is followed by each product whose openLevel equals the given level,
    /// with value -1 meaning that no amount is shown. The product part needs maxBuildTemp to be
    /// set.
    /// </summary>
    public void GetCurrentLevelOpenProduceItems(BuildingTemplate _buildingTemplate, out List<string> _names, out List<Sprite> _icons, out List<int> _values) {
        _names = new List<string>();
        _icons = new List<Sprite>();
        _values = new List<int>();

        if(_buildingTemplate.addProsperity > 0) {
            GameItemTemplate gameItem = ItemTemplateManager.GetGameItemTemplate(273);
            Sprite icon = ResourcesManager.LoadIconSprite(gameItem.icon);
            _icons.Add(icon);
            _names.Add(gameItem.name);
            _values.Add(_buildingTemplate.addProsperity);
        } else if(_buildingTemplate.addWater > 0) {
            GameItemTemplate gameItem = ItemTemplateManager.GetGameItemTemplate(272);
            Sprite icon = ResourcesManager.LoadIconSprite(gameItem.icon);
            _icons.Add(icon);
            _names.Add(gameItem.name);
            _values.Add(_buildingTemplate.addWater);
        } else if(_buildingTemplate.addSteam > 0) {
            GameItemTemplate gameItem = ItemTemplateManager.GetGameItemTemplate(271);
            Sprite icon = ResourcesManager.LoadIconSprite(gameItem.icon);
            _icons.Add(icon);
            _names.Add(gameItem.name);
            _values.Add(_buildingTemplate.addSteam);
        }

        if(IsProduceStructure
            || IsFactoryStructure
            || IsBusinessStructure) {
            List<int> openItemIndex = new List<int>();
            for(int i = 0; i < maxBuildTemp.openLevel.Count; i++) {
                if(maxBuildTemp.openLevel[i] == _buildingTemplate.Level) {
                    openItemIndex.Add(i);
                }
            }

            for(int i = 0; i < openItemIndex.Count; i++) {
                GameItemTemplate gameItem = maxBuildTemp.produceItems[openItemIndex[i]];
                Sprite icon = ResourcesManager.LoadIconSprite(gameItem.icon);
                _names.Add(gameItem.name);
                _icons.Add(icon);
                _values.Add(-1);
            }
        }
    }

    /// <summary>
    /// Timer callback when an upgrade ends: it raises the level by one and switches the id and
    /// template to nextLevelId, replacing the model when smallType equals the ProducePoint grid
    /// type value. For the town hall it builds the unlock list: new buildings, products they open
    /// at their level, and the first chapter whose center level matches. It then checks the current
    /// item, updates quests, shows the level-up hint, saves, records products, refreshes warehouse
    /// limits and advances the guide.
    /// </summary>
    public void SetUpgradeSucc() {
        if(UI_Guide.Instance != null) {
            if(UI_Guide.Instance.isGuide) {
                int[] tempArr1 = {GameConfig.GUIDE_WAITEVENT_WAITBUILDFINISHED, 1};
                EventCenter.Broadcast<int[]>(EventCenter.EventType.ChooseSoldierForGuide, tempArr1);
            }
        }

        SetFocus(false);

        HideMyCar();

        SetFireWorksEnable(true);

        //更改等级信息
        structureData.level = structureData.level + 1;
        BuildingTemplate tempbt = StructureTemplateManager.GetBuildingData(structureData.GetBuildingTemplate().nextLevelId);
        structureData.id = tempbt.id;
        // The old model is destroyed before the new one is loaded under the same parent, and
        // buildingGameObject and buildingArmature are pointed at the new instance so later
        // visibility and sorting calls reach it.
        if(structureData.GetBuildingTemplate().smallType == (int)EGridType.ProducePoint) {
            Destroy(buildGameObjectParent.transform.GetChild(0).gameObject);
            GameObject temp = ResourcesManager.LoadBuilding_Map(tempbt.sceneModel);
            temp.transform.SetParent(buildGameObjectParent.transform);
            temp.transform.localPosition = Vector3.zero;
            buildingGameObject = temp;
            buildingArmature = buildingGameObject.GetComponent<UnityArmatureComponent>();
            buildingArmature.sortingOrder = 4;
            structureData.UpdateBuildingDirection();
        }

        // The template is switched after the model swap so the checks below already read the new
        // level's values.
        structureData.SetBuildingTemplate(tempbt);

        if(timer != null) {
            ResourcesManager.AddBuildingTimeUI(timer);
            timer = null;
        }
        isUpgrading = false;

        SetBuildingState(STATE_ANIM_NORMAL);

        if(structureData.GetBuildingTemplate().smallType == 13) {//城镇中心
            List<TownHallUpgradeHint> hints = new List<TownHallUpgradeHint>();

            QuestionManager.Instance.AddCenterLevel(structureData.level, 1);

            MapBuildingManager.Instance.CheckWallSprite();

            List<int> openingStructuers = new List<int>();
            List<BuildingTemplate> temps = GameDataManager.GetStructureOpenByCityTownLevel(structureData.level);

            for(int i = 0; i < temps.Count; i++) {
                if(temps[i].smallType != (int)SmallType.LeadershipBureau) {
                    openingStructuers.Add(temps[i].id);

                    Sprite icon = ResourcesManager.LoadIconSprite(temps[i].icon);
                    int tempType = temps[i].buildingType;
                    // Building types 4 and 5 are swapped before indexing buildmenu_tabLabels;
                    // every other type indexes it directly.
                    if(tempType == 4) {
                        tempType = 5;
                    } else if(tempType == 5) {
                        tempType = 4;
                    }
                    string content = TextConstant.buildmenu_tabLabels[tempType];
                    hints.Add(new TownHallUpgradeHint {
                        name = temps[i].GetName(),
                        sprite_Build = temps[i].icon,
                        content = content
                    });
                }
            }

            // For each newly opened production building, the items its line unlocks at that
            // building's own level are added, looked up in that building's all-items template.
            for(int i = 0; i < temps.Count; i++) {
                BuildingTemplate temp = temps[i];
                if(temp.buildingType == (int)EGridType.ProducePoint
                    || temp.buildingType == (int)EGridType.Factory
                    || temp.buildingType == (int)EGridType.Business) {

                    BuildingTemplate buildingTemplate = StructureTemplateManager.GetBuildingData(temp.produceAllItemsBuildingLevelId);
                    List<int> openItemIndex = new List<int>();
                    for(int j = 0; j < buildingTemplate.openLevel.Count; j++) {
                        if(buildingTemplate.openLevel[j] == temp.Level) {
                            openItemIndex.Add(j);
                        }
                    }

                    for(int j = 0; j < openItemIndex.Count; j++) {
                        GameItemTemplate gameItem = buildingTemplate.produceItems[openItemIndex[j]];
                        hints.Add(new TownHallUpgradeHint {
                            name = gameItem.name,
                            sprite_Prop = gameItem.icon,
                            content = buildingTemplate.GetName()
                        });
                    }
                }
            }

            // Only the first chapter whose limitCenterLevel equals the new level is added, because
            // of the break.
            foreach(var v in MapcopyLevelTemplateManager.mapcopyChapters.Values) {
                if(v.limitCenterLevel == structureData.GetBuildingTemplate().Level) {
                    string icon = string.Format("map_{0}_icon", v.id);
                    string content = string.Format(TextConstant.chaptertitle, GameConfig.ChapterNums[v.id], v.mapcopyName);
                    hints.Add(new TownHallUpgradeHint {
                        name = content,
                        sprite_Build = icon,
                        content = TextConstant.bottom_btnname_gomap
                    });
                    break;
                }
            }

            UIManager.Instance.OpenUI("UI_townhall_upgrade");
            UI_townhall_upgrade.Instance.Init(hints);
            LocalDataManager.OpenStructures = openingStructuers;

            MtaForGame.TrackEndCityTownLevel(structureData.level);
        }

        structureData.CheckCurrentProduceItemFull();

        QuestionManager.Instance.AddStructureUpgrade(structureData.GetBuildingTemplate().smallType, structureData.level);

        QuestionManager.Instance.AddStructureUpgrade((int)SmallType.LevelUp, 1);

        QuestionManager.Instance.AddStructure(structureData.GetBuildingTemplate().smallType, structureData.level, 1);

        if(structureData.GetBuildingTemplate().smallType != 13 && !UIManager.Instance.IsUIOpenByName("UI_map")) {
            string tipStr = string.Format(TextConstant.CommHint_Levelup, structureData.GetBuildingTemplate().GetName(), structureData.GetBuildingTemplate().Level);

            List<string> names;
            List<Sprite> icons;
            List<int> values;
            GetCurrentLevelOpenProduceItems(structureData.GetBuildingTemplate(), out names, out icons, out values);

            UI_hint_common.Instance.Show(tipStr, names, icons, values);

            UI_HeadInfo.Instance.RefreshProsperity();
            UI_HeadInfo.Instance.SetSteamMeter();
            UI_HeadInfo.Instance.SetWaterMeter();
        }

        if(structureData.GetBuildingTemplate().addProsperity > 0) {
            MtaForGame.TrackProsperityValue(GameDataManager.ProsperityValue);
        }

        GameDataManager.SavePlayerData();

        CheckProducts();

        GameMain.player.wareHouseDepot.RefreshLimitCountOneGrid();

        if(UI_Guide.Instance != null) {
            if(UI_Guide.Instance.isGuide) {
                if(UI_Guide.Instance.waitStructureComplate) {
                    UI_Guide.Instance.runNextStep();
                }
            }
        }

        UI_build_SpeedupAndEnter.Instance?.Close();
    }

    /// <summary>
    /// Used to restore the model of a saved building above level 1: the child model is replaced by
    /// the one for the given template id. Level 1 keeps the prefab's model. Sorting order 5 is
    /// applied afterward.
    /// </summary>
    public void SetBuildingOutward(int id) {
        BuildingTemplate tempbuilding = StructureTemplateManager.GetBuildingData(id);

        if(tempbuilding.Level > 1) {
            Destroy(buildGameObjectParent.transform.GetChild(0).gameObject);
            Debug.Log("setbuildingoutward = " + tempbuilding.sceneModel + "  " + id);
            GameObject temp = ResourcesManager.LoadBuilding_Map(tempbuilding.sceneModel);
            buildingGameObject = temp;
            temp.transform.SetParent(buildGameObjectParent.transform);
            temp.transform.localPosition = Vector3.zero;

            SetBuildingArmatureSortingOrder(5);

        }
    }

    /// <summary>
    /// Covers both the armatures collected in Awake and the single buildingArmature that upgrades
    /// replace.
    /// </summary>
    public void SetBuildingArmatureSortingOrder(int layer) {
        foreach(var b in buildingArmatures) {
            b.sortingOrder = layer;
        }
        if(buildingArmature != null) {
            buildingArmature.sortingOrder = layer;
        }
    }

    /// <summary>
    /// Uses a 200-pixel margin around the screen, so objects just outside still count as visible.
    /// On a 1080-wide screen, x = 1250 is inside and x = 1290 is outside.
    /// </summary>
    private bool IsInScreen(GameObject go) {
        //　判断地图物体是否在屏幕内
        Vector2 pos = Camera.main.WorldToScreenPoint(go.transform.position);
        if(pos.x < -200 || pos.x > Screen.width + 200 || pos.y < -200 || pos.y > Screen.height + 200) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Countdown state shared by StartUpgrade, TimerForBuildOrUpdate and TimeOver: whether it runs,
    /// the fraction of a second gathered so far, the total shown by the timer panel, and the
    /// callback run when it ends.
    /// </summary>
    bool isTimeUpdate = false;
    float totalTime = 0.0f;
    int maxtime = 0;
    System.Action timerOverAction = null;

    /// <summary>
    /// Runs in order: the build countdown, keeping the HUD timer attached or detached by
    /// visibility, the production tick, the one-second car and hero tick, then the subclass hook.
    /// The production interval is compared in hundredths: with a buff ratio of 0.2 the tick fires
    /// once timeforProduce reaches 0.8 seconds, and with no buff every second.
    /// </summary>
    public void Update() {
        TimerForBuildOrUpdate();

        if(isTimeUpdate) {
            if(structureData != null) {
                if(timer != null) {
                    timer.UpdateUI(structureData.BuildingTime, maxtime);
                    Vector2 tempvt = Camera.main.WorldToScreenPoint(timerPos.position);
                    timer.transform.position = tempvt;

                    // 判断时间面板是否处于屏幕内
                    if(!IsInScreen(gameObject)) {
                        ResourcesManager.AddBuildingTimeUI(timer);
                        timer = null;
                    }
                } else {
                    // 当建筑物进入屏幕内时，加载时间面板
                    if(IsInScreen(gameObject)) {
                        // The panel comes from a pool, goes under the HUD root, and gets the
                        // building's name.
                        timer = ResourcesManager.GetBuildTimeUI();
                        timer.transform.SetParent(UIManager.Instance.HudParent);
                        timer.Init(structureData.GetBuildingTemplate().GetName());
                    }
                }
            }
        }

        if(structureData.State_Animation != STATE_ANIM_PREVIEW
            && structureData.State_Animation != STATE_ANIM_CREATING
            && !GameMain.Instance.IsSpawnMapsStep()) {
            if(IsProduceStructure
                || IsFactoryStructure
                || IsBusinessStructure) {
                timeforProduce += Time.deltaTime;

                float ratio = GameMain.player.GetProduceBuffRatio(structureData.GetBuildingTemplate().buildingType);

                int time1 = (int)(timeforProduce * 100);
                int time2 = (int)((1 - ratio) * 100);
                if(time1 >= time2) {
                    timeforProduce = 0;
                    CheckProduceState();
                }
            }

            timeforRefresh += Time.deltaTime;

            if((int)timeforRefresh >= 1) {
                timeforRefresh = 0;
                if(IsProduceStructure
                    || IsFactoryStructure
                    || IsBusinessStructure) {
                    RunCar();
                }

                if(structureData.GetBuildingTemplate().smallType == (int)SmallType.HeroHouse) {
                    CheckEnteredHeroStrength();
                }
            }
        }

        updateOwn();
    }

    GameObject UI_hintnew = null;

    /// <summary>
    /// The hint object is loaded once and reused, and it is parented to timerPos each time. Type 0
    /// shows full, 1 tech and 2 diamond; any other value only moves the object back into place.
    /// </summary>
    void ShowHintNew(int _hinttype) {
        if(UI_hintnew == null) {
            UI_hintnew = ResourcesManager.LoadBuilding_Map("hint_new");
        }

        if(UI_hintnew) {
            UI_hintnew.transform.SetParent(timerPos);
            UI_hintnew.transform.localPosition = new Vector3(0, 0, -1);
            BuildingHintFullTechDiamond _bhftd = UI_hintnew.GetComponent<BuildingHintFullTechDiamond>();
            if(_bhftd != null) {
                switch(_hinttype) {
                    case 0:
                        _bhftd.ShowFull();
                        break;
                    case 1:
                        _bhftd.ShowTech();
                        break;
                    case 2:
                        _bhftd.ShowDiamond();
                        break;
                }
            }
        }
    }


    /// <summary>
    /// Called once per second for hero houses. While an entered hero has strength left, a drain of
    /// useHeroStrengthValue happens every useHeroStrengthTime seconds, clamped at 0. With 60 and 5,
    /// a hero at 12 drops to 7 after a minute, to 2 after two, and to 0 after three.
    /// </summary>
    public void CheckEnteredHeroStrength() {
        if(structureData.GetBuildingTemplate().canPutHero == 0) {
            return;
        }
        if(structureData.EnterHeroInsId == -1) {
            return;
        }
        HeroData heroData = ActorsManager.GetHeroData(structureData.EnterHeroInsId);
        if(heroData == null) {
            return;
        }
        if(heroData.strength <= 0) {
            return;
        }
        useHeroStrengthTime += 1;
        if(useHeroStrengthTime >= structureData.GetBuildingTemplate().useHeroStrengthTime) {
            useHeroStrengthTime = 0;
            heroData.strength -= structureData.GetBuildingTemplate().useHeroStrengthValue;
            if(heroData.strength <= 0) {
                heroData.strength = 0;
            }
        }
    }

    public int produceState {
        get {
            return structureData.produceState;
        }
        set {
            structureData.produceState = value;
        }
    }

    public bool IsProduceRun() {
        return produceState == PRODUCESTATE_RUN;
    }

    public bool IsProduceStop() {
        return produceState == PRODUCESTATE_STOP;
    }

    public bool IsProcudeNoPath() {
        return produceState == PRODUCESTATE_NOROAD;
    }

    /// <summary>
    /// A produce point always runs. A factory or business enters no-road when carryTimeMax is 0,
    /// and otherwise runs or stops depending on its materials. Other building types are left
    /// unchanged.
    /// </summary>
    public void CheckProduceStructureState() {
        if(IsProduceStructure) {
            SetProduceState(PRODUCESTATE_RUN);
        } else if(IsFactoryStructure || IsBusinessStructure) {
            if(carryTimeMax == 0) {
                SetProduceState(PRODUCESTATE_NOROAD);
                return;
            }

            if(CanProduce()) {
                SetProduceState(PRODUCESTATE_RUN);
            } else {
                SetProduceState(PRODUCESTATE_STOP);
            }
        }
    }

    /// <summary>
    /// Stores the state first and then runs its entry action. Entering run deducts the recipe
    /// materials, so the run state must be entered only once per cycle and only after CanProduce
    /// has passed.
    /// </summary>
    public void SetProduceState(int _newState) {
        produceState = _newState;

        switch(produceState) {
            case PRODUCESTATE_STOP:
                SetStopState();
                break;
            case PRODUCESTATE_RUN:
                SetRunState();
                break;
            case PRODUCESTATE_GATHER:
                SetGatherState();
                break;
            case PRODUCESTATE_OVER:
                SetOverState();
                break;
            case PRODUCESTATE_NOROAD:
                SetNoRoadState();
                break;
        }
    }

    /// <summary>
    /// Collects each recipe material the depot holds less of than needed and, only when something
    /// is missing, shows their icons on the state panel and repositions it.
    /// </summary>
    private void ShowMaterailsNeedHint() {
        List<int> materials = new List<int>();

        int[] metarials = GetMetarials();
        for(int i = 0; i < metarials.Length; i += 2) {
            int id = metarials[i];
            int count = metarials[i + 1];

            int haveCount = structureData.depot.GetItemCount(id);
            if(haveCount < count) {
                materials.Add(id);
            }
        }

        if(materials.Count > 0) {
            List<Sprite> materialIcons = new List<Sprite>();
            for(int i = 0; i < materials.Count; i++) {
                Sprite icon = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(materials[i]).icon);
                materialIcons.Add(icon);
            }
            GetProductionStatesObj();
            ui_ProductionStates?.SetMaterailHint(materialIcons.ToArray());
            RefreshBuildingStateHint(true);
        }
    }

    private void SetStopState() {
        if(!IsProduceStructure) {
            ShowMaterailsNeedHint();
        }

        SetStructureStopState();

        refreshProduceState?.Invoke();
    }

    /// <summary>
    /// Closes the state panel only when a route exists, deducts every material pair for
    /// non-producers, restarts the item countdown, and notifies both callbacks.
    /// </summary>
    private void SetRunState() {
        if(carryTimeMax != 0) {
            ui_ProductionStates?.Close();
        }

        if(!IsProduceStructure) {
            int[] metarails = GetMetarials();
            for(int i = 0; i < metarails.Length; i += 2) {
                int id = metarails[i];
                int count = metarails[i + 1];

                structureData.DeleteDepot(id, count);
            }
        }

        StartProduce();

        updateUI?.Invoke();

        refreshProduceState?.Invoke();
    }

    private void SetGatherState() {

    }

    /// <summary>
    /// Grants one finished batch. A business pays GetCoinCount into the bank's temporary coins and
    /// adds the template count to TempValue while the bank is not full. Other types add the
    /// base-plus-tech count of the current item to their own depot. The quest records the item id
    /// with the template count for a business and the larger count for the other types.
    /// </summary>
    public void SetOverState() {
        int id = maxBuildTemp.produceItems[CurrentProduceItemIndex].id;
        int count = maxBuildTemp.produceCount[CurrentProduceItemIndex];

        if(IsBusinessStructure) {
            if(GameDataManager.GetBank() != null) {
                GameDataManager.GetBank().AddTempCoin(GetCoinCount());
                if(!GameDataManager.GetBank().IsFull()) {
                    structureData.TempValue += count;
                }
            }
        } else {
            count = GetItemProcudeCount();
            structureData.AddDepot(id, count);
        }

        if(QuestionManager.Instance != null) {
            QuestionManager.Instance.AddProduceItem(id, count);
        }
    }

    /// <summary>
    /// Only shows the stopped panel; the state itself was already stored by SetProduceState.
    /// </summary>
    public void SetNoRoadState() {
        GetProductionStatesObj();
        ui_ProductionStates?.ShowStopState();
    }

    /// <summary>
    /// One production tick from Update, only in the player's own scene and for producing buildings.
    /// Stop tries to start, run counts down, gather takes two ticks, and over grants the batch
    /// through SetOverState and starts the next cycle. Gather calls SetProduceState(OVER), whose
    /// entry action grants the goods before ProcessProduceOver runs on the next tick.
    /// </summary>
    public void CheckProduceState() {
        if(!MapBuildingManager.Instance.IsMyScene) {
            return;
        }

        if(!IsProduceStructure && !IsFactoryStructure && !IsBusinessStructure) {
            return;
        }
        switch(produceState) {
            case PRODUCESTATE_STOP:
                ProcessStopState();
                break;
            case PRODUCESTATE_RUN:
                CheckProduceRun();
                break;
            case PRODUCESTATE_GATHER:
                if(timeforGather == 0) {
                    PlayGatherAnimation();
                } else {
                    SetProduceState(PRODUCESTATE_OVER);
                }
                timeforGather = 1;
                break;
            case PRODUCESTATE_OVER:
                ProcessProduceOver();
                break;
        }
    }

    /// <summary>
    /// A stopped produce point restarts on the next tick; a factory or business restarts only when
    /// its materials are present.
    /// </summary>
    public void ProcessStopState() {
        if(IsFactoryStructure || IsBusinessStructure) {
            if(CanProduce()) {
                SetProduceState(PRODUCESTATE_RUN);
            }
        } else {
            SetProduceState(PRODUCESTATE_RUN);
        }
    }

    //获取本次生产时间
    public int GetProduceTime() {
        // Base time of the current item reduced by the entered hero's skill percent when it
        // applies to this building type: 60 seconds with 25 percent gives 45.
        int time = maxBuildTemp.produceTime[CurrentProduceItemIndex];

        int ratio = 0;
        SpecialitySkillTemplate specialSkill = GetEnterHeroSpecialSkill();
        if(specialSkill != null) {
            if(specialSkill.triggerIndex == (int)GameConfig.SpecialSkiillTrigger.EnterHouse) {
                if(specialSkill.effectBuildTypes.Contains(structureData.GetBuildingTemplate().smallType)) {
                    ratio = specialSkill.addPercent;
                }
            }
        }

        return (int)(time * (1 - ratio / 100f));
    }

    /// <summary>
    /// Resets the countdown to the current item's base produceTime and lets the subclass start its
    /// run animation.
    /// </summary>
    private void StartProduce() {
        curItemProduceTimeMax = maxBuildTemp.produceTime[CurrentProduceItemIndex];
        curItemProduceTime = curItemProduceTimeMax;
        CheckAnimagionStartProduceRun();
    }

    /// <summary>
    /// Each tick removes 1 plus the speed bonus. With a base of 30, a hero bonus of 0.2 and a buff
    /// of 0.1, each tick removes 1.3, so 24 ticks bring it to zero or below and gather begins.
    /// </summary>
    private void CheckProduceRun() {
        curItemProduceTime -= 1 + GetProduceSpeed();

        UpdateProduceAnimation();

        if(curItemProduceTime <= 0) {
            timeforGather = 0;
            SetProduceState(PRODUCESTATE_GATHER);
        }
    }

    /// <summary>
    /// 获取当前生产速度（秒）
    /// </summary>
    /// <returns></returns>
    private float GetProduceSpeed() {
        //英雄技能
        float heroSkillRatio = 0f;

        // The result is the sum of the hero skill percent divided by 100 and the player's buff
        // ratio for this building type.
        SpecialitySkillTemplate specialSkill = GetEnterHeroSpecialSkill();
        if(specialSkill != null) {
            if(specialSkill.triggerIndex == (int)GameConfig.SpecialSkiillTrigger.EnterHouse) {
                if(specialSkill.effectBuildTypes.Contains(structureData.GetBuildingTemplate().smallType)) {
                    heroSkillRatio = specialSkill.addPercent / 100f;
                }
            }
        }

        float buildRatio = GameMain.player.GetProduceBuffRatio(structureData.GetBuildingTemplate().buildingType);

        return heroSkillRatio + buildRatio;
    }

    /// <summary>
    /// After a batch, a produce point restarts at once, while a factory or business restarts only
    /// when the next batch's materials are present.
    /// </summary>
    private void ProcessProduceOver() {
        if(IsProduceStructure) {
            SetProduceState(PRODUCESTATE_RUN);
        } else if(IsFactoryStructure || IsBusinessStructure) {
            if(CanProduce()) {
                SetProduceState(PRODUCESTATE_RUN);
            } else {
                SetProduceState(PRODUCESTATE_STOP);
            }
        }
    }

    /// <summary>
    /// A hero without strength gives no skill, so the bonuses above stop once
    /// CheckEnteredHeroStrength drains it to 0.
    /// </summary>
    public SpecialitySkillTemplate GetEnterHeroSpecialSkill() {
        HeroData heroData = ActorsManager.GetHeroData(structureData.EnterHeroInsId);
        if(heroData != null && heroData.strength > 0) {
            return TemplateDataManager.GetSpecialityTemplate(heroData.specialitySkill);
        }
        return null;
    }

    /// <summary>
    /// Returns the current recipe as flat pairs [id, count, id, count, ...], or null when the
    /// template has no recipes at all.
    /// </summary>
    private int[] GetMetarials() {
        if(maxBuildTemp.metrails.Count == 0) {
            return null;
        }
        return maxBuildTemp.metrails[CurrentProduceItemIndex];
    }


    /// <summary>
    /// True when every pair is met. For [5, 2, 9, 1] with 3 of item 5 and none of item 9, only one
    /// pair passes out of two, so the result is false. A building without recipes can always
    /// produce.
    /// </summary>
    public bool CanProduce() {
        int count = 0;

        int[] metarials = GetMetarials();
        if(metarials != null) {
            for(int i = 0; i < metarials.Length; i += 2) {
                int id = metarials[i];
                int value = metarials[i + 1];

                int haveNum = structureData.depot.GetItemCount(id);
                if(haveNum >= value) {
                    count += 1;
                }
            }

            return (count == metarials.Length / 2);
        }
        return true;
    }

    /// <summary>
    /// Checks the recipe at the given index instead of the current one; unlike the overload without
    /// an index, it returns false when the template has no recipes.
    /// </summary>
    public bool CanProduce(int index) {
        if(maxBuildTemp.metrails.Count == 0) {
            return false;
        }

        int count = 0;
        int[] metarials = maxBuildTemp.metrails[index];
        if(metarials != null) {
            for(int i = 0; i < metarials.Length; i += 2) {
                int id = metarials[i];
                int value = metarials[i + 1];

                int haveNum = structureData.depot.GetItemCount(id);
                if(haveNum >= value) {
                    count += 1;
                }
            }

            return (count == metarials.Length / 2);
        }
        return true;
    }

    /// <summary>
    /// Empty hooks that subclasses override to animate the start of production, its progress,
    /// gathering, and the stop state.
    /// </summary>
    public virtual void CheckAnimagionStartProduceRun() { }

    public virtual void UpdateProduceAnimation() { }

    public virtual void PlayGatherAnimation() { }

    public virtual void StopCurrentCropAnimation() { }

    public virtual void SetStructureStopState() { }

    /// <summary>
    /// Depth is recomputed only after the building moved more than 0.01 units (a squared distance
    /// of 0.0001) and is on screen.
    /// </summary>
    void LateUpdate() {
        if((mTransform.position - lastPos).sqrMagnitude > 0.0001) {
            lastPos = mTransform.position;

            if(!IsInScreen(gameObject)) {
                return;
            }

            UpdateZorder();
        }
    }

    /// <summary>
    /// Mirrors the subscriptions made in Awake and InitBuildData, returns the car and state panel
    /// to their pools, and stops coroutines.
    /// </summary>
    public void OnDestroy() {
        if(IsProduceStructure
            || IsFactoryStructure
            || IsBusinessStructure) {
            EventCenter.RemoveListener<bool>(EventCenter.EventType.RoadChange, RefreshProduceStateWithRoadchange);
        }

        HideMyCar();

        ui_ProductionStates?.Close();

        StopAllCoroutines();

        EventCenter.RemoveListener<int>(EventCenter.EventType.RewardedAdClosed, CheckAdsEvent);

        EventCenter.RemoveListener<int>(EventCenter.EventType.MoveMap, MoveMapProcess);

        EventCenter.RemoveListener<int[]>(EventCenter.EventType.ChangeStructureState, StateChange);
    }

    /// <summary>
    /// buildStartTime is not moved forward here, so each call subtracts the whole time elapsed
    /// since creation began.
    /// </summary>
    public void UpdateBuildingTime() {
        if(IsCreatingAnimState()) {
            structureData.BuildingTime = structureData.BuildingTime - (NetworkManager.GetCurrentTime() - buildStartTime);
        }
    }

    /// <summary>
    /// The model or scaffold follows isActive according to the state, and the hideFlag placeholders
    /// always take the opposite value.
    /// </summary>
    public void SetBuildingObjActive(bool isActive) {
        if(IsNormalAnimState()) {
            buildingGameObject.SetActive(isActive);
        }
        if(IsCreatingAnimState()) {
            building_CreatingObj.SetActive(isActive);
            SetBuildingEffectEnable(isActive);
        }

        foreach(GameObject hide in hideFlag) {
            hide.SetActive(!isActive);

        }
    }

    /// <summary>
    /// Spawns a car only for a producing building whose road path has at least 3 nodes and when the
    /// shared list holds 5 or fewer cars, so at most 6 cars exist at once. The car gets its level
    /// model and this building's instance id.
    /// </summary>
    public void CheckCar() {
        if(!IsProduceStructure && !IsFactoryStructure && !IsBusinessStructure) {
            return;
        }

        if(roadnodecount < 3) {
            return;
        }

        if(GameDataManager.cars.Count > 5) {
            return;
        }

        if(myCar == null) {
            GameObject car = ResourcesManager.SpawnCar(structureData.GetBuildingTemplate().Level);
            car.transform.SetParent(MapBuildingManager.Instance.GetMapParent());
            myCar = car.GetComponent<CarPathFinding>();
            myCar.structureInsId = structureData.instanceId;
            GameDataManager.cars.Add(myCar);
        }
    }

    /// <summary>
    /// Only home-city and the four crop types spawn NPCs, and only while on screen, with at most 6
    /// NPCs in total by the same count rule as cars. The model is picked at random from the names
    /// for the building's level, level 1 using row 0.
    /// </summary>
    public void CheckNpcs() {
        int bType = structureData.GetBuildingTemplate().smallType;
        if(bType != (int)SmallType.Building_HomeCity && bType != (int)SmallType.Building_CropA && bType != (int)SmallType.Building_CropB && bType != (int)SmallType.Building_CropC && bType != (int)SmallType.Building_CropD) {
            return;
        }

        if(!IsInScreen(gameObject)) {
            return;
        }

        if(GameDataManager.npcs != null && GameDataManager.npcs.Count > 5) {
            return;
        }

        int npcType = 0;
        switch(bType) {
            case (int)SmallType.Building_HomeCity:
                npcType = 0;
                break;
            case (int)SmallType.Building_CropA:
                npcType = 1;
                break;
            case (int)SmallType.Building_CropB:
                npcType = 2;
                break;
            case (int)SmallType.Building_CropC:
                npcType = 3;
                break;
            case (int)SmallType.Building_CropD:
                npcType = 4;
                break;
        }

        if(npcType > GameConfig.npcResNames.Length - 1) {
            npcType = GameConfig.npcResNames.Length - 1;
        }

        int npcLevel = (structureData.GetBuildingTemplate().Level - 1);

        string[] testNpcNames = GameConfig.npcResNames[npcLevel];
        int testnamesindex = UnityEngine.Random.Range(0, testNpcNames.Length);
        GameObject npc = ResourcesManager.SpawnNpcModel(testNpcNames[testnamesindex]);
        NpcPathFinding pathfind = npc.GetComponent<NpcPathFinding>();
        GameDataManager.npcs.Add(pathfind);
    }

    /// <summary>
    /// Finish sequence for a created building: it starts the walls' 0-second show and their
    /// 2-second play and hide, shows the model, plays fireworks, then sets the normal state, resets
    /// the current item timer, spawns the car, saves and refreshes the meters and bank.
    /// </summary>
    public void SetCompleteState() {
        //禁用效木
        SetBuildingEffectEnable(false);
        SetCompleteWallsEnable(true, 0);

        buildingGameObject.SetActive(true);

        //禁用显示建造中物体
        building_CreatingObj.SetActive(false);
        SetCompleteWallsEnable(false, 2);

        SetFireWorksEnable(true);

        // Must run before the switch to the normal state, because SetAnimState_Normal calls
        // RefreshProduceState, which reads carryTimeMax.
        ProcessCarryTimeMax();

        //恢复生产
        SetBuildingState(STATE_ANIM_NORMAL);

        //恢复生产进度
        curItemProduceTime = curItemProduceTimeMax;

        CheckCar();

        SetFocus(false);

        GameDataManager.SavePlayerData();

        if(UI_Guide.Instance != null) {
            if(UI_Guide.Instance.isGuide) {
                if(UI_Guide.Instance.waitStructureComplate) {
                    UI_Guide.Instance.runNextStep();
                }
            }
        }

        if(structureData.GetBuildingTemplate().IsWaterStructure()) {
            UI_HeadInfo.Instance.SetWaterMeter();
        }
        if(structureData.GetBuildingTemplate().IsSteamStructure()) {
            UI_HeadInfo.Instance.SetSteamMeter();
        }

        CheckProducts();

        if(structureData.GetBuildingTemplate().smallType == (int)SmallType.bank) {
            Bank _bank = this as Bank;
            if(_bank != null) {
                _bank.RefreshGoldHint();
            }
        }

        GameMain.player.wareHouseDepot.RefreshLimitCountOneGrid();

        UI_build_SpeedupAndEnter.Instance?.Close();
    }

    /// <summary>
    /// Records every product whose openLevel is at or below the building's level as opened, so each
    /// upgrade adds the newly unlocked items.
    /// </summary>
    public void CheckProducts() {
        if(!IsProduceStructure && !IsFactoryStructure && !IsBusinessStructure) {
            return;
        }
        //查看产出物品是否是第一次产出
        for(int i = 0; i < maxBuildTemp.produceItems.Count; i++) {
            if(maxBuildTemp.openLevel[i] <= structureData.level) {
                //如果对应等级的建筑已经建造， 将要生产的物品加入图鉴
                LocalDataManager.AddOpenProductItemId(maxBuildTemp.produceItems[i].id);
            }
        }
    }

    /// <summary>
    /// Fireworks are switched off by a coroutine two seconds after being enabled; StopAllCoroutines
    /// in CreatSucc would cancel a pending switch-off.
    /// </summary>
    public void SetFireWorksEnable(bool enabled) {
        for(int i = 0; i < Fireworks.Length; i++) {
            UnityArmatureComponent firework = Fireworks[i];
            firework.gameObject.SetActive(enabled);
            if(enabled) {
                firework.animation.Play();
            }
        }
        if(enabled) {
            StartCoroutine(CloseFireWorks());
        }
    }

    private IEnumerator CloseFireWorks() {
        yield return new WaitForSeconds(2);

        for(int i = 0; i < Fireworks.Length; i++) {
            Fireworks[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the construction effects that accompany the scaffold.
    /// </summary>
    public void SetBuildingEffectEnable(bool enabled) {
        foreach(UnityArmatureComponent effect_building in effects_Building) {
            effect_building.gameObject.SetActive(enabled);
        }
    }

    /// <summary>
    /// Enabling restarts each click effect's animation from the beginning.
    /// </summary>
    public void SetClickEffectEnable(bool enabled) {
        foreach(UnityArmatureComponent effect_click in effects_Click) {
            effect_click.gameObject.SetActive(enabled);
            if(enabled) {
                effect_click.animation.Reset();
                effect_click.animation.Play();
            }
        }
    }

    public void SetCompleteWallsEnable(bool enabled, int time) {
        StartCoroutine(PlayWallAnims(time, enabled));
    }

    /// <summary>
    /// Disabling plays the wall animations first and hides the walls after the delay; enabling just
    /// waits the delay and shows them.
    /// </summary>
    IEnumerator PlayWallAnims(float time, bool enabled) {
        if(!enabled) {
            if(wallsAnimations == null) {
                yield return null;
            }

            foreach(Animation anim in wallsAnimations) {
                if(anim) {
                    anim.Play();
                }
            }
        }

        yield return new WaitForSeconds(time);
        foreach(GameObject wall in walls) {
            wall.SetActive(enabled);
        }
    }

    /// <summary>
    /// The bounce animation plays only when focus turns on, not on repeated focus; outlines and
    /// click effects follow the flag each time.
    /// </summary>
    public void SetFocus(bool isfocus) {
        if(isfocus && !IsFocus) {
            animation.Play();
        }
        SetOutlineEnabled(isfocus);
        IsFocus = isfocus;
        SetClickEffectEnable(IsFocus);
    }

    /// <summary>
    /// Null entries from children without Outline are skipped.
    /// </summary>
    void SetOutlineEnabled(bool enabled) {
        if(outlines == null) {
            return;
        }
        foreach(Outline outline in outlines) {
            if(outline != null) {
                outline.enabled = enabled;
            }
        }
    }

    //发送位置检测消息，地砖检测结果判断
    public void CheckCanPutState() {
        // Hints are drawn at sorting order 2 when every tile is free and at order 10 otherwise.
        if(IsAllTileHintOK()) {
            for(int i = 0; i < okHints.Length; i++) {
                okHints[i].GetComponent<SpriteRenderer>().sortingOrder = 2;
            }
        } else {
            for(int i = 0; i < okHints.Length; i++) {
                okHints[i].GetComponent<SpriteRenderer>().sortingOrder = 10;
            }
        }
    }

    public bool CanPutDown() {
        return IsAllTileHintOK();
    }

    //地砖检测，改变显示
    private bool IsAllTileHintOK() {
        // Samples each hint half a tile above its position, turns the hint and its first child
        // green or red, and counts the buildable cells. It returns true only when all cells can be
        // built on, and an empty hint list counts as true.
        int canPut = 0;
        for(int i = 0; i < okHints.Length; i++) {
            Vector2 gridInt = GameMain.Instance.MouseGridCoOrds(Camera.main.WorldToScreenPoint(new Vector3(okHints[i].transform.position.x, okHints[i].transform.position.y + GameConfig.TileHeightHalf)));
            okHints[i].GetComponent<SpriteRenderer>().color = new Color(MapBuildingManager.Instance.CanBuild(gridInt) ? 0 : 1, MapBuildingManager.Instance.CanBuild(gridInt) ? 1 : 0, 0);
            okHints[i].transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(MapBuildingManager.Instance.CanBuild(gridInt) ? 0 : 1, MapBuildingManager.Instance.CanBuild(gridInt) ? 1 : 0, 0);

            if(MapBuildingManager.Instance.CanBuild(gridInt)) {
                canPut++;
            }
        }
        return canPut == okHints.Length;
    }

    //建筑物位置信息保存
    public Vector3Int[] GetGridsMapPosition() {
        // Each footprint cell gets the occupied flag, except the cell under the door, which gets
        // the door flag from GetDoorGrid; SetBuildingGridFlag receives this array.
        List<Vector3Int> gridPosList = new List<Vector3Int>();
        for(int i = 0; i < okHints.Length; i++) {
            Vector2 grid = GameMain.Instance.MouseGridCoOrds(Camera.main.WorldToScreenPoint(new Vector3(okHints[i].transform.position.x, okHints[i].transform.position.y + GameConfig.TileHeightHalf)));
            gridPosList.Add(new Vector3Int((int)grid.x, (int)grid.y, (int)MapTileFlag.MAPFLAG_OCCUPIED));
        }

        Vector3Int doorFlag = GetDoorGrid();

        for(int i = 0; i < gridPosList.Count; i++) {
            Vector3 gridFlag = gridPosList[i];
            if(doorFlag.x == gridFlag.x && doorFlag.y == gridFlag.y) {
                gridPosList[i] = doorFlag;
            }
        }

        return gridPosList.ToArray();
    }

    /// <summary>
    /// Returns the road tile just outside the door. A left door facing right-down steps one in x,
    /// and facing left-down steps one in y; a right door does the reverse. For a door at (10, 7), a
    /// left door facing right-down gives (9, 7) and facing left-down gives (10, 8).
    /// </summary>
    public Vector3Int GetDoorRoadMappos() {
        Vector2 doorMapXY = GetGridPosition(door);
        int mapX = (int)doorMapXY.x;
        int mapY = (int)doorMapXY.y;

        int offX = 0;
        int offY = 0;
        if(doorDirection == GameConfig.TileFlag.MAPFLAG_DOORLEFT) {
            if(structureData.direction == DIR_RIGHT_DOWN) {
                offX = 1;
            } else {
                offY = 1;
            }
        } else if(doorDirection == GameConfig.TileFlag.MAPFLAG_DOORRIGHT) {
            if(structureData.direction == DIR_RIGHT_DOWN) {
                offY = 1;
            } else {
                offX = 1;
            }
        }

        return new Vector3Int(mapX - offX, mapY + offY, (int)MapTileFlag.MAPFLAG_NORMAL);
    }

    //keydoor位置信息
    public Vector3Int GetDoorGrid() {
        // Chooses the door-up or door-down flag from the door side and facing, which mirror each
        // other; any other door side keeps the plain occupied flag.
        Vector2Int keydoorPos = new Vector2Int((int)GetGridPosition(door).x, (int)GetGridPosition(door).y);

        int flag = (int)MapTileFlag.MAPFLAG_OCCUPIED;

        if(doorDirection == GameConfig.TileFlag.MAPFLAG_DOORLEFT) {
            if(structureData.direction == DIR_RIGHT_DOWN) {
                flag = (int)MapTileFlag.MAPFLAG_BUILDINGDOORUP;
            } else {
                flag = (int)MapTileFlag.MAPFLAG_BUILDINGDOORDOWN;
            }
        } else if(doorDirection == GameConfig.TileFlag.MAPFLAG_DOORRIGHT) {
            if(structureData.direction == DIR_RIGHT_DOWN) {
                flag = (int)MapTileFlag.MAPFLAG_BUILDINGDOORDOWN;
            } else {
                flag = (int)MapTileFlag.MAPFLAG_BUILDINGDOORUP;
            }
        }

        return new Vector3Int(keydoorPos.x, keydoorPos.y, flag);
    }

    //检查地砖价格，减少财富
    public bool ProcessPrice() {
        // Checks in order: town hall level, build count limit for the current town hall level,
        // water, steam, coins and the two items. The first failure shows a message and returns
        // false before anything is taken. Water and steam checks are skipped for buildings that
        // produce them and are never deducted. On success the coins and both items are removed.
        BuildingTemplate buildingTemplate = structureData.GetBuildingTemplate();

        int needCoin = buildingTemplate.payMoney;
        int needWater = buildingTemplate.water;
        int needSteam = buildingTemplate.steam;
        int needProsperity = buildingTemplate.needProsperity;
        int needItem1Id = buildingTemplate.needItem1Id;
        int needItem1Count = buildingTemplate.needItem1Count;
        int needItem2Id = buildingTemplate.needItem2Id;
        int needItem2Count = buildingTemplate.needItem2Count;

        int haveMoney = GameMain.player.goldCoin;

        if(GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level < buildingTemplate.needCitycenterLevel) {
            UIManager.Instance.ShowRemind(string.Format(TextConstant.NeedCitycenterLevel, buildingTemplate.needCitycenterLevel));
            return false;
        }

        // limitCreateCount is indexed by town hall level minus 1, so a level 1 town hall reads
        // entry 0.
        if(GameDataManager.GetStructureCount(buildingTemplate) >= buildingTemplate.limitCreateCount[GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level - 1]) {
            UIManager.Instance.ShowRemind(TextConstant.BuildingIsLimit);
            return false;
        }

        if(needWater > GameMain.player.WaterValue() && !buildingTemplate.IsWaterStructure()) {
            StartCoroutine("ShowRemind", TextConstant.NotEnoughWater);
            return false;
        }

        if(needSteam > GameMain.player.SteamValue() && !buildingTemplate.IsSteamStructure()) {
            StartCoroutine("ShowRemind", TextConstant.NotEnoughSteam);
            return false;
        }

        if(needCoin > haveMoney) {
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
            return false;
        }

        if(needItem1Id > -1 && needItem1Count > GameMain.player.bag.GetItemCountByTemplateId(needItem1Id)) {
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughMaterial);
            return false;
        }
        if(needItem2Id > -1 && needItem2Count > GameMain.player.bag.GetItemCountByTemplateId(needItem2Id)) {
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughMaterial);
            return false;
        }

        GameMain.player.DelGoldCoin(needCoin);

        GameMain.player.bag.DelGameItemByTemplateId(needItem1Id, needItem1Count, true);
        GameMain.player.bag.DelGameItemByTemplateId(needItem2Id, needItem2Count, true);

        MtaForGame.TrackCoinsPrice("CreateStructure", needCoin);

        return true;
    }

    /// <summary>
    /// Shared grid lookup: projects the point half a tile above the object to the screen and asks
    /// GameMain for the grid cell under it.
    /// </summary>
    private Vector2 GetGridPosition(GameObject go) {
        return GameMain.Instance.MouseGridCoOrds(Camera.main.WorldToScreenPoint(new Vector3(go.transform.position.x, go.transform.position.y + GameConfig.TileHeightHalf)));

    }

    /// <summary>
    /// Hints and shadows are shown together and only while editing or placing.
    /// </summary>
    public void SetHintEnabled(bool enabled) {
        if(okHints != null) {
            for(int i = 0; i < okHints.Length; i++) {
                if(okHints[i] != null) {
                    okHints[i].SetActive(enabled);
                }
            }
        }
        if(shadows != null) {
            for(int i = 0; i < shadows.Length; i++) {
                if(shadows[i] != null) {
                    shadows[i].SetActive(enabled);
                }
            }
        }
    }

    /// <summary>
    /// Leaves edit mode by resetting the model and scaffold to the origin, removing the lift from
    /// the effects, restoring the hint positions, recomputing the travel time for the new spot,
    /// showing the state panel and saving.
    /// </summary>
    public void SetControlState_Normal() {
        structureData.State_Control = STATE_CONTROL_NORMAL;
        SetHintEnabled(false);
        buildingGameObject.transform.localPosition = new Vector3(0, 0, buildingGameObject.transform.localPosition.z);
        building_CreatingObj.transform.localPosition = new Vector3(0, 0, building_CreatingObj.transform.localPosition.z);

        foreach(UnityArmatureComponent effect_building in effects_Building) {
            effect_building.transform.localPosition -= new Vector3(0, EditState_OffsetY, 0);
        }

        for(int i = 0; i < okHints.Length; i++) {
            okHints[i].transform.localPosition = okHintPos[i];
        }

        ProcessCarryTimeMax();

        ui_ProductionStates?.Show();

        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Listener for road changes: recomputes the travel time and refreshes the produce state and
    /// its panel.
    /// </summary>
    public void RefreshProduceStateWithRoadchange(bool isRefreshPosition = false) {
        if(IsProduceStructure || IsFactoryStructure || IsBusinessStructure) {
            carryTimeMax = GetCarCarryTime();

            RefreshProduceState(isRefreshPosition);
        }
    }

    /// <summary>
    /// Mostly updates the panel: it shows the stopped state without a route, shows missing
    /// materials, or closes the panel while running. Only the no-road state changes state, going to
    /// run or stop once a route exists. The panel is repositioned unless it was closed.
    /// </summary>
    public void RefreshProduceState(bool isRefreshPosition = false) {
        bool refreshStateIconPosition = true;

        if(IsProduceStructure) {
            if(carryTimeMax == 0) {
                GetProductionStatesObj();
                ui_ProductionStates?.ShowStopState();
            } else {
                ui_ProductionStates?.Close();
                refreshStateIconPosition = false;
            }
        } else if(IsFactoryStructure || IsBusinessStructure) {
            if(IsProduceStop()) {
                if(carryTimeMax == 0) {
                    GetProductionStatesObj();
                    ui_ProductionStates?.ShowStopState();
                } else {
                    ShowMaterailsNeedHint();
                }
            } else if(IsProduceRun()) {
                GetProductionStatesObj();
                ui_ProductionStates?.Close();
                refreshStateIconPosition = false;
            } else if(IsProcudeNoPath()) {
                if(carryTimeMax == 0) {
                    GetProductionStatesObj();
                    ui_ProductionStates?.ShowStopState();
                } else if(CanProduce()) {
                    SetProduceState(PRODUCESTATE_RUN);
                } else {
                    ui_ProductionStates?.Close();

                    SetProduceState(PRODUCESTATE_STOP);
                }
            }
        }

        if(refreshStateIconPosition) {
            RefreshBuildingStateHint(isRefreshPosition);
        }
    }

    /// <summary>
    /// Gets a pooled panel only once and parents it under the pivot on every call.
    /// </summary>
    private void GetProductionStatesObj() {
        if(ui_ProductionStates == null) {
            ui_ProductionStates = ResourcesManager.GetProduceStateUI();
        }
        ui_ProductionStates.transform.SetParent(speedUpProducePivot.transform);
    }

    /// <summary>
    /// For models without an armature, the panel is counter-rotated against the building's y
    /// rotation so it does not turn with the building. Its z is -2, or 2 for left-down models, and
    /// is applied only when a position refresh is requested.
    /// </summary>
    public void RefreshBuildingStateHint(bool isRefreshPosition = false) {
        if(ui_ProductionStates == null) {
            return;
        }

        float moveZ = -2f;

        if(buildingArmature == null) {
            ui_ProductionStates.transform.localEulerAngles = Vector3.zero;

            if(structureData.direction == DIR_LEFT_DOWN) {
                moveZ = 2f;
            }

            ui_ProductionStates.transform.localEulerAngles = new Vector3(0f, -base.transform.eulerAngles.y, 0f);
        }

        if(isRefreshPosition) {
            ui_ProductionStates.transform.position = new Vector3(speedUpProducePivot.transform.position.x, speedUpProducePivot.transform.position.y, moveZ);
        }
    }

    /// <summary>
    /// Calling this again while editing does nothing, which keeps the lift from being added twice.
    /// It records the current cell for CancelPutDown, lifts the visuals, sets z to -2, and returns
    /// the timer and car to their pools. It hides the panel, shows the building, and reports the
    /// edit to the guide if the guide waits for this building type.
    /// </summary>
    public void SetControlState_Edit() {
        if(structureData.State_Control == STATE_CONTROL_EDITING) {
            return;
        }

        lastNormalPos.Set(structureData.mapX, structureData.mapY, 0);

        Debug.Log(">>>>>>>>>>>>>>>>>>>SetControlState_Edit LastNormalPos = " + lastNormalPos + "  pos = " + MapBuildingManager.Instance.GetWorldPosByMapXY((int)lastNormalPos.x, (int)lastNormalPos.y));

        structureData.State_Control = STATE_CONTROL_EDITING;
        SetHintEnabled(true);
        buildingGameObject.transform.localPosition = new Vector3(0, EditState_OffsetY, buildingGameObject.transform.localPosition.z);
        building_CreatingObj.transform.localPosition = new Vector3(0, EditState_OffsetY, building_CreatingObj.transform.localPosition.z);

        foreach(UnityArmatureComponent effect_building in effects_Building) {
            effect_building.transform.localPosition += new Vector3(0, EditState_OffsetY, 0);
        }

        for(int i = 0; i < okHints.Length; i++) {
            okHints[i].transform.localPosition = okHintPos[i] + new Vector2(0, EditState_OffsetY);
        }

        mTransform.localPosition = new Vector3(mTransform.localPosition.x, mTransform.localPosition.y, -2);

        if(timer != null) {
            ResourcesManager.AddBuildingTimeUI(timer);
            timer = null;
        }

        HideMyCar();

        ui_ProductionStates?.Hide();

        SetBuildingObjActive(true);

        if(UI_Guide.Instance != null) {
            if(UI_Guide.Instance.isGuide) {
                if(UI_Guide.Instance.limitEditModeWaitBuildSmalltype == structureData.GetBuildingTemplate().smallType) {
                    UI_Guide.Instance.StopRepeatTeachAnimation();
                    int[] tempArr = {GameConfig.GUIDE_WAITEVETN_WaitBuildToEditMode, structureData.GetBuildingTemplate().smallType};
                    EventCenter.Broadcast<int[]>(EventCenter.EventType.ChooseSoldierForGuide, tempArr);
                }
            }
        }
    }

    /// <summary>
    /// Returns the car to the pool of cars for this building's level and removes it from the shared
    /// list.
    /// </summary>
    public void HideMyCar() {
        if(myCar != null) {
            ResourcesManager.AddCar(myCar.gameObject, structureData.GetBuildingTemplate().Level);
            GameDataManager.cars.Remove(myCar);
            myCar = null;
        }
    }

    /// <summary>
    /// Stores the state and runs its entry. For a factory or business the missing-materials hint
    /// appears in the normal state and the panel closes otherwise. Entering upgrading calls the
    /// public StartUpgrade, which takes the time from the next level.
    /// </summary>
    public void SetBuildingState(int state) {
        structureData.State_Animation = state;

        switch(structureData.State_Animation) {
            case STATE_ANIM_PREVIEW:
                SetAnimState_Preview();
                break;
            case STATE_ANIM_CREATING:
                SetAnimState_Creating();
                break;
            case STATE_ANIM_NORMAL:
                SetAnimState_Normal();
                break;
            case STATE_ANIM_UPGRADING:
                StartUpgrade();
                break;
        }

        if(IsFactoryStructure || IsBusinessStructure) {
            if(structureData.State_Animation == STATE_ANIM_NORMAL) {
                ShowMaterailsNeedHint();
            } else {
                ui_ProductionStates?.Close();
            }
        }

        LastAnimState = structureData.State_Animation;
    }

    /// <summary>
    /// Restores a saved state without resetting the remaining time: creation and upgrade restart
    /// the countdown with the template's upgradeTime only as the total shown by the panel, while
    /// BuildingTime keeps its saved value. A home-city building finishes at once, and the normal
    /// state goes through SetBuildingState.
    /// </summary>
    public void ResumeBuildingState(int state) {
        structureData.State_Animation = state;

        switch(structureData.State_Animation) {
            case STATE_ANIM_CREATING:
                mTransform.localPosition = new Vector3(mTransform.localPosition.x, mTransform.localPosition.y, GetZorder());
                UpdateZorder();
                buildingGameObject.transform.localPosition = new Vector3(0, 0, buildingGameObject.transform.localPosition.z);

                structureData.level = structureData.GetBuildingTemplate().Level;

                if(structureData.GetBuildingTemplate().buildingType == (int)EGridType.HomeCity) {
                    CreateSuccWithoutEffect();
                } else {
                    SetBuildingEffectEnable(true);
                    SetCompleteWallsEnable(false, 0);
                    buildingGameObject.SetActive(false);
                    building_CreatingObj.SetActive(true);
                    isUpgrading = true;
                    if(structureData.GetBuildingTemplate().smallType == (int)SmallType.LeadershipBureau) {
                        structureData.techList = TechCenter.InitTechnologyInstances();
                    }
                    int tempbuildtime = structureData.GetBuildingTemplate().upgradeTime;
                    StartUpgrade(tempbuildtime, structureData.GetBuildingTemplate().GetName(), CreatSucc);
                }

                break;
            case STATE_ANIM_NORMAL:
                SetBuildingState(STATE_ANIM_NORMAL);
                break;
            case STATE_ANIM_UPGRADING:
                //更改等级信息
                structureData.level = structureData.GetBuildingTemplate().Level;
                isUpgrading = true;
                int buildTime = structureData.GetBuildingTemplate().upgradeTime;
                StartUpgrade(buildTime, structureData.GetBuildingTemplate().GetName(), SetUpgradeSucc);

                GameDataManager.SavePlayerData();

                break;
        }

        LastAnimState = structureData.State_Animation;
    }

    /// <summary>
    /// These four checks compare the stored animation state with one constant each.
    /// </summary>
    public bool IsCreatingAnimState() {
        return structureData.State_Animation == STATE_ANIM_CREATING;
    }

    public bool IsUpgradingAnimState() {
        return structureData.State_Animation == STATE_ANIM_UPGRADING;
    }

    public bool IsNormalAnimState() {
        return structureData.State_Animation == STATE_ANIM_NORMAL;
    }

    public bool IsPreviewAnimState() {
        return structureData.State_Animation == STATE_ANIM_PREVIEW;
    }

    /// <summary>
    /// Preview shows the finished model lifted by the edit offset with no effects or walls, and
    /// hides the bank's coin hint.
    /// </summary>
    private void SetAnimState_Preview() {
        SetBuildingEffectEnable(false);
        //关闭效果
        SetClickEffectEnable(false);
        SetCompleteWallsEnable(false, 0);
        //启用显示正常物体
        buildingGameObject.SetActive(true);
        //禁用显示建造中物体
        building_CreatingObj.SetActive(false);
        //设置正常物体位置[向上飘一点]
        buildingGameObject.transform.localPosition = new Vector3(0, EditState_OffsetY, 0);

        if(structureData.GetBuildingTemplate().smallType == (int)SmallType.bank) {
            Bank bank = this as Bank;
            if(bank && bank.goldcoinhint) {
                bank.goldcoinhint.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts construction: it sets depth, records the start time and level, and starts the
    /// countdown from BuildingTime with CreatSucc as the callback. A home-city building finishes at
    /// once and skips the bank part.
    /// </summary>
    private void SetAnimState_Creating() {
        //设置当前Z轴
        mTransform.localPosition = new Vector3(mTransform.localPosition.x, mTransform.localPosition.y, GetZorder());
        //更新Z轴
        UpdateZorder();
        //设置建造开始时间
        buildStartTime = NetworkManager.GetCurrentTime();
        //设置正常物体位置[回到正常位置]
        buildingGameObject.transform.localPosition = new Vector3(0, 0, 0);

        //创建中的建筑物等级
        structureData.level = structureData.GetBuildingTemplate().Level;

        if(structureData.GetBuildingTemplate().buildingType == (int)EGridType.HomeCity) {
            CreateSuccWithoutEffect();
            return;
        } else {
            SetBuildingEffectEnable(true);
            SetCompleteWallsEnable(false, 0);
            buildingGameObject.SetActive(false);
            building_CreatingObj.SetActive(true);
            isUpgrading = true;
            if(structureData.GetBuildingTemplate().smallType == (int)SmallType.LeadershipBureau) {
                structureData.techList = TechCenter.InitTechnologyInstances();
            }
            StartUpgrade(structureData.BuildingTime, structureData.GetBuildingTemplate().GetName(), CreatSucc);
        }

        if(structureData.GetBuildingTemplate().smallType == (int)SmallType.bank) {
            Bank bank = this as Bank;
            if(bank && bank.goldcoinhint) {
                bank.goldcoinhint.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets depth, plays the idle animation, shows click effects, hides hints, resets the model and
    /// scaffold, records the current cell, and refreshes the produce panel at its new position.
    /// </summary>
    private void SetAnimState_Normal() {
        UpdateZorder();

        mTransform.localPosition = new Vector3(mTransform.localPosition.x, mTransform.localPosition.y, GetZorder());
        //播放正常建筑动画
        animation.Play();
        //启用效果
        SetClickEffectEnable(true);
        //禁用地砖
        SetHintEnabled(false);

        buildingGameObject.transform.localPosition = new Vector3(0, 0, buildingGameObject.transform.localPosition.z);
        building_CreatingObj.transform.localPosition = new Vector3(0, 0, building_CreatingObj.transform.localPosition.z);
        lastNormalPos.Set(structureData.mapX, structureData.mapY, 0);

        Debug.Log("==========================SetAnimState_Normal LastNormalPos = " + lastNormalPos + "  pos = " + MapBuildingManager.Instance.GetWorldPosByMapXY((int)lastNormalPos.x, (int)lastNormalPos.y));

        RefreshProduceState(true);
    }

    /// <summary>
    /// Depth grows with the pivot's world y: it is the y multiplied by MathTools.m_tan30, plus 50.
    /// </summary>
    public float GetZorder() {
        return pivotTrans.position.y * MathTools.m_tan30 + 50f;
    }

    /// <summary>
    /// While editing, the depth is one less than the normal value.
    /// </summary>
    public void UpdateZorder() {
        int layer = 0;

        if(structureData.State_Control == STATE_CONTROL_EDITING) {
            layer = -1;
        }

        mTransform.localPosition = new Vector3(mTransform.localPosition.x, mTransform.localPosition.y, GetZorder() + layer);
    }

    void OnDrawGizmos() {
    }

    /// <summary>
    /// Confirms placement: a preview starts construction, the guide finishes the building at once,
    /// and otherwise the normal state is restored. It then writes the footprint to the map, counts
    /// a near-road placement when road tiles surround the building, reports to the guide and saves.
    /// </summary>
    public void PutDown() {
        //计算建筑物运输时间
        ProcessCarryTimeMax();

        if(IsPreviewAnimState()) {
            SetBuildingState(STATE_ANIM_CREATING);
        } else if(UI_Guide.Instance != null && UI_Guide.Instance.isGuide) {
            SetCompleteState();
        } else {
            SetAnimState_Normal();
        }

        lastNormalPos.Set(structureData.mapX, structureData.mapY, 0);

        Debug.Log("&&&&&&&&&&&&&&&&&& putdown lastNormalPos = " + lastNormalPos + "  pos = " + MapBuildingManager.Instance.GetWorldPosByMapXY((int)lastNormalPos.x, (int)lastNormalPos.y));

        //更新矩阵地图信息
        UpdateGridFlag();

        List<Vector3Int> grids = GameDataManager.GetRoundRoadsMappos(structureData.instanceId);

        if(grids.Count > 0) {
            QuestionManager.Instance.AddMoveStructureNearRoad(structureData.GetBuildingTemplate().smallType, 1);
        }

        if(UI_Guide.Instance != null) {
            if(UI_Guide.Instance.isGuide) {
                if(UI_Guide.Instance.currentSmalltypeForPutNearRoad == structureData.GetBuildingTemplate().smallType) {
                    if(UI_Guide.Instance.IsWaitPutStructureNearRoadFinished()) {
                        int[] tempArr1 = {GameConfig.GUIDE_WAITEVENT_WaitPutSmallTypeBuildNearRoad, structureData.GetBuildingTemplate().smallType, grids.Count > 0 ? 1 : 0};
                        EventCenter.Broadcast<int[]>(EventCenter.EventType.ChooseSoldierForGuide, tempArr1);
                    }
                    if(carryTimeMax > 0) {
                        int[] tempArr2 = {structureData.GetBuildingTemplate().smallType};
                        EventCenter.Broadcast<int[]>(EventCenter.EventType.StructureCanReachDepot, tempArr2);
                    }
                }
            }
        }

        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Compares template ids rather than levels, so it treats ids as ordered by level.
    /// </summary>
    public bool IsLimitLevel() {
        int limitLevelId = structureData.GetBuildingTemplate().limitLevelId;
        return structureData.GetBuildingTemplate().id >= limitLevelId;
    }

    /// <summary>
    /// The item at selIndex can be chosen once the level reaches its openLevel.
    /// </summary>
    public bool CanOpenProduceItem(int selIndex) {
        int openLevel = maxBuildTemp.openLevel[selIndex];
        return structureData.level >= openLevel;
    }

    /// <summary>
    /// Only templates with canDestroy == 1 can be removed, and a hero house cannot while the player
    /// still has its entered hero.
    /// </summary>
    public bool CanDestroy() {
        bool _canDestroy = true;

        if(structureData.GetBuildingTemplate().canDestroy == 1) {
            if(structureData.GetBuildingTemplate().smallType == (int)SmallType.HeroHouse) {
                int heroInsId = structureData.EnterHeroInsId;
                if(GameMain.player.GetHero(heroInsId) != null) {
                    _canDestroy = false;
                } else {
                    _canDestroy = true;
                }
            } else {
                _canDestroy = true;
            }
        } else {
            _canDestroy = false;
        }

        return _canDestroy;
    }

    /// <summary>
    /// While editing, a normal or creating building returns to lastNormalPos with its previous
    /// direction, leaves edit mode and rewrites its footprint, and a preview is destroyed. In every
    /// case it then fixes depth, the bank flag, near-road quest counting, the guide event and the
    /// panel, and saves.
    /// </summary>
    public void CancelPutDown() {
        Debug.Log(structureData.State_Control + " CancelPutDown  " + structureData.State_Animation);

        if(structureData.State_Control == STATE_CONTROL_EDITING) {
            switch(structureData.State_Animation) {
                case STATE_ANIM_NORMAL:
                case STATE_ANIM_CREATING:
                    mTransform.position = MapBuildingManager.Instance.GetWorldPosByMapXY((int)lastNormalPos.x, (int)lastNormalPos.y);

                    structureData.mapX = (int)lastNormalPos.x;
                    structureData.mapY = (int)lastNormalPos.y;

                    Debug.Log("######################## lastNormalPos = " + lastNormalPos + "  pos = " + mTransform.position + " data pos " + structureData.MapPosition() + " structureData.lastDirection = " + structureData.lastDirection);

                    mTransform.localPosition = new Vector3(mTransform.localPosition.x, mTransform.localPosition.y, GetZorder());

                    if(buildingArmature == null) {
                        // Models without an armature turn 0 or 180 degrees around y; armature
                        // models are mirrored with flipX instead.
                        mTransform.eulerAngles = new Vector3(0, 180 * structureData.lastDirection, 0);
                    } else {
                        buildingArmature.armature.flipX = structureData.lastDirection == DIR_LEFT_DOWN;
                    }

                    structureData.direction = structureData.lastDirection;

                    SetControlState_Normal();
                    SetClickEffectEnable(true);
                    animation.Play();
                    UpdateGridFlag();

                    break;
                case STATE_ANIM_PREVIEW:
                    Destroy(gameObject);
                    break;
            }
        }

        UpdateZorder();

        if(structureData.GetBuildingTemplate().smallType == (int)SmallType.bank) {
            Bank bank = this as Bank;
            bank?.RefreshFlagPos();
        }

        List<Vector3Int> grids = GameDataManager.GetRoundRoadsMappos(structureData.instanceId);

        if(grids.Count > 0) {
            QuestionManager.Instance.AddMoveStructureNearRoad(structureData.GetBuildingTemplate().smallType, 1);
        }

        if(UI_Guide.Instance != null) {
            if(UI_Guide.Instance.isGuide) {
                if(UI_Guide.Instance.currentSmalltypeForPutNearRoad == structureData.GetBuildingTemplate().smallType) {
                    if(UI_Guide.Instance.IsWaitPutStructureNearRoadFinished()) {
                        int[] tempArr7 = {GameConfig.GUIDE_WAITEVENT_WaitPutSmallTypeBuildNearRoad, structureData.GetBuildingTemplate().smallType, grids.Count > 0 ? 1 : 0};
                        EventCenter.Broadcast<int[]>(EventCenter.EventType.ChooseSoldierForGuide, tempArr7);
                    }
                }
            }
        }

        RefreshProduceState();

        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Writes the footprint and door flags from GetGridsMapPosition into the map.
    /// </summary>
    public void UpdateGridFlag() {
        MapBuildingManager.Instance.SetBuildingGridFlag(GetGridsMapPosition());
    }

    /// <summary>
    /// Both colour helpers use 33 percent opacity.
    /// </summary>
    public void SetTileHintGreen(GameObject hint) {
        if(hint != null) {
            SpriteRenderer spriteRenderer = hint.GetComponent<SpriteRenderer>();
            if(spriteRenderer != null) {
                spriteRenderer.color = new Color(0, 1, 0, 0.33f);
            }
        }
    }

    public void SetTileHintRed(GameObject hint) {
        if(hint != null) {
            SpriteRenderer spriteRenderer = hint.GetComponent<SpriteRenderer>();
            if(spriteRenderer != null) {
                spriteRenderer.color = new Color(1, 0, 0, 0.33f);
            }
        }
    }

    /// <summary>
    /// Removes "_UI" and "(Clone)" from the object name: "farm_UI(Clone)" becomes "farm".
    /// </summary>
    public string BuildingName {
        get {
            return gameObject.name.Replace("_UI", "").Replace("(Clone)", "");
        }
    }

    public bool CanDrop() {
        return IsAllTileHintOK();
    }

    /// <summary>
    /// Only arms the countdown: it stores the total for the panel and the callback and clears the
    /// second accumulator. BuildingTime must already hold the remaining seconds, and the name is
    /// not used.
    /// </summary>
    private void StartUpgrade(int _time, string _name, System.Action action = null) {
        maxtime = _time;
        isTimeUpdate = true;
        timerOverAction = action;

        totalTime = 0;
    }

    /// <summary>
    /// Lowers BuildingTime by one each full second. During the guide it stays paused while the
    /// guide waits for the building to complete. At zero or below TimeOver runs and the accumulator
    /// is cleared there.
    /// </summary>
    private void TimerForBuildOrUpdate() {
        if(!isTimeUpdate) {
            return;
        }

        totalTime += Time.deltaTime;

        if(totalTime >= 1f) {
            if(UI_Guide.Instance != null) {
                if(UI_Guide.Instance.isGuide) {
                    if(!UI_Guide.Instance.waitStructureComplate) {
                        structureData.BuildingTime -= 1;
                    }
                } else {
                    structureData.BuildingTime -= 1;
                }
            } else {
                structureData.BuildingTime -= 1;
            }

            if(structureData.BuildingTime <= 0) {
                TimeOver();
                return;
            }

            totalTime = 0;
        }
    }

    /// <summary>
    /// The countdown is stopped before the callback runs, so a callback that starts a new countdown
    /// leaves it running.
    /// </summary>
    public void TimeOver() {
        totalTime = 0f;
        isTimeUpdate = false;
        if(timerOverAction != null) {
            timerOverAction();
        }
        if(UI_build_townhall.Instance != null) {
            UI_build_townhall.Instance.RefreshQueue();
        }

        GameMain.player.RefreshBuildQueue();
    }

    /// <summary>
    /// Arguments are [target, enable flag]. A target is a timer type matched with a specific
    /// smallType or with this instance id, and it picks hint type 0, 1 or 2. Other buildings ignore
    /// the event. Disabling moves the hint far off screen instead of destroying it.
    /// </summary>
    public virtual void StateChange(int[] _args) {
        int targetId = _args[0];
        bool enable = _args[1] == 1 ? true : false;
        int typeForHint = 0;

        if(targetId == (int)TimerType.Timer_Click_Bank && structureData.GetBuildingTemplate().smallType == 4) {
            typeForHint = 0;
        } else if(targetId == (int)TimerType.Click_Texiaoo && structureData.GetBuildingTemplate().smallType == (int)SmallType.LeadershipBureau) {
            typeForHint = 1;
        } else if(targetId == (int)TimerType.Timer_Click_HeroHouse && structureData.GetBuildingTemplate().smallType == 5) {
            typeForHint = 2;
        } else if(structureData.instanceId == targetId) {
            typeForHint = 0;
        } else {
            return;
        }

        if(enable) {
            ShowHintNew(typeForHint);
        } else {
            if(UI_hintnew != null) {
                UI_hintnew.transform.position = new Vector3(-999f, -999f);
            }
        }
    }

    /// <summary>
    /// Gather buildings can be shown only once the player's opened area index reaches their level.
    /// </summary>
    public bool IsGather() {
        return structureData.GetBuildingTemplate().smallType == (int)SmallType.Gather;
    }

    public bool CanShowGather() {
        return structureData.GetBuildingTemplate().Level <= GameMain.player.OpenAreaIndex;
    }
}
