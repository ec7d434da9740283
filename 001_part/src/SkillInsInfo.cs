/*
 * Tracks one skill's round cooldown and applies its damage in battle. The constructor loads the
 * skill template; if none is found, every check fails and every release does nothing. IsCanRelease
 * and ReleaseSkills apply the same gate: attack type 1, a cooldown at or below 0 and an optional
 * HP threshold. A release flags the caster, spreads damage over the targets through SkillsTarget
 * and AttackTarget, and resets the cooldown to the template's roundCD. SkillCdCount is the
 * per-round tick that lowers the cooldown and clears skillUse.
 */
using static GameConfig;
using System.Collections.Generic;
using UnityEngine;

public class SkillInsInfo
{
    /// <summary>
    /// Decides what AttackTarget hits: Solider the army count only, Hero only the living heroes,
    /// All both.
    /// </summary>
    public enum AttackType { All = 1, Solider, Hero } //攻击单位类型

    /// <summary>
    /// Null when the template lookup fails; in that case currCD and maxCD keep their default of 0.
    /// </summary>
    private GameSkillTemplate skillInfo;
    private int currCD;
    private int maxCD;
    public SkilluseState skillUse;

    public SkillInsInfo(int skillId)
    {
        skillInfo = GameSkillTemplateManager.GetGameSkillTemplate(skillId);
        if (skillInfo != null)
        {
            maxCD = skillInfo.roundCD;
            // Starting at 1 means the skill cannot fire until SkillCdCount has run once.
            currCD = 1;
        }
        skillUse = SkilluseState.Null;
    }
    public void SetSkillState(SkilluseState state)
    {
        skillUse = state;
    }

    //回合结束计算cd
    public void SkillCdCount()
    {
        // Decrements with no floor, so currCD can go below 0; any value of 0 or less counts as
        // ready.
        currCD--;
        skillUse = SkilluseState.Null;
    }

    //判断是否可释放
    public bool IsCanRelease(LocalRoleInfo hero)
    {
        if (skillInfo == null)
        {
            return false;
        }

        // Only skills of type 1 are treated as attack skills.
        if (skillInfo.type != 1)
        {
            Debug.Log("非攻击技能");
            return false;
        }

        if (currCD > 0)
        {
            return false;
        }

        // Condition type 2 requires current HP at or below conditionValue percent of max: Hp 300
        // of MaxHp 1000 gives 30, which passes for a conditionValue of 50 but not for 25.
        if (skillInfo.conditionType == 2)
        {
            if ((((float)hero.Hp / (float)hero.MaxHp) * 100) > skillInfo.conditionValue)
            {
                return false;
            }
        }
        return true;
    }

    //释放技能
    public void ReleaseSkills(LocalRoleInfo hero, List<ArmyClazz> target)
    {
        // Repeats the IsCanRelease gate, so calling this alone is enough; a failed gate leaves the
        // cooldown and the caster untouched.
        if (skillInfo == null)
        {
            return;
        }
        if (skillInfo.type != 1)
        {
            Debug.Log("非攻击技能");
            return;
        }

        if (currCD > 0)
        {
            return;
        }

        if (skillInfo.conditionType == 2)
        {
            if ((((float)hero.Hp / (float)hero.MaxHp) * 100) > skillInfo.conditionValue)
            {
                return;
            }
        }

        hero.SetSkillEffectState(true);
        SkillsTarget(hero, target);
        // With roundCD 3, the skill is ready again after three SkillCdCount calls.
        currCD = maxCD;
    }

    // 技能目标
    public void SkillsTarget(LocalRoleInfo hero, List<ArmyClazz> target)
    {
        int crit = 0;
        int atkval = 0;

        // Crit and attack come from HeroData for heroes and from property slots 3 and 1 for
        // bosses. Any other role type leaves both at 0, so every formula based on them gives 0.
        if (hero.type == GameConfig.RoleType.Hero)
        {
            HeroData heroData = hero.GetHeroInfo();
            crit = heroData.GetCrit(AttrType.AllValue);           //暴击
            atkval = heroData.GetAttack(AttrType.AllValue);          //物理攻击
        }
        else if (hero.type == GameConfig.RoleType.Boss)
        {
            crit = hero.property[3];           //暴击
            atkval = hero.property[1];          //物理攻击
        }

        float damageValue1 = 0;
        float damageValue2 = 0;
        float damageValue3 = 0;
        float damageValue4 = 0;
        int attackNum = 0;
        // skillType picks the targeting pattern. A value with no case deals no damage, though
        // ReleaseSkills still flags the caster and resets the cooldown. Values are percentages of
        // the base rounded up: attack 137 with skillValue1 150 gives 205.5, which becomes 206.
        SkillAttackFuncEnum fucEnum = (SkillAttackFuncEnum)skillInfo.skillType;
        switch (fucEnum)
        {
            case SkillAttackFuncEnum.Acher1:
                // Scans from the last target back and hits only the first one with troops left,
                // army only.
                damageValue1 = Mathf.Ceil(crit * skillInfo.skillValue1 / 100f);
                for (int i = target.Count - 1; i >= 0; i--)
                {
                    if (target[i].currArmyInfo.oldCount > 0)
                    {
                        AttackTarget(target[i], damageValue1, AttackType.Solider);
                        return;
                    }
                }
                break;

            case SkillAttackFuncEnum.Acher2:
                // Hits every target with troops left, army only.
                damageValue1 = Mathf.Ceil(crit * skillInfo.skillValue1 / 100f);
                for (int i = target.Count - 1; i >= 0; i--)
                {
                    if (target[i].currArmyInfo.oldCount > 0)
                    {
                        AttackTarget(target[i], damageValue1, AttackType.Solider);
                    }
                }
                break;

            case SkillAttackFuncEnum.Acher3:
                damageValue1 = Mathf.Ceil(crit * skillInfo.skillValue1 / 100f);
                // The second hit is a percentage of the first, not of crit: 300 with skillValue2
                // 50 gives 150. The first two targets with troops, counting from the end, receive
                // them.
                damageValue2 = Mathf.Ceil(damageValue1 * skillInfo.skillValue2 / 100f);
                for (int i = target.Count - 1; i >= 0; i--)
                {
                    if (target[i].currArmyInfo.oldCount > 0)
                    {
                        if (attackNum == 0)
                        {
                            AttackTarget(target[i], damageValue1, AttackType.Solider);
                            attackNum += 1;
                        }
                        else if (attackNum == 1)
                        {
                            AttackTarget(target[i], damageValue2, AttackType.Solider);
                            attackNum += 1;
                        }

                    }
                }
                break;

            case SkillAttackFuncEnum.gun1:
                // Hits every target, heroes only; AttackTarget itself skips targets without troops
                // and heroes without HP.
                damageValue1 = Mathf.Ceil(atkval * skillInfo.skillValue1 / 100f);
                for (int i = 0; i < target.Count; i++)
                {
                    AttackTarget(target[i], damageValue1, AttackType.Hero);
                }
                break;

            case SkillAttackFuncEnum.gun2:
                damageValue1 = Mathf.Ceil(atkval * skillInfo.skillValue1 / 100f);
                // Chained like Acher3, but scanning from the front among targets that pass
                // IsCanFight and hitting both army and heroes.
                damageValue2 = Mathf.Ceil(damageValue1 * skillInfo.skillValue2 / 100f);
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i].IsCanFight())
                    {
                        if (attackNum == 0)
                        {
                            AttackTarget(target[i], damageValue1, AttackType.All);
                            attackNum += 1;
                        }
                        else if (attackNum == 1)
                        {
                            AttackTarget(target[i], damageValue2, AttackType.All);
                            attackNum += 1;
                        }
                    }
                }

                break;

            case SkillAttackFuncEnum.gun3:
                damageValue1 = Mathf.Ceil(atkval * skillInfo.skillValue1 / 100f);
                damageValue2 = Mathf.Ceil(damageValue1 * skillInfo.skillValue2 / 100f);
                // A third hit is chained off the second, for up to three targets.
                damageValue3 = Mathf.Ceil(damageValue2 * skillInfo.skillValue3 / 100f);
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i].IsCanFight())
                    {
                        if (attackNum == 0)
                        {
                            AttackTarget(target[i], damageValue1, AttackType.All);
                            attackNum += 1;
                        }
                        else if (attackNum == 1)
                        {
                            AttackTarget(target[i], damageValue2, AttackType.All);
                            attackNum += 1;
                        }
                        else if (attackNum == 2)
                        {
                            AttackTarget(target[i], damageValue3, AttackType.All);
                            attackNum += 1;
                        }
                    }
                }

                break;

            case SkillAttackFuncEnum.rider1:
                // Every target that passes IsCanFight takes the same damage.
                damageValue1 = Mathf.Ceil(atkval * skillInfo.skillValue1 / 100f);
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i].IsCanFight())
                    {
                        AttackTarget(target[i], damageValue1, AttackType.All);
                    }
                }

                break;

            case SkillAttackFuncEnum.rider2:
                // Scales with the caster's current Hp, so a wounded caster deals less.
                damageValue1 = Mathf.Ceil(hero.Hp * skillInfo.skillValue1 / 100f);
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i].IsCanFight())
                    {
                        AttackTarget(target[i], damageValue1, AttackType.All);
                    }
                }
                break;

            case SkillAttackFuncEnum.footman2:
                damageValue1 = Mathf.Ceil(atkval * skillInfo.skillValue1 / 100f);
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i].IsCanFight())
                    {
                        AttackTarget(target[i], damageValue1, AttackType.All);
                        // Stops after the first target that passes IsCanFight.
                        break;
                    }
                }

                break;

            case SkillAttackFuncEnum.gun4:
                // Unlike gun2 and gun3, each of the four values is taken from atkval directly
                // rather than chained.
                damageValue1 = Mathf.Ceil(atkval * skillInfo.skillValue1 / 100f);
                damageValue2 = Mathf.Ceil(atkval * skillInfo.skillValue2 / 100f);
                damageValue3 = Mathf.Ceil(atkval * skillInfo.skillValue3 / 100f);
                damageValue4 = Mathf.Ceil(atkval * skillInfo.skillValue4 / 100f);
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i].IsCanFight())
                    {
                        if (attackNum == 0)
                        {
                            AttackTarget(target[i], damageValue1, AttackType.All);
                            attackNum += 1;
                        }
                        else if (attackNum == 1)
                        {
                            AttackTarget(target[i], damageValue2, AttackType.All);
                            attackNum += 1;
                        }
                        else if (attackNum == 2)
                        {
                            AttackTarget(target[i], damageValue3, AttackType.All);
                            attackNum += 1;
                        }
                        else if (attackNum == 3)
                        {
                            AttackTarget(target[i], damageValue4, AttackType.All);
                            attackNum += 1;
                        }
                    }
                }

                break;

            case SkillAttackFuncEnum.gun5:
                damageValue1 = Mathf.Ceil(atkval * skillInfo.skillValue1 / 100f);
                damageValue2 = Mathf.Ceil(crit * skillInfo.skillValue2 / 100f);
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i].IsCanFight())
                    {
                        // The first target that passes IsCanFight takes an attack-based hit on its
                        // heroes and a crit-based hit on its army, then the scan stops.
                        AttackTarget(target[i], damageValue1, AttackType.Hero);
                        AttackTarget(target[i], damageValue2, AttackType.Solider);
                        break;
                    }
                }
                break;
        }
    }

    //技能对目标进行伤害
    private void AttackTarget(ArmyClazz target, float damage, AttackType attackType)
    {
        // Targets with no troops left take nothing, even on the hero side. With All, the same
        // damage value lands on the army and on each hero whose Hp is above 0.
        if (target.currArmyInfo.oldCount > 0)
        {
            if (attackType == AttackType.All ||
                attackType == AttackType.Solider)
            {
                target.currArmyInfo.ChangeDamageValue(damage);
            }

            if (attackType == AttackType.All ||
                attackType == AttackType.Hero)
            {
                for (int i = 0; i < target.currHeroInfoLis.Count; i++)
                {
                    if (target.currHeroInfoLis[i].Hp > 0)
                    {
                        target.currHeroInfoLis[i].ChangeDamageValue(damage);
                    }
                }
            }
        }
    }

}
