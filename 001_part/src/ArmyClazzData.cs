/*
 * Holds the combat stats shared by soldier groups (ArmyInfoData) and single heroes or bosses
 * (LocalRoleInfo), and does the damage math. LaunchingAttack scales both sides' properties by
 * oldCount, rolls critical or normal damage, applies buff percentages and subtracts the result
 * from the target's Hp. ChangeDamageValue then recomputes the unit count from Hp. oldCount is a
 * per-round snapshot refreshed by ChangeOldCount, and ChangeSoliderCount writes soldier losses
 * back to the player's stock. LocalRoleInfo adds hero display data and a reusable punch tween for
 * the head effect.
 */
using UnityEngine;
using DG.Tweening;



public class LoaclArmyBase
{
    public int templateId;
    public int instanceId;
    public GameConfig.RoleType type;
    public int clazz;
    public string name;
    public string[] actions;
    public int level;
    /// <summary>
    /// Base stats per unit. Index 1 is used as attack and index 2 as defense in GetDamageValue;
    /// indexes 3 and 4 feed the critical roll.
    /// </summary>
    public int[] property;
    public int Hp;
    public int MaxHp;
    public int count;
    public int oldCount;
    public int maxcount;
    public int oneMonsterHp;
    /// <summary>
    /// Losses already written back to the player's soldier stock, so ChangeSoliderCount applies
    /// only the change since its last call.
    /// </summary>
    public int tempOldReduceCount;
    public BuffGainIns buffGainIns;
    float Crit_Add_Value = 1.5f;

    bool GetisEnmey()
    {
        if (type == GameConfig.RoleType.Boss || type == GameConfig.RoleType.Monster)
            return true;

        return false;
    }

    /// <summary>
    /// Returns five stats multiplied by oldCount. Indexes 3 and 4 are also raised by the Crit_Up
    /// and CritSub_Up percentages. Example: property[3] 10, Crit_Up 20, oldCount 5 gives 10 × 1.2 ×
    /// 5 = 60.
    /// </summary>
    public float[] GetProperty()
    {
        float[] propertys = new float[5];
        for (int i = 0; i < propertys.Length; i++)
        {
            if (i == 3)
            {
                float numPercent = buffGainIns.Crit_Up / 100f;
                propertys[i] = property[i] * (1 + numPercent) * oldCount;
            }
            else if (i == 4)
            {
                float numPercent = buffGainIns.CritSub_Up / 100f;
                propertys[i] = property[i] * (1 + numPercent) * oldCount;
            }
            else
            {
                propertys[i] = property[i] * oldCount;
            }
        }
        return propertys;
    }


    /// <summary>
    /// A dead attacker or a dead target deals and records nothing, and the method returns 0.
    /// </summary>
    public float LaunchingAttack(LoaclArmyBase tar)
    {
        if (tar.Hp <= 0 || Hp <= 0)
        {
            return 0;
        }
        float damageValue = GetActionDamageValue(tar);
        tar.ChangeDamageValue(damageValue);
        return damageValue;
    }

    /// <summary>
    /// Records the truncated damage and clamps Hp at 0. When oneMonsterHp is set, count becomes
    /// ceil(Hp / oneMonsterHp); for example Hp 95 with oneMonsterHp 10 gives 10. With oneMonsterHp
    /// 0, count is left unchanged.
    /// </summary>
    public void ChangeDamageValue(float damageValue)
    {
        RecordDamage((int)damageValue);

        if (Hp > damageValue)
        {
            Hp = Hp - (int)damageValue;
        }
        else
        {
            Hp = 0;
        }

        if (oneMonsterHp != 0)
        {
            float soliderValue = (float)Hp / (float)oneMonsterHp;
            count = (int)Mathf.Ceil(soliderValue);
        }
    }

    /// <summary>
    /// Example: stock 100, maxcount 50, count 40 sets the stock to 100 + 0 - 10 = 90 and stores 10.
    /// Later, count 35 gives 90 + 10 - 15 = 85.
    /// </summary>
    public void ChangeSoliderCount()
    {
        if (type != GameConfig.RoleType.Soldier)
            return;
        if (maxcount - count == 0)
        {
            return;
        }

        SoldierUpgradeInstance upgradeInstance = GameMain.player.soldierUpgradeInstances[clazz];
        int soliderValue = upgradeInstance.soldierCount + tempOldReduceCount - (maxcount - count);
        upgradeInstance.ChangeCount(soliderValue);
        tempOldReduceCount = maxcount - count;

    }

    /// <summary>
    /// Takes the round snapshot that GetProperty, IsCanFight and target choice read.
    /// </summary>
    public void ChangeOldCount()
    {
        oldCount = count;
    }

    /// <summary>
    /// 统计伤害数据
    /// </summary>
    /// <param name="value"></param>
    public void RecordDamage(int value)
    {
        switch (type)
        {
            case GameConfig.RoleType.Boss:
                FightDamageManager.AddHeroDamageValue(clazz, true, value, 1);
                break;
            case GameConfig.RoleType.Monster:
                int enemyScale = 0;
                if (CombatSceneManager.Instance != false)
                    enemyScale = CombatSceneManager.Instance.EnemyArmyDataList[clazz].currArmyInfo.oldCount;
                FightDamageManager.AddSoliderDamageValue(clazz, true, value, enemyScale);

                break;
            case GameConfig.RoleType.Hero:
                int selfclazz = GameConfig.HeroClazzTypeChange[clazz];
                int heroScale = 0;
                if (CombatSceneManager.Instance != false)
                    heroScale = CombatSceneManager.Instance.SelfArmyDataList[selfclazz].GetInsHeroCount();
                FightDamageManager.AddHeroDamageValue(selfclazz, false, value, heroScale);
                break;
            case GameConfig.RoleType.Soldier:
                int selfSoliderscale = 0;
                if (CombatSceneManager.Instance != false)
                    selfSoliderscale = CombatSceneManager.Instance.SelfArmyDataList[clazz].currArmyInfo.oldCount;
                FightDamageManager.AddSoliderDamageValue(clazz, false, value, selfSoliderscale);
                break;
            default:
                break;

        }
    }


    /// <summary>
    /// Only Hero-versus-Boss pairs roll for a critical hit; every other pair uses index 1, normal
    /// damage.
    /// </summary>
    float GetActionDamageValue(LoaclArmyBase tar)
    {
        int max = 100;
        float[] x = GetProperty();
        float[] y = tar.GetProperty();
        int Idx = 0;
        if ((type == GameConfig.RoleType.Hero && tar.type == GameConfig.RoleType.Boss) || (type == GameConfig.RoleType.Boss && tar.type == GameConfig.RoleType.Hero))
        {
            // Example: x[3] 60 and y[4] 30 give ceil(2 × 0.05 × 100) = 10, weighed against 90 in
            // the index choice; index 0 means a critical hit.
            int scriptRate = (int)Mathf.Ceil(x[3] / y[4] * 0.05f * max);
            int normalRate = max - scriptRate;
            Idx = MathTools.Inder(new int[] { scriptRate, normalRate });
        }
        else
        {
            Idx = 1;
        }
        float damageValue = GetDamageValue(x[1], y[2], y[1], Idx);
        //增加
        float attackIncreate = buffGainIns.Damage_Up / 100f;
        float deIncreate = tar.buffGainIns.otehr_Mitigation / 100f;
        float damageIncreate = tar.buffGainIns.otehr_Damange / 100f;

        //增伤-减伤
        damageValue = (1 + attackIncreate + damageIncreate - deIncreate) * damageValue;
        return damageValue;
    }

    /// <summary>
    /// Base damage is attack² / (attack + defense); for example 100 and 100 give 50, or ceil(75) =
    /// 75 on a critical hit. A result of 0 is raised to 1.
    /// </summary>
    float GetDamageValue(float attack, float defen, float tarAttack, int actinIdx)
    {
        float trueDamege = 0;
        trueDamege = attack * attack / (attack + defen);
        if (actinIdx == 0)
        {
            trueDamege = Mathf.Ceil(trueDamege * Crit_Add_Value);
        }
        else if (actinIdx == 1)
        {
            trueDamege = Mathf.Ceil(trueDamege);
        }
        if (trueDamege == 0)
        {
            trueDamege = 1;
        }
        return trueDamege;
    }
}


public class ArmyInfoData : LoaclArmyBase
{
    public string model;
    public string icon;
    public bool notBattle;
    /// <summary>
    /// Optional UI targets; ArmyClazz checks both for null before using them.
    /// </summary>
    public SoliderHpTweenScr hpScr;
    public Transform buffGrid;
}



public class LocalRoleInfo : LoaclArmyBase
{
    public string model;
    public int skill1;
    public int skill2;
    public int skill3;
    public SkillInsInfo skillIns;
    public int roleModeId;
    public string icon;
    public int stars;
    public int quality;
    public GameObject HpHandEffectObj;

    /// <summary>
    /// Built once on first use with auto-kill off, so the same tween can be restarted and rewound
    /// many times.
    /// </summary>
    Tween handTween;
    Vector3 tweenScale = new Vector3(0.2f, 0.2f, 0.2f);
    Vector3 oldTweenScal;

    public string normalAttackEffect;

    public HeroData GetHeroInfo()
    {
        return ActorsManager.GetHeroData(instanceId);
    }

    /// <summary>
    /// Does nothing without HpHandEffectObj. The punch scales the effect's parent: turning it on
    /// shows the object and replays the tween, turning it off hides the object and rewinds the
    /// tween.
    /// </summary>
    public void SetSkillEffectState(bool State)
    {
        if (HpHandEffectObj != null)
        {
            if (handTween == null)
            {
                handTween = HpHandEffectObj.transform.parent.DOPunchScale(tweenScale, 4, 2, 1).SetAutoKill(false);
                oldTweenScal = HpHandEffectObj.transform.localScale;
            }
            if (State)
            {
                HpHandEffectObj.SetActive(true);
                handTween.Restart(true);
            }
            else
            {
                HpHandEffectObj.SetActive(false);
                handTween.Rewind(true);
            }
        }
    }
}
