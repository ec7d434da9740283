/*
 * Keeps hero template rows in a static dictionary keyed by id. LoadData clears and refills it,
 * keeping the first row when an id repeats; GetRoleInfoTemplate returns null for unknown ids.
 */
using System.Collections.Generic;

public class RolePropertyTemplateManager
{
    private const string rolePath = "rolepropertytemplate.json";
    public static Dictionary<int, RolePropertyTemplate> roleinfos = new Dictionary<int, RolePropertyTemplate>();

    public static RolePropertyTemplate GetRoleInfoTemplate(int id)
    {
        RolePropertyTemplate template = null;
        roleinfos.TryGetValue(id, out template);
        return template;
    }

    public static void LoadData()
    {
        roleinfos.Clear();
        foreach (RolePropertyTemplate template in TemplateDataManager.LoadRows<RolePropertyTemplate>(rolePath))
        {
            if (!roleinfos.ContainsKey(template.id))
            {
                roleinfos.Add(template.id, template);
            }
        }
    }
}
