/*
 * Indexes help entries by id and by type. Callers fill gameHelpInfo, then InitConfigs clears and
 * rebuilds the id lookup used by GetConfig, the per-type id lists and the type titles. GetConfig
 * returns null until InitConfigs has run.
 */
using System.Collections.Generic;

/// <summary>
/// 游戏帮助：先把所有 GameHelpInfo 加进 gameHelpInfo，再调 InitConfigs 按分类整理
/// </summary>
public class GameHelpConfig
{
    public List<GameHelpInfo> gameHelpInfo = new List<GameHelpInfo>();
    //分类 -> 分类标题
    public Dictionary<int, string> helpTypeTitles = new Dictionary<int, string>();
    //分类 -> 这个分类的帮助id
    public Dictionary<int, List<int>> type2HelpInfo = new Dictionary<int, List<int>>();
    private Dictionary<int, GameHelpInfo> configs = new Dictionary<int, GameHelpInfo>();

    public GameHelpInfo GetConfig(int id)
    {
        GameHelpInfo info = null;
        configs.TryGetValue(id, out info);
        return info;
    }

    public void InitConfigs()
    {
        configs.Clear();
        helpTypeTitles.Clear();
        type2HelpInfo.Clear();
        for (int i = 0; i < gameHelpInfo.Count; i++)
        {
            GameHelpInfo info = gameHelpInfo[i];
            // When an id repeats, the first entry is kept and the later ones are left out of the
            // type lists too.
            if (configs.ContainsKey(info.id))
            {
                continue;
            }
            configs.Add(info.id, info);
            if (!type2HelpInfo.ContainsKey(info.type))
            {
                type2HelpInfo.Add(info.type, new List<int>());
                // Each type's title comes from the first entry of that type; later entries do not
                // change it.
                helpTypeTitles.Add(info.type, info.GetTypeName());
            }
            // Within a type, ids keep their order in gameHelpInfo.
            type2HelpInfo[info.type].Add(info.id);
        }
    }
}
