/*
 * Applies a buff skill to armies' buff holders: AddBuffDataToBuffIns picks the own or opposing
 * list by skill type, ParseBuffData chooses the army, its living heroes or both by target code,
 * and BuffEffectData writes the value into one BuffGainIns field. Values never add up; each field
 * keeps the largest value applied since its last ResetData.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffManager 
{
    public static void AddBuffDataToBuffIns(BuffSkillTeamplate buffSkillInfo, List<ArmyClazz> formList, List<ArmyClazz> toList)
    {
        GameSkillTemplate buffSkill = buffSkillInfo.buffSkill;
        int heroQuality = buffSkillInfo.heroQuality;
        //表示buff 类型
        int buffEffectTypes = buffSkill.buffType;
        int buffValue = buffSkill.GetBuffValue(heroQuality);

        int[] targetInfos = buffSkill.GetTargetInfo();

        int skillId = buffSkill.id;

        // Type 0 buffs the own side (formList) and type 2 the other side (toList); any other type
        // does nothing. Entry i of the target info pairs with list entry i, so the list needs at
        // least as many armies as target entries.
        if (buffSkill.type == 0)
        {
            for (int i = 0; i < targetInfos.Length; i++)
            {
                ParseBuffData(targetInfos[i], buffEffectTypes, buffValue, formList[i], skillId);
            }
        }
        else if (buffSkill.type == 2)
        {
            for (int i = 0; i < targetInfos.Length; i++)
            {
                ParseBuffData(targetInfos[i], buffEffectTypes, buffValue, toList[i], skillId);
            }
        }


    }

    //target 作用于谁 1 勇者 2 士兵 3 军队
    //effectIdx 表示 buff 效果类型
    public static void ParseBuffData(int target, int effectIdx, int buffValue,ArmyClazz armyClazz,int skillId)
    {
        //勇者
        if (target == 1)
        {
            BuffEffectData(armyClazz.currArmyInfo.buffGainIns, effectIdx, buffValue, skillId);
            for (int i = 0; i < armyClazz.currHeroInfoLis.Count; i++)
            {
                // Only heroes with Hp above zero receive the buff; dead heroes are left untouched.
                if(armyClazz.currHeroInfoLis[i].Hp > 0)
                {
                    BuffEffectData(armyClazz.currHeroInfoLis[i].buffGainIns, effectIdx, buffValue,skillId);
                }
            }
        }
        //士兵
        else if (target == 2)
        {
            for (int i = 0; i < armyClazz.currHeroInfoLis.Count; i++)
            {
                if (armyClazz.currHeroInfoLis[i].Hp > 0)
                {
                    BuffEffectData(armyClazz.currHeroInfoLis[i].buffGainIns, effectIdx, buffValue,skillId);
                }
            }
        }
        // 军队
        else if (target == 3)
        {
            // Target 3 touches only the army holder; a code other than 1, 2 or 3 skips every
            // holder.
            BuffEffectData(armyClazz.currArmyInfo.buffGainIns, effectIdx, buffValue, skillId);
        }
    }

    public static void BuffEffectData(BuffGainIns buffGainIns, int effectType, int buffValue, int skillId)
    {
        // The skill id is recorded before the switch, so it is added even for an unknown effect
        // type or a value that does not raise the stat, and repeats are kept.
        buffGainIns.usrBuffIds.Add(skillId);
        switch ((GameConfig.SkillBuffEffectType) effectType)
        {
            case GameConfig.SkillBuffEffectType.Damage_Up:
                // Highest value wins: Damage_Up 10 then 15 gives 15, and a later 5 leaves it at
                // 15.
                if (buffGainIns.Damage_Up < buffValue)
                {
                    buffGainIns.Damage_Up = buffValue;
                }
                break;
            case GameConfig.SkillBuffEffectType.Crit_Up:
                if (buffGainIns.Crit_Up < buffValue)
                {
                    buffGainIns.Crit_Up = buffValue;
                }
                break;
            case GameConfig.SkillBuffEffectType.CritSub_Up:
                if (buffGainIns.CritSub_Up < buffValue)
                {
                    buffGainIns.CritSub_Up = buffValue;
                }
                break;
            case GameConfig.SkillBuffEffectType.Penetrate_Up:
                if (buffGainIns.PenetrateNum < buffValue)
                {
                    buffGainIns.PenetrateNum = buffValue;
                }
                break;
            case GameConfig.SkillBuffEffectType.Mitigation_Up:
                if (buffGainIns.otehr_Mitigation < buffValue)
                {
                    buffGainIns.otehr_Mitigation = buffValue;
                }
                break;
            case GameConfig.SkillBuffEffectType.ThornsDamage_Down:
                if (buffGainIns.ThornsDamageDefen < buffValue)
                {
                    buffGainIns.ThornsDamageDefen = buffValue;
                }
                break;
            case GameConfig.SkillBuffEffectType.PenetrateDamage_Up:
                if (buffGainIns.PenetrateDamage < buffValue)
                {
                    buffGainIns.PenetrateDamage = buffValue;
                }
                break;
            case GameConfig.SkillBuffEffectType.Mitigation_Down:
                // Mitigation_Down is stored in otehr_Damange, not in otehr_Mitigation.
                if (buffGainIns.otehr_Damange < buffValue)
                {
                    buffGainIns.otehr_Damange = buffValue;
                }
                break;
            default:
                break;
        }
       
    }

}
