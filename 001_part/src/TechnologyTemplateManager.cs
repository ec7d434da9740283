/*
 * Holds technology templates in a static dictionary keyed by id. LoadData clears and refills it
 * from the table. GetGameItemTemplate returns null for any id not found, including the -1 that
 * ends a level chain.
 */
using System.Collections.Generic;

public class TechnologyTemplateManager
{
    private const string techPath = "technologytemplate.json";
    public static Dictionary<int, TechnologyTemplate> technologytemplates = new Dictionary<int, TechnologyTemplate>();

    public static TechnologyTemplate GetGameItemTemplate(int id)
    {
        TechnologyTemplate template = null;
        technologytemplates.TryGetValue(id, out template);
        return template;
    }

    public static void LoadData()
    {
        technologytemplates.Clear();
        foreach (TechnologyTemplate template in TemplateDataManager.LoadRows<TechnologyTemplate>(techPath))
        {
            // On duplicate ids, the first row read wins.
            if (!technologytemplates.ContainsKey(template.id))
            {
                technologytemplates.Add(template.id, template);
            }
        }
    }
}
