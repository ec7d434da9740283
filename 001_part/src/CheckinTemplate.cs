/// <summary>
/// 签到奖励，checkintemplate.json 的一行
/// id 1-30 是每天的奖励，100 起是累计签到的礼包
/// </summary>
public class CheckinTemplate
{
    public int id;
    public int rewarditemid;
    public int rewarditemcount;
}
