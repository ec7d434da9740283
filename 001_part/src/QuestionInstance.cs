/*
 * Turns a quest template into live progress state and advances that state as game events arrive.
 * The id-taking constructor builds one QuestCondition per template trigger, in trigger order, each
 * with an event id, a starting amount read from current game state and a target; it also builds
 * the quest's rewards. Both constructors subscribe Check to QuestMesManager.checkEvent, and
 * RemoveListener must undo that when the quest is dropped. Check forwards matching events to
 * CheckMainQuest for type 0 quests and to CheckOtherQuest otherwise. RewardChild unlocks
 * conditions after a child reward and, once every reward is collected, starts the next main quest.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionInstance
{
    public int questId;
    public string questName;
    public string description;
    public int questType;
    public int isFinish = 1;//0:未接受任务，1:未完成,2:已完成，3:已领取奖励   
    public List<QuestCondition> questConditions = new List<QuestCondition>();
    public List<QuestReward> questRewards = new List<QuestReward>();
    public QuestionInstance()
    {
        // This constructor subscribes as well, so an instance made this way also receives events
        // until RemoveListener is called.
        MonoSingletion<QuestMesManager>.Instance.checkEvent += Check;
    }

    public void RemoveListener()
    {
      
        MonoSingletion<QuestMesManager>.Instance.checkEvent -= Check;
    }
    public void ResetQuestion()
    {
        for (int i = 0; i < questConditions.Count; i++)
        {
            questConditions[i].ResetCondition();
        }
        isFinish = 1;
    }
    public QuestionInstance(int _questId)
    {
        questId = _questId;
        GameQuestTemplate questTemp = GameQuestTemplateManager.GetGameQuestTemplate(questId);
        questName = questTemp.name;
        description = questTemp.desc;
        questType = questTemp.questType;
        // Each pass adds exactly one condition, so questConditions[i] always lines up with
        // triggers[i] and with the template's other arrays at index i; later code relies on that
        // pairing.
        for (int i = 0; i < questTemp.triggers.Length; i++)
        {
            int trigger = questTemp.triggers[i];
            // Without a name array, every condition gets an empty name.
            string childQuestNam = questTemp.childQuestNams == null ? "" : questTemp.childQuestNams[i];
            // For these trigger codes the event id is built from the trigger and param1, and
            // progress starts at zero.
            if (trigger == 56 || trigger == 57 || trigger == 55 || trigger == 29)
            {
                int param1 = questTemp.childQuestParams[i];
                int targetAmount = questTemp.childQuestValues[i];
                int newTri = MathTools.GetInt(trigger, param1);
                int preChildIndex = questTemp.childQuestRelations[i];
                QuestCondition questCondition = new QuestCondition(newTri, childQuestNam, 0, targetAmount, i, preChildIndex);
                questCondition.mainQuestId = questId;
                questConditions.Add(questCondition);
                // param1 is also looked up as an item. When it is found, the quest name becomes
                // the template name with the item name, in yellow, put in place of {0}. Each match
                // starts again from the template name, so with several such triggers the last one
                // with a known item wins.
                GameItemTemplate gameItem = ItemTemplateManager.GetGameItemTemplate(param1);
                if (gameItem == null)
                {
                    continue;
                }
                string itemName = string.Format("<color=#ffff00>{0}</color>", gameItem.name);
                questName = string.Format(questTemp.name, itemName);
            }
            else
            {


                int param1 = questTemp.childQuestParams[i];
                int targetAmount = questTemp.childQuestValues[i];
                int nowAmount = 0;
                // For these codes only the event id changes; progress starts at zero and must come
                // from later events.
                if (trigger == 39 || trigger == 37 || trigger == 38 || trigger == 7 || trigger == 6 || trigger == 36 || trigger == 26 || trigger == 20 || trigger == 41 || trigger == 30 || trigger == 54)
                {
                    trigger = MathTools.GetInt(trigger, param1);
                }

                else if (trigger == 46)
                {
                    trigger = MathTools.GetInt(trigger, param1);
                    int itemId = param1;
                    // A product that is already open counts as one unit of progress against the
                    // unchanged target.
                    if (LocalDataManager.openProductIds.Contains(itemId))
                    {
                        nowAmount = 1;
                    }
                }
                else if (trigger == 27)
                {
                    trigger = MathTools.GetInt(trigger, param1);
                    MapcopyLevelInstance mapLevel = GameMain.player.GetMapcopy(param1);
                    if (mapLevel != null)
                    {
                        // A stage that reports lockState 2 meets the condition outright, because
                        // progress is set to the target.
                        if (mapLevel.lockState == 2)
                        {
                            nowAmount = targetAmount;
                        }
                    }

                }
                else if (trigger == 28)
                {
                    trigger = MathTools.GetInt(trigger, param1);
                }
                else if (trigger == 24)
                {
                    trigger = MathTools.GetInt(trigger, param1);
                    // Progress starts at the player's current hero count for param1, capped at the
                    // target.
                    nowAmount = GameMain.player.GetHeroCount(param1);
                    if (nowAmount >= targetAmount)
                    {
                        nowAmount = targetAmount;
                    }
                }
                else if (trigger == 25)
                {
                    trigger = MathTools.GetInt(trigger, param1);
                    // Works as above, counting heroes by the star value in param1.
                    nowAmount = GameMain.player.GetHeroCountByStars(param1);
                    if (nowAmount >= targetAmount)
                    {
                        nowAmount = targetAmount;
                    }
                }
                else if (trigger == 19)
                {
                    // Here the target value, not param1, goes into the id, and the goal then needs
                    // one matching event. CheckNextQuest fires AddCenterLevel with this same value
                    // when the quest opens on a town hall that has reached it.
                    trigger = MathTools.GetInt(trigger, targetAmount);
                    targetAmount = 1;
                }
                else if (trigger == 43)
                {
                    // Trigger codes 43 to 45 and 48 keep the raw trigger as the event id and start
                    // from a live game value, capped at the target. For example, a target of 500
                    // with ProsperityValue 650 starts at 500, already at the target.
                    nowAmount += GameDataManager.ProsperityValue;
                    if (nowAmount >= targetAmount)
                    {
                        nowAmount = targetAmount;
                    }
                }
                else if (trigger == 44)
                {
                    nowAmount += GameDataManager.WaterValue;
                    if (nowAmount >= targetAmount)
                    {
                        nowAmount = targetAmount;
                    }
                }
                else if (trigger == 45)
                {
                    nowAmount += GameDataManager.SteamValue;
                    if (nowAmount >= targetAmount)
                    {
                        nowAmount = targetAmount;
                    }
                }
                else if (trigger == 48)
                {
                    nowAmount += GameMain.player.OpenAreaIndex;
                    if (nowAmount >= targetAmount)
                    {
                        nowAmount = targetAmount;
                    }
                }
                else if (trigger == 40)
                {
                    // Outside the TurnTable type, the id packs the trigger, the building type and
                    // the required level into its low three bytes, and the goal becomes a single
                    // matching event. Casting to byte keeps only the low 8 bits, so type and level
                    // must stay within 0 to 255.
                    if (param1 != (int)GameConfig.SMALLTYPES.TurnTable)
                    {
                        byte triggerType = (byte)trigger;
                        byte param1Byte = (byte)param1;
                        byte param2Byte = (byte)targetAmount;
                        // With a little-endian BitConverter, trigger 40, type 5 and level 3 give
                        // the bytes 40,5,3,0, which is 40 + 5*256 + 3*65536 = 197928.
                        // QuestionManager.AddStructure and AddStructureUpgrade pack their bytes in
                        // the same order.
                        trigger = System.BitConverter.ToInt32(new byte[] { triggerType, param1Byte, param2Byte, 0 }, 0);
                        targetAmount = 1;
                        GameConfig.SMALLTYPES type = (GameConfig.SMALLTYPES)param1Byte;
                        // Only a condition with no predecessor counts existing buildings here;
                        // dependent conditions are counted in CheckMainQuest when they unlock.
                        // Only the listed building types are counted, and one qualifying building
                        // is enough because the target is 1.
                        if (questTemp.childQuestRelations[i] == -1)
                        {
                            switch (type)
                            {
                                case GameConfig.SMALLTYPES.TownHall:
                                case GameConfig.SMALLTYPES.Bank:
                                case GameConfig.SMALLTYPES.Tiejiangpu:
                                case GameConfig.SMALLTYPES.TechnologyCenter:
                                case GameConfig.SMALLTYPES.Tavern:
                                case GameConfig.SMALLTYPES.Barrack:
                                case GameConfig.SMALLTYPES.Depot:
                                    for (int k = 0; k < GameDataManager.buildings.Count; k++)
                                    {
                                        StructureData structureData = GameDataManager.buildings[k];
                                        if (structureData != null)
                                        {
                                            if (structureData.GetBuildingTemplate().smallType == param1Byte && structureData.GetBuildingTemplate().Level >= param2Byte)
                                            {
                                                nowAmount += 1;
                                                if (nowAmount >= targetAmount)
                                                {
                                                    nowAmount = targetAmount;
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }

                        }
                    }
                    else
                    {
                        // TurnTable goals keep the ordinary combined id and their original target.
                        trigger = MathTools.GetInt(trigger, param1);

                    }

                }
                else if (trigger == 14)
                {
                    // Trigger 14 splits childQuestValues: the low byte is the minimum level and
                    // the next byte is how many buildings are needed. On a little-endian machine,
                    // 770 (0x0302) means level 2 and a count of 3.
                    byte structureType = (byte)param1;
                    byte[] level = System.BitConverter.GetBytes(targetAmount);
                    byte param1Byte = level[0];
                    targetAmount = level[1];
                    byte triggerType = (byte)trigger;
                    trigger = System.BitConverter.ToInt32(new byte[] { triggerType, structureType, param1Byte, 0 }, 0);
                    for (int k = 0; k < GameDataManager.buildings.Count; k++)
                    {
                        StructureData structureData = GameDataManager.buildings[k];
                        if (structureData != null)
                        {
                            if (structureData.GetBuildingTemplate().smallType == structureType)
                            {
                                // A level byte of 0 accepts buildings of this type at any level.
                                if (structureData.GetBuildingTemplate().Level >= param1Byte || param1Byte == 0)
                                {
                                    nowAmount += 1;
                                    if (nowAmount >= targetAmount)
                                    {
                                        nowAmount = targetAmount;
                                    }
                                }
                            }
                        }
                    }
                }
                int preChildIndex = questTemp.childQuestRelations[i];
                if (questTemp.childQuestReward != null)
                {
                    List<QuestReward> rewards = questTemp.childQuestReward[i];
                }
                QuestCondition questCondition = new QuestCondition(trigger, childQuestNam, nowAmount, targetAmount, i, preChildIndex);
                // The second condition starts active when it is not yet met, its predecessor's
                // reward has already been collected, and it is still unaccepted. preChildIndex
                // must name an earlier condition, because only earlier ones are in the list at
                // this point.
                if (i == 1)
                {
                    if (nowAmount < targetAmount)
                    {
                        if (preChildIndex > -1 && questConditions[preChildIndex].isGotReward() && questCondition.isUnAccept())
                        {
                            questCondition.isFinish = 1;
                        }
                    }
                }
                else if (i == 2)
                {
                    // The third condition starts active only when the second condition depends on
                    // the first and both are above state 2, meaning both rewards were collected.
                    if (nowAmount < targetAmount)
                    {
                        if (preChildIndex > -1)
                        {
                            QuestCondition condition0 = questConditions[0];
                            QuestCondition condition1 = questConditions[1];
                            if (condition1.preChildIndex == 0)
                            {
                                if (condition0.isFinish > 2 && condition1.isFinish > 2)
                                {
                                    if (questCondition.isUnAccept())
                                    {
                                        questCondition.isFinish = 1;
                                    }

                                }
                            }
                        }
                    }
                }
                questCondition.mainQuestId = questId;
                questConditions.Add(questCondition);
            }


        }
        QuestRewardTemplate[] rewardItems = questTemp.rewardItems;
        if (rewardItems != null && rewardItems.Length > 0)
        {
            for (int i = 0; i < rewardItems.Length; i++)
            {
                QuestRewardTemplate rewardItemTemp = rewardItems[i];
                QuestReward questReward = new QuestReward(rewardItemTemp.id, rewardItemTemp.count);
                questRewards.Add(questReward);
            }
        }

        // A single-condition growth quest (type 2) whose condition is already in state 2 starts
        // finished. The Length check also stops questConditions[0] from being read when the
        // template has no triggers.
        if (questTemp.triggers.Length == 1 && questConditions[0].isFinish == 2 && questTemp.questType == 2)
        {
            isFinish = 2;
        }
        MonoSingletion<QuestMesManager>.Instance.checkEvent += Check;
    }

    /// <summary>
    /// 检查任务条件(主线任务)
    /// e  触发的时间参数
    /// </summary>
    public void CheckMainQuest(QuestEventArgs e)
    {
        // The first pass advances matching conditions that are active (state 1), then unlocks
        // dependent ones. Conditions in state 0, 2 or 3 ignore the event.
        for (int i = 0; i < questConditions.Count; i++)
        {
            QuestCondition questCondition = questConditions[i];
            if (questCondition.id == e.id && questCondition.isFinish == 1)
            {
                // Ids 43, 44 and 45 carry absolute values, so the highest report wins instead of a
                // sum: from 300, an event of 450 sets 450, and a later event of 200 leaves it at
                // 450. Every other id adds up, so 3 plus 2 gives 5.
                if (questCondition.id == 43 || questCondition.id == 44 || questCondition.id == 45)
                {
                    if (e.amount > questCondition.nowAmount)
                    {
                        questCondition.nowAmount = e.amount;
                    }
                }
                else
                {
                    questCondition.nowAmount += e.amount;
                }
                // Negative amounts can lower progress, but never below zero.
                if (questCondition.nowAmount < 0)
                {
                    questCondition.nowAmount = 0;
                }

                if (questCondition.nowAmount >= questCondition.targetAmount)
                {
                    questCondition.nowAmount = questCondition.targetAmount;
                    questCondition.isFinish = 2;
                    if (task_main_button.Instance != null)
                        task_main_button.Instance.FinishedChild(questCondition.index);
                    task_main_button.Instance?.Modify(e.id, questCondition.nowAmount);
                    // While the guide is active, WaitQuestFinished carries the quest id and this
                    // condition's index.
                    if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
                    {
                        EventCenter.Broadcast(EventCenter.EventType.WaitQuestFinished, new int[] { questId, i });
                    }
                }
                else
                {
                    questCondition.isFinish = 1;
                }

                Debug.Log("CheckMainQuestCheckMainQuestCheckMainQuest====e?.id:" + e?.id + "  nowamount:" + questCondition?.nowAmount);
            }
            // Every later condition with a predecessor is rechecked on every event, whether or not
            // its id matched. The unlock test looks at the condition just before it (i - 1), not
            // at preChildIndex.
            if (i > 0)
            {
                if (questCondition.preChildIndex > -1)
                {
                    // The template is read again because the condition's id may be a combined
                    // value, and the raw trigger, parameter and value are needed here.
                    GameQuestTemplate questTempl = GameQuestTemplateManager.GetGameQuestTemplate(questId);
                    int trigger = questTempl.triggers[i];
                    int param1 = questTempl.childQuestParams[i];
                    int targetAmount = questTempl.childQuestValues[i];
                    QuestCondition preQuestCondition = questConditions[i - 1];
                    if (questCondition.isFinish == 0 && preQuestCondition.isGotReward())
                    {
                        questCondition.isFinish = 1;
                        // On unlock, map-stage goals and building goals take credit for progress
                        // the player has already made, which no new event would report.
                        if (trigger == 27)
                        {
                            int levelId = param1;
                            MapcopyLevelInstance mapLevel = GameMain.player.GetMapcopy(levelId);
                            if (mapLevel != null)
                            {
                                if (mapLevel.lockState == 2)
                                {
                                    questCondition.nowAmount += 1;
                                    if (questCondition.nowAmount >= questCondition.targetAmount)
                                    {
                                        questCondition.nowAmount = questCondition.targetAmount;
                                        questCondition.isFinish = 2;
                                    }
                                }
                            }
                        }
                        else if (trigger == 40)
                        {
                            if (param1 != (int)GameConfig.SMALLTYPES.TurnTable)
                            {
                                byte param1Byte = (byte)param1;
                                byte param2Byte = (byte)targetAmount;
                                GameConfig.SMALLTYPES type = (GameConfig.SMALLTYPES)param1Byte;

                                switch (type)
                                {
                                    case GameConfig.SMALLTYPES.TownHall:
                                    case GameConfig.SMALLTYPES.Bank:
                                    case GameConfig.SMALLTYPES.Tiejiangpu:
                                    case GameConfig.SMALLTYPES.TechnologyCenter:
                                    case GameConfig.SMALLTYPES.Tavern:
                                    case GameConfig.SMALLTYPES.Barrack:
                                    case GameConfig.SMALLTYPES.Depot:
                                        for (int k = 0; k < GameDataManager.buildings.Count; k++)
                                        {
                                            StructureData structureData = GameDataManager.buildings[k];
                                            if (structureData != null)
                                            {
                                                if (structureData.GetBuildingTemplate().smallType == param1Byte && structureData.GetBuildingTemplate().Level >= param2Byte)
                                                {
                                                    questCondition.nowAmount += 1;
                                                    if (questCondition.nowAmount >= questCondition.targetAmount)
                                                    {
                                                        questCondition.nowAmount = questCondition.targetAmount;
                                                        questCondition.isFinish = 2;
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                }

                            }
                        }
                        
                    }
                    // The panel is updated for every dependent condition, even ones this event did
                    // not change.
                    task_main_button.Instance?.Modify(questCondition.id, questCondition.nowAmount);
                }
            }


        }
        int num = 0;
        // The second pass redraws each child panel by its state and counts the conditions whose
        // reward is collected (state 3). The local isFinish hides the field only inside this loop.
        for (int i = 0; i < questConditions.Count; i++)
        {
            int isFinish = questConditions[i].isFinish;
            if ((isFinish == 0))
            {
                task_main_button.Instance?.RefreshChildTaskPanel(i, 0);
            }
            else if ((isFinish == 1))
            {
                task_main_button.Instance?.RefreshChildTaskPanel(i, 1);
            }
            else if ((isFinish == 2))
            {
                task_main_button.Instance?.RefreshChildTaskPanel(i, 2);
            }
            else
            {
                task_main_button.Instance?.RefreshChildTaskPanel(i, 3);
                num++;
            }
        }
        // Player data is saved on every call. The quest itself becomes state 2 only once every
        // condition is in state 3, and only then does the main panel refresh.
        if (num < questConditions.Count)
        {
            GameDataManager.SavePlayerData();
        }
        else
        {
            isFinish = 2;
            GameDataManager.SavePlayerData();
        }
        if (isFinished())
        {
            task_main_button.Instance?.RfreshMainQuestPanel();

        }
    }
    /// <summary>
    /// 检查任务条件(其他任务)
    /// </summary>
    public void CheckOtherQuest(QuestEventArgs e)
    {
        // Non-main quests use only their first condition, and the quest state moves together with
        // that condition's state.
        QuestCondition questCondition = questConditions[0];
        // Nothing changes once either the condition or the quest has its reward collected.
        if (questCondition.isFinish == 3 || isFinish == 3)
        {
            return;
        }
        if (questCondition.id == e.id)
        {
            questCondition.nowAmount += e.amount;
            if (questCondition.nowAmount < 0)
            {
                questCondition.nowAmount = 0;
            }
            if (questCondition.nowAmount >= questCondition.targetAmount)
            {
                questCondition.nowAmount = questCondition.targetAmount;
                questCondition.isFinish = 2;
                // Reaching the target finishes both the condition and the quest, and the ship
                // state is refreshed.
                isFinish = 2;
                GameDataManager._youlun?.RefreshShipState();
            }
            else
            {
                questCondition.isFinish = 1;
                isFinish = 1;
            }
        }
        // The quest id is written into the event args only when neither the quest nor its
        // condition is left active, as right after completion.
        if (isFinish == 1)
        {
            return;
        }
        if (questCondition.isFinish == 1)
        {

            return;
        }
        e.questID = questId;

    }
    /// <summary>
    /// 检查任务条件
    /// </summary>
    /// <param name="e"></param>
    public void Check(object sender, QuestEventArgs e)
    {
        // Only state 2 is filtered out here; a quest in state 3 still reaches the checks below.
        if (isFinished())
        {
            return;
        }
        if (questId == 21 && e.id == 44)
        {
            Debug.Log("----" + questName);
        }
        int count = 0;
        // Events whose id matches no condition are dropped before any state, UI or save work
        // happens.
        for (int i = 0; i < questConditions.Count; i++)
        {
            if (questConditions[i].id == e.id)
            {
                count++;
            }
        }
        if (count == 0)
        {
            return;
        }
        if (questType == 0)
        {
            CheckMainQuest(e);
            return;
        }
        CheckOtherQuest(e);
    }

    /// <summary>
    /// Unlike the handler above, this overload has no id filter, so CheckMainQuest still runs its
    /// unlock pass, panel refresh and save for unrelated events.
    /// </summary>
    public void Check(QuestEventArgs e)
    {
        if (isFinished())
        {
            return;
        }
        if (questType == 0)
        {
            CheckMainQuest(e);
            return;
        }
        CheckOtherQuest(e);
    }

    /// <summary>
    /// 每日任务完成 领取奖励
    /// </summary>
    public void RewardForDaily()
    {
        QuestEventArgs eventArgs = new QuestEventArgs();
        eventArgs.questID = questId;
        MonoSingletion<QuestionManager>.Instance.GetRewardForDaily(eventArgs);
    }

    /// <summary>
    /// 任务完成 领取奖励
    /// </summary>
    public void Reward()
    {
        QuestEventArgs eventArgs = new QuestEventArgs();
        eventArgs.questID = questId;
        MonoSingletion<QuestionManager>.Instance.GetReward(eventArgs);
    }

    public void RewardChild(int index)
    {
        GameQuestTemplate gameQuest = GameQuestTemplateManager.GetGameQuestTemplate(questId);
        // Each child reward is sent separately, and questID in the args carries the condition's
        // event id, not the quest id.
        List<QuestReward> childQuestRewards = gameQuest.childQuestReward[index];
        for (int i = 0; i < childQuestRewards.Count; i++)
        {
            QuestReward questReward = childQuestRewards[i];
            QuestEventArgs eventArgs = new QuestEventArgs();
            eventArgs.id = questReward.id;
            eventArgs.amount = questReward.amount;
            eventArgs.questID = questConditions[index].id;
            MonoSingletion<QuestionManager>.Instance.GetChildReward(eventArgs);
        }

        // The count includes condition index as collected only if its state was already 3 before
        // this call; this method does not change that state.
        int num = 0;
        for (int i = 0; i < questConditions.Count; i++)
        {
            if (questConditions[i].isFinish == 3)
            {
                num++;
            }
        }
        if (num < questConditions.Count)
        {
            // While conditions remain, any unaccepted condition whose preChildIndex condition has
            // its reward collected becomes active.
            for (int i = 0; i < questConditions.Count; i++)
            {
                QuestCondition questCondition = questConditions[i];
                if (i > 0)
                {
                    if (questCondition.preChildIndex > -1 && questConditions[questCondition.preChildIndex].isGotReward() && questCondition.isUnAccept())
                    {
                        questCondition.isFinish = 1;
                    }
                }
            }
        }
        else
        {
            // With every reward collected, the quest is finished and its main-quest successor is
            // created.
            isFinish = 2;
            CheckNextMainQuest();
        }

        GameDataManager.SavePlayerData();
        task_main_button.Instance.RfreshMainQuestPanel();
    }

    void CheckOtherChildQuest()
    {

    }

    public void CheckNextMainQuest()
    {

        // Only the first main-quest template, in dictionary enumeration order, that names this
        // quest as its predecessor is started. The new instance subscribes in its constructor and
        // becomes the player's main quest.
        foreach (var item in GameQuestTemplateManager.questtemplates.Values)
        {
            if (item.preQuestId == questId)
            {
                if (item.questType == 0)
                {
                    MtaForGame.TrackBeginMainTask(item.id);
                    QuestionInstance questInst = new QuestionInstance(item.id);
                    GameMain.player.SetMainQuest(questInst);
                    break;
                }
            }
        }

    }
    /// <summary>
    /// Finished means state 2 only; a quest whose reward is collected (state 3) does not pass this
    /// test.
    /// </summary>
    public bool isFinished()
    {
        return (isFinish == 2);
    }
    public bool isGotReward()
    {
        return (isFinish == 3);
    }
    public bool isUnFinished()
    {
        return (isFinish == 1);
    }
    public bool isUnAccept()
    {
        return (isFinish == 0);
    }
}
