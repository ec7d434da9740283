/// <summary>
/// 装备模板，equiptemplate.json 的一行
/// equipType：1-6 武器，7 衣服，8 帽子，9 鞋子
/// </summary>
public class GameEquipTemplate
{
    public int id;
    public string name = "";
    public string name_cn = "";
    public string desc = "";
    public string desc_cn = "";
    public string icon = "";
    public string itemFrom = "";
    public int equipType;
    //职业，0-5
    public int clazz;
    public int quality;
    public int equipPower;
    //属性：生命、攻击、防御、暴击、暴击抗性
    public int[] Properties = new int[5];
    //装备技能，0 没有
    public int skillId;
    //换装用的部件下标
    public int partIndex;

    //铁匠铺打造：canMerge 为 1 可打造，mergeTime 是需要的铁匠铺等级
    public int canMerge;
    public int mergeTime;
    public int makePrice;
    //材料 [id, count, id, count...]
    public int[] materails = new int[0];

    //商店价格和货币类型（MoneyType），出售价格
    public int shopPrice;
    public int coinType;
    public int sellingPrice;
    public int limitShop;

    public string GetName()
    {
        return LocalizationManager.GetInstance.GetValue(name_cn, name, name_cn);
    }

    public string GetDesc()
    {
        return LocalizationManager.GetInstance.GetValue(desc_cn, desc, desc_cn);
    }

    public string GetFromPath()
    {
        return itemFrom;
    }
}
