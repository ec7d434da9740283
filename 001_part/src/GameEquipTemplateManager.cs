/*
 * Holds equipment template rows in a static table keyed by id. LoadData clears the table and
 * refills it from equiptemplate.json. GetGameEquipTemplate and GetLimitTimeitemIds read it, so
 * they find nothing until LoadData has run.
 */
using System.Collections.Generic;

public class GameEquipTemplateManager
{
    private const string equipPath = "equiptemplate.json";
    public static Dictionary<int, GameEquipTemplate> equiptemplates = new Dictionary<int, GameEquipTemplate>();

    public static GameEquipTemplate GetGameEquipTemplate(int id)
    {
        GameEquipTemplate template = null;
        // TryGetValue leaves template null when the id is absent, so an unknown id returns null
        // instead of throwing.
        equiptemplates.TryGetValue(id, out template);
        return template;
    }

    /// <summary>
    /// 限时商店的装备，按品质 1-6 分组
    /// </summary>
    public static Dictionary<int, List<int>> GetLimitTimeitemIds()
    {
        Dictionary<int, List<int>> ids = new Dictionary<int, List<int>>();
        for (int quality = 1; quality <= 6; quality++)
        {
            ids.Add(quality, new List<int>());
        }
        foreach (GameEquipTemplate template in equiptemplates.Values)
        {
            // Rows whose quality is outside 1..6 are dropped because no key exists for them. All
            // six keys are present even when their lists are empty.
            if (template.limitShop == 1 && ids.ContainsKey(template.quality))
            {
                ids[template.quality].Add(template.id);
            }
        }
        return ids;
    }

    public static void LoadData()
    {
        equiptemplates.Clear();
        foreach (GameEquipTemplate template in TemplateDataManager.LoadRows<GameEquipTemplate>(equipPath))
        {
            // When an id repeats, the first row wins and later rows are ignored.
            if (!equiptemplates.ContainsKey(template.id))
            {
                equiptemplates.Add(template.id, template);
            }
        }
    }
}
