/*
 * Loads check-in reward rows into a static dictionary keyed by id. LoadData clears it before
 * reading, so a reload replaces everything, and keeps the first row when ids repeat.
 * GetGameItemTemplate returns null for ids that were not loaded.
 */
using System.Collections.Generic;

public class CheckinTemplateManager
{
    private const string checkinPath = "checkintemplate.json";
    public static Dictionary<int, CheckinTemplate> checkintemplates = new Dictionary<int, CheckinTemplate>();

    public static CheckinTemplate GetGameItemTemplate(int id)
    {
        CheckinTemplate template = null;
        checkintemplates.TryGetValue(id, out template);
        return template;
    }

    public static void LoadData()
    {
        checkintemplates.Clear();
        foreach (CheckinTemplate template in TemplateDataManager.LoadRows<CheckinTemplate>(checkinPath))
        {
            if (!checkintemplates.ContainsKey(template.id))
            {
                checkintemplates.Add(template.id, template);
            }
        }
    }
}
