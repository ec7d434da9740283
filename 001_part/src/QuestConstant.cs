/// <summary>
/// 任务常量
/// </summary>
public class QuestConstant
{
    /// <summary>
    /// 任务状态，与QuestionInstance.isFinish的取值一致：0:未接受任务，1:未完成,2:已完成，3:已领取奖励
    /// </summary>
    public enum QuestState
    {
        UnAccept = 0,
        Nor = 1,
        canGet = 2,
        Geted = 3,
    }
}
