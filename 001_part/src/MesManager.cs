using UnityEngine;
using System;

/// <summary>
/// 消息管理器
/// </summary>
public class MesManager : MonoSingletion<MesManager> {

    /// <summary>
    /// 消息事件
    /// </summary>
    public event EventHandler<TaskEventArgs> checkEvent;
    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="e"></param>
    public void Check(TaskEventArgs e)
    {
        // Needs at least one subscriber; with none, checkEvent is null and the call throws.
        this.checkEvent(this, e);
    }
}

/// <summary>
/// 任务进度
/// </summary>
public class TaskCondition  {
    public string id;
    public int nowAmount;
    public int targetAmount;
    /// <summary>
    /// The constructor leaves this false.
    /// </summary>
    public bool isFinish;

    public TaskCondition(string id, int nowAmount, int targetAmount)
    {
        this.id = id;
        this.nowAmount = nowAmount;
        this.targetAmount = targetAmount;
    }
}

/// <summary>
/// 发送事件的参数
/// </summary>
public class TaskEventArgs : EventArgs
{
    public string taskID;//任务ID
    public string id;//任务详情
    public int amount;//数量
}

/// <summary>
/// 任务奖励
/// </summary>
public class TaskReward
{
    public string id;//奖励物品Id
    public int amount;//奖励数量

    public TaskReward(string id, int amount)
    {
        this.id = id;
        this.amount = amount;
    }
}
