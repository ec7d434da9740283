/// <summary>
/// 任务奖励：物品id和数量
/// </summary>
public class QuestRewardTemplate
{
    public int id;
    public int count;
}
