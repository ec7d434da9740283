/// <summary>
/// 士兵（以及怪物、Boss）数据。属性、战力的算法与英雄相同，另有战斗动作名。
/// </summary>
public class SoldierData : HeroData
{
	//战斗动作名，按 GameConfig.ActionType 的顺序
	public string[] actions;

	private Soldier soldier;

	public void SetSoldier(Soldier soldier)
	{
		this.soldier = soldier;
	}

	public Soldier GetSoldier()
	{
		return soldier;
	}
}
