/// <summary>
/// 背包里的一件道具或装备。itemType 0 为道具（GameItemTemplate），1 为装备（GameEquipTemplate）。
/// </summary>
public class GameItem
{
	public static class ItemType
	{
		public const int GAMEITEM = 0;
		public const int GAMEEQUIP = 1;
	}

	public int itemType;
	public int InstanceId;
	public int templateId;

	public GameItem()
	{
	}

	public GameItem(int itemType, int instanceId, int templateId)
	{
		this.itemType = itemType;
		this.InstanceId = instanceId;
		this.templateId = templateId;
	}

	/// <summary>
	/// Null for equipment or an unknown id.
	/// </summary>
	public GameItemTemplate GetItemTemplate()
	{
		if (itemType != ItemType.GAMEITEM)
		{
			return null;
		}
		return ItemTemplateManager.GetGameItemTemplate(templateId);
	}

	/// <summary>
	/// Null for items that are not equipment.
	/// </summary>
	public GameEquipTemplate GetEquipTemplate()
	{
		if (itemType != ItemType.GAMEEQUIP)
		{
			return null;
		}
		return GameEquipTemplateManager.GetGameEquipTemplate(templateId);
	}
}
