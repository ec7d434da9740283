/// <summary>
/// 关卡配置里的一项：怪物（士兵模板id和数量）或奖励（物品id和数量）。
/// </summary>
public class MapCopyOwn
{
	public int id;
	public int count;
}
