/// <summary>
/// 建筑动画状态（与 Structure.STATE_ANIM_* 相同）
/// </summary>
public enum EState_Animation
{
    None = 0,
    Structure_Upgrade = 3,
}
