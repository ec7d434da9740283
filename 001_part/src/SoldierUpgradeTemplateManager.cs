/*
 * Loads the soldier upgrade table into a static dictionary keyed by id and serves lookups from it.
 * LoadData clears and refills the dictionary, so it must run before any lookup.
 * GetGameItemTemplate returns null for an unknown id.
 */
using System.Collections.Generic;

public class SoldierUpgradeTemplateManager
{
    private const string soldierPath = "soldiertemplate.json";
    public static Dictionary<int, GameSoldierUpgradeTemplate> soldiertemplates = new Dictionary<int, GameSoldierUpgradeTemplate>();

    public static GameSoldierUpgradeTemplate GetGameItemTemplate(int id)
    {
        GameSoldierUpgradeTemplate template = null;
        soldiertemplates.TryGetValue(id, out template);
        return template;
    }

    public static void LoadData()
    {
        soldiertemplates.Clear();
        foreach (GameSoldierUpgradeTemplate template in TemplateDataManager.LoadRows<GameSoldierUpgradeTemplate>(soldierPath))
        {
            // When two rows share an id, the first row in file order is kept and later rows are
            // dropped.
            if (!soldiertemplates.ContainsKey(template.id))
            {
                soldiertemplates.Add(template.id, template);
            }
        }
    }
}
