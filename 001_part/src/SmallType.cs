/// <summary>
/// 建筑小类（模板 smallType 的数值）
/// </summary>
public enum SmallType
{
    /// <summary>
    /// Values are not contiguous and must match template numbers, so never renumber.
    /// </summary>
    Building_HomeCity = 0,  //民居
    HeroHouse = 1,          //英雄俱乐部
    LeadershipBureau = 11,  //科技中心
    bank = 15,              //银行
    Building_CropA = 34,    //别墅
    Building_CropB = 35,    //豪宅
    Building_CropC = 36,    //花园小区
    Building_CropD = 37,
    Gather = 54,            //可采集的树、游轮
    /// <summary>
    /// A value used only by quests.
    /// </summary>
    LevelUp = 999,          //任务用：任意建筑升级
}
