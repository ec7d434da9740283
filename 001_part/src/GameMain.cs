/*
 * Runs the town scene. Each frame, Update advances the floating boxes and, once the step is
 * RUNNING in the player's own scene, every hero. A one-second accumulator then increments
 * NetworkManager.realTime and ticks each production buff. Start attaches map control, logs in and
 * schedules an ad load. ShowAds stores one callback and type and subscribes GiveAdsReward to the
 * ad-closed event, and OnDestroy unsubscribes it. Screen-to-grid conversion and a short camera pan
 * help the map interaction.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 城镇场景的主脚本：启动时登录并读取存档（GameDataManager），之后每帧更新英雄、每秒推进生产buff。
/// 同时负责游戏状态、屏幕坐标到地图格子的换算、地图居中、激励视频。
/// </summary>
public class GameMain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; OnDestroy clears it only while it still points to this object.
    /// </summary>
    public static GameMain Instance;

    public static PlayerData player;

    //公告：0 还没显示过
    public static int CanShowNotice = 0;

    public enum EGameState
    {
        Normal,
        Edit,
    }

    public GameState GameState = GameState.normal;

    public EGameState eGameState = EGameState.Normal;

    /// <summary>
    /// Starts at LOADING, so hero updates are skipped until SetGameStep is given RUNNING.
    /// </summary>
    private int gameStep = (int)GameConfig.STEP.LOADING;

    //本次启动银行收到的金币
    public int goldCount;

    public Action adsCallback;
    public int adsType;

    private float secondTimer;

    void Awake()
    {
        Instance = this;
        gameStep = (int)GameConfig.STEP.LOADING;
    }

    void Start()
    {
        ControlManager.Instance.ControlAttach(MapControl.Instance);
        GameDataManager.Login();
        StartCoroutine(StartRequestAds());
    }

    void Update()
    {
        //漂浮宝箱没有自己的 Update，每帧由这里推进打捞和刷新
        PiaoFuXiangZiManager.UpdatePiaoFuBoxTime();
        //英雄每帧：城里走动，休息时回复体力
        if (!IsSpawnMapsStep() && MapBuildingManager.Instance.IsMyScene)
        {
            for (int i = 0; i < player.herosData.Count; i++)
            {
                player.herosData[i].update();
            }
        }
        secondTimer += Time.deltaTime;
        if (secondTimer < 1f)
        {
            return;
        }
        // Subtracting 1 instead of zeroing keeps leftover time. For example, a 1.2 s frame leaves
        // 0.2 s toward the next tick, but at most one tick runs per frame however long the frame
        // was.
        secondTimer -= 1f;
        //存档时间 = 服务器时间 + 本次运行的秒数
        NetworkManager.realTime++;
        if (player != null && player.produceBuffs != null)
        {
            for (int i = 0; i < player.produceBuffs.Length; i++)
            {
                // Slots in produceBuffs may be null and are skipped.
                if (player.produceBuffs[i] != null)
                {
                    player.produceBuffs[i].Tick();
                }
            }
        }
    }

    void OnDestroy()
    {
        // This check stops an older instance being destroyed from clearing a newer one set in its
        // own Awake.
        if (Instance == this)
        {
            Instance = null;
        }
        if (adsRewardListening)
        {
            EventCenter.RemoveListener<int>(EventCenter.EventType.RewardedAdClosed, GiveAdsReward);
        }
    }

    public bool IsEditState
    {
        get { return eGameState == EGameState.Edit; }
    }

    public void SetGameState(EGameState state, Structure structure)
    {
        // Switching back to Normal only changes the state; the selected building on BuildControl
        // and MapControl stays as it was.
        eGameState = state;
        if (state == EGameState.Edit)
        {
            BuildControl.Instance.CurrentSelBuild = structure;
            MapControl.Instance.CurrentSelBuild = structure;
        }
    }

    public void SetGameStep(int step)
    {
        gameStep = step;
        //进入城镇后打开新手引导（引导完成或关闭时 UI_Guide 自己关掉）
        if (step == (int)GameConfig.STEP.RUNNING && GameConfig.OpenGuide)
        {
            UIManager.Instance.OpenUI(UI_Guide.UINAME);
        }
    }

    /// <summary>
    /// 还在生成地图（没进入 RUNNING）
    /// </summary>
    public bool IsSpawnMapsStep()
    {
        return gameStep != (int)GameConfig.STEP.RUNNING;
    }

    /// <summary>
    /// 手势所在的格子（四舍五入到最近的格子中心）
    /// </summary>
    public Vector2 MouseGridCoOrds(Gesture gesture)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(gesture.Position);
        Vector2 f = MapBuildingManager.Instance.GetMapXYFloat(world);
        // Adding 0.5 and flooring rounds to the nearest cell: 3.4 gives 3 and 3.6 gives 4.
        return new Vector2(Mathf.Floor(f.x + 0.5f), Mathf.Floor(f.y + 0.5f));
    }

    /// <summary>
    /// 屏幕上一点下方的格子：建筑的格子提示和门的位置加半个格子高后传进来，
    /// 落在格子上半部分（含编辑状态抬高的部分）都算这个格子
    /// </summary>
    public Vector2 MouseGridCoOrds(Vector3 screenPos)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(screenPos);
        Vector2 f = MapBuildingManager.Instance.GetMapXYFloat(world);
        // Adding 1 and flooring gives the next whole number above: 2.3 gives 3 and 3.0 gives 4.
        return new Vector2(Mathf.Floor(f.x + 1f), Mathf.Floor(f.y + 1f));
    }

    /// <summary>
    /// 镜头移到格子上，结束后回调
    /// </summary>
    public void MoveMap2ScreenCenter(Vector2 mapPos, Action callback)
    {
        StartCoroutine(MoveMap(mapPos, callback));
    }

    IEnumerator MoveMap(Vector2 mapPos, Action callback)
    {
        Transform cam = CameraControl.Instance.mTransform;
        Vector3 target = MapBuildingManager.Instance.GetWorldPosByMapXY((int)mapPos.x, (int)mapPos.y);
        // Keeps the camera depth so only x and y move.
        target.z = cam.position.z;
        Vector3 start = cam.position;
        const float duration = 0.3f;
        float t = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            // The lerp factor is clamped to 1 over the 0.3 s pan. The assignment after the loop
            // then snaps exactly onto the target before the event is sent and the callback runs.
            cam.position = Vector3.Lerp(start, target, Mathf.Min(t / duration, 1f));
            yield return null;
        }
        cam.position = target;
        EventCenter.Broadcast<int>(EventCenter.EventType.MoveMap, 1);
        callback?.Invoke();
    }

    public static bool IsPointerOverUIObject(Vector2 screenPosition)
    {
        // Returns false when the scene has no EventSystem.
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }

    public bool IsAdsReady
    {
        get { return RewardVideo.Instance != null && RewardVideo.isLoaded; }
    }

    public void ShowAds(Action callback, int type)
    {
        // With no ad loaded, nothing is stored and the callback never runs.
        if (!IsAdsReady)
        {
            return;
        }
        // 奖励在广告关闭事件里发；第一次看广告时才监听，排在界面的监听之后（提示按发奖前的次数显示）
        if (!adsRewardListening)
        {
            adsRewardListening = true;
            EventCenter.AddListener<int>(EventCenter.EventType.RewardedAdClosed, GiveAdsReward);
        }
        // Only one pending callback and type are kept; calling again before the ad closes replaces
        // them.
        adsCallback = callback;
        adsType = type;
        MtaForGame.TrackStartAds(type);
        RewardVideo.Instance.ShowRewardVideoAd();
    }

    /// <summary>
    /// Makes sure GiveAdsReward is added only once and tells OnDestroy whether there is a listener
    /// to remove.
    /// </summary>
    bool adsRewardListening;

    /// <summary>
    /// 激励视频的奖励：777 金币翻倍一段时间；1099 前5次给钻石，再5次给金币（同UI_HeadInfo的提示）；
    /// 1..3 生产加速、1000..1002 运输减半（同UI_AdsSpeedupBtn.AdsCallback，正在加速时不叠加）；
    /// 397 战斗胜利再得一次关卡奖励，398 战斗失败英雄回复体力，399 挂机加速。其余类型由 ShowAds 的回调或界面的监听发奖
    /// </summary>
    void GiveAdsReward(int type)
    {
        MtaForGame.TrackEndAds(type);
        if (type == 777)
        {
            GameConfig.DoubleCoinsTime = GameConfig.doubleCoinsTime;
        }
        else if (type == 1099 && player.adsGetDiamonCount < 10)
        {
            //先计数，发奖时的存档里才是这次之后的次数
            player.adsGetDiamonCount++;
            // Counts 1 to 5 give diamonds and counts 6 to 10 give AdsRewardDiamondCount * 600
            // gold. Once the count reaches 10, type 1099 matches no branch and grants nothing.
            if (player.adsGetDiamonCount <= 5)
                player.AddDiamond(GameConfig.AdsRewardDiamondCount, false);
            else
                player.AddGoldCoin(GameConfig.AdsRewardDiamondCount * 600, false);
        }
        else if ((type >= 1 && type <= 3 || type >= 1000 && type <= 1002) && !player.IsProduceBuffRun(type))
        {
            // If that buff is already running, the chain falls through, no later branch matches,
            // and this type gives no reward.
            player.StartProduceBuff(type);
        }
        else if (type == 397)
        {
            CombatSceneManager.Instance.SucceedShowABSAction();
        }
        else if (type == 398)
        {
            CombatSceneManager.Instance.RecoverHeroStrength();
        }
        else if (type == 399)
        {
            UI_pve_guaji.Instance.AbsAction();
        }
    }

    /// <summary>
    /// 稍等后加载下一个激励视频（失败重试也走这里）
    /// </summary>
    public IEnumerator StartRequestAds()
    {
        // Waits one second before asking for the next ad.
        yield return new WaitForSeconds(1f);
        if (RewardVideo.Instance != null)
        {
            RewardVideo.Instance.LoadRewardVideoAd();
        }
    }

    public IEnumerator ShowNotice()
    {
        // Waits half a second, then requests the notice from GameDataManager.
        yield return new WaitForSeconds(0.5f);
        GameDataManager.RequestNotice();
    }
}
