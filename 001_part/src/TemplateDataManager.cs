/*
 * Loads every configuration table. It first calls each per-table manager's loader, then fills its
 * own speciality skill dictionary and the bag and tavern configs. LoadRows is the shared reader:
 * it parses a file as a JSON object of string values and deserializes each value as one row of
 * type T. Each loader here clears its dictionary first, so calling LoadAllTemplateData again
 * replaces the earlier data rather than adding to it.
 */
using LitJson;
using System.Collections.Generic;

/// <summary>
/// 加载所有配置表。
/// 表文件是一个JSON对象，每个值是一个JSON字符串，存着一行数据（和 areaextend.json 一样）
/// </summary>
public class TemplateDataManager
{
    private const string specialityPath = "specialityskill.json";
    private const string bagConfigPath = "bagconfig.json";
    private const string tavernConfigPath = "tavernconfig.json";

    public static BagConfig bagConfig = new BagConfig();
    public static TavernConfig tavernConfig = new TavernConfig();
    public static Dictionary<int, SpecialitySkillTemplate> specialityTemplates = new Dictionary<int, SpecialitySkillTemplate>();

    public static void LoadAllTemplateData()
    {
        //物品先加载，建筑的产品要用
        ItemTemplateManager.LoadData();
        GameEquipTemplateManager.LoadData();
        GameSkillTemplateManager.LoadData();
        StructureTemplateManager.LoadData();
        SoldierUpgradeTemplateManager.LoadData();
        GameQuestTemplateManager.LoadData();
        TechnologyTemplateManager.LoadData();
        MapcopyLevelTemplateManager.LoadData();
        CheckinTemplateManager.LoadData();
        MuseumTemplateManager.LoadData();
        PiaoFuBoxRandomTemplateManager.LoadData();
        RolePropertyTemplateManager.LoadData();
        CharacterModelTemplateManager.LoadData();
        AreaExtendTemplateManager.LoadAreaExtendData();

        specialityTemplates.Clear();
        foreach (SpecialitySkillTemplate template in LoadRows<SpecialitySkillTemplate>(specialityPath))
        {
            // Duplicate ids keep the first row read.
            if (!specialityTemplates.ContainsKey(template.id))
            {
                specialityTemplates.Add(template.id, template);
            }
        }

        // The bag and tavern configs are single JSON objects rather than row tables, so they are
        // mapped directly instead of going through LoadRows.
        bagConfig = JsonMapper.ToObject<BagConfig>(FileTools.LoadDataFromAB(bagConfigPath));
        tavernConfig = JsonMapper.ToObject<TavernConfig>(FileTools.LoadDataFromAB(tavernConfigPath));
        // InitConfigs runs on the freshly deserialized tavern config, after it has been assigned
        // to the static field.
        tavernConfig.InitConfigs();
    }

    public static SpecialitySkillTemplate GetSpecialityTemplate(int id)
    {
        SpecialitySkillTemplate template = null;
        specialityTemplates.TryGetValue(id, out template);
        return template;
    }

    /// <summary>
    /// 按文件里的顺序读出每一行
    /// </summary>
    public static List<T> LoadRows<T>(string fileName)
    {
        List<T> rows = new List<T>();
        Dictionary<string, string> kvs = JsonMapper.ToObject<Dictionary<string, string>>(FileTools.LoadDataFromAB(fileName));
        // The keys are discarded; only the values are parsed, each into one row object.
        foreach (string key in kvs.Keys)
        {
            // Each value is itself a JSON string, so it is parsed a second time into T.
            rows.Add(JsonMapper.ToObject<T>(kvs[key]));
        }
        return rows;
    }
}

/// <summary>
/// 背包扩展配置，grids[i] 是第 i 次扩展后的格子数和价格
/// </summary>
public class BagConfig
{
    public List<BagUpgrade> grids = new List<BagUpgrade>();
}
