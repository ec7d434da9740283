/// <summary>
/// 计时提示的目标id。Structure.StateChange把目标id和建筑实例id比较，
/// 所以这些值取负数，不会和实例id相同
/// </summary>
public enum TimerType
{
    Timer_Click_Bank = -1,
    Click_Texiaoo = -2,
    Timer_Click_HeroHouse = -3,
}
