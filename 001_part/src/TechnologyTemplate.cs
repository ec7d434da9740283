/// <summary>
/// 科技模板，technologytemplate.json 的一行
/// 每个科技一条等级链，从0级开始（nexttechid，-1 为最高级）；0级模板的id写在 BuildingTemplate.techInsIds 里。
/// 四种加成只有一个不为0：金币产量、运输时间、生产数量、运输容量
/// </summary>
public class TechnologyTemplate
{
    public int id;
    public int level;
    /// <summary>
    /// The default of -1 means no next level when a row leaves this field out.
    /// </summary>
    public int nexttechid = -1;
    public string nameingame = "";
    public string buildName = "";
    //{0} 是加成数值
    public string descript = "";
    public string icon = "";
    public int pricecount;
    /// <summary>
    /// Research seconds. TechCenter uses the next level's value, except when starting from level 0.
    /// </summary>
    public int mergetime;
    public int addcoinsproduce;
    public int subcarrytime;
    public int addbuildingproducecount;
    public int addcarrycapacity;
}
