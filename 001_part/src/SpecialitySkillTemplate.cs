using System.Collections.Generic;

/// <summary>
/// 英雄特技模板，specialityskill.json 的一行
/// 英雄进入 effectBuildTypes 里的建筑（smallType）时生产加成 addPercent%
/// </summary>
public class SpecialitySkillTemplate
{
    public int id;
    public string name = "";
    //{0} 是 addPercent
    public string description = "";
    public int triggerIndex;
    public int addPercent;
    public List<int> effectBuildTypes = new List<int>();
}
