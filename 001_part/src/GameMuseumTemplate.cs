/// <summary>
/// 博物馆的一套收藏，museumtemplate.json 的一行
/// 集齐 itemIds 里的物品，第一次奖励 firstRewardCount 钻石，以后每次 otherRewardCount
/// </summary>
public class GameMuseumTemplate
{
    public int id;
    public string name = "";
    public int[] itemIds = new int[0];
    public int firstRewardCount;
    public int otherRewardCount;
}
