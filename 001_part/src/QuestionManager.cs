/*
 * Keeps the active quests by id and turns game actions into quest events and reward payouts. Each
 * Add method in the region builds an event id from a trigger code, either alone, combined with one
 * parameter through MathTools.GetInt, or packed with bytes. It passes that id with an amount to
 * QuestMesManager.Check, whose checkEvent each QuestionInstance subscribes to. These ids must be
 * built exactly as QuestionInstance builds its condition ids, or the events never match. GetReward
 * and GetRewardForDaily raise rewardEvent once per reward, record analytics and save; for finished
 * quests, GetReward also resets the quest, removes it or opens successors through CheckNextQuest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class QuestionManager : MonoSingletion<QuestionManager>
{
    /// <summary>
    /// 任务集合
    /// </summary>
    public Dictionary<int, QuestionInstance> dictionary = new Dictionary<int, QuestionInstance>();
    public event EventHandler<QuestEventArgs> getEvent;
    public event EventHandler<QuestEventArgs> finishEvent;
    public event EventHandler<QuestEventArgs> rewardEvent;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 获得任务
    /// </summary>
    /// <param name="quest"></param>
    public void GetQeust(QuestionInstance quest)
    {
        // A quest id that is already held is ignored and raises no event. getEvent is invoked
        // directly, so a handler must be attached or the call throws.
        if (!dictionary.ContainsKey(quest.questId))
        {
            dictionary.Add(quest.questId, quest);
            QuestEventArgs eventArgs = new QuestEventArgs();
            eventArgs.questID = quest.questId;
            getEvent(this, eventArgs);
        }
    }
    /// <summary>
    /// 完成任务
    /// </summary>
    /// <param name="e"></param>
    public void FinishTask(QuestEventArgs e)
    {
        // Raises finishEvent with the caller's args unchanged; like getEvent, it needs a
        // subscriber.
        finishEvent(this, e);
    }
    public void GetRewardForDaily(QuestEventArgs e)
    {
        
       // Daily quests are looked up on the player, not in this dictionary; an unknown id pays
       // nothing and does not save.
       QuestionInstance questInst = GameMain.player.GetDailyQuestIns(e.questID);
        if (questInst == null)
        {
            return;
        }
        // Raises one rewardEvent per reward entry, each carrying the item id, the amount and the
        // quest id. The quest's own state is not changed here.
        for (int i = 0; i < questInst.questRewards.Count; i++)
        {
            QuestEventArgs eventArgs = new QuestEventArgs();
            eventArgs.id = questInst.questRewards[i].id;
            eventArgs.amount = questInst.questRewards[i].amount;
            eventArgs.questID = e.questID;
            rewardEvent(this, eventArgs);
        }
        GameQuestTemplate gameQuest = GameQuestTemplateManager.GetGameQuestTemplate(e.questID);

        if (gameQuest != null && gameQuest.questType == 1)
        {
            MtaForGame.TrackDayTask(e.questID);
        }

        GameDataManager.SavePlayerData();
    }
    /// <summary>
    /// 领取任务奖励
    /// </summary>
    /// <param name="e"></param>
    public void GetReward(QuestEventArgs e)
    {
        // Rewards are paid only for quests in the dictionary, but the analytics and the steps
        // below run for any id.
        if (dictionary.ContainsKey(e.questID))
        {
         QuestionInstance questInst = dictionary[e.questID];
            for (int i = 0; i < questInst.questRewards.Count; i++)
            {
                QuestEventArgs eventArgs = new QuestEventArgs();
                eventArgs.id = questInst.questRewards[i].id;
                eventArgs.amount = questInst.questRewards[i].amount;
                eventArgs.questID = e.questID;
                rewardEvent(this, eventArgs);
            }
        }
        // The template type picks the analytics call; an id with no template sends none.
        GameQuestTemplate gameQuest = GameQuestTemplateManager.GetGameQuestTemplate(e.questID);
        if (gameQuest != null)
        {
            if (gameQuest.questType == 0)
            {
                MtaForGame.TrackEndMainTask(e.questID);
            }
            else if (gameQuest.questType == 1)
            {
                MtaForGame.TrackDayTask(e.questID);
            }
            else if (gameQuest.questType == 2)
            {
                MtaForGame.TrackGrowingTask(e.questID);
            }
        }
        // A repeatable growth quest (type 2) is reset in place and kept, and no successor is
        // created.
        if (gameQuest != null && gameQuest.questType == 2)
        {
            if (gameQuest.CanRepeat)
            {
                if (dictionary.ContainsKey(e.questID))
                {
                    dictionary[e.questID].ResetQuestion();
                }
                GameDataManager.SavePlayerData();
                return;
            }
        }
       
        // Daily quests (type 1) are only saved: they stay in place and open no successor.
        if (gameQuest != null && gameQuest.questType == 1)
        {
            GameDataManager.SavePlayerData();
            return;
        }
        if (gameQuest != null)
        {
            // Main quests and non-repeatable growth quests are unsubscribed and removed before
            // successors are created, so the finished instance no longer receives the events
            // CheckNextQuest may fire. Quests of other types, or with no template, skip removal
            // but still open successors.
            if ((gameQuest.questType == 2 && !gameQuest.CanRepeat) || gameQuest.questType == 0)
            {
                RemoveQuestionInstance(e.questID);
            }
        }
        
        CheckNextQuest(e.questID);
        GameDataManager.SavePlayerData();
    }
    public void RemoveQuestionInstance(int questId)
    {
        // The event handler is detached before the entry is dropped. The player is told to remove
        // the quest even when the dictionary did not hold it.
        if (dictionary.ContainsKey(questId))
        {
            dictionary[questId].RemoveListener();
            dictionary.Remove(questId);
        }
        GameMain.player.RemoveQuestion(questId);
    }
    public void GetChildReward(QuestEventArgs e)
    {
        // Passes on the child reward prepared by QuestionInstance.RewardChild unchanged.
        rewardEvent(this, e);

    }
    /// <summary>
    /// 检查下个任务
    /// </summary>
    /// <param name="preQuestId"></param>
    public void CheckNextQuest(int preQuestId)
    {

        // Every template that names preQuestId as its predecessor is started, whatever its type,
        // unlike QuestionInstance.CheckNextMainQuest, which starts only the first main quest.
        foreach (var item in GameQuestTemplateManager.questtemplates.Values)
        {
            if (item.preQuestId == preQuestId)
            {
                if (item.questType == 0)
                {
                    MtaForGame.TrackBeginMainTask(item.id);
                }
                QuestionInstance questInst = new QuestionInstance(item.id);
                // The quest is added to the player before GetQeust, so the player gets it even
                // when the dictionary already holds its id.
                GameMain.player.AddQuestion(questInst);
                GetQeust(questInst);
                List<StructureData> buildings = GameDataManager.buildings;
                for (int i = 0; i < item.triggers.Length; i++)
                {
                    int trigger = item.triggers[i];
                    int param1 = item.childQuestParams[i];
                    int amount = item.childQuestValues[i];
                    // A center-level goal that the town hall has already reached gets an immediate
                    // event built from its own target value. The new quest has already subscribed in
                    // its constructor.
                    if (trigger == 19 && GameDataManager.GetTownHall().structureData.level >= amount)
                    {
                        AddCenterLevel(amount);
                    }
                }
            }
        }

    }
    #region 添加任务目标

    /// <summary>
    /// Every Add method ends here: the id and amount go into fresh event args, which are handed to
    /// QuestMesManager.Check.
    /// </summary>
    void AddQuestEvent(int id, int count)
    {
        QuestEventArgs eventArgs = new QuestEventArgs();
        eventArgs.id = id;
        eventArgs.amount = count;
        MonoSingletion<QuestMesManager>.Instance.Check(eventArgs);
    }

    public void AddEventGameItem(int itemId, int count)
    {
        int trigger = (int)GameConfig.QuestTrigger.Event_GameItem;
        int param = itemId;
        // The item id is combined with the trigger the same way QuestionInstance combines a
        // condition's param1, so only conditions built from that item match.
        int newTri = MathTools.GetInt(trigger, param);
        AddQuestEvent(newTri, count);

    }
    /// <summary>
    /// 收获事件
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="count"></param>
    public void AddEventGatherGameItem(int itemId, int count)
    {
        int trigger = (int)GameConfig.QuestTrigger.Event_GameItem_Gather;
        int param = itemId;
        int newTri = MathTools.GetInt(trigger, param);
        // Two events are fired: one for the gather trigger and one generic item event. The generic
        // event is built from newTri, the already combined gather id, not from the raw itemId, so
        // a matching condition needs that combined value as its parameter.
        AddQuestEvent(newTri, count);

        AddEventGameItem(newTri, count);
    }
    //随机关卡掉落
    public void AddEventRandomGameItem(int itemId, int count)
    {
        int trigger = (int)GameConfig.QuestTrigger.Event_GameItem_random;
        int param = itemId;
        int newTri = MathTools.GetInt(trigger, param);
        // Uses the same two-event pattern as gathering, with the random-drop trigger.
        AddQuestEvent(newTri, count);

        AddEventGameItem(newTri, count);
    }
    public void AddEventMapcopyGameItem(int itemId, int count)
    {
        int trigger = (int)GameConfig.QuestTrigger.Event_GameItem_Mapcopy;
        int param = itemId;
        int newTri = MathTools.GetInt(trigger, param);
        // Uses the same two-event pattern, with the map-stage trigger.
        AddQuestEvent(newTri, count);

        AddEventGameItem(newTri, count);
    }

    /// <summary>
    /// 增加英雄升级                         
    /// </summary>
    public void AddHeroUpgrade(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.HeroUpgrade;
        // Triggers with no parameter use the raw trigger code as the id, so every condition on it
        // advances whichever hero was upgraded.
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 增加梦幻酒馆刷新
    /// </summary>
    public void AddTavernRefresh(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.TavernRefresh;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    /// 加速建筑次数
    /// </summary>
    public void AddStructureSpeedup(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.StructureSpeedup;
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 完成英雄在工厂打工次数 
    /// </summary>
    public void AddHeroEntedFactory(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.HeroEntedFactory;
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 完成英雄的生意次数
    /// </summary>
    public void AddHeroEntedBussiness(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.HeroEntedBussiness;
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 兑换银行次数
    /// </summary>
    public void AddBankGetcount(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.BankGetcount;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    /// 演武场训练某个兵种的个数
    /// </summary>
    public void AddDrillSoldierCount(int soldierType, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.DrillSoldierCount;
        int param = soldierType;
        // The soldier type is part of the id, so training counts separately for each type.
        int newTri = MathTools.GetInt(trigger, param);
        AddQuestEvent(newTri, count);
    }

    /// <summary>
    /// 演武场训练指定兵种次数
    /// </summary>
    public void AddDrillCount(int soldierType, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.DrillCount;
        int param = soldierType;
        int newTri = MathTools.GetInt(trigger, param);
        AddQuestEvent(newTri, count);
    }
    /// <summary>
    /// 装备穿戴次数
    /// </summary>
    public void AddEquip(int equipId = -1, int count = 1)
    {
        // The default of -1 means no equipment and fires nothing.
        if (equipId == -1)
        {
            return;
        }
        GameEquipTemplate gameEquip = GameEquipTemplateManager.GetGameEquipTemplate(equipId);
        int trigger = -1;
        // Equipment types 7, 8 and 9 each have their own trigger, and types below 7 share one. Any
        // other type leaves trigger at -1 and fires nothing. For example, type 3 fires
        // HeroPutOnNewLevelEquip.
        if (gameEquip.equipType == 7)
        {
            trigger = (int)GameConfig.QuestTrigger.ZhangjiaPutOnNewLeveEquip;
        }
        else if (gameEquip.equipType == 8)
        {
            trigger = (int)GameConfig.QuestTrigger.BinggjiaPutOnNewLevelEquip;
        }
        else if (gameEquip.equipType == 9)
        {
            trigger = (int)GameConfig.QuestTrigger.BaoshiPutOnNewLevelEquip;
        }
        else if (gameEquip.equipType < 7)
        {
            trigger = (int)GameConfig.QuestTrigger.HeroPutOnNewLevelEquip;
        }
        if (trigger == -1)
        {
            return;
        }
        // Fires one event per wear; the equipment id itself is not part of the event id.
        AddQuestEvent(trigger, count);


    }

    /// <summary>
    /// 恢复英雄的体力
    /// </summary>
    public void AddRecoverHeroStrength(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.HeroRecoverStrength;
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 通过加速恢复英雄的体力
    /// </summary>
    public void AddRecoverSpeedupHeroStrength(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.HeroRecoverSpeedupStrength;
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 建造建筑到指定等级
    /// </summary>
    /// <param name="structureType">兵营 演武场 等等 GameConfig.SMALLTYPES</param>
    /// <param name="_level">等级</param>
    public void AddStructure(int structureType, int _level, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.BuildingToLevel;
        byte param1 = (byte)structureType;
        byte param2 = (byte)_level;
        byte type1 = (byte)trigger;
        // The id packs the trigger, the building type and the level into its low three bytes, in
        // the same order QuestionInstance packs its building goals. Type and level keep only their
        // low 8 bits, so a level of 260 would become 4.
        int newTri = System.BitConverter.ToInt32(new byte[] { type1, param1, param2, 0 }, 0);
        AddQuestEvent(newTri, count);
    }

    /// <summary>
    /// 建造建筑次数
    /// </summary>
    /// <param name="structureType">建筑类型</param>
    /// <param name="count"></param>
    public void AddCreateStructure(int structureType, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.CreateStructure;
        int param = structureType;
        // Builds are counted per structure type through the combined id.
        int newTri = MathTools.GetInt(trigger, param);
        AddQuestEvent(newTri, count);
    }
    /// <summary>
    /// 扩大区域
    /// </summary>
    /// <param name="count"></param>
    public void AddExtendArea(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.ExtendArea;
        // Extending an area counts both as an extension action and, through HadExtendArea, as an
        // owned extension, with the same count.
        AddQuestEvent(trigger, count);
        HadExtendArea(count);
    }

    /// <summary>
    /// 拥有扩大区域
    /// </summary>
    /// <param name="count"></param>
    public void HadExtendArea(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.HadExtendArea;
        AddQuestEvent(trigger, count);
       
    }

    /// <summary>
    /// 铺设道路
    /// </summary>
    /// <param name="count"></param>
    public void AddPutRoad(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.PutRoad;
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 招募英雄 
    /// </summary>
    /// <param name="count"></param>
    public void AddDelHero(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.DelHero;
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 运营银行获取金币
    /// </summary>
    /// <param name="count"></param>
    public void AddBankGetGoldCoin(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.BangGetGoldCoin;
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 升级幕府到指定等级
    /// </summary>
    /// <param name="level"></param>
    /// <param name="count"></param>
    public void AddCenterLevel(int level, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.UpgradeCenterLevel;
        int param = level;
        // The level becomes part of the id, so an event for level 5 advances only conditions built
        // for level 5. CheckNextQuest calls this for a new quest whose town hall has already
        // reached that level.
        int newTri = MathTools.GetInt(trigger, param);
        AddQuestEvent(newTri, count);
    }
    /// <summary>
    /// 摧毁建筑
    /// </summary>
    /// <param name="structureType"></param>
    /// <param name="count"></param>
    public void AddDestroyStructure(int structureType, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.DestroyStructure;
        int param = structureType;
        // The id is combined with the building type, so destroying one type never advances a goal
        // for another.
        int newTri = MathTools.GetInt(trigger, param);
        AddQuestEvent(newTri, count);
    }

    /// <summary>
    /// 新增一个武将
    /// </summary>
    /// <param name="count"></param>
    public void AddGetHero(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.GetHero;
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 学习一项新技能
    /// </summary>
    /// <param name="count"></param>
    public void AddTech(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.GetTech;
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 突破卡牌
    /// </summary>
    /// <param name="count"></param>
    public void AddHeroBreak(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.HeroBreak;
        AddQuestEvent(trigger, count);
    }

    /// <summary>
    /// 拥有几个几品质的武将
    /// </summary>
    public void AddHaveHeroCount_Quality(int quality, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.HaveHeroCount_Quality;
        int param = quality;
        int newTri = MathTools.GetInt(trigger, param);
        // Quality is folded into the id, and count is added to any matching condition.
        AddQuestEvent(newTri, count);
    }
    /// <summary>
    /// 拥有几个几星的武将
    /// </summary>
    public void AddHaveHeroCount_Star(int star, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.HaveHeroCount_Stars;
        int param = star;
        // The star value is combined into the id, as quality is above.
        int newTri = MathTools.GetInt(trigger, param);
        AddQuestEvent(newTri, count);
    }

    /// <summary>
    /// 拥有几个几品质的装备
    /// </summary>

    public void AddHaveWeapon_Quality(int star, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.HaveWeapon_Stars;
        int param = star;
        int newTri = MathTools.GetInt(trigger, param);
        AddQuestEvent(newTri, count);
    }
    /// <summary>
    /// 战斗胜利
    /// </summary>
    public void AddMapcopyFightSucc(int levelId, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.MapcopyFightSucc;
        int param = levelId;
        // The level id is part of the event id, so a win counts only toward goals for that stage.
        int newTri = MathTools.GetInt(trigger, param);
        AddQuestEvent(newTri, count);

    }
    public void AddOnhookCount(int levelId, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.OnhookCount;
        int param = levelId;
        int newTri = MathTools.GetInt(trigger, param);
        // Combined per level id, as fight wins are.
        AddQuestEvent(newTri, count);
    }
    public void AddWatchAdsCount(int type, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.WatchAdsCount;
        int param = type;
        int newTri = MathTools.GetInt(trigger, param);
        // Ad views are counted separately for each type value.
        AddQuestEvent(newTri, count);
    }

    /// <summary>
    /// These three pass a measured value as the amount. In CheckMainQuest, conditions with ids 43,
    /// 44 and 45 keep the largest amount seen, while any other id adds the amounts up.
    /// </summary>
    public void AddProsperty(int count)
    {
        int trigger = (int)GameConfig.QuestTrigger.ProspertyQuest;
        AddQuestEvent(trigger,count);
    }
    public void AddWaterValue(int _value)
    {
        int trigger = (int)GameConfig.QuestTrigger.WaterQuest;
        AddQuestEvent(trigger, _value);
    }
    public void AddSteamValue(int _value)
    {
        int trigger = (int)GameConfig.QuestTrigger.SteamQuest;
        AddQuestEvent(trigger, _value);
    }
    /// <summary>
    /// 加速生产
    /// </summary>
    public void AddProduceSpeedup(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.ProduceSpeedup;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    /// 生意建筑数量达到
    /// </summary>
    /// <param name="count"></param>
    public void AddBussinessStructureCount(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.BussinessStructureCount;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    /// 购买礼包次数
    /// </summary>
    /// <param name="count"></param>
    public void AddGiftBuyCount(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.GiftBuyCount;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    /// 购买神秘商店商品次数
    /// </summary>
    /// <param name="count"></param>
    public void AddMysticBuyCount(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.MysticBuyCount;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    /// 增加挂机消耗体力次数
    /// </summary>
    /// <param name="count"></param>
    public void AddOnhookUseStrength(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.OnhookUseStrength;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    /// 使用某个背包里的道具次数
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="count"></param>
    public void AddUseBagItem(int itemId, int count)
    {
        int trigger = (int)GameConfig.QuestTrigger.UseBagItem;
        int param = itemId;
        int newTri = MathTools.GetInt(trigger, param);
        // Combined per item id, so only uses of that item count.
        AddQuestEvent(newTri, count);
    }
    /// <summary>
    /// 穿戴装备条件  1 头盔2 铠甲 3长兵4 短兵5 饰品 6 箭矢  10 任意
    /// </summary>
    /// <param name="equipType"></param>
    public void AddWearEquip(int equipType, int count)
    {
        int trigger = (int)GameConfig.QuestTrigger.WearEquip;
        int param = equipType;
        int newTri = MathTools.GetInt(trigger, param);
        AddQuestEvent(newTri, count);

        // Besides the event for the worn type, the listed types also fire an event combined with
        // 10, so wearing a helmet advances both a helmet goal and a goal built with parameter 10.
        if (equipType == (int)GameConfig.EQUIPMENT_TYPE.HELMET
            || equipType == (int)GameConfig.EQUIPMENT_TYPE.ARMOR
            || equipType == (int)GameConfig.EQUIPMENT_TYPE.LONG_WEAPON
            || equipType == (int)GameConfig.EQUIPMENT_TYPE.SHORT_WEAPON
            || equipType == (int)GameConfig.EQUIPMENT_TYPE.ORNAMENTS
            || equipType == (int)GameConfig.EQUIPMENT_TYPE.HORSE
            || equipType == (int)GameConfig.EQUIPMENT_TYPE.ARROW)
        {
            int newTri1 = MathTools.GetInt(trigger, 10);
            AddQuestEvent(newTri1, count);
        }

    }

    /// <summary>
    /// 打开某个挂机地图
    /// </summary>
    /// <param name="mapcopyId"></param>
    /// <param name="count"></param>
    public void AddStartOnhook(int mapcopyId, int count)
    {
        int trigger = (int)GameConfig.QuestTrigger.StartOnhook;
        int param = mapcopyId;
        // Combined with the map id; the caller supplies count, which has no default.
        int newTri = MathTools.GetInt(trigger, param);
        AddQuestEvent(newTri, count);
    }

    /// <summary>
    /// 哪个建筑升级到  第几级
    /// </summary>
    public void AddStructureUpgrade(int smallType, int _level)
    {
        int trigger = (int)GameConfig.QuestTrigger.UpgradeStructure;
        byte param1 = (byte)smallType;
        // The TurnTable uses an ordinary combined id and sends the level as the amount, so
        // conditions that add up grow by the level.
        if (smallType == (int)GameConfig.SMALLTYPES.TurnTable)
        {
            int newTri = MathTools.GetInt(trigger, smallType);
            AddQuestEvent(newTri, _level);
        }
        else
        {
            // Other buildings use the packed three-byte id, built the same way as in AddStructure,
            // and send the level byte as the amount; a condition whose target is 1 is met by any
            // such event.
            byte param2 = (byte)_level;
            byte type1 = (byte)trigger;
            int newTri = System.BitConverter.ToInt32(new byte[] { type1, param1, param2, 0 }, 0);
            AddQuestEvent(newTri, param2);
        }
    }
    /// <summary>
    /// 生产新道具
    /// </summary>
    public void AddProduceItem(int itemId, int count)
    {
        int trigger = (int)GameConfig.QuestTrigger.ProduceItem;
        int param = itemId;
        int newTri = MathTools.GetInt(trigger, param);
        // Produced items are counted per item id.
        AddQuestEvent(newTri, count);
    }
    /// <summary>
    /// 玩家登陆
    /// </summary>
    public void AddUserLogin(int count)
    {
        int trigger = (int)GameConfig.QuestTrigger.UserLogin;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    /// 兑换某个商店商品
    /// </summary>
    /// <param name="itemId"></param>
    public void AddOpenProduct(int itemId)
    {
        int trigger = (int)GameConfig.QuestTrigger.OneProductGet;
        int param = itemId;
        int newTri = MathTools.GetInt(trigger, param);
        // Always counts as exactly one per opened product.
        AddQuestEvent(newTri, 1);
    }
    /// <summary>
    /// 武器损坏一级
    /// </summary>
    /// <param name="count"></param>
    public void AddBreakItemCount(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.BreakItemCount;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    /// 生产装备
    /// </summary>
    /// <param name="count"></param>
    public void AddMakeEquip(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.MakeEquip;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    /// 每日签到
    /// </summary>
    /// <param name="count"></param>
    public void AddCheckin(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.DailyCheckin;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    ///完成指定轮盘抽奖
    /// </summary>
    /// <param name="count"></param>
    public void AddChoujiang(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.Choujiang;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    ///拜访好友次数
    /// </summary>
    /// <param name="count"></param>
    public void AddVisitFriends(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.VisitFriends;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    ///建造道路次数
    /// </summary>
    /// <param name="count"></param>
    public void AddCreateRoadCount(int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.CreateRoadCount;
        AddQuestEvent(trigger, count);
    }
    /// <summary>
    ///将建筑移动到道路旁
    /// </summary>
    /// <param name="count"></param>
    public void AddMoveStructureNearRoad(int structureType, int count = 1)
    {
        int trigger = (int)GameConfig.QuestTrigger.MoveStructureNearRoad;
        int param = structureType;
        int newTri = MathTools.GetInt(trigger, param);
        // Combined with the building type, so each type has its own goal.
        AddQuestEvent(newTri, count);
    }
    #endregion
}
