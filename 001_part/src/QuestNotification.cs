/*
 * In `Start`, subscribes to `QuestionManager`'s get, finish and reward events and applies their
 * results to the player. A finished step calls the player's `GetQuestion` with the quest id. A
 * reward adds `e.amount` of item `e.id` to the bag, and ids 270 and 269 are also passed to the
 * diamond and coin tracking calls. The get handler does nothing.
 */
using UnityEngine;

public class QuestNotification : MonoSingletion<QuestNotification> {
    void Start()
    {
        //直接监听，类似委托。
        MonoSingletion<QuestionManager>.Instance.getEvent += new System.EventHandler<QuestEventArgs>(getPrintInfo);
        MonoSingletion<QuestionManager>.Instance.finishEvent += new System.EventHandler<QuestEventArgs>(finishPrintInfo);
        MonoSingletion<QuestionManager>.Instance.rewardEvent += new System.EventHandler<QuestEventArgs>(rewardPrintInfo);
    }

    //处理事件的方法
    //接受任务接口
    public void getPrintInfo(object sender, QuestEventArgs e)
    {
    }
    //完成子任务接口
    public void finishPrintInfo(object sender, QuestEventArgs e)
    {
        GameMain.player.GetQuestion(e.questID);

    }
    //完成主任务接口
    public void rewardPrintInfo(object sender, QuestEventArgs e)
    {
        GameItemTemplate gameItemTemplate = ItemTemplateManager.GetGameItemTemplate(e.id);
        GameMain.player.AddBag(e.id, e.amount);
        if (e.id == 270) {
            MtaForGame.TrackDiamondGet("Question", e.amount);
        } else if (e.id == 269) {
            MtaForGame.TrackCoinsGet("Question", e.amount);
        }
    }

    public void cancelPrintInfo(object sender, QuestEventArgs e)
    {
        print("取消任务" + e.questID);
    }

}
