/*
 * Loads the museum table into a static dictionary keyed by id and looks up entries, returning null
 * for an unknown id. Clearing first makes a reload replace the old data.
 */
using System.Collections.Generic;

public class MuseumTemplateManager
{
    private const string museumPath = "museumtemplate.json";
    public static Dictionary<int, GameMuseumTemplate> gameMuseumTemplates = new Dictionary<int, GameMuseumTemplate>();

    public static GameMuseumTemplate GetMuseumTemplate(int id)
    {
        GameMuseumTemplate template = null;
        gameMuseumTemplates.TryGetValue(id, out template);
        return template;
    }

    public static void LoadData()
    {
        gameMuseumTemplates.Clear();
        foreach (GameMuseumTemplate template in TemplateDataManager.LoadRows<GameMuseumTemplate>(museumPath))
        {
            // When an id repeats, the first row is kept.
            if (!gameMuseumTemplates.ContainsKey(template.id))
            {
                gameMuseumTemplates.Add(template.id, template);
            }
        }
    }
}
