/// <summary>
/// 一格奖励：物品id和数量。itemtype 0 道具，1 装备，2 角色卡。
/// </summary>
public class OnhookGrid
{
	public int itemtype;
	public int itemId;
	public int count;
}
