/*
 * Holds the saved state of one map building and links it to a live Structure scene object and a
 * BuildingTemplate, neither of which is serialized. InitStructure, or InitStructureForFriend for a
 * friend's map, loads the prefab, links object and data both ways, places the object on the map
 * and restores animation and production state. ComputeOfflineGain then treats LoginTime minus
 * LogoutTime as offline seconds: it finishes or shortens build timers, restores hero strength and
 * reports offline production. AddDepot and DeleteDepot change per-item StructureDepot counts and
 * switch the building's produce state when the current item reaches the depot limit or drops below
 * it. The same source also holds a tavern config with a per-level lookup and plain queue and
 * technology records.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Entry for a structure build queue; Reset returns it to the same values a new instance starts
/// with.
/// </summary>
public class StructureBuildQueueInstance
{
	public int duration;
	public int needTownhallLevel;
	public int structureInstanceId = -1;
	public int hadAdsSpeedup;

	/// <summary>
	/// Clears the entry back to structureInstanceId -1 with every other field zero, matching the
	/// field initializers.
	/// </summary>
	public void Reset()
	{
		structureInstanceId = -1;
		duration = 0;
		needTownhallLevel = 0;
		hadAdsSpeedup = 0;
	}
}

/// <summary>
/// Saved building state. The building and template fields are NonSerialized, so after loading they
/// are null until SetStructure or InitStructure and GetBuildingTemplate or SetBuildingTemplate fill
/// them again.
/// </summary>
[Serializable]
public class StructureData
{
    public int mapX;////X坐标，每个格子占1x1，从左上角为1
    public int mapY;////位置，格子id为x+y*地图宽度，单位像素，中心点为实际位置
    public int instanceId;////唯一性id
    public string resourceName;//资源名
    public int id;//template id
    public int level;////建筑等级
    /// <summary>
    /// CanOpenInfoUI returns false whenever this is 1.
    /// </summary>
    public int State_Control;/////控制状态0 允许自由操作，1 操作滞后式带时间完成 0 为建筑初始建造状态 1 为建筑升级状态*/
    public int State_Animation;//动画播放，
    public string StructurName ="";
    /// <summary>
    /// Remaining time of the current build or upgrade state: ComputeOfflineGain subtracts offline
    /// seconds from it, or sets it to 1 once the offline time covers it.
    /// </summary>
    public int BuildingTime;///当前状态持续时间
    public int direction;
    public int lastDirection;
    public Car car = new Car();	//npc车信息，
    public List<TechnologyInstance>	techList = new List<TechnologyInstance>(); //科技识安城堡科技列表

    ////生产建筑专用--之后动画控制可以移动入动画控制部分代码
    public float curItemProduceTime;
    public float curItemProduceTimeMax;
    /// <summary>
    /// Used as an index into maxBuildTemp.produceItems, produceTime and produceCount, so it must be
    /// in range for all three arrays.
    /// </summary>
    public int CurrentProduceItemIndex;
    /// <summary>
    /// GetOfflineTime returns LoginTime minus LogoutTime, and ComputeOfflineGain uses that
    /// difference as seconds.
    /// </summary>
    public int LoginTime;
    public int LogoutTime;
    public StructureDepot depot;  /////生产建筑仓库，暂时设定生产建筑只能生产一种物品，深度以此定制
    public int produceState;      /////生产建筑状态, 0 正常制造 1 暂停制造
    /// <summary>
    /// Set by SetStructure or InitStructure. ComputeOfflineGain, CanOpenInfoUI, CanUpgrade and
    /// UpdateBuildingDirection dereference it without a null check, so they must only be called
    /// after it is linked.
    /// </summary>
    [NonSerialized] private Structure building;
    /// <summary>
    /// Cached by GetBuildingTemplate. ComputeOfflineGain, CanOpenInfoUI and CanUpgrade also read
    /// this field directly, so it must already be loaded when they run.
    /// </summary>
    [NonSerialized] private BuildingTemplate template;
    public int TempValue;////临时用途，之后此类数据需要分离管理
    public JiuguanData jiuguanData = new JiuguanData();
    /// <summary>
    /// Instance id of the hero living here, with -1 meaning none. SetHerohouseFinded sets it.
    /// </summary>
    public int EnterHeroInsId = -1;
    public int AdsCanShowcountEveryDay;
    public int AdsCanSpeedupCreateAndUpgrade;
    
    /// <summary>
    /// Creates the depot for new instances. AddDepot and DeleteDepot recreate it if loading left it
    /// null.
    /// </summary>
    public  StructureData()
    {
        depot = new StructureDepot();
    }

	/// <summary>
	/// Binds the hero and this house to each other by id, puts the hero in the Rest state and, if
	/// an armature exists, plays its animation at index 1. The hero must be non-null.
	/// </summary>
	public void SetHerohouseFinded(HeroData hero)
	{
		EnterHeroInsId = hero.instanceId;
		hero.SetHeroHouse(instanceId);

		hero.SetHeroState(GameConfig.HeroWorkState.Rest);
		if (building != null && building.buildingArmature != null)
		{ 
			building.buildingArmature.animation.Play(building.buildingArmature.animation.animationNames[1]); 
		}
	}

	/// <summary>
	/// After adding, a produce or factory building sends StateChange with flag 1 if the added item
	/// is the current product and its count has reached limitCapacity. For example, with limit 99
	/// and count 95, adding 10 is clamped by Add to 99, and 99 &gt;= 99 sends 1.
	/// </summary>
	public void AddDepot(int _id, int _count)
	{
		if (depot == null)
		{
			depot = new StructureDepot();
		}
		depot.Add(_id, _count);
        //checkif productfull
        if (building != null) {
             if(building.IsProduceStructure || building.IsFactoryStructure){
				int currentId = building.maxBuildTemp.produceItems[CurrentProduceItemIndex].id;
                if(depot.GetItemCount(_id) >= depot.limitCapacity && _id == currentId){
                    // The second array element is 1 when the current item is full and 0 when it is
                    // below the limit, as in DeleteDepot and CheckCurrentProduceItemFull.
                    building.StateChange(new int[2]{instanceId, 1});
                }
             }
        }
    }

    /// <summary>
    /// Mirrors AddDepot: after deleting, it sends flag 0 if the current product's count is below
    /// the limit. The result of Delete is ignored, so flag 0 is also sent when nothing was removed
    /// but the count is already below the limit.
    /// </summary>
    public void DeleteDepot(int _id, int _count)
    {
        if (depot == null) {
            depot = new StructureDepot();
        }
        depot.Delete(_id, _count);
        if (building != null) {
             if(building.IsProduceStructure || building.IsFactoryStructure){
                int currentId = building.maxBuildTemp.produceItems[CurrentProduceItemIndex].id;
                if(depot.GetItemCount(_id) < depot.limitCapacity && _id == currentId){
                    building.StateChange(new int[2]{instanceId, 0});
                }
             }
        }
    }

    /// <summary>
    /// Recomputes the full flag for the current product and always sends it, whether 0 or 1.
    /// AddDepot and DeleteDepot each send only one direction. It skips the update when maxBuildTemp
    /// or produceItems is null.
    /// </summary>
    public void CheckCurrentProduceItemFull()
    {
        if(building != null){
            if(building.IsProduceStructure || building.IsFactoryStructure){
                if(building.maxBuildTemp != null && building.maxBuildTemp.produceItems != null){
                    int curItemId = building.maxBuildTemp.produceItems[CurrentProduceItemIndex].id;
                    bool isfull = depot.GetItemCount(curItemId) >= depot.limitCapacity;
                    building.StateChange(new int[2]{instanceId, isfull?1:0});
                }
            }
        }
    }

    /// <summary>
    /// The result is not clamped, so it is negative when LogoutTime is later than LoginTime.
    /// </summary>
    public int GetOfflineTime()
    {
        int delta = LoginTime-LogoutTime;
        return delta;
    }

    /// <summary>
    /// Applies the offline time in one of two ways. A building that is creating or upgrading gets
    /// its timer advanced and its state resumed. Any other building gets tech and tavern checks,
    /// hero strength recovery and a production count.
    /// </summary>
    public void ComputeOfflineGain()
    {
        int offlineSeconds = GetOfflineTime();
        if (building.IsCreatingAnimState() || building.IsUpgradingAnimState())
        {
            // The build finished while offline. BuildingTime is set to 1, so the resumed state has
            // a minimal time left. For example, with BuildingTime 300, 500 offline seconds give 1
            // and 120 offline seconds give 180.
            if (offlineSeconds >= BuildingTime)
            {                
                if (building.IsCreatingAnimState())
                {
                    // Reports the finished construction to QuestionManager three times: once with
                    // the template level, once with level 0, and once as a creation count.
                    MonoSingletion<QuestionManager>.Instance.AddStructure(GetBuildingTemplate().smallType, GetBuildingTemplate().Level, 1);
                     MonoSingletion<QuestionManager>.Instance.AddStructure(GetBuildingTemplate().smallType,0, 1);
                    MonoSingletion<QuestionManager>.Instance.AddCreateStructure(GetBuildingTemplate().smallType,1);
                    // For a new smallType 1 building with no resident, a hero without a house is
                    // looked up and moved in.
                    if (GetBuildingTemplate().smallType == 1 )
                    {
						if (EnterHeroInsId == -1)
						{
						      HeroData hero = GameDataManager.FindNoHouseHero();
							  if (hero != null)
							  {
								 SetHerohouseFinded(hero);
							  }
						}
					}
                    BuildingTime = 1;
                }
                else if (building.IsUpgradingAnimState())
                {
                    BuildingTime = 1;
                }
                Debug.Log("State_Animation>>>>>11111111111111111111>>>>: offlineSeconds =  " + offlineSeconds + "  buildtime = " + BuildingTime + "  buildingstate = " + State_Animation);
            }
            else
            {
                BuildingTime = BuildingTime - offlineSeconds;
            }
            // Runs whether or not the timer finished, restoring the saved State_Animation before
            // products are checked.
            building.ResumeBuildingState(State_Animation);
            building.CheckProducts();            
        }
        else
        {
            // The casts throw if the building component for smallType 11 or 16 is not a TechCenter
            // or a Jiuguan.
            if (template.smallType == 11)
            {
                ((TechCenter)building).CheckOffline(offlineSeconds);
            }
            else if (template.smallType == 16)
            {
                ((Jiuguan)building).CheckOffline(offlineSeconds);
            }
            // A resting resident hero of a smallType 1 building regains strength for each full
            // recovery period. For example, 1000 offline seconds with recoveryHpTime 300 and
            // recoveryHpValue 5 give 1000/300 = 3, times 5, which is 15, capped at strengthMax. A
            // recoveryHpTime of 0 throws.
            if (GetBuildingTemplate().smallType == 1 )
            {
				if (EnterHeroInsId != -1)
				{
					int heroInstanceId = EnterHeroInsId;
					if (heroInstanceId > -1)
					{
						HeroData hero = GameMain.player.GetHero(heroInstanceId);
						if (hero != null)
						{
							if (hero.IsRestState() == true)
							{
								int recoverTime = GetBuildingTemplate().recoveryHpTime;
								int recoverValue = GetBuildingTemplate().recoveryHpValue;
								int gain = offlineSeconds / recoverTime * recoverValue;

								hero.strength += gain;
								if (hero.strength > hero.strengthMax)
								{ 
									hero.strength = hero.strengthMax;
								}
							}
						}
					}
				}
			}

            // Buildings that cannot produce stop here, before the production step.
            if (template.canProduce == 0) {
                return;
            }
             if(building.IsProduceStructure || building.IsFactoryStructure || building.IsBusinessStructure){
                /////生产建建筑单独处理 计算离线收取奖励
                 curItemProduceTime -= offlineSeconds;
                 // A negative value means the current item would have finished offline, so the
                 // timer restarts at 2.
                 if(curItemProduceTime < 0)
                 {
                     curItemProduceTime = 2;
                 }
                // The item id comes from the produceAllItemsBuildingLevelId template, while time
                // and count come from building.maxBuildTemp. InitStructure loads maxBuildTemp from
                // that same id when canProduce is 1 and the id is positive.
                int curItemId = StructureTemplateManager.GetBuildingData(template.produceAllItemsBuildingLevelId).produceItems[CurrentProduceItemIndex].id;
                int produceTime = building.maxBuildTemp.produceTime[CurrentProduceItemIndex];
                int produceCount = building.maxBuildTemp.produceCount[CurrentProduceItemIndex];
                // Counts whole production cycles. For example, 700 offline seconds with
                // produceTime 60 and produceCount 2 give floor(11.67) = 11, times 2, which is 22.
                // That count is only reported to QuestionManager; the depot is not changed here.
                int gainItemCount = (int)(Math.Floor((float)offlineSeconds / (float)produceTime)) * produceCount;
                GameItemTemplate curGameItemInfo = ItemTemplateManager.GetGameItemTemplate(curItemId);
                MonoSingletion<QuestionManager>.Instance.AddProduceItem(curItemId, gainItemCount);
            }
        }
    }

    public void SetStructure(Structure structure)
    {
        building = structure;
    }

    public Structure GetStructure()
    {
        return building;
    }

    /// <summary>
    /// Loads the template by id on first use and then caches it, so a later change to id does not
    /// refresh the cache. This path does not apply depot or car capacities.
    /// </summary>
    public BuildingTemplate GetBuildingTemplate()
    {
        if (template == null)
        {
            template = StructureTemplateManager.GetBuildingData(id);
        }
        return template;
    }

    /// <summary>
    /// Replaces the cached template and copies its stock into the depot limit and its carVehicle
    /// value into the car depot limit, skipping either depot when it is null.
    /// </summary>
    public void SetBuildingTemplate(BuildingTemplate template)
    {
        this.template = template;
        if (depot != null)
        {
            depot.limitCapacity = template.stock;
        }
        if (car != null && car.depot != null)
        {
            car.depot.limitCapacity = this.template.carVehicle;
        }
    }

    public Vector2Int MapPosition()
    {
        return new Vector2Int(mapX, mapY);
    }

    /// <summary>
    /// Returns false when State_Control is 1. A normal-state building whose template has an empty
    /// UIName and whose smallType is not 54 gets the info panel shown here, and the method returns
    /// false. Every other case returns true.
    /// </summary>
    public bool CanOpenInfoUI()
    {
        if (State_Control != 1)
        {
            if (template.UIName.Equals("") && building.IsNormalAnimState() && template.smallType != 54)
            {
                UI_build_ViewInformation.Instance.ShowInfo(building, building.transform.position);
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks, in order, the animation state, the maximum level, coins, then prosperity for
    /// smallType 13 or the town hall level for others, then both item costs. The first failure
    /// shows a reminder and returns false. On success it also spends the coins and items and tracks
    /// the coin cost, so each true result charges the player once.
    /// </summary>
    public bool CanUpgrade()
    {
        BuildingTemplate nextTemplate = StructureTemplateManager.GetBuildingData(GetBuildingTemplate().nextLevelId);
        if (!building.IsNormalAnimState())
        {
            UIManager.Instance.ShowRemind(TextConstant.Upgrade_Cannot_State);
            return false;
        }
        // Reads the template field, which the GetBuildingTemplate call above has already filled.
        if (template.nextLevelId < 0)//最大等级
        {
            UIManager.Instance.ShowRemind(TextConstant.StructureLimitLevel);
            return false;
        }
        if (nextTemplate.payMoney > GameMain.player.goldCoin)//金钱
        {
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
            return false;
        }
        if (GetBuildingTemplate().smallType == 13)
        {
            if (nextTemplate.needProsperity > GameDataManager.ProsperityValue)//繁荣度
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughProsperity);
                return false;
            }

        }
        else
        {
            if (nextTemplate.needCitycenterLevel > GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level)//本城等级
            {
                UIManager.Instance.ShowRemind(String.Format(TextConstant.NeedCitycenterLevel, nextTemplate.needCitycenterLevel.ToString()));
                return false;
            }
           
        }
        int needStoneHaveCount = GameMain.player.bag.GetItemCountByTemplateId(nextTemplate.needItem1Id);
        if (nextTemplate.needItem1Count > needStoneHaveCount)//物品1
        {
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughMaterial);
            return false;
        }
        int needWoodHaveCount = GameMain.player.bag.GetItemCountByTemplateId(nextTemplate.needItem2Id);
        if (nextTemplate.needItem2Count > needWoodHaveCount)//物品2
        {
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughMaterial);
            return false;
        }
        GameMain.player.DelGoldCoin(nextTemplate.payMoney);
        GameMain.player.bag.DelGameItemByTemplateId(nextTemplate.needItem1Id, nextTemplate.needItem1Count, true);
        GameMain.player.bag.DelGameItemByTemplateId(nextTemplate.needItem2Id, nextTemplate.needItem2Count, true);
        MtaForGame.TrackCoinsPrice("UpgradeStructure", nextTemplate.payMoney);
        return true;
    }

    /// <summary>
    /// Casting truncates toward zero, so a map position of 3.7 becomes 3.
    /// </summary>
    public void SetStructureData(Vector2 mapPos, Vector3 worldPos, string resname)
    {
        mapX = (int)mapPos.x;
        mapY = (int)mapPos.y;
        resourceName = resname;
    }

    /// <summary>
    /// Without an armature, the object turns by 180 degrees times direction on Y: 0 degrees for
    /// direction 0 and 180 degrees for direction 1. With an armature it flips on X only when
    /// direction is 1.
    /// </summary>
    public void UpdateBuildingDirection()
    {
        if (building.buildingArmature == null)
        {
            building.transform.eulerAngles = new Vector3(0, 180 * direction, 0);
        }
        else
        {
            building.buildingArmature.armature.flipX = direction == 1;
        }
    }

    /// <summary>
    /// Same placement as InitStructure but under the friend map parent. It skips the grid flags,
    /// the model swap, the production setup, the car and NPC checks and the animation restore.
    /// </summary>
    public void InitStructureForFriend()
    {
        SetBuildingTemplate(StructureTemplateManager.GetBuildingData(id));
        GameObject buildObj = ResourcesManager.LoadBuilding_Map(resourceName);
        building = buildObj.GetComponent<Structure>();
        building.structureData = this;
        buildObj.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY(mapX, mapY);
        buildObj.transform.SetParent(MapBuildingManager.Instance.GetFrientMapParent());
        UpdateBuildingDirection();
    }

    /// <summary>
    /// Order matters: the template is set first so depot limits apply, the prefab is linked both
    /// ways before positioning, the model is swapped before the direction is applied, and
    /// production templates are loaded before the produce-state calls at the end.
    /// </summary>
    public void InitStructure()
    {
        SetBuildingTemplate(StructureTemplateManager.GetBuildingData(id));
        GameObject buildObj = ResourcesManager.LoadBuilding_Map(resourceName);
        building = buildObj.GetComponent<Structure>();
        building.structureData = this;
        buildObj.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY(mapX, mapY);
        buildObj.transform.SetParent(MapBuildingManager.Instance.GetStructureParent());

        /////兼容领主专用建筑外观 会有点蛋疼的继承关系调整

        if (GetBuildingTemplate().smallType == 1 && level > 1)
        {
            // For smallType 1 above level 1, the first child model is destroyed and the template's
            // sceneModel is loaded in its place. The armature reference is then taken from the new
            // model and drawn at sorting order 4.
            MonoBehaviour.Destroy(building.buildGameObjectParent.transform.GetChild(0).gameObject);
            GameObject mainModel = ResourcesManager.LoadBuilding_Map(GetBuildingTemplate().sceneModel);
            mainModel.transform.SetParent(building.buildGameObjectParent.transform);
            mainModel.transform.localPosition = Vector3.zero;
            building.buildingGameObject = mainModel;
            building.buildingArmature = building.buildingGameObject.GetComponent<DragonBones.UnityArmatureComponent>();
            building.buildingArmature.sortingOrder = 4;
        }

        // Runs after the swap so that a flip applies to the new armature.
        UpdateBuildingDirection();

        if (template.canProduce == 1 && template.produceAllItemsBuildingLevelId > 0)
        {
            building.maxBuildTemp = StructureTemplateManager.GetBuildingData(template.produceAllItemsBuildingLevelId);
            building.gameItems = building.maxBuildTemp.produceItems;
        }
        // Marks the grid cells the building covers on the map.
        MapBuildingManager.Instance.SetBuildingGridFlag(building.GetGridsMapPosition());
        if (template.canProduce == 1)
        {
            // The returned bool is discarded here.
            building.IsCreatingAnimState();
        }
        building.CheckCar();
        building.CheckNpcs();
        // A resident hero restores the index 1 animation, the same one SetHerohouseFinded plays.
        if (template.smallType == 1 && EnterHeroInsId != -1)
        {
			if (building.buildingArmature != null)
			{
                building.buildingArmature.animation.Play(building.buildingArmature.animation.animationNames[1]);
            }
        }
        building.CheckAnimagionStartProduceRun();
        building.IsProduceStop();
        building.RefreshProduceState(true);
    }
}

/// <summary>
/// Item counts for a building, with one shared limit that applies to each item id. The limit is 99
/// until SetBuildingTemplate sets it from the template stock.
/// </summary>
public class StructureDepot
{
    private int _limitcapacity = 99;////马厩，仓库等建筑物的仓库空间的值
    public int limitCapacity
    {
        get { return _limitcapacity; }
        set { _limitcapacity = value;}
    }
    private List<StructureDepotGrid> _grids;
    public List<StructureDepotGrid> Grids
    {
        get { return _grids; }
        set { _grids = value; }
    }

    public StructureDepot()
    {
        _grids = new List<StructureDepotGrid>();
    }

    public void ClearDepot()
    {
        _grids.Clear();
    }

    /// <summary>
    /// Returns the count of the first grid with this id, or 0 if there is none.
    /// </summary>
    public int GetItemCount(int _id)
    {
        foreach(var gird in _grids)
        {
            if (gird.id == _id)
            {
                return gird.count;
            }
        }
        return 0;
    }

    /// <summary>
    /// Moves the grids for itemId to the front. Their sortIndex is raised to 99 for a descending
    /// sort and then reset to 0, even if it was not 0 before. List.Sort is unstable, so grids with
    /// equal sortIndex may change order.
    /// </summary>
    public void Sort(int itemId)
    {
        for (int i = 0; i < _grids.Count; i++)
        {
            if (_grids[i].id == itemId)
            {
                _grids[i].sortIndex = 99;
            }
        }
        _grids.Sort(delegate(StructureDepotGrid a, StructureDepotGrid b)
        {
            return -a.sortIndex.CompareTo(b.sortIndex);
        });
        for (int i = 0; i < _grids.Count; i++)
        {
            if (_grids[i].id == itemId)
            {
                _grids[i].sortIndex = 0;
            }
        }
    }

    /// <summary>
    /// Formats the count against the limit, for example "40/99".
    /// </summary>
    public string GetItemCountStr(int _id)
    {
        return String.Format("{0}/{1}", GetItemCount(_id), limitCapacity);
    }

    /////马厩buff满一批物资时数量数量限制
    public int GetItemCanputCount(int _id)
    {
        // Adds up every grid with this id and returns the limit minus the total. The result is
        // negative if the limit was lowered below the stored count.
        int tempcount = 0;
        for (int i = 0; i < _grids.Count; i++)
        {
            if (_grids[i].id == _id)
            {
                tempcount += _grids[i].count;
            }
        }
        return _limitcapacity - tempcount;
    }

    /// <summary>
    /// Clamps the amount to the limit, then adds it to the first grid with this id and clamps the
    /// sum. For example, with limit 99, a grid of 90 plus 20 becomes 99. If no grid has the id, a
    /// new grid is appended. Negative amounts are not checked.
    /// </summary>
    public void Add(int _id, int _count)
    {
        if (_count > _limitcapacity)
        {
            _count = _limitcapacity;
        }
        StructureDepotGrid grid = new StructureDepotGrid()
        {
            id = _id,
            count = _count,
        };
        if (_grids.Count == 0)
        {
            _grids.Add(grid);
        }
        else
        {
            for (int i = 0; i < _grids.Count; i++)
            {
                StructureDepotGrid gird = _grids[i];
                if (gird.id != _id)
                {
                    continue;
                }
                gird.count += _count;
                if (gird.count > _limitcapacity)
                {
                    gird.count = _limitcapacity;
                }
                return;
            }
            _grids.Add(grid);
        }
    }

    /// <summary>
    /// Only the first grid with this id is used. If it holds at least the amount, the amount is
    /// subtracted, the grid is removed at zero, and the method returns true. If it holds less,
    /// nothing changes and the method returns false, as it also does when the id is absent or the
    /// depot is empty.
    /// </summary>
    public bool Delete(int _id, int _count)
    {
        if (_grids.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < _grids.Count; i++)
        {
            StructureDepotGrid gird = _grids[i];
            if (gird.id != _id)
            {
                continue;
            }
            if (gird.count >= _count)
            {
                gird.count -= _count;
                if (gird.count == 0)
                {
                    _grids.RemoveAt(i);
                }
                return true;
            }
            return false;
        }
        return false;
    }
}

public class StructureDepotGrid
{
    public int id;//物品ID
    public int count;//数量
    public int sortIndex;//仓库绘制顺序
}
/// <summary>
/// Tavern settings. InitConfigs builds a lookup by level in which the first entry for a level wins.
/// GetConfig returns null for a missing level or before InitConfigs has run.
/// </summary>
public class TavernConfig
{
    /// <summary>
    /// 品质限制
    /// </summary>
    public List<TavernQualityOpenInfo> qualityOpenInfo = new List<TavernQualityOpenInfo>();
    /// <summary>
    /// 抽卡价格
    /// </summary>
    public List<TavernRefreshPrice> refreshPrice = new List<TavernRefreshPrice>();

    private Dictionary<int,TavernQualityOpenInfo> configs = new Dictionary<int, TavernQualityOpenInfo>();

    public TavernQualityOpenInfo GetConfig(int level)
    {
        TavernQualityOpenInfo config = null;
        configs.TryGetValue(level, out config);
        return config;
    }

    public void InitConfigs()
    {
        configs.Clear();
        for (var i = 0; i < qualityOpenInfo.Count; ++i)
        {
            int level = qualityOpenInfo[i].level;
            if (!configs.ContainsKey(level)){
                configs.Add(level, qualityOpenInfo[i]);
            }
        }
    }
}
public class TavernQualityOpenInfo
{
    public int level;
    public int qualityMin;
    public int qualityMax;
    public int[] ratio;
    public int[] price;
}

public class TavernRefreshPrice
{
    public int refreshCount;
    public int itemid;
    public int itemcount;
}
public class TechnologyInstance
{
	// 实例ID
	public int instanceId;
	// 科技等级
	public int level;
	// 科技模板ID
	public int templateId;
	// 升级所需秒数
	public int upgradeSeconds;
}
