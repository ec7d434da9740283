/*
 * Holds the player's saved progress and the operations that change it: currencies, bag, heroes,
 * quests, build queues, ad production buffs, prop gifts and museum collections. Most mutators
 * update the matching UI text or hint and then call GameDataManager.SavePlayerData, so each change
 * is persisted as it happens. Build queue slots 0 to 2 are always usable, while slots from index 3
 * only accept work while their duration is later than NetworkManager.GetCurrentTime. Item ids 269
 * and 270 are treated as gold coins and diamonds across AddBag and the currency methods.
 * MuseumItemData tracks per-item counts for one museum template and works out how many full sets
 * are owned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerData
{
    
    public int goldCoin;

    public int diamond;

    public Bag bag;

    public int OpenAreaIndex;

    public string playerHeadIcon;

    /// <summary>
    /// One entry per head icon in GameConfig.HeadIconsItemIds; 1 marks an unlocked icon, set by the
    /// constructor for index 0 and by AddBag for head icon items.
    /// </summary>
    public int[] playerHeadsState; 

    public List<HeroData> herosData = new List<HeroData>();

    public List<MapcopyLevelInstance> mapcopylevels = new List<MapcopyLevelInstance>();

    public WareHouseDepot wareHouseDepot = new WareHouseDepot();

    /// <summary>
    /// Slot -1 and guide id 1 are the starting values for a new player.
    /// </summary>
    public int currentGuideStepIndex = -1;
    public int currentGuideId = 1;
    public int isGuided;
    public int isFightGuided;

    public int lastSaveTime;//上一次保存时间

    //---------- 建筑升级相关数据 ----------//
    public List<SoldierUpgradeInstance> soldierUpgradeInstances = new List<SoldierUpgradeInstance>();

    //建筑广告生产buff  1造币厂  2热水管  3充能电池  4冰水分离器 5锯木头 开采钻头 
    public ProduceBuff[] produceBuffs = new ProduceBuff[6];

    //道具礼包领取状态  
    public int[] propGiftState = new int[15];

    public float GoldcoinAverageValue; 
    //每天分享视频获取免费钻石次数
    public int adsGetDiamonCount;

    /// <summary>
    /// Replaced in the constructor, where each slot gets its needed town hall level from
    /// GameConfig.buildQueueConfig.
    /// </summary>
    public StructureBuildQueueInstance[] buildQueues = new StructureBuildQueueInstance[5];

    public int friendVisitState = 0;//访问小伙伴状态  0  1可领取  2已领取

    public int HeroCount;//到目前位置获得了多少英雄

    public List<QuestionInstance> dailyQuests = new List<QuestionInstance>();
    /// <summary>
    /// Reward steps for finishing 5, 8 and 12 daily quests; RefreshDailyQuestStepState only raises
    /// them from 0 to 1.
    /// </summary>
    public int[] dailyQuestStepState = new int[3];

    public QuestionInstance mainQuestInstance = new QuestionInstance();
    public List<QuestionInstance> questions = new List<QuestionInstance>();

    public List<MuseumItemData> museumItems = new List<MuseumItemData>();

    public PlayerData()
    {
        // Starting balances for a new save: 50000 coins and 100 diamonds, with the first head icon
        // unlocked below.
        goldCoin = 50000;
        diamond = 100;       
        bag = new Bag();
        OpenAreaIndex = 0;

        //建筑广告生产buff
        for (int i = 0; i < produceBuffs.Length; i++)
        {
            produceBuffs[i] = new ProduceBuff();
        }

        playerHeadsState = new int[GameConfig.HeadIconsItemIds.Length];
        playerHeadsState[0] = 1;

        buildQueues = new StructureBuildQueueInstance[5];
        // Requires GameConfig.buildQueueConfig to hold at least five entries, one per slot.
        for (int i = 0; i < buildQueues.Length; i++)
        {
            buildQueues[i] = new StructureBuildQueueInstance();
            buildQueues[i].needTownhallLevel = GameConfig.buildQueueConfig[i];
        }

        MonoBehaviour.print(">>>>>>>>:PlayerDataPlayerDataPlayerData "); 
    }

    /// <summary>
    /// True as soon as any single daily quest reports finished, not when all of them are.
    /// </summary>
    public bool HadFinishedDailyQuest()
    {
        for (int i = 0; i < this.dailyQuests.Count; i++)
        {
            if (this.dailyQuests[i].isFinished())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Compares the rewarded count with the list size, so an empty daily quest list also yields
    /// true.
    /// </summary>
    public bool IsAllDailyQuestRewarded() 
    {
        int haveReFiCount = 0;
        for (int i = 0; i < this.dailyQuests.Count; i++)
        {
            if (this.dailyQuests[i].isGotReward()) 
            {
                haveReFiCount++;
            }
        }

        return haveReFiCount == this.dailyQuests.Count;
    }


    public QuestionInstance GetDailyQuestIns(int questId)
    {
        for (int i = 0; i < this.dailyQuests.Count; i++)
        {
            if (this.dailyQuests[i].questId == questId)
            {
                return this.dailyQuests[i];
            }
        }
        return null;
    }
    /// <summary>
    /// A quest counts as done when isFinish is 2 or more; with 9 done, the first two steps become
    /// claimable and the third stays 0.
    /// </summary>
    public void RefreshDailyQuestStepState()
    {
        int finishedCount = 0;
        for (int i = 0; i < this.dailyQuests.Count; i++)
        {
            if (this.dailyQuests[i].isFinish >= 2)
            {
                finishedCount++;
            }
        }
        if (finishedCount >= 5)
        {
            if (this.dailyQuestStepState[0] == 0)
            {
                this.dailyQuestStepState[0] = 1;
            }
        }
        if (finishedCount >= 8)
        {
            if (this.dailyQuestStepState[1] == 0)
            {
                this.dailyQuestStepState[1] = 1;
            }
        }
        if (finishedCount >= 12)
        {
            if (this.dailyQuestStepState[2] == 0)
            {
                this.dailyQuestStepState[2] = 1;
            }
        }
        // Quests where both sides have isFinish of 2 or more sort in ascending isFinish order;
        // every other pair sorts in descending isFinish order, so quests with higher progress
        // values come first.
        this.dailyQuests.Sort(delegate (QuestionInstance x, QuestionInstance y) {
            if ((x.isFinish >= 2) && (y.isFinish >= 2))
            {
                if (x.isFinish < y.isFinish)
                {
                    return -1;
                }
                if (x.isFinish > y.isFinish)
                {
                    return 1;
                }
                return 0;
            }
            if (x.isFinish < y.isFinish)
            {
                return 1;
            }
            if (x.isFinish > y.isFinish)
            {
                return -1;
            }
            return 0;
        });
    }

    public void SortBuildQueue()
    {
        for (int i = 0; i < this.buildQueues.Length - 2; i++)
        {
            for (int j = i; j < this.buildQueues.Length - 2; j++)
            {
                StructureBuildQueueInstance a = this.buildQueues[i];
                if (a.structureInstanceId == -1)
                {
                    StructureBuildQueueInstance c = this.buildQueues[i];
                    this.buildQueues[i] = this.buildQueues[j];
                    this.buildQueues[j] = c;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the queues from the current buildings: null slots are recreated, and slots whose
    /// building is gone or has State_Animation 0 are released before the town hall refreshes its
    /// queue display.
    /// </summary>
    public void RefreshBuildQueue()
    {
        for (int i = 0; i < this.buildQueues.Length; i++)
        {
            if (this.buildQueues[i] == null)
            {
                this.buildQueues[i] = new StructureBuildQueueInstance();
                this.buildQueues[i].needTownhallLevel = GameConfig.buildQueueConfig[i];
            }
            Structure buildings = GameDataManager.GetStructureByInsId(this.buildQueues[i].structureInstanceId);
            if (i < 3)
            {
                // Slots 0 to 2 are replaced with a fresh instance, which drops everything they
                // held.
                if ((buildings == null) || (buildings.structureData.State_Animation == 0))
                {
                    this.buildQueues[i] = new StructureBuildQueueInstance();
                }
            }
            else
            {
                NetworkManager.GetCurrentTime();

                // Slots from 3 keep their object and duration, so only the building id and ad
                // speed-up flag are cleared and any remaining paid time survives.
                if ((buildings == null) || (buildings.structureData.State_Animation == 0))
                {
                    this.buildQueues[i].structureInstanceId = -1;
                    this.buildQueues[i].hadAdsSpeedup = 0;
                }
            }
        }
        GameDataManager.GetTownHall().RefreshBuildQueueStates();
    }

    /// <summary>
    /// Puts a building into the first free slot, where a free slot has structureInstanceId -1;
    /// nothing happens in test shop mode, during a guide, for buildingType 6, or when no slot
    /// qualifies.
    /// </summary>
    public void AddBuildingQueue(int structureInsId)
    {
        if (GameConfig.ItemShopForTest)
        {
            return;
        }
        //建筑正处于新手引导中， 不添加到建造队列中
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            return;
        }
        
        Structure building = GameDataManager.GetStructureByInsId(structureInsId);
        if(building != null)
        {
            if (building.structureData.GetBuildingTemplate().buildingType == 6)
            {
                return;
            }
        }
        
        for (int i = 0; i < this.buildQueues.Length; i++)
        {
            if (this.buildQueues[i] != null)
            {
                if (this.buildQueues[i].structureInstanceId == -1)
                {
                    if (i < 3)
                    {
                        this.buildQueues[i].structureInstanceId = structureInsId;
                        GameDataManager.GetTownHall().RefreshBuildQueueStates();
                        break;
                    }
                    else if (this.buildQueues[i].duration > NetworkManager.GetCurrentTime())
                    {
                        this.buildQueues[i].structureInstanceId = structureInsId;
                        GameDataManager.GetTownHall().RefreshBuildQueueStates();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same free-slot rule as AddBuildingQueue, so callers can check before adding.
    /// </summary>
    public bool CanAddBuildingQueue()
    {
        for (int i = 0; i < this.buildQueues.Length; i++)
        {
            if ((this.buildQueues[i] != null) && (this.buildQueues[i].structureInstanceId == -1))
            {
                if (i < 3)
                {
                    return true;
                }
                if (this.buildQueues[i].duration > NetworkManager.GetCurrentTime())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True only when every one of the fifteen entries is 2 (claimed).
    /// </summary>
    public bool IsAllPropGiftGet()
    {
        for (int i = 0; i < propGiftState.Length; i++)
        {
            if (propGiftState[i] != 2)
            {
                return false;
            }
        }
        return true;
    }

    //设置礼包状态
    public void SetPropGiftState(int index, int state)
    {
        this.propGiftState[index] = state;
        GameDataManager.SavePlayerData();
    }

    //获取可领取礼包的索引
    public int GetLastGiftItemIndex()
    {
        for (int i = 0; i < propGiftState.Length; i++)
        {
            if (propGiftState[i] == 1)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the item id of the first gift still in state 0, or 0 once all have been reached.
    /// </summary>
    public int GetNextGiftItemId()
    {
        for (int i = 0; i < propGiftState.Length; i++)
        {
            if (propGiftState[i] == 0)
            {
                return GameConfig.propsGift[i];
            }
        }
        return 0;
    }

    //是否有可领取的礼包
    public bool CanGetPropGift()
    {
        // Loops over GameConfig.propsGift's length rather than the state array's, so that config
        // must not list more than fifteen gifts.
        int total = GameConfig.propsGift.Length;
        for (int i = 0; i < total; i++)
        {
            if (this.propGiftState[i] == 1)
            {
                return true;
            }
        }
        return false;
    }

    //检查礼包状态是否可领取
    public void CheckPropGiftState()
    {
        // A gift becomes claimable once the prosperity value reaches the gift item's price_Coin;
        // gifts already at 1 or 2 are left alone.
        int pCoin = GameDataManager.ProsperityValue;
        int total = GameConfig.propsGift.Length;
        for (int i = 0; i < total; i++)
        {
            int money = ItemTemplateManager.GetGameItemTemplate(GameConfig.propsGift[i]).price_Coin;
            if (this.propGiftState[i] == 0)
            {
                if (pCoin >= money)
                {
                    this.propGiftState[i] = 1;
                }
            }
        }
    }



    //检查建筑广告生产buff
    public int GetProduceBuffIndex(int startIndex = 0)
    {
        for (int i = startIndex; i < produceBuffs.Length; i++)
        {
            if (this.produceBuffs[i].isRunning == 0)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Unknown structure types map to -1 and are ignored without saving.
    /// </summary>
    public void StartProduceBuff(int structureType)
    {
        int index = GetAdsBuffIndex(structureType);
        if (index == -1)
        {
            return;
        }
        this.produceBuffs[index].StartBuff(structureType);
        GameDataManager.SavePlayerData();
    }

    public bool IsProduceBuffRun(int structureType)
    {
        int index = GetAdsBuffIndex(structureType);
        if (index == -1)
        {
            return false;
        }
        if (this.produceBuffs[index] == null)
        {
            return false;
        }
        return this.produceBuffs[index].isRunning == 1;
    }

    /// <summary>
    /// Yields the running buff's ratio; otherwise 1 for types 1000 to 1002 and 0 for types 1 to 3
    /// or unknown types. Example: type 1001 maps to slot 4, which is not running, so the result is
    /// 1.
    /// </summary>
    public float GetProduceBuffRatio(int structureType)
    {
        int index = GetAdsBuffIndex(structureType);
        if (this.IsProduceBuffRun(structureType))
        {
            return this.produceBuffs[index].SpeedupRatio();
        }
        if (index > 2)
        {
            return 1f;
        }
        return 0f;
    }

    /// <summary>
    /// Returns the stored SpeedupSeconds even when the buff is not running, and 0 for unknown
    /// types.
    /// </summary>
    public int GetProcudeBuffTime(int structureType)
    {
        int index = GetAdsBuffIndex(structureType);
        if (index != -1)
        {
            return this.produceBuffs[index].SpeedupSeconds;
        }
        return 0;
    }

    private int GetAdsBuffIndex(int structureType)
    {
        int index = -1;
        switch (structureType)
        {
            case 1:
                {
                    index = 0;
                    break;
                }
            case 2:
                {
                    index = 1;
                    break;
                }
            case 3:
                {
                    index = 2;
                    break;
                }
            case 1000:
                {
                    index = 3;
                    break;
                }
            case 1001:
                {
                    index = 4;
                    break;
                }
            case 1002:
                {
                    index = 5;
                    break;
                }
        }
        return index;
    }

    /// <summary>
    /// True when every level of the chapter is unlocked (lockState 2); chapter 0 is always true. A
    /// level without an instance is not counted, and an id that matches no chapter also gives true
    /// because both counts stay 0.
    /// </summary>
    public bool MapcopyCanShow(int chapterId)
    {
        Dictionary<int, ChapterConfig> mapcopyChapters = MapcopyLevelTemplateManager.mapcopyChapters;

        int currOpenChapterNum = 0;
        int maxCountInChapter = 0;
        if (chapterId == 0)
            return true;

        foreach (ChapterConfig chapter in mapcopyChapters.Values)
        {
            if (chapterId == chapter.id)
            {
                int[] levelIds = chapter.GetLevelIds();
                maxCountInChapter = levelIds.Length;
                for (int j = 0; j < levelIds.Length; j++)
                {
                    int mapcopyTemId = levelIds[j];
                    MapcopyLevelInstance mapcopy = MapCopyManager.Instance.GetMapcopy(mapcopyTemId);
                    if (mapcopy != null)
                    {
                        if (mapcopy.lockState == 2)
                        {
                            currOpenChapterNum++;
                        }
                    }
                }
                break;
            }
        }
        return currOpenChapterNum == maxCountInChapter;
    }

    /// <summary>
    /// 获取currOpenChapterNum
    /// </summary>
    public int GetPlayerCurrChapterID()
    {
        Dictionary<int, ChapterConfig> mapcopyChapters = MapcopyLevelTemplateManager.mapcopyChapters;

        int currOpenChapter = 1;
        foreach (ChapterConfig chapter in mapcopyChapters.Values)
        {
            int[] levelIds = chapter.GetLevelIds();
            for (int j = 0; j < levelIds.Length; j++)
            {
                int mapcopyTemId = levelIds[j];
                MapcopyLevelInstance mapcopy = MapCopyManager.Instance.GetMapcopy(mapcopyTemId);
                if (mapcopy != null)
                {
                    if (mapcopy.lockState != 2)
                    {
                        return currOpenChapter;
                    }
                }
            }
            currOpenChapter++;
        }
        if (currOpenChapter >= mapcopyChapters.Count)
        {
            currOpenChapter = mapcopyChapters.Count;
        }
        return currOpenChapter;
    }

    /// <summary>
    /// Linear search by templateId; returns null and logs when nothing matches.
    /// </summary>
    public MapcopyLevelInstance GetMapcopy(int templateId)
    {
        MapcopyLevelInstance mapcopy = null;
        for (int i = 0; i < this.mapcopylevels.Count; i++)
        {
            if (mapcopylevels[i].templateId == templateId)
            {
                mapcopy = mapcopylevels[i];
                break;
            }
        }
        if (mapcopy == null)
        {
            Debug.Log("没有在 GameMain.player.mapcopylevels 找到关卡挂机数据");
        }
        return mapcopy;
    }

    /// <summary>
    /// Adds the hero, puts it in an empty hero house if there is one, registers its instance id,
    /// moves its model under the map parent, broadcasts GetNewHero, reports star and quality counts
    /// (quality also as 0) to the quest manager, and saves.
    /// </summary>
    public void AddHero(HeroData hero)
    {
        this.herosData.Add(hero);

        StructureData heroHouse = GameDataManager.FindEmptyHeroHouse();
        if (heroHouse != null)
        {
            hero.SetHeroNeedHouseTip(false);
            heroHouse.SetHerohouseFinded(hero);
        }

        LocalDataManager.AddHeroInsId(hero.instanceId);

        if (hero.GetHero() != null && hero.GetHero().model != null)
        {
            hero.GetHero().model.transform.SetParent(MapBuildingManager.Instance.GetMapParent());
        }

        EventCenter.Broadcast<int>(EventCenter.EventType.GetNewHero, hero.instanceId);
        MonoSingletion<QuestionManager>.Instance.AddHaveHeroCount_Star(hero.stars);
        MonoSingletion<QuestionManager>.Instance.AddHaveHeroCount_Quality(hero.quality);
        MonoSingletion<QuestionManager>.Instance.AddHaveHeroCount_Quality(0);
        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Quality 0 returns the full list size, including null entries; any other value counts only
    /// non-null heroes of that quality.
    /// </summary>
    public int GetHeroCount(int quality = 0)
    {
        int result = 0;
        if (quality == 0)
        {
            result = herosData.Count;
        }
        else
        {
            for (int j = 0; j < this.herosData.Count; j++)
            {
                HeroData hero = herosData[j];
                if (hero != null)
                {
                    if (hero.quality == quality)
                    {
                        result++;
                    }
                }
            }
        }
        return result;
    }

    public int GetHeroCountByStars(int stars = 0)
    {
        int result = 0;
        if (stars == 0)
        {
            result = herosData.Count;
        }
        else
        {
            for (int j = 0; j < this.herosData.Count; j++)
            {
                HeroData hero = herosData[j];
                if (hero != null)
                {
                    if (hero.stars == stars)
                    {
                        result++;
                    }
                }
            }
        }
        return result;
    }

    public HeroData GetHero(int insId)
    {
        for (int i = 0; i < this.herosData.Count; i++)
        {
            HeroData hero = this.herosData[i];
            if (hero.instanceId == insId)
            {
                return hero;
            }
        }
        return null;
    }

    /// <summary>
    /// A call with no arguments binds to this overload rather than GetHeroCount(int quality = 0),
    /// since C# prefers the candidate that needs no omitted optional parameters.
    /// </summary>
    public int GetHeroCount()
    {
        return herosData.Count;
    }

    /// <summary>
    /// Only the first hero with that instance id is removed; if it has a Hero, the hero is expelled
    /// and the Hero component h is destroyed before the data entry is dropped.
    /// </summary>
    public void DelHero(int insId)
    {
        for (int i = 0; i < this.herosData.Count; i++)
        {
            HeroData hero = this.herosData[i];
            if (hero.instanceId == insId)
            {
                Hero h = hero.GetHero();
                if (h != null)
                {
                    hero.ExpelHero();
                    GameObject.Destroy(h);
                }

                this.herosData.RemoveAt(i);
                break;
            }
        }
    }

    public void CheckHeroHouse()
    {
        for (int i = 0; i < herosData.Count; i++)
        {
            HeroData hero = herosData[i];
            if (hero != null)
            {
                // Heroes marked with house id -1 get the next empty hero house, if one is found.
                if (hero.heroHouseInsId == -1)
                {
                    StructureData heroHouse = GameDataManager.FindEmptyHeroHouse();
                    if (heroHouse != null)
                    {
                        hero.SetHeroNeedHouseTip(false);
                        heroHouse.SetHerohouseFinded(hero);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only on an empty list; quests are added in the template dictionary's order, and
    /// configured ids that have no template are skipped.
    /// </summary>
    public void InitDailyQuest()
    {
        if (dailyQuests.Count == 0)
        {
            List<int> tao = new List<int>();
            for (int j = 0; j < GameConfig.dailyQuestIds.Length; j++)
            {
                tao.Add(GameConfig.dailyQuestIds[j]);
            }
            foreach (GameQuestTemplate temp in GameQuestTemplateManager.questtemplates.Values)
            {
                if (tao.Contains(temp.id))
                {
                    Debug.Log(">>>>>>>>>>>>>: InitDailyQuest= " + temp.id + " name = " + temp.name);
                    QuestionInstance ins = new QuestionInstance(temp.id);
                    this.dailyQuests.Add(ins);
                }
            }
        }
    }

    public void CheckMainQuestion()
    {
        // A missing main quest, or one with no conditions, is reset to quest 1.
        if (mainQuestInstance == null || mainQuestInstance.questConditions.Count == 0)
        {
            mainQuestInstance = new QuestionInstance(1);
        }
    }

    public void SetMainQuest(QuestionInstance ins)
    {
        mainQuestInstance = ins;
        task_main_button.Instance.InitNextQuest(mainQuestInstance, true);
    }

    /// <summary>
    /// True if any quest has questType 0; HadGrowupQuest checks questType 2 the same way.
    /// </summary>
    public bool HadMainQuest()
    {
        int hadMainQuest = 0;
        for (int i = 0; i < questions.Count; i++)
        {
            QuestionInstance ins = questions[i];
            if (ins.questType == 0)
            {
                hadMainQuest = 1;
            }
        }
        return hadMainQuest > 0;
    }

    public bool HadGrowupQuest()
    {
        int hadType = 0;
        for (int i = 0; i < questions.Count; i++)
        {
            QuestionInstance ins = questions[i];
            if (ins.questType == 2)
            {
                hadType = 1;
                break;
            }
        }
        return hadType > 0;
    }

    /// <summary>
    /// A quest whose questId is already in the list is not added again.
    /// </summary>
    public void AddQuestion(QuestionInstance ins)
    {
        bool isAdd = true;
        for (int i = 0; i < questions.Count; i++)
        {
            if (ins.questId == questions[i].questId)
            {
                isAdd = false;
            }
        }
        if (isAdd)
        {
            questions.Add(ins);
        }
    }

    public QuestionInstance GetQuestion(int id)
    {
        for (int i = 0; i < questions.Count; i++)
        {
            if (questions[i].questId == id)
            {
                return questions[i];
            }
        }
        return null;
    }

    public void RemoveQuestion(int questId)
    {
        for (int i = 0; i < this.questions.Count; i++)
        {
            if (questId == this.questions[i].questId)
            {
                this.questions.RemoveAt(i);
                break;
            }
        }
    }


    /// <summary>
    /// The hint popup and the floating tip are independent, so both, either or neither may show;
    /// the new balance is saved in every case.
    /// </summary>
    public void AddGoldCoin(int count, bool showCommonHint = true, bool showNormailTip = false)
    {
        this.goldCoin += count;
        UIManager.Instance.TxtCoin.text = this.goldCoin.ToString();
        if (showCommonHint)
        {
            Sprite tempSp = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(269).icon);
            List<string> textLst = new List<string>();
            List<Sprite> iconsList = new List<Sprite>();
            List<int> numLst = new List<int>();
            textLst.Add(TextConstant.itemTypeDesc[0]);
            iconsList.Add(tempSp);

            numLst.Add(count);
            UI_hint_common.Instance.Show2(TextConstant.common_hint_gettitle, textLst, iconsList, numLst); 
        }

        if (showNormailTip)
        {
            GameItemTemplate temp = ItemTemplateManager.GetGameItemTemplate(269);
            UIManager.Instance.ShowGetItemTip(BuoyancyPromptManager.itemTipType.glod, temp.icon, temp.name, count);
        }

        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Always shows the hint and reports the bank takeout to tracking, and this method does not
    /// call SavePlayerData itself.
    /// </summary>
    public void AddGoldCoinForBankTakeout(int count) 
    {
        this.goldCoin += count;
        UIManager.Instance.TxtCoin.text = this.goldCoin.ToString();

        Sprite tempSp = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(269).icon);

        List<string> textLst = new List<string>();
        List<Sprite> iconsList = new List<Sprite>();
        List<int> numLst = new List<int>();

        textLst.Add(TextConstant.itemTypeDesc[0]);
        iconsList.Add(tempSp);

        numLst.Add(count);

        UI_hint_common.Instance.Show2(TextConstant.common_hint_gettitle, textLst, iconsList, numLst);

        MtaForGame.TrackCoinsGet("AddGoldCoinForBankTakeout", count);   
    }

    public void AddDiamond(int count, bool showCommonHint = true, bool showNormailTip = false)
    {
        this.diamond += count;
        UIManager.Instance.TxtTicket.text = this.diamond.ToString();
        if (showCommonHint)
        {
            Sprite tempSp = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(270).icon);

            List<string> textLst = new List<string>();
            List<Sprite> iconsList = new List<Sprite>();
            List<int> numLst = new List<int>();

            textLst.Add(TextConstant.common_hint_diamond);
            iconsList.Add(tempSp);

            numLst.Add(count);
            UI_hint_common.Instance.Show2(TextConstant.common_hint_gettitle, textLst, iconsList, numLst);   
        }
        if (showNormailTip)
        {
            GameItemTemplate temp = ItemTemplateManager.GetGameItemTemplate(270);
            UIManager.Instance.ShowGetItemTip(BuoyancyPromptManager.itemTipType.diamond, temp.icon, temp.name, count);
        }

        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Refuses when the balance would go below 0 and leaves it unchanged; with 100 coins, removing
    /// 150 returns false.
    /// </summary>
    public bool DelGoldCoin(int count)
    {
        if (this.goldCoin - count < 0)
        {
            return false;
        }
        this.goldCoin -= count;
        UIManager.Instance.TxtCoin.text = this.goldCoin.ToString();
        GameDataManager.SavePlayerData();
        return true;
    }

    public bool DelDiamond(int count)
    {
        if (this.diamond - count < 0)
        {
            return false;
        }
        this.diamond -= count;
        UIManager.Instance.TxtTicket.text = this.diamond.ToString();
        GameDataManager.SavePlayerData();
        return true;
    }

    /// <summary>
    /// Deducts nothing. On a shortage it opens the diamond gift package if LocalDataManager says it
    /// has not been bought yet, and otherwise shows a text reminder.
    /// </summary>
    public bool HadEnoughDiamond(int _count)
    {
        if (this.diamond >= _count)
        {
            return true;
        }
        if (!LocalDataManager.HadBuyDiamondNotEnoughGift)
        {
            UIManager.Instance.OpenUI("UI_GiftPackage");
            UI_GiftPackage.Instance.Init(UI_GiftPackage.GiftType.NotEnoughtDiamond);
        }
        else
        {
            UIManager.Instance.ShowTextRemind(TextConstant.NotEnoughDiamon);
        }
        return false;
    }

    /// <summary>
    /// Routing order matters: item type 10 unlocks a head icon, type 8 goes to the museum, ids 269
    /// and 270 go to coins and diamonds without the common hint, other items go to the bag, and ids
    /// with no item template are tried as equipment. Ids found in neither template still trigger
    /// the map check and the save.
    /// </summary>
    public void AddBag(int templateId, int count, bool isSave = true, bool isTip = true)
    {
        GameItemTemplate temp = ItemTemplateManager.GetGameItemTemplate(templateId);

        if (temp != null)
        {
            if (temp.itemType == 10)
            {
                int index = GameConfig.GetHeadiconIndex(temp.id);
                this.playerHeadsState[index] = 1;
            }
            else if (temp.itemType == 8)
            {
                AddItem2Museum(templateId, count, isTip);
            }
            else if (temp.id == 269)
            {
                AddGoldCoin(count, false, isTip);
            }
            else if (temp.id == 270)
            {
                AddDiamond(count, false, isTip);
            }
            else
            {
                this.bag.AddGameItem(templateId, count, isTip);
            }
        }
        else if (GameEquipTemplateManager.GetGameEquipTemplate(templateId) != null)
        {
            this.bag.AddGameEquip(templateId, count, isTip);
        }
        if (UIManager.Instance != null)
        {
            UIManager.Instance.CheckExtendMap();
        }
        if (isSave)
        {
            GameDataManager.SavePlayerData();
        }
    }

    public void AddItem2Museum(int templateId, int count, bool isTip = true)
    {
        // Each museum that lists the item gets one count added, whatever the value of count; count
        // is only shown in the tip.
        for (int i = 0; i < this.museumItems.Count; i++)
        {
            MuseumItemData museumItem = this.museumItems[i];
            if (museumItem.IsOwnItem(templateId))
            {
                museumItem.AddItem(templateId);
            }
        }
        if (isTip)
        {
            GameItemTemplate temp = ItemTemplateManager.GetGameItemTemplate(templateId);
            UIManager.Instance.ShowGetItemTip(BuoyancyPromptManager.itemTipType.collect, temp.icon, temp.name, count);
        }
        this.CheckMuseumHadNotReward();
        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Broadcasts state 1 for button 5 while any museum has fewer rewards claimed than full sets
    /// owned, and 0 otherwise.
    /// </summary>
    public void CheckMuseumHadNotReward()
    {
        int btnId = 5;
        int state = 0;
        for (int i = 0; i < this.museumItems.Count; i++)
        {
            MuseumItemData museumItem = this.museumItems[i];
            if ((museumItem != null) && (museumItem.hadGetCount < museumItem.HadGetAllCount()))
            {
                state = 1;
                break;
            }
        }
        EventCenter.Broadcast<int[]>(EventCenter.EventType.ChangeStructureState, new int[] { btnId, state });
    }

    /// <summary>
    /// Sums addSteam over steam buildings that are not in their creating animation state;
    /// WaterValue does the same with addWater for water buildings.
    /// </summary>
    public int SteamValue()
    {
        int addSteam = 0;
        List<StructureData> buildings = GameDataManager.buildings;
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structure = buildings[i];
            if (structure.GetBuildingTemplate().IsSteamStructure())
            {
                if (!structure.GetStructure().IsCreatingAnimState())
                {
                    addSteam += structure.GetBuildingTemplate().addSteam;
                }
            }
        }
        return addSteam;
    }

    public int WaterValue()
    {
        int addWater = 0;
        List<StructureData> buildings = GameDataManager.buildings;
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structure = buildings[i];
            if (structure.GetBuildingTemplate().IsWaterStructure())
            {
                if (!structure.GetStructure().IsCreatingAnimState())
                {
                    addWater += structure.GetBuildingTemplate().addWater;
                }
            }
        }
        return addWater;
    }

    /// <summary>
    /// Reports one upgrade to the quest counters and saves; HeroBreak does the same for breaks.
    /// </summary>
    public void HeroUpgrade(int heroInsId)
    {
        MonoSingletion<QuestionManager>.Instance.AddHeroUpgrade(1); 
        GameDataManager.SavePlayerData();
    }
    public void HeroBreak(int heroInsId)
    {
        MonoSingletion<QuestionManager>.Instance.AddHeroBreak(1); 
        GameDataManager.SavePlayerData();
    }
}


public class MuseumItemData
{
    public int museumTemplateId;  
    /// <summary>
    /// Counts parallel to the template's itemIds, one entry per collectible item.
    /// </summary>
    public int[] itemHadCount;  
    /// <summary>
    /// Number of set rewards claimed, compared with HadGetAllCount to find unclaimed sets.
    /// </summary>
    public int hadGetCount;  

    public GameMuseumTemplate GetTemplate()
    {
        return MuseumTemplateManager.GetMuseumTemplate(this.museumTemplateId);
    }

    /// <summary>
    /// Adds one to the entry for the item's position in the template; item ids not in the template
    /// are ignored.
    /// </summary>
    public void AddItem(int itemTemplateId)
    {
        int index = -1;
        int[] itemIds = this.GetTemplate().itemIds;
        for (int i = 0; i < itemIds.Length; i++)
        {
            if (itemTemplateId == itemIds[i])
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            this.itemHadCount[index]++;
        }
    }

    /// <summary>
    /// True once at least one item of this museum has been collected.
    /// </summary>
    public bool CanShow()
    {
        bool hadSth = false;
        for (int i = 0; i < this.itemHadCount.Length; i++)
        {
            if (this.itemHadCount[i] > 0)
            {
                hadSth = true;
                break;
            }
        }
        return hadSth;
    }

    public bool IsOwnItem(int gameItemId)
    {
        int[] itemIds = GetTemplate().itemIds;
        for (int i = 0; i < itemIds.Length; i++)
        {
            if (gameItemId == itemIds[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Full sets owned is the smallest per-item count; with counts 2, 1 and 3 it is 1. The array
    /// must have at least one entry.
    /// </summary>
    public int HadGetAllCount()
    {
        int hadGetAll = this.itemHadCount[0];
        for (int i = 1; i < this.itemHadCount.Length; i++)
        {
            if (hadGetAll > this.itemHadCount[i])
            {
                hadGetAll = this.itemHadCount[i];
            }
        }
        return hadGetAll;
    }
}
