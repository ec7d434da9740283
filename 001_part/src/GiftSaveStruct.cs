/// <summary>
/// 礼包购买记录，保存在本地文件LocalDataManager.giftSaveFileName中
/// </summary>
public class GiftSaveStruct
{
    public string giftid;
    public int buycount;
}
