/// <summary>
/// 广告等第三方服务用到的常量
/// </summary>
public class Constants
{
    //激励视频广告位id
    public const string rewardVideoPosId = "reward_video_pos";
    //广告日志标签
    public const string tagForLog = "GDTRewardVideo";
}
