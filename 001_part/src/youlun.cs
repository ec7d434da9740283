/*
 * Shows or hides this building according to CanShowGather. IsArrived is set while a finished daily
 * quest's reward is unclaimed, and it drives the structureState marker. A click opens the daily
 * task panel.
 */
using UnityEngine;

/// <summary>
/// 游轮：所在区域开放后出现，有完成但没领奖的日常任务时靠岸（显示提示），点它打开日常任务
/// </summary>
public class youlun : Structure
{
    public bool IsArrived;

    public override void OpenStructureUI()
    {
        if (!CanShowGather())
        {
            return;
        }
        UIManager.Instance.OpenUI("UI_Daily_task");
    }

    public void RefreshShipState()
    {
        bool open = CanShowGather();
        buildingGameObject?.SetActive(open);
        IsArrived = open && GameMain.player != null && GameMain.player.HadFinishedDailyQuest() && !GameMain.player.IsAllDailyQuestRewarded();
        if (structureState != null)
        {
            structureState.SetActive(IsArrived);
        }
    }
}
