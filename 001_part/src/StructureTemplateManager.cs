/*
 * Keeps building templates in a static dictionary keyed by id. LoadData fills it from the table,
 * and GetBuildingData reads from it, returning null for an unknown id.
 */
using System.Collections.Generic;

public class StructureTemplateManager
{
    private const string buildingPath = "buildingtemplate.json";
    public static Dictionary<int, BuildingTemplate> buildingDatas = new Dictionary<int, BuildingTemplate>();

    public static BuildingTemplate GetBuildingData(int id)
    {
        BuildingTemplate template = null;
        buildingDatas.TryGetValue(id, out template);
        return template;
    }

    public static void LoadData()
    {
        buildingDatas.Clear();
        foreach (BuildingTemplate template in TemplateDataManager.LoadRows<BuildingTemplate>(buildingPath))
        {
            // Duplicate ids keep the first row. Init runs only on templates that were stored, and
            // only after they are added.
            if (!buildingDatas.ContainsKey(template.id))
            {
                buildingDatas.Add(template.id, template);
                template.Init();
            }
        }
    }
}
