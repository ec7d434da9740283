/*
 * Loads character model rows into a static dictionary keyed by id. LoadData clears the dictionary
 * first, so a reload replaces the old data, and it keeps the first row for any repeated id.
 * GetTemplate returns null for unknown ids.
 */
using System.Collections.Generic;

public class CharacterModelTemplateManager
{
    private const string modelPath = "charactermodeltemplate.json";
    public static Dictionary<int, CharacterModelTemplate> modeltemplates = new Dictionary<int, CharacterModelTemplate>();

    public static CharacterModelTemplate GetTemplate(int id)
    {
        CharacterModelTemplate template = null;
        modeltemplates.TryGetValue(id, out template);
        return template;
    }

    public static void LoadData()
    {
        modeltemplates.Clear();
        foreach (CharacterModelTemplate template in TemplateDataManager.LoadRows<CharacterModelTemplate>(modelPath))
        {
            if (!modeltemplates.ContainsKey(template.id))
            {
                modeltemplates.Add(template.id, template);
            }
        }
    }
}
