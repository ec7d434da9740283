/*
 * Loads floating-box reward rows into a static dictionary keyed by chapter id and looks them up by
 * chapter. LoadData must run before any lookup; it clears the table and keeps the first row when
 * an id repeats.
 */
using System.Collections.Generic;

public class PiaoFuBoxRandomTemplateManager
{
    private const string boxPath = "piaofuboxrandom.json";
    public static Dictionary<int, PiaoFuBoxRandomTemplate> boxtemplates = new Dictionary<int, PiaoFuBoxRandomTemplate>();

    /// <summary>
    /// 按玩家当前章节取；没有这一章的用章节id最大的一行
    /// </summary>
    public static PiaoFuBoxRandomTemplate GetRandomTemplate(int chapterId)
    {
        PiaoFuBoxRandomTemplate template = null;
        if (boxtemplates.TryGetValue(chapterId, out template))
        {
            return template;
        }
        foreach (PiaoFuBoxRandomTemplate temp in boxtemplates.Values)
        {
            // Fallback picks the highest id not above the chapter, e.g. rows 1, 5 and 9 with
            // chapter 7 give row 5; a chapter below every id returns null.
            if (temp.id <= chapterId && (template == null || temp.id > template.id))
            {
                template = temp;
            }
        }
        return template;
    }

    public static void LoadData()
    {
        boxtemplates.Clear();
        foreach (PiaoFuBoxRandomTemplate template in TemplateDataManager.LoadRows<PiaoFuBoxRandomTemplate>(boxPath))
        {
            if (!boxtemplates.ContainsKey(template.id))
            {
                boxtemplates.Add(template.id, template);
            }
        }
    }
}
