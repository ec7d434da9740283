/// <summary>
/// 章节，mapcopychapter.json 的一行
/// </summary>
public class ChapterConfig
{
    public int id;
    public string mapcopyName = "";
    public string description = "";
    //开启需要的市政厅等级
    public int limitCenterLevel;
    //本章的关卡模板id，按顺序
    public int[] levelIds = new int[0];

    /// <summary>
    /// Returns a copy, so callers can change the array without altering the template's levelIds.
    /// </summary>
    public int[] GetLevelIds()
    {
        return (int[])levelIds.Clone();
    }
}
