/// <summary>
/// 计时提示的目标id。Structure.StateChange把目标id和同一分支里比较的smallType一起判断：
/// 科技中心界面广播11，博物馆奖励广播5
/// </summary>
public enum TimerType
{
    /// <summary>
    /// Each value is set explicitly, so reordering members keeps the ids.
    /// </summary>
    Timer_Click_Bank = 4,
    Click_Texiaoo = 11,
    Timer_Click_HeroHouse = 5,
}
