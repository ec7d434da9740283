/*
 * Holds one character model's id, type, class, animation names and part list. Its lookup scans the
 * parts in order and returns the first part whose type equals the given PartType, or null if none
 * matches.
 */
using System.Collections.Generic;

/// <summary>
/// 换装模型，charactermodeltemplate.json 的一行
/// </summary>
public class CharacterModelTemplate
{
    public int id;
    public int personType;
    public int clazz;
    //动作名，按 GameConfig.ActionType 的顺序，后面是其他动作
    public string[] animationNames = new string[0];
    public List<CharacterPart> parts = new List<CharacterPart>();

    /// <summary>
    /// 没有这个部件返回null
    /// </summary>
    public CharacterPart GetPartInfo(ActorsManager.PartType partType)
    {
        for (int i = 0; i < parts.Count; i++)
        {
            if (parts[i].type == (int)partType)
            {
                return parts[i];
            }
        }
        return null;
    }
}
