/// <summary>
/// 英雄模板，rolepropertytemplate.json 的一行
/// personType 是种族（TextConstant.personTypes 的下标），clazz 是职业（0-5）
/// </summary>
public class RolePropertyTemplate
{
    /// <summary>
    /// The table key, copied into HeroData.templateId.
    /// </summary>
    public int id;
    public string name = "";
    public string icon = "";
    public int quality;
    public int personType;
    public int clazz;
    public int sex;
    //换装模型id（CharacterModelTemplate），随机取一个
    public int[] modelIds = new int[0];
    //战斗模型名和普通攻击特效
    public string model = "";
    public string attackEffect = "";

    public int level = 1;
    public int stars;
    public int starsLimit;
    public int strength;
    public int hp;
    public int attack;
    public int defense;
    public int crit;
    public int critSub;
    public int skill1;
    public int skill2;
    public int skill3;
    public int specialitySkill;

    //升级增加
    public int upgradeStrength;
    public int upgradeHp;
    public int upgradeAttack;
    public int upgradeDefense;
    public int upgradeCrit;
    public int upgradeCritSub;
    public int upgradeHit;
    public int upgradeDodge;
    public float upgradeRatio;

    /// <summary>
    /// 按模板生成一个新英雄，instanceId 由调用者分配
    /// </summary>
    public HeroData GetRoleData()
    {
        // Builds a new HeroData on each call; instanceId and any field not copied below keep
        // HeroData's defaults.
        HeroData data = new HeroData();
        data.templateId = id;
        data.name = name;
        data.icon = icon;
        // The type is always Hero here, whatever the row holds.
        data.type = (int)GameConfig.RoleType.Hero;
        data.clazz = clazz;
        data.personType = personType;
        data.sex = sex;
        data.quality = quality;
        data.level = level;
        data.stars = stars;
        data.starsLimit = starsLimit;
        data.strength = strength;
        // A new hero starts at full strength, with the cap equal to the current value.
        data.strengthMax = strength;
        data.hp = hp;
        data.attack = attack;
        data.defense = defense;
        data.crit = crit;
        data.critSub = critSub;
        data.model = model;
        data.attackEffect = attackEffect;
        // An empty modelIds array leaves roleModelId at its default.
        if (modelIds.Length > 0)
        {
            // Integer Random.Range excludes the upper bound, so three ids give index 0, 1 or 2,
            // each a valid entry.
            data.roleModelId = modelIds[UnityEngine.Random.Range(0, modelIds.Length)];
        }
        data.skill1 = skill1;
        data.skill2 = skill2;
        data.skill3 = skill3;
        // The speciality skill and the upgrade gains below are copied unchanged for use at
        // level-up.
        data.specialitySkill = specialitySkill;
        data.upgradeStrength = upgradeStrength;
        data.upgradeHp = upgradeHp;
        data.upgradeAttack = upgradeAttack;
        data.upgradeDefense = upgradeDefense;
        data.upgradeCrit = upgradeCrit;
        data.upgradeCritSub = upgradeCritSub;
        data.upgradeHit = upgradeHit;
        data.upgradeDodge = upgradeDodge;
        data.upgradeRatio = upgradeRatio;
        return data;
    }
}
