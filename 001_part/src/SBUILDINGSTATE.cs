/// <summary>
/// 建筑动画状态（与 Structure.STATE_ANIM_* 相同）
/// </summary>
public static class SBUILDINGSTATE
{
    public const int BUILD = 1;
}
