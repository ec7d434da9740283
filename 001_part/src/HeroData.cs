/*
 * Holds one hero's stats and drives its levelling, equipment and resting. Base stats inherited
 * from RoleData grow per level through AttrUpOnLevelUp, while equipped items add separate bonuses
 * held in the private add* fields; the Get* stat methods return the base, the bonus or their sum
 * depending on AttrType. AddHeroExp turns experience into levels up to the cap for the current
 * star count, and BreakStarlevel raises the star count once that cap is filled. update runs the
 * path-finding AI and, while the hero rests with a hero house, refills strength once per second.
 */
using UnityEngine;


public class HeroData : RoleData
{
	private Hero hero;
	//经验值
	public int exp;
	public int sex;
	public int personType;
	public int stars;
	//品质
	public int quality;
	public int strength;
	public int strengthMax;
	//特技技能
	public int specialitySkill;
	//星级上限
	public int starsLimit;
	//升级增加的体力值
	public int upgradeStrength;

	//升级增加的生命值
	public int upgradeHp;
	//升级增加的攻击力
	public int upgradeAttack;
	//升级增加的防御氺
	public int upgradeDefense;
	//升级暴击
	public int upgradeCrit;
	//升级减少暴击抗性
	public int upgradeCritSub;
	//升级增加命中率
	public int upgradeHit;
	//升级增加属性比值
	public float upgradeRatio;
	//升级增加闪避
	public int upgradeDodge;

	//英雄状态：0 空闲状态 1 休息中 2 工作中（采伐 搬运） 3 挂机中
	public int state;

	/// <summary>
	/// Equipment bonuses are kept apart from base stats, so unequipping can subtract exactly what
	/// equipping added.
	/// </summary>
	private int addhp;
	private int addattack;
	private int adddefense;
	private int addcrit;
	private int addcritSub;
	//已恢复体力值
	public int restTimer;
	//恢复体力时间
	public int recoverStrengthTime;
	//恢复体力点数
	public int recoverStrengthValue;
	//当前体力值恢复时间
	private float delayTime;

	//早期最大经验值 = (270 + 30 * 等级（实际等级为：level）) * 品质（实际等级为：quality）
	public int expMax
	{
		get
		{
			// For example, level 2 and quality 3 give (270 + 60) * 3 = 990.
			return (270 + 30 * level) * quality;
		}
	}

	/// <summary>
	/// 英雄血量
	/// </summary>
	/// <param name="attrType"></param>
	/// <returns></returns>
	public int GetMaxHp(GameConfig.AttrType attrType)
	{
		if (attrType == GameConfig.AttrType.OrgValue)
		{
			return hp;
		}
		else if (attrType == GameConfig.AttrType.EquipValue)
		{
			return addhp;
		}
		else
		{
			// Any AttrType other than OrgValue and EquipValue, such as AllValue, gets base plus
			// bonus; the four stat getters below follow the same pattern.
			return hp + addhp;
		}
	}

	/// <summary>
	/// 英雄攻击力
	/// </summary>
	/// <param name="attrType"></param>
	/// <returns></returns>
	public int GetAttack(GameConfig.AttrType attrType)
	{
		if (attrType == GameConfig.AttrType.OrgValue)
		{
			return attack;
		}
		else if (attrType == GameConfig.AttrType.EquipValue)
		{
			return addattack;
		}
		else
		{
			return attack + addattack;
		}
	}

	/// <summary>
	/// 英雄防御值
	/// </summary>
	/// <param name="attrType"></param>
	/// <returns></returns>
	public int GetDefense(GameConfig.AttrType attrType)
	{
		if (attrType == GameConfig.AttrType.OrgValue)
		{
			return defense;
		}
		else if (attrType == GameConfig.AttrType.EquipValue)
		{
			return adddefense;
		}
		else
		{
			return defense + adddefense;
		}
	}

	/// <summary>
	/// 英雄暴击
	/// </summary>
	/// <param name="attrType"></param>
	/// <returns></returns>
	public int GetCrit(GameConfig.AttrType attrType)
	{
		if (attrType == GameConfig.AttrType.OrgValue)
		{
			return crit;
		}
		else if (attrType == GameConfig.AttrType.EquipValue)
		{
			return addcrit;
		}
		else
		{
			return crit + addcrit;
		}
	}

	/// <summary>
	/// 英雄暴击抵性
	/// </summary>
	/// <param name="attrType"></param>
	/// <returns></returns>
	public int GetCritSub(GameConfig.AttrType attrType)
	{
		if (attrType == GameConfig.AttrType.OrgValue)
		{
			return critSub;
		}
		else if (attrType == GameConfig.AttrType.EquipValue)
		{
			return addcritSub;
		}
		else
		{
			return critSub + addcritSub;
		}
	}

	//角色动作名
	public string[] animationsName()
	{
		return CharacterModelTemplateManager.GetTemplate(roleModelId).animationNames;
	}

	//英雄数据配置表
	public RolePropertyTemplate GetRolePropertyTemplate()
	{
		return RolePropertyTemplateManager.GetRoleInfoTemplate(templateId);
	}
	//英雄总战力
	public int power
	{
        get
        {
            return GetAllPower();
        }
	}

	
	/// <summary>
	/// Heros the equip ids.
	/// </summary>
	/// <value>The equip identifiers.</value>
	public GameItem[] equipIds  = new GameItem[5];

	private ActorPathFinding pathFinding = new ActorPathFinding();
	#region 英雄场景行为

	public void SetHero(Hero hero)
	{
		this.hero = hero;
	}

	public Hero GetHero()
	{
		return this.hero;
	}

	public void SetHeroNeedHouseTip(bool show)
	{
		if (this.hero != null)
		{
			hero.SetHeroNeedHouseTip(show);
		}
	}

	//获取装备
	public GameItem GetEquipByPos(int equipePos)
	{
		// Only positions 0 to 4 are valid; any other index throws.
		return equipIds[equipePos];
	}
	//装备装上
	public bool SetEquipOn(int equipePos,GameItem gameItem)
	{
		// An occupied slot is first emptied into the bag; if the bag has no room, the new item is
		// not equipped and false is returned.
		if (GetEquipByPos(equipePos) != null)
		{
			if (!SetEquipOff(equipePos))
			{
				UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
				return false;
			}
		}
		equipIds[equipePos] = gameItem;
		// The item leaves the bag only after it is in the slot; its bonuses are then added and the
		// player data is saved.
		GameDataManager.bag.DelGameItemByInsId(gameItem.InstanceId, 1, true);

		AddHeroAttr(gameItem);

		MonoSingletion<QuestionManager>.Instance.AddWearEquip(gameItem.GetEquipTemplate().equipType, 1);
         
        GameDataManager.SavePlayerData();
		return true;
	}
	/// <summary>
	/// Sets the equip off.
	/// </summary>
	/// <returns><c>true</c>, if equip off was set, <c>false</c> otherwise.</returns>
	/// <param name="equipePos">Equipe position.</param>
	public bool SetEquipOff(int equipePos)
	{
		GameItem gameItem = GetEquipByPos(equipePos);
		if (gameItem != null)
		{
			// The item goes back to the bag first, and the slot, bonuses and save change only if
			// that add succeeds. An empty slot also returns false.
			if (GameDataManager.bag.AddGameItem(gameItem, 1, false, true))
			{
                GameDataManager.bag.AddGameInsEquip(gameItem);
				equipIds[equipePos] = null;
				RemoveHeroAttr(gameItem);

                GameDataManager.SavePlayerData();
				return true;
			}
			else
			{
				UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
			}

		}
		return false;
	}
	//初始化英雄装备属性
	public void  InitHeroEquipAttr()
	{
		// Adds each equipped item's bonuses onto whatever the add* fields already hold.
		for (int i = 0; i < equipIds.Length; i++)
		{
			if (equipIds[i] != null)
			{
				AddHeroAttr(equipIds[i]);
			}
		}
	}

	/// <summary>
	/// Adds the hero attr.
	/// </summary>
	/// <param name="gameItem">Game item.</param>
	public void AddHeroAttr(GameItem gameItem)
	{
		GameEquipTemplate info = gameItem.GetEquipTemplate();
		int[] data = info.Properties;
		if(data == null)
		{
			return;
		}
		// Properties is read by index (0 hp, 1 attack, 2 defense, 3 crit, 4 critSub); entries past
		// index 4 are ignored.
		for (int i = 0; i < data.Length; i++)
		{
			switch (i)
			{
				case 0:
					addhp += data [i];
					break;
				case 1:
					addattack += data [i];
					break;
				case 2:
					adddefense += data [i];
					break;
				case 3:
					addcrit += data [i];
					break;
				case 4:
					addcritSub += data [i];
					break;
			}
		}
		// Reached only when Properties is not null.
		EquipSkillContor(info,true);
	}

    void EquipSkillContor(GameEquipTemplate info,bool isEquip)
    {
        // 0：武器，1：护甲，2：头盔，3：戒指，4：项链
        // GameConfig.EquipPos
        // 0：武器，1：护甲，2/3：首饰（头盔，戒指，项链）
        if (info.skillId == -1 ) {
            // A skillId of -1 leaves skill3 untouched, for equipping and unequipping alike.
            return;
        }

        // Only items whose equip type maps to position 2 or 3 affect skill3. Equipping one with a
        // nonzero skillId sets skill3; equipping one with skillId 0, or removing any such item,
        // sets skill3 to 0.
        if (GameConfig.EquipPos[info.equipType] == 2 || GameConfig.EquipPos[info.equipType] == 3)
        {
            if (isEquip && info.skillId != 0)
            {
                skill3 = info.skillId;
            }
            else {
                skill3 = 0;
            }
        }
    }

	/// <summary>
	/// Removes the hero attr.
	/// </summary>
	/// <param name="gameItem">Game item.</param>
	public void RemoveHeroAttr(GameItem gameItem)
	{
		GameEquipTemplate info = gameItem.GetEquipTemplate();

        // This runs before the Properties null check, so the skill is cleared even for items
        // without properties.
        EquipSkillContor(info, false);

        int[] data = info.Properties;
		if (data == null)
		{
			return;
		}
		for (int i = 0; i < data.Length; i++)
		{
			switch (i)
			{
			case 0:
				addhp -= data [i];
				break;
			case 1:
				addattack -= data [i];
				break;
			case 2:
				adddefense -= data [i];
				break;
			case 3:
				addcrit -= data [i];
				break;
			case 4:
				addcritSub -= data [i];
				break;
			}
		}

	}

	#endregion

	/// <summary>
	/// Adds the hero exp.
	/// </summary>
	/// <param name="addExp">Add exp.</param>
	public void AddHeroExp(int addExp)
	{
		// Level cap for the current star count.
		int targetStarsLevel = GameConfig.HeroStarWithLevel[stars];
		exp += addExp;
		int addTargetLevel = 0;
		// Example with quality 1, level 1, cap 3 and 700 exp: 300 is spent reaching level 2 and
		// 330 reaching level 3, leaving 70, below the 360 needed next, so HeroLevelUp(2) runs.
		// With cap 2, the loop stops at level 2 with exp set to 330.
		while (exp >= GetTargetLeveExp(level + addTargetLevel))
		{
			// This tests the level reached so far. At the cap, exp is held at that level's expMax,
			// which BreakStarlevel requires.
			if (level + addTargetLevel >= targetStarsLevel)
			{
				exp =  GetTargetLeveExp(level + addTargetLevel);
				break;
			}
			exp -= GetTargetLeveExp(level + addTargetLevel);
			
			addTargetLevel += 1;
		}

		if (addTargetLevel > 0)
		{
			HeroLevelUp(addTargetLevel);
		}
	}

	int GetTargetLeveExp(int ltargetLevel)
	{
		// Same formula as expMax, but for any given level.
		return (270 + 30 * ltargetLevel)*quality;
	}

	/// <summary>
	///  Heros the level up.
	/// </summary>
	/// <param name="addLevel">Add level.</param>
	void HeroLevelUp(int addLevel=1)
	{
		int targetStarsLevel = GameConfig.HeroStarWithLevel[stars];
		// All levels are added in one step, and AttrUpOnLevelUp runs once for each level added.
		if (level < targetStarsLevel)
		{
			// Not clamped here: AddHeroExp stops adding levels at the cap, and BreakStarlevel adds
			// one level after changing stars.
			level+=addLevel;
			LeveUpEffect();
			for (int i = 0; i < addLevel; i++) AttrUpOnLevelUp();

			//保存数据
			GameMain.player.HeroUpgrade(instanceId);
		}
	}

	void AttrUpOnLevelUp()
	{
		// Each call adds one level's growth to the base stats and to strengthMax; current strength
		// is unchanged.
		strengthMax += upgradeStrength;
		hp += upgradeHp;
		attack += upgradeAttack;
		defense += upgradeDefense;
		crit += upgradeCrit;
		critSub += upgradeCritSub;
	}

	void LeveUpEffect()
	{
		if (UI_hero_individual.Instance != null)
		{
			UI_hero_individual.Instance.PlayHeroEffect();
		}
	}

	/// <summary>
	/// 突破,下一轮星升级
	/// </summary>
	public void BreakStarlevel()
	{
		int targetStarsLevel = GameConfig.HeroStarWithLevel[stars];
        // Requires the hero to be at the current cap with exp held at expMax, which is where
        // AddHeroExp leaves it on reaching the cap.
        if (level == targetStarsLevel && exp == expMax && stars<= starsLimit)
        {
            stars++;
            // Exp resets, and HeroLevelUp then reads the cap for the new star count, giving one
            // level only if that cap is above the current level.
            exp = 0;
            HeroLevelUp();

            GameMain.player.HeroBreak(instanceId);
		}
    }
    // ==============================新版 状态更改

    #region   状态更改
    public void SetHeroState(GameConfig.HeroWorkState _state)
    {
        // The state is stored before any branching, so every state is recorded; only Rest does
        // more work.
        state=(int)_state;
        if (_state == GameConfig.HeroWorkState.NONE || _state == GameConfig.HeroWorkState.Work || _state == GameConfig.HeroWorkState.Onhook)
        {
            return;
        }
        else if (_state == GameConfig.HeroWorkState.Rest)
        {//休息状态
            restTimer = 0;
            // Recovery time and amount come from the hero's own house; with no house, they keep
            // their previous values.
            StructureData _structureData = GameDataManager.GetHeroHouse(heroHouseInsId);
            if (_structureData == null) {
                return;
            }
            recoverStrengthTime = _structureData.GetBuildingTemplate().recoveryHpTime;
            recoverStrengthValue = _structureData.GetBuildingTemplate().recoveryHpValue;
        }


    }

    public int GetState()
    {
        return state;
    }
    public bool IsNoneState()
    {
        return state ==(int) GameConfig.HeroWorkState.NONE;
    }
    public bool IsRestState()
    {
        return state == (int)GameConfig.HeroWorkState.Rest;
    }
    public bool IsWorkState()
    {
        return state == (int)GameConfig.HeroWorkState.Work;
    }
    public bool IsOnhookState()
    {
        return state == (int)GameConfig.HeroWorkState.Onhook;
    }

    #endregion

    public void update()
	{
        if (pathFinding != null)
        {
            // The path-finding AI runs before the strength check on each call.
            pathFinding.updateHeroAi(this);
        }
        CheckHeroStrength();
    }
    
    void AddStrength(int _strength)
    {
        // Strength is clamped to strengthMax, and the quest event fires on every call that leaves
        // strength full.
        strength += _strength;

        if (strength >= strengthMax)
        {
            strength = strengthMax;
            //体力满了
            MonoSingletion<QuestionManager>.Instance.AddRecoverHeroStrength(1);
        }
    }

    /// <summary>
    /// 驱逐英雄
    /// </summary>
    public void ExpelHero()
    {
        if (!IsStayInStructure())
        {
            return;
        }

        Structure _structure= GameDataManager.GetStructureByInsId(stayStructureInsId);
        if (_structure == null)
        {
            return;
        }

        // Both sides of the link are cleared, with -1 meaning no structure.
        _structure.structureData.EnterHeroInsId = -1;

        SetStayStructureInsId(-1);
    }

    public void SetStayStructureInsId(int id)
    {
        stayStructureInsId= id;
    }

    public bool IsStayInStructure()
    {
       // Values of -1 and below mean the hero is not inside a structure; heroHouseInsId follows
       // the same rule.
       return stayStructureInsId > -1;
    }


    /// <summary>
    /// 是否有归属的英雄屋
    /// </summary>
    /// <returns></returns>
    public bool HadHeroHouse()
    {
        return heroHouseInsId>-1;
    }

    /// <summary>
    /// 拥有归属的英雄屋
    /// </summary>
    /// <param name="structureInsId"></param>
    public void SetHeroHouse(int structureInsId)
    {
        heroHouseInsId = structureInsId;
    }


    /// <summary>
    /// 检查英雄体力
    /// </summary>
    public void CheckHeroStrength()
    {
        // Strength recovers only when the hero is outside structures, in the Rest state, and has
        // an existing hero house.
        if (IsStayInStructure()) {
            return;
        }

         //休息状态下回复体力
         if (state != (int)GameConfig.HeroWorkState.Rest)
         {
             return;
         }

         StructureData _structure = GameDataManager.GetHeroHouse(heroHouseInsId);
         if (_structure == null)
         {
             return;
         }

        delayTime += Time.deltaTime;
        // Example: with recoverStrengthTime 3 and recoverStrengthValue 5, restTimer reaches 4 on
        // the fourth second and strength gains 5, so a gain comes every recoverStrengthTime + 1
        // seconds.
        if (delayTime >= 1f)
        {
            if (strength < strengthMax)
            {
                // delayTime resets only while strength is below max.
                delayTime = 0f;
                restTimer = restTimer + 1;
                if (restTimer > recoverStrengthTime)
                {
                    restTimer = 0;
                    AddStrength(recoverStrengthValue);
                }
            }
        }
    }

	/// <summary>
	/// Gets all property value.
	/// 获得所有属性值
	/// </summary>
	/// <returns>The all property value.</returns>
	public  int[] GetAllPropertyValue()
	{
		// Values come in the order hp, attack, defense, crit, critSub, each including equipment
		// bonuses.
		int[] propertyValue = new int[]
			{
				GetMaxHp(GameConfig.AttrType.AllValue),
				GetAttack(GameConfig.AttrType.AllValue),
				GetDefense(GameConfig.AttrType.AllValue),
				GetCrit(GameConfig.AttrType.AllValue),
				GetCritSub(GameConfig.AttrType.AllValue),
			};
		return propertyValue;
	}

	/// <summary>
	/// 获得战力
	/// </summary>
	/// <returns>The all power.</returns>
	public int GetAllPower()
	{
		int power = 0;
		power += GetHeroPowerValue();
		//装备的战力属性 结算
		power += this.GetHeroEquipPower();
		return power;
	}

	//英雄的战力值
	public int GetHeroPowerValue()
	{
		int power = 0;
		// Only base stats count here, each weighted by its PowerValueRate entry (hp uses index 2,
		// attack 0, defense 1), and the sum is rounded up.
		power += (int)Mathf.Ceil(
			 GetMaxHp(GameConfig.AttrType.OrgValue) * GameConfig.PowerValueRate[2] +
			GetAttack(GameConfig.AttrType.OrgValue) * GameConfig.PowerValueRate[0] +
			GetDefense(GameConfig.AttrType.OrgValue) * GameConfig.PowerValueRate[1] +
			GetCrit(GameConfig.AttrType.OrgValue) * GameConfig.PowerValueRate[3] +
			GetCritSub(GameConfig.AttrType.OrgValue) * GameConfig.PowerValueRate[4]);
		return power;
	}

	public int GetHeroEquipPower()
	{
		int powerCount = 0;
		// 0：武器，1：护甲，2：头盔，3：戒指，4：项链
		for (int i = 0; i < equipIds.Length; i++)
		{
			GameItem gameItem = GetEquipByPos(i);
			if (gameItem != null)
			{
				// Equipment contributes its template's equipPower rather than its stat bonuses.
				int power = gameItem.GetEquipTemplate().equipPower;
				powerCount += power;
			}
		}
		return powerCount;
	}
}
