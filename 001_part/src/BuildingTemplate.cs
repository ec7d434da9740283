/*
 * Describes one level of a building as read from template data: costs, supplies, production lists
 * and tech groups. Init resolves produceItemIds into produceItems in the same order through
 * ItemTemplateManager, so that manager's data has to be loaded first. Whatever the lookup returns
 * for each id is added to the list. The name and description getters pass the default and English
 * fields to LocalizationManager. The two Is...Structure checks only test whether the matching
 * supply field is positive.
 */
using System.Collections.Generic;

/// <summary>
/// 建筑模板，buildingtemplate.json 的一行
/// 每个等级一行，nextLevelId 指向下一级，-1 为最高级
/// </summary>
public class BuildingTemplate
{
    public int id;
    public string Name_InGame = "";
    public string Name_InGameEn = "";
    public string desc = "";
    public string desc_en = "";
    public int Level;
    public int buildingType;
    public int smallType;
    public int nextLevelId = -1;
    //最高等级的模板id
    public int limitLevelId;
    public string icon = "";
    public string sceneModel = "";
    //打开的界面名，空的显示信息面板
    public string UIName = "";
    public int needCitycenterLevel;
    //按市政厅等级（从1级开始）可建造的数量
    public List<int> limitCreateCount = new List<int>();
    public int canDestroy;

    //建造和升级消耗
    public int payMoney;
    public int needProsperity;
    public int water;
    public int steam;
    public int needItem1Id = -1;
    public int needItem1Count;
    public int needItem2Id = -1;
    public int needItem2Count;
    public int upgradeTime;

    //建筑提供
    public int addProsperity;
    public int addWater;
    public int addSteam;
    public int addSoldier;
    public int stock;

    //生产：produceItemIds、produceCount、produceTime、openLevel、metrails 按下标对应
    public int canProduce;
    public int produceAllItemsBuildingLevelId;
    public int[] produceItemIds = new int[0];
    public List<int> produceCount = new List<int>();
    public List<int> produceTime = new List<int>();
    public List<int> openLevel = new List<int>();
    //每个产品的材料 [id, count, id, count...]
    public List<int[]> metrails = new List<int[]>();
    public List<GameItemTemplate> produceItems = new List<GameItemTemplate>();

    //车
    public int carVehicle;
    public int carspeed;

    //英雄
    public int canPutHero;
    public int useHeroStrengthTime;
    public int useHeroStrengthValue;
    public int recoveryHpTime;
    public int recoveryHpValue;

    //科技：金币、运输时间、生产数量、运输容量四组科技的0级模板id（也是科技实例id），-1 为没有
    public int[] techInsIds = new int[0];

    public void Init()
    {
        // The list is rebuilt rather than appended to, so calling Init twice does not duplicate
        // entries.
        produceItems = new List<GameItemTemplate>();
        for (int i = 0; i < produceItemIds.Length; i++)
        {
            produceItems.Add(ItemTemplateManager.GetGameItemTemplate(produceItemIds[i]));
        }
    }

    public string GetName()
    {
        return LocalizationManager.GetInstance.GetValue(Name_InGame, Name_InGameEn, Name_InGame);
    }

    public string GetDesc()
    {
        return LocalizationManager.GetInstance.GetValue(desc, desc_en, desc);
    }

    public int GetTechInsId(int techGroupId)
    {
        // Any group outside the array gives -1, the same value used for a group with no tech. When
        // techInsIds is empty, every group gives -1.
        if (techGroupId < 0 || techGroupId >= techInsIds.Length)
        {
            return -1;
        }
        return techInsIds[techGroupId];
    }

    //提供水的建筑
    public bool IsWaterStructure()
    {
        return addWater > 0;
    }

    //提供蒸汽的建筑
    public bool IsSteamStructure()
    {
        return addSteam > 0;
    }
}
