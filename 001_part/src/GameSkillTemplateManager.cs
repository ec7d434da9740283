/*
 * Keeps skill templates in a static table keyed by id. LoadData clears and refills it from
 * skilltemplate.json, keeping the first row for a repeated id. GetGameSkillTemplate returns null
 * for unknown ids or before loading.
 */
using System.Collections.Generic;

public class GameSkillTemplateManager
{
    private const string skillPath = "skilltemplate.json";
    public static Dictionary<int, GameSkillTemplate> skilltemplates = new Dictionary<int, GameSkillTemplate>();

    public static GameSkillTemplate GetGameSkillTemplate(int id)
    {
        GameSkillTemplate template = null;
        skilltemplates.TryGetValue(id, out template);
        return template;
    }

    public static void LoadData()
    {
        skilltemplates.Clear();
        foreach (GameSkillTemplate template in TemplateDataManager.LoadRows<GameSkillTemplate>(skillPath))
        {
            if (!skilltemplates.ContainsKey(template.id))
            {
                skilltemplates.Add(template.id, template);
            }
        }
    }
}
