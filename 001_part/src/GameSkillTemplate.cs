/// <summary>
/// 技能模板，skilltemplate.json 的一行
/// type：0 给己方加buff，1 攻击技能，2 给敌方加buff
/// </summary>
public class GameSkillTemplate
{
    public int id;
    public string name = "";
    //中文名（统计用）
    public string namecn = "";
    public string description = "";
    public string icon = "";
    //释放时的特效
    public string effect = "";
    public int type;
    //攻击技能的方式（SkillAttackFuncEnum）
    public int skillType;
    public int roundCD;
    //条件：2 为生命百分比不高于 conditionValue
    public int conditionType;
    public int conditionValue;
    public int skillValue1;
    public int skillValue2;
    public int skillValue3;
    public int skillValue4;
    //buff效果类型（SkillBuffEffectType）
    public int buffType;
    //buff数值，按英雄品质取值
    public int[] buffValues = new int[0];
    //buff作用对象，按军队顺序：1 勇者 2 士兵 3 军队
    public int[] targets = new int[0];

    public int GetBuffValue(int quality)
    {
        // An empty buffValues array returns 0 whatever the quality.
        if (buffValues.Length == 0)
        {
            return 0;
        }
        if (quality < 0)
        {
            quality = 0;
        }
        // Quality is clamped into the array range. With buffValues {10,20,30}, quality -1 gives
        // 10, 1 gives 20 and 5 gives 30.
        if (quality >= buffValues.Length)
        {
            quality = buffValues.Length - 1;
        }
        return buffValues[quality];
    }

    public int[] GetTargetInfo()
    {
        // Returns a copy, so callers can change the result without touching the template's
        // targets.
        return (int[])targets.Clone();
    }
}
