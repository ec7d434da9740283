/*
 * Plain data with no logic. childQuestNams, childQuestReward, childNpcIcons and
 * childTargetItemIcons have no initializer and stay null unless the loaded data sets them. The
 * other arrays default to empty, so code indexing across the parallel child arrays has to allow
 * for both.
 */
using System.Collections.Generic;

/// <summary>
/// 任务模板，questtemplate.json 的一行
/// questType：0 主线，1 每日，2 成长
/// 子任务按下标对应：triggers（GameConfig.QuestTrigger）、childQuestParams、childQuestValues、
/// childQuestRelations（前置子任务下标，-1 没有）、childQuestNams、childQuestReward 和图标
/// </summary>
public class GameQuestTemplate
{
    public int id;
    public string name = "";
    //中文名（统计用）
    public string nameCn = "";
    public string desc = "";
    public int questType;
    //完成后开启以本任务为前置的任务
    public int preQuestId;
    public bool CanRepeat;
    public int[] triggers = new int[0];
    public int[] childQuestParams = new int[0];
    public int[] childQuestValues = new int[0];
    public int[] childQuestRelations = new int[0];
    public string[] childQuestNams;
    public List<List<QuestReward>> childQuestReward;
    public string[] childNpcIcons;
    public string[] childTargetIcons = new string[0];
    public string[] childTargetItemIcons;
    public QuestRewardTemplate[] rewardItems = new QuestRewardTemplate[0];
}
