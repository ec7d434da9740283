/*
 * Keeps quest templates in a static table keyed by id. LoadData clears and refills it from
 * questtemplate.json, keeping the first row for a repeated id. GetGameQuestTemplate returns null
 * for unknown ids or before loading.
 */
using System.Collections.Generic;

public class GameQuestTemplateManager
{
    private const string questPath = "questtemplate.json";
    public static Dictionary<int, GameQuestTemplate> questtemplates = new Dictionary<int, GameQuestTemplate>();

    public static GameQuestTemplate GetGameQuestTemplate(int id)
    {
        GameQuestTemplate template = null;
        questtemplates.TryGetValue(id, out template);
        return template;
    }

    public static void LoadData()
    {
        questtemplates.Clear();
        foreach (GameQuestTemplate template in TemplateDataManager.LoadRows<GameQuestTemplate>(questPath))
        {
            if (!questtemplates.ContainsKey(template.id))
            {
                questtemplates.Add(template.id, template);
            }
        }
    }
}
