/// <summary>
/// 挂机掉落：物品id，每档挂机时间的掉落数量范围 [min, max, min, max...] 和掉落概率（百分比）
/// </summary>
public class OnhookRewardTemplate
{
    public int id;
    public int[] dropRange = new int[0];
    public int[] dropRate = new int[0];
}
