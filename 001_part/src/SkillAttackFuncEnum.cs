/// <summary>
/// 技能伤害算法，GameSkillTemplate.skillType 的取值（见 SkillInsInfo.SkillsTarget）。
/// </summary>
public enum SkillAttackFuncEnum
{
	footman2 = 2,
	Acher1 = 3,
	Acher2 = 4,
	Acher3 = 5,
	rider1 = 6,
	rider2 = 7,
	gun1 = 8,
	gun2 = 9,
	gun3 = 10,
	gun4 = 11,
	gun5 = 12
}
