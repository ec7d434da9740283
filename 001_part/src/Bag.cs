/*
 * Keeps the player's inventory as a list of BagGrid slots, sized from the bag config tier at
 * extendsCount, which UpgradeBag raises; a slot whose item is null is empty. Additions go through
 * AddGameItem(GameItem, count, isCommit), which the wrappers call once as a dry run and again to
 * write. Stackable items top up matching stacks before using empty slots, while other types take
 * one empty slot per unit. Template-id removal walks slots in order, ArrangeBag merges partial
 * stacks by emptying them and adding their counts back, and CheckBagIsFull tests a reward list
 * against a copy built by CloneBagInfo. The template-id add wrappers save player data only when
 * the commit happens and mail the items otherwise.
 */
using static GameConfig;
using System.Collections.Generic;
using UnityEngine;

public class Bag
{
    /// <summary>
    /// Index into TemplateDataManager.bagConfig.grids: tier 0 at start, raised one step per
    /// UpgradeBag call until the last entry.
    /// </summary>
    public int extendsCount = 0;  //包裹扩展次数
    /// <summary>
    /// Slot order matters: adds, removals and the clone all walk this list from index 0, so earlier
    /// slots fill and empty first.
    /// </summary>
    public List<BagGrid> grids = new List<BagGrid>();

    #region 背包设置
    //初始化背包格子数量
    public void InitBagGrids()
    {
        // Appends to grids rather than replacing it, so the slot count equals gridcount only when
        // the list starts out empty.
        int count = TemplateDataManager.bagConfig.grids[extendsCount].gridcount;
        for (int i = 0; i < count; i++)
        {
            grids.Add(new BagGrid());
        }
        Debug.Log("InitBagGrids-------------------------------------------------");
    }

    //获取有实际道具物品的背包格子数量
    public int GetHadItemGridsCount()
    {
        int result = 0;
        for (int i = 0; i < grids.Count; i++)
        {
            if (grids[i].item != null)
            {
                result += 1;
            }
        }
        return result;
    }

    //计算背包空格子数量
    public int GetEmptyGridsCount()
    {
        int num = 0;
        for (int i = 0; i < grids.Count; i++)
        {
            if (grids[i].item == null)
            {
                num += 1;
            }
        }
        return num;
    }

    //检测背包格子是否有新装备
    public void CheckBagIsHasNewEquip()
    {
        // Broadcasts exactly once per call: true at the first slot with a positive timeMark, which
        // AddGameItem sets when it places a unit with isRedTip, and false if none has one.
        for (int i = 0; i < grids.Count; i++)
        {
            if (grids[i].timeMark > 0)
            {
                EventCenter.Broadcast(EventCenter.EventType.GetNewEquip, true);
                return;
            }
        }
        EventCenter.Broadcast(EventCenter.EventType.GetNewEquip, false);
    }

    //整理背包
    public void ArrangeBag()
    {
        // A shallow copy holding the same BagGrid objects, so emptying list[j] below also empties
        // the bag's own slot.
        List<BagGrid> list = new List<BagGrid>();
        list.AddRange(grids);

        //统计背包道具数据
        List<OnhookGrid> bagGridLis = new List<OnhookGrid>();
        // Walks from the last slot back. Each slot with a template keeps its stack, and every
        // earlier not-full stack of the same id is recorded and emptied; a slot emptied here is
        // skipped when the outer loop reaches it. Example with maxCount 10: [A×3, B×1, A×5]
        // records (A, 3) and clears slot 0.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            BagGrid bagGrid = list[i];
            if (bagGrid.item != null && bagGrid.item.GetItemTemplate() != null)
            {
                int curId = bagGrid.item.GetItemTemplate().id;
                for (int j = i - 1; j >= 0; j--)
                {
                    BagGrid tarGrid = list[j];
                    if (tarGrid.item != null &&
                        tarGrid.item.GetItemTemplate() != null &&
                        (tarGrid.count < tarGrid.item.GetItemTemplate().maxCount))
                    {
                        int targetId = tarGrid.item.GetItemTemplate().id;
                        if (curId == targetId)
                        {
                            bagGridLis.Add(new OnhookGrid { itemId = targetId, count = tarGrid.count });
                            list[j].item = null;
                            list[j].count = 0;
                        }

                    }
                }
            }
        }

        //根据合并数据添加到背包
        for (int i = 0; i < bagGridLis.Count; i++)
        {
            int templateId = bagGridLis[i].itemId;
            int count = bagGridLis[i].count;
            // Re-adds each recorded count through the template-id AddGameItem, which tops up
            // existing stacks first, so in the example slot 2 becomes A×8. Each call also saves
            // player data, and a count that does not fit goes to mail.
            AddGameItem(templateId, count, false);
        }
    }

    //判断背包是否已满
    public bool CheckBagIsFull(List<OnhookGrid> itemGridList)
    {
        // Works on a copy, so the real slots are untouched. In the copy, an itemId of 0 marks an
        // empty slot. Returns true when every counted entry fits and false at the first entry that
        // does not.
        List<OnhookGrid> bagGridLis = CloneBagInfo(grids);
        for (int i = 0; i < itemGridList.Count; i++)
        {
            // Entries of itemtype 2, and templates 269 and 270 further down, are skipped and never
            // need space.
            if (itemGridList[i].itemtype == 2)
            {
                continue;
            }
            // An id without an item template is looked up as equipment in the else branch; an id
            // with neither template is ignored.
            GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(itemGridList[i].itemId);
            if (itemTemplate != null)
            {
                int restCount = itemGridList[i].count;
                int maxCount = itemTemplate.maxCount;
                if (itemTemplate.id == 270 || itemTemplate.id == 269)
                {
                    continue;
                }
                // Slots are taken in index order, mixing same-id partial stacks and empty slots,
                // while AddGameItem tops up all stacks first. Example with maxCount 99, 150 to
                // place and [A×90, empty, empty]: 9 go to slot 0, 99 to slot 1 and 42 to slot 2,
                // so restCount reaches 0.
                for (int b = 0; b < bagGridLis.Count; b++)
                {
                    if (restCount > 0)
                    {
                        OnhookGrid grid = bagGridLis[b];
                        if (grid.itemId != 0)
                        {
                            if (grid.itemId == itemTemplate.id)
                            {
                                int num = maxCount - grid.count;
                                if (grid.count < maxCount)
                                {
                                    if (num < restCount)
                                    {
                                        restCount -= num;
                                    }
                                    else
                                    {
                                        num = restCount;
                                        restCount = 0;
                                    }
                                    grid.count += num;
                                }
                            }
                        }
                        else
                        {
                            grid.itemId = itemTemplate.id;
                            if (restCount > maxCount)
                            {
                                restCount -= maxCount;
                                grid.count = maxCount;
                            }
                            else
                            {
                                grid.count = restCount;
                                restCount = 0;
                            }
                        }
                    }
                }
                if (restCount > 0)
                {
                    return false;
                }
            }
            else //装备
            {
                GameEquipTemplate itemEquipTemplate = GameEquipTemplateManager.GetGameEquipTemplate(itemGridList[i].itemId);
                if (itemEquipTemplate != null)
                {
                    // Equipment needs one empty slot whatever the entry's count; the first empty
                    // one found is marked with the equipment id.
                    bool isHadEmptyLoc = false;
                    for (int b = 0; b < bagGridLis.Count; b++)
                    {
                        if (!isHadEmptyLoc)
                        {
                            OnhookGrid grid = bagGridLis[b];
                            if (grid.itemId == 0)
                            {
                                isHadEmptyLoc = true;
                                grid.itemId = itemEquipTemplate.id;
                                grid.count = 1;
                            }
                        }
                    }
                    if (!isHadEmptyLoc)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    //克隆背包数据
    private List<OnhookGrid> CloneBagInfo(List<BagGrid> orgBag)
    {
        List<OnhookGrid> onhookGridLis = new List<OnhookGrid>();
        for (int i = 0; i < orgBag.Count; i++)
        {
            BagGrid grid = orgBag[i];
            OnhookGrid onhookGrid = new OnhookGrid();
            if (grid.item != null)
            {
                // Item type is not carried over, only the template id and the count.
                onhookGrid.itemId = grid.item.templateId;
            }
            else
            {
                onhookGrid.itemId = 0;
            }
            onhookGrid.count = grid.count;
            onhookGridLis.Add(onhookGrid);
        }
        return onhookGridLis;
    }

    //升级背包
    public void UpgradeBag()
    {
        // At the last config tier nothing happens. Otherwise extendsCount moves up one tier and
        // slots are appended up to that tier's gridcount: 20 slots with a next tier of 30 adds 10,
        // and a difference of zero or less adds none.
        if (extendsCount < TemplateDataManager.bagConfig.grids.Count - 1)
        {
            int diffrentCount = TemplateDataManager.bagConfig.grids[++extendsCount].gridcount - grids.Count;
            for (int i = 0; i < diffrentCount; i++)
            {
                grids.Add(new BagGrid());
            }
        }
    }

    #endregion

    #region 获得道具设置

    //增加道具
    public void AddGameItem(int templateId, int count, bool isTip = true)
    {
        GameItem gameItem = new GameItem(0, GetItemNewInstanceId(), templateId);
        // Commit only after a dry run succeeds; what does not fit goes to mail, as a fight's
        // rewards do, with the bag-full notice in place of the tip.
        if (AddGameItem(gameItem, count, false))
        {
            AddGameItem(gameItem, count, true);
        }
        else
        {
            MailManager.AddMaillIByBagFull(new List<OnhookGrid> { new OnhookGrid { itemtype = 0, itemId = templateId, count = count } });
            UIManager.Instance.ShowRemind(TextConstant.BagIsFullForMail);
            return;
        }
        if (isTip)
        {
            GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(templateId);
            UIManager.Instance.ShowGetItemTip(BuoyancyPromptManager.itemTipType.item, itemTemplate.icon, itemTemplate.name, count);
        }
        // Reached only after the commit, so a mailed reward returns above without this save.
        GameDataManager.SavePlayerData();
    }

    //增加装备
    public void AddGameEquip(int templateId, int count = 1, bool isTip = true)
    {
        // Same flow as the item version but with type 1. A count above 1 needs that many empty
        // slots, and AddGameItem gives each unit after the first its own GameItem.
        GameItem gameItem = new GameItem(1, GetItemNewInstanceId(), templateId);
        if (AddGameItem(gameItem, count, false))
        {
            AddGameItem(gameItem, count, true);
        }
        else
        {
            MailManager.AddMaillIByBagFull(new List<OnhookGrid> { new OnhookGrid { itemtype = 1, itemId = templateId, count = count } });
            UIManager.Instance.ShowRemind(TextConstant.BagIsFullForMail);
            return;
        }
        if (isTip)
        {
            GameEquipTemplate equipTemplate = GameEquipTemplateManager.GetGameEquipTemplate(templateId);
            UIManager.Instance.ShowGetItemTip(BuoyancyPromptManager.itemTipType.equip, equipTemplate.icon, equipTemplate.GetName(), count);
        }
        GameDataManager.SavePlayerData();
    }

    // 增加装备
    public void AddGameInsEquip(GameItem gameItem)
    {
        // Commits the caller's GameItem into one empty slot with isRedTip false, so no timeMark is
        // set and no new-gear event is broadcast.
        AddGameItem(gameItem, 1, true, false);
        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// 获取新道具的实例ID
    /// </summary>
    public int GetItemNewInstanceId()
    {
        // Returns one more than the highest InstanceId among occupied slots: an empty bag gives 1,
        // and ids 3 and 7 give 8. Ids of items no longer in the bag are not considered.
        int itemId = 0;
        for (int i = 0; i < grids.Count; i++)
        {
            BagGrid grid = grids[i];
            if (grid.item != null)
            {
                if (itemId < grid.item.InstanceId)
                {
                    itemId = grid.item.InstanceId;
                }
            }
        }
        ++itemId;
        return itemId;
    }

    //获取背包道具数量
    public int GetItemCountByTemplateId(int templateId)
    {
        int result = 0;
        for (int i = 0; i < grids.Count; i++)
        {
            BagGrid grid = grids[i];
            if (grid.item != null)
            {
                // Items (type 0) and equipment (type 1) are summed when their template exists;
                // slots of any other type are not counted.
                if (grid.item.itemType == 0)
                {
                    if (grid.item.GetItemTemplate() != null && templateId == grid.item.templateId)
                    {
                        result += grid.count;
                    }
                }
                else if (grid.item.itemType == 1)
                {
                    if (grid.item.GetEquipTemplate() != null && templateId == grid.item.templateId)
                    {
                        result += grid.count;
                    }
                }
            }
        }
        return result;
    }


    //按唯一id删除道具
    public bool DelGameItemByInsId(int insId, int count, bool iscommit)
    {
        // Only the first slot with this instance id is affected, and the whole slot is cleared
        // whatever count is. With iscommit false nothing changes, so the result only reports
        // whether the instance is in the bag.
        for (int i = 0; i < grids.Count; i++)
        {
            var targetgrid = grids[i];
            if (targetgrid != null && targetgrid.item != null && targetgrid.item.InstanceId == insId)
            {
                if (iscommit)
                {
                    targetgrid.item = null;
                    targetgrid.count = 0;

                }
                return true;
            }
        }
        return false;
    }

    //根据bagGrid删除道具
    public void DelGameItemByBagGrid(BagGrid targetgrid, int count)
    {
        for (int i = 0; i < grids.Count; i++)
        {
            // Matched by reference, not by contents.
            if (grids[i] == targetgrid)
            {
                grids[i].count -= count;
                // Only an exact zero empties the slot and clears its new-gear mark.
                if (grids[i].count == 0)
                {
                    grids[i].item = null;
                    grids[i].timeMark = 0;
                }
            }
        }
    }

    /// <summary>
    /// 使用背包道具
    /// </summary>
    /// <param name="templateId"></param>
    /// <param name="count"></param>
    public bool UseGameItemByTemplateId(int templateId, int count)
    {
        // Removal is committed at once; the use is reported to QuestionManager only when the full
        // count was available.
        var bo = DelGameItemByTemplateId(templateId, count, true);
        if (bo)
        {
            Debug.Log("使用道具 id=" + templateId + " count = " + count);
            MonoSingletion<QuestionManager>.Instance.AddUseBagItem(templateId, count);
        }
        return bo;
    }

    //根据模版id删除道具
    public bool DelGameItemByTemplateId(int templateId, int count, bool iscommit)
    {
        // Consumes from slots in index order, emptying whole stacks until the remainder fits in
        // one. Example: [A×5, A×5] with count 7 empties slot 0, leaves slot 1 at A×3 and returns
        // true. With iscommit false the same walk runs without writes and serves as an
        // availability check.
        int restCount = count;
        for (int i = 0; i < grids.Count; i++)
        {
            var targetgrid = grids[i];
            if (targetgrid != null && targetgrid.item != null && targetgrid.item.templateId == templateId)
            {
                if (restCount > targetgrid.count)
                {
                    restCount -= targetgrid.count;
                    if (iscommit)
                    {
                        targetgrid.count = 0;
                        targetgrid.item = null;
                    }
                }
                else
                {
                    if (iscommit)
                    {
                        targetgrid.count -= restCount;
                        if (targetgrid.count == 0)
                        {
                            targetgrid.item = null;
                        }
                    }
                    restCount = 0;
                }
            }
            // Checked after every slot, so the walk stops once count is met; a count of 0 returns
            // true.
            if (restCount == 0)
            {
                return true;
            }
        }
        return restCount == 0 ? true : false;
    }

    // 删除背包指定格子的gameItem
    public void DelGameItemByGridIndexTemplateId(int gridIndex, int templateId, int count)
    {
        // gridIndex goes straight to the list indexer, so an index outside 0..grids.Count-1 throws
        // ArgumentOutOfRangeException. A template mismatch leaves the slot unchanged.
        var targetgrid = grids[gridIndex];
        if (targetgrid != null && targetgrid.item != null && targetgrid.item.templateId == templateId)
        {
            targetgrid.count -= count;
            if (targetgrid.count <= 0)
            {
                targetgrid.item = null;
            }
        }
    }

    //增加道具
    public bool AddGameItem(GameItem gameItem, int count, bool isCommit, bool isRedTip = true)
    {
        if (gameItem == null)
        {
            return false;
        }
        // maxCount decides the path: 1 for equipment, the item template's maxCount for type 0, and
        // 0 for any other type.
        int maxCount = 0;
        if (gameItem.itemType == 1)
        {
            maxCount = 1;
        }
        else if (gameItem.itemType == 0)
        {
            maxCount = gameItem.GetItemTemplate().maxCount;
        }
        // restCount changes the same way with or without isCommit, so the dry run and the commit
        // reach the same answer on an unchanged bag.
        int restCount = count;
        // Stackable path, in two passes: first top up same-template stacks below maxCount, then
        // fill empty slots with up to maxCount each. Example with maxCount 20, count 30 and [A×15,
        // empty, empty]: slot 0 takes 5, slot 1 gets 20 and slot 2 gets 5, returning true.
        if (maxCount > 1) //可堆叠
        {
            for (int i = 0; i < grids.Count; i++)
            {
                BagGrid grid = grids[i];
                if (grid.item != null && grid.count < maxCount)
                {
                    int num = maxCount - grid.count;
                    if (grid.item.templateId == gameItem.templateId && grid.count < maxCount)
                    {
                        if (num < restCount)
                        {
                            restCount -= num;
                        }
                        else
                        {
                            num = restCount;
                            restCount = 0;
                        }
                        if (isCommit)
                        {
                            grid.count += num;
                        }
                    }
                }
                if (restCount == 0)
                {
                    return true;
                }
            }
            if (restCount > 0)
            {
                for (int i = 0; i < grids.Count; i++)
                {
                    BagGrid grid = grids[i];
                    if (grid.item == null && restCount > 0)
                    {
                        if (restCount > maxCount)
                        {
                            restCount -= maxCount;
                            if (isCommit)
                            {
                                grid.item = gameItem;
                                grid.count = maxCount;
                            }
                        }
                        else
                        {
                            if (isCommit)
                            {
                                grid.item = gameItem;
                                grid.count = restCount;
                            }
                            restCount = 0;
                        }
                    }
                    if (restCount == 0)
                    {
                        return true;
                    }
                }
            }
            // Reached when the slots ran out before restCount reached 0.
            return false;
        }
        // Equipment (maxCount 1) and any item type other than 0 and 1 (maxCount 0) take one empty
        // grid per unit, at least one. Only this path sets the new-gear time mark.
        int placed = 0;
        for (int i = 0; i < grids.Count; i++)
        {
            BagGrid grid = grids[i];
            if (grid.item == null)
            {
                if (isCommit)
                {
                    // The first unit stores the passed object. Each later unit gets a new GameItem
                    // whose id, from GetItemNewInstanceId, already sees the slots filled before
                    // it, so the ids differ.
                    grid.item = placed == 0 ? gameItem : new GameItem(gameItem.itemType, GetItemNewInstanceId(), gameItem.templateId);
                    grid.count = 1;
                    if (isRedTip)
                    {
                        // CheckBagIsHasNewEquip looks for this timeMark; the event is broadcast
                        // once per placed unit.
                        grid.timeMark = NetworkManager.GetCurrentTime();
                        EventCenter.Broadcast(EventCenter.EventType.GetNewEquip, true);
                    }
                }
                placed++;
                if (placed >= count)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

}

/// <summary>
/// One bag slot: item is null when empty, count is the stack size, and a positive timeMark marks
/// newly gained gear.
/// </summary>
public class BagGrid
{
    public GameItem item;
    public int count;
    public float timeMark;
}
