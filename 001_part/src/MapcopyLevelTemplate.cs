/*
 * One row of the level table. Init turns the flat monsters and produces arrays read from JSON into
 * id/count lists.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡模板，mapcopyleveltemplate.json 的一行
/// monsters：按 GameConfig.SoldierType 顺序每种士兵一对 [士兵模板id, 数量]
/// produces：通关奖励 [物品id, 数量...]
/// </summary>
public class MapcopyLevelTemplate
{
    public int id;
    public string name = "";
    //中文名（统计用）
    public string nameCn = "";
    public string description = "";
    //第几章，章内第几关
    public int ChapterNumber;
    public int mapcopyNum;
    //Boss的士兵模板id，0 没有
    public int bossid;
    //推图消耗的体力
    public int fightStrengthUse;
    //挂机每单位时间消耗的体力
    public int strength2time;
    public int[] monsters = new int[0];
    public int[] produces = new int[0];
    public List<OnhookRewardTemplate> HangupProduceItems = new List<OnhookRewardTemplate>();
    public List<MapCopyOwn> Monsters = new List<MapCopyOwn>();
    public List<MapCopyOwn> ProduceItems = new List<MapCopyOwn>();

    /// <summary>
    /// Must run after the row is loaded; until then Monsters and ProduceItems keep their empty
    /// defaults.
    /// </summary>
    public void Init()
    {
        Monsters = ToOwnList(monsters);
        ProduceItems = ToOwnList(produces);
    }

    static List<MapCopyOwn> ToOwnList(int[] pairs)
    {
        List<MapCopyOwn> list = new List<MapCopyOwn>();
        // Values are read in pairs and an odd trailing value is dropped, so [101, 5, 102] gives
        // one entry (101, 5). An empty array gives an empty list.
        for (int i = 0; i + 1 < pairs.Length; i += 2)
        {
            list.Add(new MapCopyOwn { id = pairs[i], count = pairs[i + 1] });
        }
        return list;
    }
}
