/*
 * Defines the town hall structure and the visit gift shown on a friend's town hall. The hall
 * creates its gift object lazily under itself, hidden, and opens the town hall UI when selected.
 * RefreshBuildQueueStates counts the build queues unlocked at this hall's level; the state marker
 * shows only when at least one of them is busy and none is free.
 */
using UnityEngine;

/// <summary>
/// 好友市政厅上的访问礼包：每天第一次访问可以领一次
/// </summary>
public class FriendGiftbag : MonoBehaviour
{
    public int rewardDiamond = 10;

    public bool IsShow
    {
        get { return gameObject.activeSelf; }
    }

    public void ShowVisiteGift()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 点礼包：领奖，当天不能再领
    /// </summary>
    public void ClickGift()
    {
        // Only state 1 pays out. It moves to 2 before the reward, so a second click does nothing.
        if (!IsShow || GameMain.player.friendVisitState != 1)
        {
            return;
        }
        GameMain.player.friendVisitState = 2;
        GameMain.player.AddDiamond(rewardDiamond);
        Close();
        // Saves at once so that the state change and the diamonds are stored together.
        GameDataManager.SavePlayerData();
    }
}

/// <summary>
/// 市政厅（城镇中心）
/// </summary>
public class Shizhengting : Structure
{
    private FriendGiftbag friendGiftbag;

    //正在使用的建造队列数
    public int busyQueueCount;

    public FriendGiftbag _FriendGiftbag
    {
        get
        {
            if (friendGiftbag == null)
            {
                GameObject go = new GameObject("FriendGiftbag");
                go.transform.SetParent(transform);
                go.transform.localPosition = Vector3.zero;
                friendGiftbag = go.AddComponent<FriendGiftbag>();
                go.SetActive(false);
            }
            return friendGiftbag;
        }
    }

    public override void OpenStructureUI()
    {
        UIManager.Instance.OpenUI(UI_build_townhall.UINAME);
    }

    /// <summary>
    /// 统计建造队列的占用，市政厅上的状态提示在有空闲队列时显示
    /// </summary>
    public void RefreshBuildQueueStates()
    {
        busyQueueCount = 0;
        int freeCount = 0;
        StructureBuildQueueInstance[] queues = GameMain.player.buildQueues;
        for (int i = 0; i < queues.Length; i++)
        {
            // Null slots and queues that need a higher hall level are skipped entirely.
            if (queues[i] == null || structureData.level < queues[i].needTownhallLevel)
            {
                continue;
            }
            if (queues[i].structureInstanceId != -1)
            {
                busyQueueCount++;
            }
            else if (i < 3 || queues[i].duration > NetworkManager.GetCurrentTime())
            {
                freeCount++;
            }
        }
        if (structureState != null)
        {
            structureState.SetActive(busyQueueCount > 0 && freeCount == 0);
        }
    }
}
