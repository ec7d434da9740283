/*
 * Holds one unit's buff values and the ids of skills applied to it; ResetData zeroes every value
 * and clears the ids, which is needed before buffs are applied again because BuffEffectData only
 * ever raises values.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffGainIns 
{
    public float Damage_Up = 0;
    public float Crit_Up = 0;
    public float CritSub_Up = 0;
    public float otehr_Damange = 0;
    public float otehr_Mitigation = 0;
    public int PenetrateNum = 0;
    public int PenetrateDamage = 0;
    public int ThornsDamageDefen = 0;

    //有 buff id  就存数据，没有就不存。
    public List<int> usrBuffIds = new List<int>();

    public void ResetData()
    {
        Damage_Up = 0;
        Crit_Up = 0;
        CritSub_Up = 0;
        otehr_Mitigation = 0;
        otehr_Damange = 0;
        PenetrateNum = 0;
        PenetrateDamage = 0;
        ThornsDamageDefen = 0;
        usrBuffIds.Clear();
    }

}
