/*
 * Keeps static per-class damage tallies for each side of a fight and turns them into per-unit
 * damage numbers. Add calls accumulate a total value and record a unit count, for heroes and
 * soldiers separately, within one DamageInfo per class. GetRoleTypeDmageValue then divides the
 * total by the count, rounds up and adds a small random spread. The tallies persist across calls
 * until ClearDic empties both sides.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightDamageManager{
    /// <summary>
    /// Keyed by the class argument; one entry holds both hero and soldier figures for that class.
    /// </summary>
    static Dictionary<int, DamageInfo> selfDic = new Dictionary<int, DamageInfo>();
    static Dictionary<int, DamageInfo> enemyDic = new Dictionary<int, DamageInfo>();

   
    /// <summary>
    /// 填充数据
    /// </summary>
    /// <param name="clazz">类型</param>
    /// <param name="isEnemy">敌我</param>
    /// <param name="value">数值</param>
    /// <param name="count">人数</param>
    public static void AddHeroDamageValue(int clazz,bool isEnemy,int value,int count)
    {
        Debug.Log("AddHeroDamageValue clazz =  " + clazz + "isEnemy = " + isEnemy.ToString()+"  count " +count +"  value =" +value);
        DamageInfo info = null;
        if(isEnemy)
        {
            if (!enemyDic.TryGetValue(clazz, out info))
            {
                info = new DamageInfo();
                info.heroValue = value;
                info.heroCount = count;
                
                enemyDic.Add(clazz, info);
            }
            else
            {
                info.heroValue += value;
                // The count is kept from the first call that sets it, and later counts are
                // ignored. A class first created by the soldier method has heroCount 0, so the
                // first hero call fills it here.
                if(info.heroCount == 0)
                {
                    info.heroCount = count;
                }
                
            }
        }else
        {
            if (!selfDic.TryGetValue(clazz, out info))
            {
                info = new DamageInfo();
                info.heroValue = value;
                info.heroCount = count;
                
                selfDic.Add(clazz, info);
            }
            else
            {
                info.heroValue += value;
                if (info.heroCount == 0)
                {
                    info.heroCount = count;
                }
            }
        }
    }

    public static void AddSoliderDamageValue(int clazz, bool isEnemy, int value, int count)
    {
        DamageInfo info = null;
        if (isEnemy)
        {
            if (!enemyDic.TryGetValue(clazz, out info))
            {
                info = new DamageInfo();
                info.soliderValue = value;
                info.soliderCount = count;
                
                enemyDic.Add(clazz, info);
            }
            else
            {
                info.soliderValue += value;
                if (info.soliderCount == 0)
                {
                    info.soliderCount = count;
                }
            }
        }
        else
        {
            if (!selfDic.TryGetValue(clazz, out info))
            {
                info = new DamageInfo();
                info.soliderValue = value;
                info.soliderCount = count;
                
                selfDic.Add(clazz, info);
            }
            else
            {
                info.soliderValue += value;
                if (info.soliderCount == 0)
                {
                    info.soliderCount = count;
                }
            }
        }
    }

    public static int GetRoleTypeDmageValue(bool isEnemy,int clazz,bool isHero)
    {
        DamageInfo info;
        int value = 0;
        if(isEnemy)
        {
            enemyDic.TryGetValue(clazz, out info);
        }else
        {
            selfDic.TryGetValue(clazz, out info);
        }
        if(info != null)
        {
            if (isHero)
                value = (int)GetRandomValue(info.heroValue,info.heroCount);
            else
                value = (int)GetRandomValue(info.soliderValue,info.soliderCount);
        }
        else
        {
            // A class or side never recorded yields 0.
            Debug.Log("有数据据为空  类型 " + clazz + "  是否敌我 " + isEnemy.ToString() + "   是否英雄  " + isHero.ToString());
            
        }
        return value;
    }

    static float GetRandomValue(float allValue, int count)
    {
        // A zero total or zero count gives 0, which also avoids dividing by zero.
        if (allValue == 0 || count == 0)
        {
            Debug.Log("造成伤害" + allValue + " count =" + count);
            return 0;
        }
        // For a total of 23 over 4 units, 23 / 4 = 5.75 rounds up to 6, and the integer
        // Random.Range excludes its upper bound, so the result is 6 to 10.
        int a = (int)Mathf.Ceil(allValue / count);
        return Random.Range(a, a + 5); 
    }

    public static void ClearDic()
    {
        // Because both dictionaries are static, this is the only way to start a fresh tally.
        selfDic.Clear();
        enemyDic.Clear();
    }
}

public class DamageInfo
{
    public int heroValue;
    public int heroCount;
    public int soliderValue;
    public int soliderCount;
}
