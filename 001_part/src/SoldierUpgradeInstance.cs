/// <summary>
/// 玩家的一个兵种：训练好的士兵数量和兵种等级（随兵营等级提升）。
/// templateId 是兵种第1级的配置id（GameConfig.SoldierIds），高等级沿配置的 nextLevelId 找到。
/// </summary>
public class SoldierUpgradeInstance
{
	public int InstanceId;
	public int templateId;
	public int Level = 1;
	public int soldierCount;

	public int SoldierCount
	{
		get { return soldierCount; }
	}

	/// <summary>
	/// The row for the current level: from the level-1 row along nextLevelId, stopping at the last
	/// level the table has.
	/// </summary>
	public GameSoldierUpgradeTemplate GetTemplate()
	{
		GameSoldierUpgradeTemplate template = SoldierUpgradeTemplateManager.GetGameItemTemplate(templateId);
		while (template != null && template.level < Level && template.nextLevelId != -1)
		{
			GameSoldierUpgradeTemplate next = SoldierUpgradeTemplateManager.GetGameItemTemplate(template.nextLevelId);
			if (next == null)
			{
				break;
			}
			template = next;
		}
		return template;
	}

	//训练士兵
	public void AddCount(int count)
	{
		ChangeCount(soldierCount + count);
	}

	//设置士兵数量（战斗损耗后回写）
	public void ChangeCount(int count)
	{
		soldierCount = count < 0 ? 0 : count;
		GameDataManager.SavePlayerData();
	}
}
