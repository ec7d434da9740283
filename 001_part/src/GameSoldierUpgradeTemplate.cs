/// <summary>
/// 士兵等级模板，soldiertemplate.json 的一行；怪物和Boss也用这个表
/// type 是 GameConfig.RoleType，clazz 是 GameConfig.SoldierType
/// </summary>
public class GameSoldierUpgradeTemplate
{
    public int id;
    public string name = "";
    public string icon = "";
    public int type;
    public int clazz;
    public int level;
    public int nextLevelId = -1;
    //训练单价
    public int price;
    public int hp;
    public int attack;
    public int defense;
    public int crit;
    public int critsub;
    public int hit;
    public int dodge;
    public string model = "";
    public int roleModelId;
    public string attackEffect = "";
    //战斗动作名，按 GameConfig.ActionType 的顺序
    public string[] actions = new string[0];
    public int skill1;
    public int skill2;
    public int skill3;

    public SoldierData GetSoldierData()
    {
        // A new SoldierData is built on each call.
        SoldierData data = new SoldierData();
        data.templateId = id;
        // instanceId is set to the template id, so soldiers built from the same row share one
        // instance id.
        data.instanceId = id;
        data.name = name;
        data.icon = icon;
        data.type = type;
        data.clazz = clazz;
        data.level = level;
        // hit, dodge, price and nextLevelId are not copied into the result.
        data.hp = hp;
        data.attack = attack;
        data.defense = defense;
        data.crit = crit;
        data.critSub = critsub;
        data.model = model;
        data.roleModelId = roleModelId;
        data.attackEffect = attackEffect;
        // The actions array is assigned, not copied, so the template and every SoldierData built
        // from it share one array; changing an entry in one changes it in all.
        data.actions = actions;
        data.skill1 = skill1;
        data.skill2 = skill2;
        data.skill3 = skill3;
        return data;
    }
}
