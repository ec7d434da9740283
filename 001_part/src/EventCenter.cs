/*
 * Static, type-checked event bus keyed by EventType: each event type holds one multicast delegate
 * of a single CallBack<T> type, listeners are combined onto it or removed from it, and Broadcast
 * invokes it with one argument. Mixing argument types for the same event throws in add, remove and
 * broadcast alike. The table is shared process-wide, so listeners stay registered until they are
 * removed.
 */
using System.Collections.Generic;
using System;

 public class EventCenter{
    public delegate void CallBack<T>(T arg);

    public enum EventType
    {
        OnhookFinish = 1,
        GetNewEquip = 2,
        ChooseSoldierForGuide = 3,
        GetNewHero,
        RewardedAdClosed,
        RewardAdsLoaded,
        MailRedPoint,
        MoveMap,
        ChangeStructureState,
        RoadChange,
        CreateRoadSucc,
        StructureCanReachDepot,
        WaitQuestFinished,
        /// <summary>
        /// 等待界面打开事件
        /// </summary>
        WaitOpenUI,
        /// <summary>
        /// 等待领取子任务奖励事件
        /// </summary>
        WaitChildQuestRewarded
    }

    private static Dictionary<EventType, Delegate> m_EventTable = new Dictionary<EventType, Delegate>();

    public static void AddListener<T>(EventType eventType, CallBack<T> callBack)
    {
        if (!m_EventTable.ContainsKey(eventType))
        {
            m_EventTable.Add(eventType, null);
        }
        Delegate d = m_EventTable[eventType];
        if (d != null && d.GetType() != callBack.GetType())
        {
            throw new Exception(string.Format("添加监听错误：当前尝试为事件类型{0}添加不同的委托，原本的委托是{1}，现要添加的委托是{2}", eventType, d.GetType(), callBack.GetType()));
        }
        // Casting the stored null to CallBack<T> yields null, and delegate addition with null
        // returns the new callback, so the first listener starts the chain.
        m_EventTable[eventType] = (CallBack<T>)m_EventTable[eventType] + callBack;
    }

    // 移除指定的事件监听
    public static void RemoveListener<T>(EventType eventType, CallBack<T> callBack)
    {
        if (m_EventTable.ContainsKey(eventType))
        {
            Delegate d = m_EventTable[eventType];
            if (d == null)
            {
                throw new Exception(string.Format("移除监听错误：事件{0}不存在委托", eventType));
            }
            else if (d.GetType() != callBack.GetType())
            {
                throw new Exception(string.Format("移除监听错误：尝试为事件{0}移除不同的委托，原先的委托为{1}，现在要移除的委托为{2}", eventType, d.GetType(), callBack.GetType()));
            }
        }
        else
        {
            return;
        }
        m_EventTable[eventType] = (CallBack<T>)m_EventTable[eventType] - callBack;
        // Dropping the key once the last listener is gone makes HasEventType false and lets a
        // later AddListener use a different argument type.
        if (m_EventTable[eventType] == null)
        {
            m_EventTable.Remove(eventType);
        }
    }

    // 事件广播
    public static void Broadcast<T>(EventType eventType, T arg)
    {
        Delegate d;
        // Broadcasting an event with no listeners does nothing.
        if (m_EventTable.TryGetValue(eventType, out d))
        {
            // The as-cast yields null on a type mismatch, which is then raised as an error rather
            // than skipped.
            CallBack<T> callBack = d as CallBack<T>;
            if (callBack != null)
            {
                callBack.Invoke(arg);
            }
            else
            {
                throw new Exception(string.Format("事件广播错误：事件{0}存在不同的委托类型", eventType));
            }
        }
    }

    //是否存在对应事件类型
    public static bool HasEventType(EventType eventType)
    {
        if (m_EventTable.ContainsKey(eventType))
        {
            return true;
        }

        return false;
    }
}
