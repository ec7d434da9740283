/// <summary>
/// 战斗中一次buff：技能和释放英雄的品质
/// </summary>
public class BuffSkillTeamplate
{
    public int heroQuality;
    public GameSkillTemplate buffSkill;

    /// <summary>
    /// Stores the two values as given with no checks, so a null buffSkill is accepted.
    /// </summary>
    public BuffSkillTeamplate(int heroQuality, GameSkillTemplate buffSkill)
    {
        this.heroQuality = heroQuality;
        this.buffSkill = buffSkill;
    }
}
