/*
 * Holds one chapter's floating-box reward row; entry i of the three lists together describes one
 * candidate item.
 */
using System.Collections.Generic;

/// <summary>
/// 飘浮宝箱的随机奖励，piaofuboxrandom.json 的一行，id 是章节id
/// 三个列表按下标对应：物品id、数量、权重；limitarray 是每天可领的次数
/// </summary>
public class PiaoFuBoxRandomTemplate
{
    public int id;
    public List<int> itemarrayList = new List<int>();
    public List<int> erveryitemcountLst = new List<int>();
    public List<int> weightarrayLst = new List<int>();
    public int limitarray;
}
