/// <summary>
/// 角色基础数据：英雄（HeroData）和士兵（SoldierData）共用。
/// The template tables fill these fields (RolePropertyTemplate.GetRoleData,
/// GameSoldierUpgradeTemplate.GetSoldierData); public fields are saved with the player record.
/// </summary>
public class RoleData
{
	//配置表id
	public int templateId;
	//实例id
	public int instanceId;
	public string name;
	//角色类型 GameConfig.RoleType
	public int type;
	//职业
	public int clazz;
	public int level = 1;

	//基础属性：生命 攻击 防御 暴击 暴击抗性
	public int hp;
	public int attack;
	public int defense;
	public int crit;
	public int critSub;

	//战斗模型名
	public string model;
	//换装模型id CharacterModelTemplate
	public int roleModelId;
	public string icon;
	//普通攻击特效
	public string attackEffect;

	public int skill1;
	public int skill2;
	public int skill3;

	//归属的英雄屋 -1 没有
	public int heroHouseInsId = -1;
	//所在的工作建筑 -1 没有
	public int stayStructureInsId = -1;

	// The town AI state is not saved: a loaded or new role starts by looking for a road tile.
	private GameConfig.HeroAiState aiState = GameConfig.HeroAiState.FindStartNode;

	public GameConfig.HeroAiState GetAiSate()
	{
		return aiState;
	}

	public void SetAiState(GameConfig.HeroAiState state)
	{
		aiState = state;
	}
}
