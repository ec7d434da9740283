/*
 * A singleton whose `Check` passes each event on to `checkEvent` subscribers, with itself as the
 * sender.
 */
using System;
using UnityEngine;

public class QuestMesManager : MonoSingletion<QuestMesManager> {

    //事件监听器
    public event EventHandler<QuestEventArgs> checkEvent;

    public void Check(QuestEventArgs e)
    {
        EventHandler<QuestEventArgs> handler = this.checkEvent;
        if (handler != null)
        {
            handler(this, e);
        }
    }
}
