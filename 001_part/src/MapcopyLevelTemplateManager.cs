/*
 * Loads the level and chapter tables into static dictionaries keyed by id and looks up levels by
 * id. LoadData clears both dictionaries before reading, so reloading replaces the data instead of
 * merging it.
 */
using System.Collections.Generic;

public class MapcopyLevelTemplateManager
{
    private const string levelPath = "mapcopyleveltemplate.json";
    private const string chapterPath = "mapcopychapter.json";
    public static Dictionary<int, MapcopyLevelTemplate> mapcopyLevels = new Dictionary<int, MapcopyLevelTemplate>();
    public static Dictionary<int, ChapterConfig> mapcopyChapters = new Dictionary<int, ChapterConfig>();

    public static MapcopyLevelTemplate GetMapcopyLevelTemplate(int id)
    {
        MapcopyLevelTemplate template = null;
        // An unknown id leaves template null, and null is returned.
        mapcopyLevels.TryGetValue(id, out template);
        return template;
    }

    public static void LoadData()
    {
        mapcopyLevels.Clear();
        foreach (MapcopyLevelTemplate template in TemplateDataManager.LoadRows<MapcopyLevelTemplate>(levelPath))
        {
            // When an id repeats, the first row is kept and later rows are neither stored nor
            // passed to Init.
            if (!mapcopyLevels.ContainsKey(template.id))
            {
                mapcopyLevels.Add(template.id, template);
                template.Init();
            }
        }
        mapcopyChapters.Clear();
        foreach (ChapterConfig chapter in TemplateDataManager.LoadRows<ChapterConfig>(chapterPath))
        {
            if (!mapcopyChapters.ContainsKey(chapter.id))
            {
                mapcopyChapters.Add(chapter.id, chapter);
            }
        }
    }
}
