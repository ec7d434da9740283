/*
 * Loads item templates from "itemtemplate.json" into a static dictionary keyed by id, then serves
 * single lookups and a grouping of limited-shop items by quality. LoadData must run before the
 * other methods can return anything.
 */
using System.Collections.Generic;

public class ItemTemplateManager
{
    private const string itemPath = "itemtemplate.json";
    public static Dictionary<int, GameItemTemplate> itemtemplates = new Dictionary<int, GameItemTemplate>();

    public static GameItemTemplate GetGameItemTemplate(int id)
    {
        GameItemTemplate template = null;
        // TryGetValue leaves template null for an unknown id, so callers get null rather than an
        // exception.
        itemtemplates.TryGetValue(id, out template);
        return template;
    }

    /// <summary>
    /// 限时商店的物品，按品质 1-6 分组
    /// </summary>
    public static Dictionary<int, List<int>> GetLimitTimeitemIds()
    {
        Dictionary<int, List<int>> ids = new Dictionary<int, List<int>>();
        // Each quality from 1 to 6 gets a list up front, so callers can index any of them even
        // when it is empty. Templates with any other quality are skipped below.
        for (int quality = 1; quality <= 6; quality++)
        {
            ids.Add(quality, new List<int>());
        }
        foreach (GameItemTemplate template in itemtemplates.Values)
        {
            if (template.limitShop == 1 && ids.ContainsKey(template.quality))
            {
                ids[template.quality].Add(template.id);
            }
        }
        return ids;
    }

    public static void LoadData()
    {
        itemtemplates.Clear();
        foreach (GameItemTemplate template in TemplateDataManager.LoadRows<GameItemTemplate>(itemPath))
        {
            // When ids repeat, the first template returned is kept and only that one is
            // initialised.
            if (!itemtemplates.ContainsKey(template.id))
            {
                itemtemplates.Add(template.id, template);
                template.Init();
            }
        }
    }
}
