/*
 * Counts down whole seconds in a coroutine. StartTimer restarts the count and replaces the owner
 * callbacks, while UI callbacks stay registered until the countdown ends or they are cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 秒计时器。拥有者用StartTimer开始倒计时并传入自己的每秒和结束回调；
/// 界面用RegisterRunningAction/RegisterEndAction挂显示用的回调，ClearAllActions只清界面挂的回调。
/// 每秒先调拥有者的回调，再调界面的回调，所以界面读到的是已经减过的数值。
/// </summary>
public class MyTimer : MonoBehaviour
{
    //剩余秒数
    public int leftSeconds;
    public bool isRunning;

    private Action<int> ownerTick;
    private Action ownerEnd;
    private List<Action> runningActions = new List<Action>();
    private List<Action> endActions = new List<Action>();

    public void StartTimer(int seconds, Action<int> onTick = null, Action onEnd = null)
    {
        // Stops any earlier countdown, so a restart never has two coroutines decrementing the same
        // counter.
        StopAllCoroutines();
        leftSeconds = seconds;
        ownerTick = onTick;
        ownerEnd = onEnd;
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        isRunning = true;
        // With 0 or a negative start the loop is skipped, and the end callbacks fire right away
        // inside the StartTimer call.
        while (leftSeconds > 0)
        {
            yield return new WaitForSeconds(1f);
            leftSeconds--;
            if (ownerTick != null)
            {
                ownerTick(leftSeconds);
            }
            // 回调里可能再注册或清空，所以遍历副本
            foreach (Action action in runningActions.ToArray())
            {
                action();
            }
        }
        isRunning = false;
        if (ownerEnd != null)
        {
            ownerEnd();
        }
        // The end callbacks are copied and the lists cleared before any are invoked, so a callback
        // can register for the next run without being wiped.
        Action[] ends = endActions.ToArray();
        ClearAllActions();
        foreach (Action action in ends)
        {
            action();
        }
    }

    public void RegisterRunningAction(Action action)
    {
        runningActions.Add(action);
    }

    public void RegisterEndAction(Action action)
    {
        endActions.Add(action);
    }

    public void ClearAllActions()
    {
        runningActions.Clear();
        endActions.Clear();
    }
}
