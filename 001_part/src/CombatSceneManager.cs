/*
 * Runs an automatic battle between two sides, each held as a list of ArmyClazz entries indexed by
 * soldier type. InitBatScene builds both lists and attaches heroes, computes formation grids and
 * starts loading; ScenceStar, called back by the loading window, starts the first round. Each
 * round runs four matchups in sortList order: FightSolider moves the cameras, AttackAnimation
 * plays buffs, and DoAnimation starts the attack animation and settles damage at once through
 * CombatCalculate. Animation callbacks then set RoundEndWait and schedule FightEnd, which either
 * moves to the next matchup or round through GameContinue, or finishes with OnFightFinish.
 * CurrFigfhtIndex counts matchups across the whole battle and drives both the round number and the
 * next soldier type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 战斗场景管理器
/// </summary>
public class CombatSceneManager : MonoBehaviour {

    /// <summary>
    /// Assigned only by the first Awake and cleared in OnDestroy; ScreenTwinkle and ScreenShake
    /// check it before touching scene objects.
    /// </summary>
    public static CombatSceneManager Instance;

    // 显示行和列
    const int Max_Line = 16;
    /// <summary>
    /// InitArmyposInfo builds a grid of Max_Row rows by Max_Line columns and indexes it as [row,
    /// column].
    /// </summary>
    const int Max_Row = 5;
    /// <summary>
    /// Together with Max_FightRound this caps the battle: CheckFightIsFinish returns a defeat once
    /// CurrFigfhtIndex reaches 10 * 4 = 40 matchups.
    /// </summary>
    const int Max_Round = 10;  //战斗最大轮次
    /// <summary>
    /// AbsContrllor offers the defeat ad while the map's defeatCount is at most this value, so
    /// counts 0, 1 and 2 pass.
    /// </summary>
    const int Max_Defeat_Count = 2; //能够看广告的最大次数
    /// <summary>
    /// Number of matchups per round, one for each entry in sortList; GameContinue starts a new
    /// round whenever CurrFigfhtIndex is a multiple of it.
    /// </summary>
    const int Max_FightRound = 4; //每轮pk的次数

    // 当前pk的兵种索引  出现后一场场打 直到生产战果
    private int CurrFigfhtIndex = 0;
    //当前pk的轮次
    public int CurrFigfhtRound = 0;
    /// <summary>
    /// Set by FightSolider and cast to int to pick the matching entry in both army lists for the
    /// current matchup; RemoteAttack, CloseCombat, DoAnimation, AddBuffEffect and CombatCalculate
    /// all read it.
    /// </summary>
    GameConfig.SoldierType CurrFightSoliderType;

    /// <summary>
    /// Update adds frame time to footmanmFightTime only while footmanmFightEndBool is true. The
    /// first footman attack callback sets the flag, and SoliderDeathCallBack resets both fields at
    /// the end of the matchup.
    /// </summary>
    float footmanmFightTime = 0;
    bool footmanmFightEndBool = false;

    /// <summary>
    /// Not assigned in this class; they bound the center camera preview and set the x positions
    /// where cavalry charges end.
    /// </summary>
    [HideInInspector]
    public float rightLimit;
    [HideInInspector]
    public float leftLimit;


    #region 通知战斗结果分类宏

    /// <summary>
    /// Result codes returned by CheckFightIsFinish and switched on in FightEnd.
    /// </summary>
    const int Fight_Defeat = 1;
    const int Fight_Victory = 2;
    const int Fight_Continue = 3;

    #endregion

    // 出现的起始坐标点
    public Transform selfOrgPos;
    /// <summary>
    /// Origins of the two formation grids; they are also the default camera x positions and the
    /// fallback in GetVactorCameraPos.
    /// </summary>
    public Transform enemyOrgPos;

    // 可以移动的点
    Vector3[,] MyArrayPos;
    /// <summary>
    /// Filled in InitBatScene before LoadArmy runs, because the arrange calls place soldiers on
    /// these grids.
    /// </summary>
    Vector3[,] EnemyArrayPos;
    // 摄像机
    public MyCameraControl cameraLeft;
    /// <summary>
    /// CameraSate shows either the center camera alone or the left and right cameras together as a
    /// split view.
    /// </summary>
    public MyCameraControl cameraRight;
    public MyCameraControl cameraCenter;
    //战斗场景地图父类
    public Transform MapParent;

    /// <summary>
    /// Set by whichever end-of-matchup callback comes first, so later callbacks in the same matchup
    /// return early and FightEnd is scheduled only once; FightEnd clears it.
    /// </summary>
    bool RoundEndWait = false;
    public Text RoundTip;

    /// <summary>
    /// 以下是战斗数据和战斗界面部分
    /// </summary>
    /// pk队列

    //士兵分类的队伍信息 索引代表SoldierType 存储兵种组队的情况  战斗的进程 结果发生信息 均存储在这个类中
    public List<ArmyClazz> SelfArmyDataList = new List<ArmyClazz>();
    /// <summary>
    /// The code reads indices 0 to 3 of both lists directly, so each side needs at least four
    /// entries; AddRoleData and sortList both use these indices as soldier types.
    /// </summary>
    public List<ArmyClazz> EnemyArmyDataList = new List<ArmyClazz>();

    /// <summary>
    /// Update does nothing while this is false; it is cleared in InitBatScene and set again in
    /// ScenceStar.
    /// </summary>
    bool IsDoUpdate = false;

    /// <summary>
    /// Fixed matchup order inside a round. OnRoundStart always opens with sortList[0], and
    /// GameContinue picks the rest by CurrFigfhtIndex % 4.
    /// </summary>
    GameConfig.SoldierType[] sortList = new GameConfig.SoldierType[] {
    GameConfig.SoldierType.archer,
    GameConfig.SoldierType.gunner,
    GameConfig.SoldierType.infantry,
    GameConfig.SoldierType.cavalry

        };

    public GameObject ResultUI;

    public GameObject ScreenTwinkleUI;

    /// <summary>
    /// Only the first instance becomes the static handle; a later instance leaves it unchanged.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Hides the result, round tip and flash overlays and shows the round counter as "1/10" before
    /// any round has started.
    /// </summary>
    private void Start()
    {
        ResultUI.gameObject.SetActive(false);
        RoundTip.gameObject.SetActive(false);
        ScreenTwinkleUI.SetActive(false);
        UI_pve_tuitu.Instance.TxtRound.text = string.Format(TextConstant.combatroundtext, 1 + "/" + Max_Round);
    }

    /// <summary>
    /// After this, Instance is null and ScreenTwinkle and ScreenShake do nothing.
    /// </summary>
    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Order matters here: army data must exist before AddRoleData attaches heroes to its entries,
    /// and both grids must be built before the LoadArmy coroutine reads them. Soldier updates stay
    /// off until the loading window calls ScenceStar.
    /// </summary>
    public void InitBatScene(Dictionary<int, ArmyInfoData> selfArmy, Dictionary<int, ArmyInfoData> enemyArmy, List<LocalRoleInfo> heroArmy,LocalRoleInfo bossArmy)
    {
        gameObject.SetActive(true);

        SetSoliderUpdate(false);

        // ScenceStar is the callback, so the battle only begins after the loading window finishes;
        // LoadArmy and LoadMapDate advance it with UpdateLoadingWindow.
        UIManager.Instance.ShowLoadingWindow(9, ScenceStar);


        AddArmyData(selfArmy, enemyArmy);

        AddRoleData(heroArmy, bossArmy);

        MyArrayPos = InitArmyposInfo(false, selfOrgPos.position);
        EnemyArrayPos = InitArmyposInfo(true, enemyOrgPos.position);

        // Started by name, so CloseBatScene's StopAllCoroutines also halts loading that is still
        // in progress.
        StartCoroutine("LoadArmy");
        // Shows both sides' starting power straight from the new army data, before any soldier is
        // placed.
        UpdatetAllFightPower();
    }

    /// <summary>
    /// Resets per-battle state, recomputes buffs and ticks skill cooldowns once, then previews the
    /// field with the center camera and starts round one from the preview callback.
    /// </summary>
    public void ScenceStar()
    {
        UI_pve_tuitu.Instance.InitAllSoliderHp();

        UpdateBuffUI();
        UpdateAllSkillRoundCD();
        FightDamageManager.ClearDic();
        // Must start at zero so the modulo arithmetic in GameContinue lines up with sortList and
        // the round count.
        CurrFigfhtIndex = 0;
        //默认战斗UI初始化显示
        UpdateFightArmyUI(-1);
        //摄像机先定格到此
        StartCenterCamera(() =>
        {
            // Round index 0 is shown as round 1 by OnRoundStart.
            OnRoundStart(0);
        });
        // Runs right away, not in the preview callback, so soldiers update during the camera
        // preview.
        SetSoliderUpdate(true);
    }

    /// <summary>
    /// Column x lies x units from the origin along the x axis, toward +x for the enemy and toward
    /// -x for our side. Rows 1 and 3 shift up and back, rows 2 and 4 shift down and forward, by
    /// 0.2/0.7/1 and twice that. Example: our side, origin (0,0,0), column 2, row 3 gives (-2,0,0)
    /// shifted to (-2.4, 1.4, 2).
    /// </summary>
    public Vector3[,] InitArmyposInfo(bool isEnemy, Vector3 orgPos)
    {
        int row = Max_Row;
        int line = Max_Line;
        Vector3[,] arrayPos = new Vector3[row, line]; //战场兵位置数组
        #region 初始化我方位置数组
        //设置队列 一字长蛇阵
        int symbol = isEnemy ? 1 : -1;

        for (int x = 0; x < line; x++)
        {
            for (int y = 0; y < row; y++)
            {
                Vector3 pos = orgPos + Vector3.right * x * symbol;
                switch (y)
                {
                    case 1:
                        pos.x -= 0.2f;
                        pos.y += 0.7f;
                        pos.z += 1;
                        break;
                    case 2:
                        pos.x += 0.2f;
                        pos.y -= 0.7f;
                        pos.z -= 1;
                        break;
                    case 3:
                        pos.x -= 0.4f;
                        pos.y += 1.4f;
                        pos.z += 2;
                        break;
                    case 4:
                        pos.x += 0.4f;
                        pos.y -= 1.4f;
                        pos.z -= 2;
                        break;
                    case 0:
                        break;
                }
                // Stored as [row, column], matching the Vector3[row, line] allocation.
                arrayPos[y, x] = pos;
            }
        }
        #endregion
        return arrayPos;
    }

    /// <summary>
    /// Reads each dictionary by the keys 0 to Count-1, so keys must run without gaps from zero or
    /// the indexer throws. List index therefore equals dictionary key, and entries are appended to
    /// whatever the lists already hold.
    /// </summary>
    public void AddArmyData(Dictionary<int, ArmyInfoData> selfArmy, Dictionary<int, ArmyInfoData> enemyArmy)
    {
        for (int i = 0; i < selfArmy.Count; i++)
        {
            ArmyClazz armyClazz = new ArmyClazz();
            armyClazz.InitSolider(selfArmy[i]);
            SelfArmyDataList.Add(armyClazz);
        }

        for (int i = 0; i < enemyArmy.Count; i++)
        {
            ArmyClazz armyClazz = new ArmyClazz();
            armyClazz.InitSolider(enemyArmy[i]);
            EnemyArmyDataList.Add(armyClazz);
        }
    }

    void SetSoliderUpdate(bool isStar)
    {
        IsDoUpdate = isStar;
    }

    /// <summary>
    /// Every frame while enabled, each army entry of both sides runs its own logic, and the footman
    /// timer advances once the first footman attack has been reported.
    /// </summary>
    void Update()
    {
        if (!IsDoUpdate)
            return;

        for (int i = 0; i < SelfArmyDataList.Count; i++)
        {
            SelfArmyDataList[i].UpdateLogic();
        }

        for (int i = 0; i < EnemyArmyDataList.Count; i++)
        {
            EnemyArmyDataList[i].UpdateLogic();
        }

        if (footmanmFightEndBool)
        {
            footmanmFightTime += Time.deltaTime;
        }
    }
 
    /// <summary>
    /// A boss with templateId 0 is skipped; otherwise its clazz is used directly as the enemy list
    /// index. Our heroes are sorted by clazz: YONGSHI or 0 go to entry 0, GONGJIANSHOU to 1,
    /// QIANGSHOU or SHUANGQIANGSHOU to 2, QISHI to 3, and any other value is dropped.
    /// </summary>
    public void AddRoleData(List<LocalRoleInfo> selfArmy, LocalRoleInfo bossArmy)
    {
        //敌方boss
        if (bossArmy.templateId != 0)
        {
            EnemyArmyDataList[bossArmy.clazz].AddHero(bossArmy);
        }

        //我方英雄
        for (int i = 0; i < selfArmy.Count; i++)
        {
            //士兵类型
            GameConfig.ClazzType type = (GameConfig.ClazzType)selfArmy[i].clazz;
            if (type == GameConfig.ClazzType.YONGSHI || (int)type == 0)
                SelfArmyDataList[0].AddHero(selfArmy[i]);
            else if (type == GameConfig.ClazzType.GONGJIANSHOU)
                SelfArmyDataList[1].AddHero(selfArmy[i]);
            else if (type == GameConfig.ClazzType.QIANGSHOU || type == GameConfig.ClazzType.SHUANGQIANGSHOU)
                SelfArmyDataList[2].AddHero(selfArmy[i]);
            else if (type == GameConfig.ClazzType.QISHI)
                SelfArmyDataList[3].AddHero(selfArmy[i]);
        }
    }


    #region 创建战斗部队 按照兵的类型逐个创建

    /// <summary>
    /// Places one army entry per frame to spread the work out. The value each ArrangeSolider call
    /// returns is passed to the next entry as its starting line index, so soldier types follow one
    /// another along the grid. The map is loaded last.
    /// </summary>
    IEnumerator LoadArmy()
    {
        int selflineIdx = 0; //每种兵种的排布有变化，需要2个变量做缓存
        for (int i = 0; i < SelfArmyDataList.Count; i++)
        {
            selflineIdx = SelfArmyDataList[i].ArrangeSolider(MyArrayPos, selflineIdx);
            UIManager.Instance.UpdateLoadingWindow();
            yield return 0;
        }

        int enemylineIdx = 0;
        for (int i = 0; i < EnemyArmyDataList.Count; i++)
        {
            enemylineIdx = EnemyArmyDataList[i].ArrangeSolider(EnemyArrayPos, enemylineIdx);
            UIManager.Instance.UpdateLoadingWindow();
            yield return 0;
        }
        LoadMapDate();
    }
    #region 战斗场景加载 设置对应关卡的地图场景
    public void LoadMapDate()
    {
        //新的关卡地图;更具不同的地图背景来显示不同的bg
        int currLevel = UI_pve_tuitu.Instance.PlayerLevelTemplate.ChapterNumber;
       
        // The prefab path comes from the chapter number; chapter 3, for example, loads
        // Prefabs/UI/ui_fight_map_3_zhandou.
        GameObject map = Instantiate((Resources.Load("Prefabs/UI/ui_fight_map_"+ currLevel + "_zhandou") as GameObject));
        map.transform.SetParent(MapParent);
        map.transform.localPosition = Vector3.zero;
        UIManager.Instance.UpdateLoadingWindow();
    }
    #endregion
    /// <summary>
    /// Same line-index chain as LoadArmy, but done all at once; UpdateFightResult calls it after
    /// each matchup to re-place the surviving soldiers.
    /// </summary>
    public void UpdateArrangeSolider()
    {
        int selflineIdx = 0;
        int enemylineIdx = 0;

        for (int i = 0; i < SelfArmyDataList.Count; i++)
        {
            selflineIdx = SelfArmyDataList[i].UpdateArrangeSolider(MyArrayPos, selflineIdx);
        }

        for (int i = 0; i < EnemyArmyDataList.Count; i++)
        {
            enemylineIdx = EnemyArmyDataList[i].UpdateArrangeSolider(EnemyArrayPos, enemylineIdx);
        }
    }


    public void CloseBatScene()
    {
        
        // This also cancels pending TimeStart timers, so no scheduled FightEnd or round start
        // fires after the scene is closed.
        StopAllCoroutines();
        for (int i = 0; i < SelfArmyDataList.Count; i++)
        {
            SelfArmyDataList[i].ClearArmy();
        }

        for (int i = 0; i < EnemyArmyDataList.Count; i++)
        {
            EnemyArmyDataList[i].ClearArmy();
        }

        //回收战斗关卡中的所有结算物品
        InstanceManager.Instance.RecleAllItemObj();
    }

    public void SetAllSoliderState(SoliderScr.SoliderState state)
    {
        for (int i = 0; i < SelfArmyDataList.Count; i++)
        {
            SelfArmyDataList[i].SetSoliderState(state);
        }

        for (int i = 0; i < EnemyArmyDataList.Count; i++)
        {
            EnemyArmyDataList[i].SetSoliderState(state);
        }
    }

    #endregion

    #region 镜头操作
    /// <summary>
    /// Switches to the single center camera, turns off its hit collider and hands action to Preview
    /// along with the two limits; ScenceStar uses the action to start the first round.
    /// </summary>
    public void StartCenterCamera(Action action = null)
    {
        CameraSate(true);
        cameraCenter.SetHitColliderState(false);
        cameraCenter.Preview(leftLimit, rightLimit, action);
    }


    /// <summary>
    /// true shows only the center camera; false shows the left and right pair.
    /// </summary>
    public void CameraSate(bool IsCenter)
    {
        cameraLeft.SetCameraEnable(!IsCenter);
        cameraRight.SetCameraEnable(!IsCenter);
        cameraCenter.SetCameraEnable(IsCenter);
    }
    #endregion

    #region 实际战斗进度

    /// <summary>
    /// When both sides can fight, the split view shows them shooting at each other. When only one
    /// side can, the center camera is used and that side attacks with (0, true). The case where
    /// neither can fight never reaches here, because FightSolider ends that matchup early.
    /// </summary>
    public void RemoteAttack()
    {
        ArmyClazz self = SelfArmyDataList[(int)CurrFightSoliderType];
        ArmyClazz enemy = EnemyArmyDataList[(int)CurrFightSoliderType];
        //定点射击
        if (self.IsCanFight() && enemy.IsCanFight())
        {
            CameraSate(false);
            self.PlayActionAttack();
            enemy.PlayActionAttack();
        }
        else if (!self.IsCanFight() && enemy.IsCanFight())
        {
            CameraSate(true);
            //移动镜头到该兵种队
            enemy.PlayActionAttack(0, true);
        }
        else if (self.IsCanFight() && !enemy.IsCanFight())
        {
            CameraSate(true);
            self.PlayActionAttack(0, true);
        }

    }

    /// <summary>
    /// Works out where melee units move. Cavalry charge to a point past the far limit; other types
    /// meet at the midpoint of the two camera positions. Example: ours at x -4 and the enemy at 6
    /// meet at 1. If one side has no units, the other moves to the opposing side's first fightable
    /// entry.
    /// </summary>
    public void CloseCombat()
    {
        ArmyClazz self = SelfArmyDataList[(int)CurrFightSoliderType];
        ArmyClazz enemy = EnemyArmyDataList[(int)CurrFightSoliderType];
        if (self.IsCanFight() && enemy.IsCanFight())
        {
            CameraSate(false);
            if (CurrFightSoliderType == GameConfig.SoldierType.cavalry)
            {
                // Our riders end half a right-camera width past rightLimit, and enemy riders end
                // the same distance before leftLimit.
                float selfPosx = GetRiderLastPos(false, cameraRight.cameraHalfWidth);
                float enmyPosx = GetRiderLastPos(true, cameraLeft.cameraHalfWidth);
                self.PlayActionAttack(selfPosx);
                enemy.PlayActionAttack(enmyPosx);
            }
            else
            {
                float selfx = self.GetCameraPos().x;
                float enmyx = enemy.GetCameraPos().x;
                float middlePos = (enmyx + selfx) / 2;
                self.PlayActionAttack(middlePos);
                enemy.PlayActionAttack(middlePos);
            }

        }
        else if (!self.IsCanFight() && enemy.IsCanFight())
        {
            CameraSate(true);
            if (CurrFightSoliderType == GameConfig.SoldierType.cavalry)
            {
                float enmyPosx = GetRiderLastPos(true, cameraCenter.cameraHalfWidth);
                enemy.PlayActionAttack(enmyPosx, true);
            }
            else
            {
                //移动镜头到最靠近集合的转防兵士上
                float target = GetFightPos(SelfArmyDataList, false);
                enemy.PlayActionAttack(target, true);
            }
        }
        else if (self.IsCanFight() && !enemy.IsCanFight())
        {
            CameraSate(true);
            if (CurrFightSoliderType == GameConfig.SoldierType.cavalry)
            {
                float selfPosx = GetRiderLastPos(false, cameraCenter.cameraHalfWidth);
                self.PlayActionAttack(selfPosx, true);
            }
            else
            {
                float target = GetFightPos(EnemyArmyDataList, true);
                self.PlayActionAttack(target, true);
            }
        }

    }
    /*
    * 目标兵种的中心位置  也就是摄像机焦点归属的位置
    * */
    public float GetFightPos(List<ArmyClazz> LisClass, bool isEnemy)
    {
        // Takes the first fightable entry in list order and moves 0.5 toward the attacker: an
        // enemy at x 6 gives 5.5, one of ours at -4 gives -3.5. If no entry can fight, it logs and
        // returns 0.
        float pos = 0;
        for (int i = 0; i < LisClass.Count; i++)
        {
            ArmyClazz target = LisClass[i];
            if (target.IsCanFight())
            {
                Vector3 v3 = target.GetCameraPos();
                pos = isEnemy ? v3.x - 0.5f : v3.x + 0.5f;
                return pos;
            }
        }
        Debug.Log("出现错误  目标无可作战单位，但是战斗未结束！");
        return pos;
    }
    /// <summary>
    /// Example: leftLimit -10 with a half width of 4 gives -14 for enemy riders; rightLimit 10
    /// gives 14 for ours.
    /// </summary>
    public float GetRiderLastPos(bool isEnemy, float camerahalfWidth)
    {
        if (isEnemy)
        {
            return leftLimit - camerahalfWidth;
        }
        else
        {
            return rightLimit + camerahalfWidth;
        }
    }

    // ------------------------------------战斗核心管理-----------------------------------
    public void FightSolider(GameConfig.SoldierType soliderType)
    {
        // Incremented before the empty check, so a soldier type with no units on either side still
        // uses up one of the 40 matchups and one slot of the round. The cameras snap back before
        // any move starts.
        CurrFigfhtIndex += 1;
        CurrFightSoliderType = soliderType;
        int indx = (int)soliderType;
        ArmyClazz selfAc = SelfArmyDataList[indx];
        ArmyClazz enemyAc = EnemyArmyDataList[indx];
        SetAllCameraDelfaulPos();
        //如果目标兵种双方都已经没有兵力可以PK了直接返回
        if (!selfAc.IsCanFight() && !enemyAc.IsCanFight())
        {
            // Skips straight to the result check, which moves on to the next type through
            // GameContinue.
            FightEnd();
            return;
        }
        //移动镜头到准备位置
        MoveCameraToReady(selfAc, enemyAc);
        //设置战斗UI上 的兵种提示UI状态
        UpdateFightArmyUI(indx);
    }



    //静止镜头移动到战斗位置
    public void MoveCameraToReady(ArmyClazz selfAc, ArmyClazz enemyAc)
    {
        // Each branch moves the camera, waits one second after it arrives, then calls
        // AttackAnimation. In the split view only the right camera's completion callback continues
        // the sequence, and the left camera's move is not awaited.
        if (selfAc.IsCanFight() && enemyAc.IsCanFight()) //双方可以互相攻击
        {
            CameraSate(false);
            Vector3 selfv3 = selfAc.GetCameraPos();
            Vector3 enemyv3 = enemyAc.GetCameraPos();
            cameraLeft.SetPosXLerp(selfv3.x);
            cameraRight.SetPosXLerp(enemyv3.x, () =>
             {
                 TimeStart(1, () =>
                 {
                     AttackAnimation();
                 });
             });
           
        }
        else if (!selfAc.IsCanFight() && enemyAc.IsCanFight()) //敌方可以攻击
        {
            CameraSate(true);
            Vector3 v3 = enemyAc.GetCameraPos();

            cameraCenter.SetPosXLerp(v3.x, () =>
            {
                TimeStart(1, () =>
                {
                    AttackAnimation();
                });
            });
        }
        else if (selfAc.IsCanFight() && !enemyAc.IsCanFight())//我方可以攻击
        {
            CameraSate(true);
            Vector3 v3 = selfAc.GetCameraPos();
            cameraCenter.SetPosXLerp(v3.x, () =>
            {
                TimeStart(1, () =>
                {
                    AttackAnimation();
                });
            });
        }
    }

    /// <summary>
    /// Adds one extra second before the attack when either side played a buff effect, so the effect
    /// can be seen.
    /// </summary>
    public void AttackAnimation()
    {
        if (AddBuffEffect())
        {
            TimeStart(1, () =>
            {
                DoAnimation();
            });
        }
        else
        {
            DoAnimation();
        }
    }

    /// <summary>
    /// Recomputes every buff first and then refreshes the buff UI of entries 0 to 3 on both sides.
    /// </summary>
    public void UpdateBuffUI()
    {

        AllArmyBuffInfoCheck();
        for (int i = 0; i < 4; i++)
        {
            SelfArmyDataList[i].UpdateBuffByArmyUI();
            EnemyArmyDataList[i].UpdateBuffByArmyUI();
        }
    }

    /// <summary>
    /// Cavalry and type value 0 use CloseCombat and other types use RemoteAttack; type 0 stands
    /// while the rest wait. CombatCalculate runs right after the animations start, so counts are
    /// already settled when the animation callbacks remove soldier objects.
    /// </summary>
    public void DoAnimation()
    {
        //开打
        if (CurrFightSoliderType == GameConfig.SoldierType.cavalry)
        {
            SetAllSoliderState(SoliderScr.SoliderState.Wait);
            CloseCombat();
        }
        else
        {
            if ((int)CurrFightSoliderType == 0)
            {
                SetAllSoliderState(SoliderScr.SoliderState.Stand);
                CloseCombat();
            }
            else
            {
                SetAllSoliderState(SoliderScr.SoliderState.Wait);
                RemoteAttack();
            }
        }
        CombatCalculate();
    }

    public bool AddBuffEffect()
    {
         // Both results are stored before the test, so both sides always play their effects even
         // when the first returns true.
         bool isA = SelfArmyDataList[(int)CurrFightSoliderType].PlayBuffEffect(CurrFigfhtRound);
         bool isB =EnemyArmyDataList[(int)CurrFightSoliderType].PlayBuffEffect(CurrFigfhtRound);
        if (isA || isB)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Commits the matchup's counts and redraws the formation before checking the outcome.
    /// </summary>
    public void FightEnd()
    {
        RoundEndWait = false;
        UpdateFightResult();
        int fightResult = CheckFightIsFinish();

        switch (fightResult)
        {
            case Fight_Defeat:
                // A defeat on the level whose id is 1 is finished as a victory.
                if (UI_pve_tuitu.Instance.PlayerLevelTemplate.id == 1) {
                    OnFightFinish(true);
                } else {
                    OnFightFinish(false);
                }
                break;
            case Fight_Victory:
                OnFightFinish(true);
                break;
            case Fight_Continue:
                GameContinue();
                break;
        }
    }

    /// <summary>
    /// Example: after the fourth matchup CurrFigfhtIndex is 4, 4 % 4 is 0, so OnRoundStart(1)
    /// starts round 2. At index 5 the next type is sortList[1], at 7 player data is saved and
    /// sortList[3] follows. sortList[0] is only ever started by OnRoundStart.
    /// </summary>
    private void GameContinue()
    {
        // 每次pk后都要先刷新技能cd的信息  战斗中刷新 下一轮战斗开始先不刷新
        if (CurrFigfhtIndex % Max_FightRound == 0)
        {
            // Buffs, cooldowns and the damage record are refreshed only between rounds, not
            // between the matchups inside a round.
            UpdateBuffUI();
            UpdateAllSkillRoundCD();
            FightDamageManager.ClearDic();
            // Uses the literal 4, the same value as Max_FightRound.
            OnRoundStart((CurrFigfhtIndex / 4));
        }
        else
        {
            int currFight = (CurrFigfhtIndex % Max_FightRound);
            if (currFight == 3)
            {
                GameDataManager.SavePlayerData();
            }
            GameConfig.SoldierType type = sortList[currFight];
            FightSolider(type);
        }
    }

    /// <summary>
    /// Defeat when only the enemy can still fight, and victory when only we can. Otherwise,
    /// reaching 40 matchups counts as a defeat even with both sides alive. When neither side can
    /// fight, neither of the first two checks returns, and the result comes from the matchup count.
    /// </summary>
    public int CheckFightIsFinish()
    {
        bool isSelfCanFight = ArmyIsCanFight(SelfArmyDataList);
        bool isEnemyCanFight = ArmyIsCanFight(EnemyArmyDataList);
        if (!isSelfCanFight)
        {
            if (isEnemyCanFight)
                return Fight_Defeat;
        }

        if (isSelfCanFight && !isEnemyCanFight)
        {
            return Fight_Victory;
        }
        if (CurrFigfhtIndex >= Max_Round * Max_FightRound) //已打10轮  防止永远进入不了50%的血量不掉的出兵
        {
            return Fight_Defeat;
        }

        return Fight_Continue;
    }

    /// <summary>
    /// Ticks the cooldown of every hero on both sides that has hp above zero and a skill instance;
    /// it runs at battle start and at each new round.
    /// </summary>
    void UpdateAllSkillRoundCD()
    {
        for (int i = 0; i < SelfArmyDataList.Count; i++)
        {
            for (int j = 0; j < SelfArmyDataList[i].currHeroInfoLis.Count; j++)
            {
                LocalRoleInfo roleInfo = SelfArmyDataList[i].currHeroInfoLis[j];
                if (roleInfo.Hp > 0 && roleInfo.skillIns!=null)
                {
                    roleInfo.skillIns.SkillCdCount();
                }
            }
        }
        for (int i = 0; i < EnemyArmyDataList.Count; i++)
        {
            for (int j = 0; j < EnemyArmyDataList[i].currHeroInfoLis.Count; j++)
            {
                LocalRoleInfo roleInfo = EnemyArmyDataList[i].currHeroInfoLis[j];
                if (roleInfo.Hp > 0 && roleInfo.skillIns != null)
                {
                    roleInfo.skillIns.SkillCdCount();
                }
            }
        }
    }

    /// <summary>
    /// True as soon as any entry can fight; an empty list gives false.
    /// </summary>
    bool ArmyIsCanFight(List<ArmyClazz> DataList)
    {
        bool isFight = false;
        foreach (ArmyClazz armyClazz in DataList)
        {
            if (armyClazz.IsCanFight())
            {
                isFight = true;
                break;
            }
        }
        return isFight;
    }



    /// <summary>
    /// Commits the new counts of entries 0 to 3 on both sides, then refreshes the window, the power
    /// totals and the soldier layout, all in that order.
    /// </summary>
    public void UpdateFightResult()
    {
        for (int i = 0; i < 4; i++)
        {
            SelfArmyDataList[i].ChangeArmyCount();
            EnemyArmyDataList[i].ChangeArmyCount();
        }
        UI_pve_tuitu.Instance.UpdateWindow();
        UpdatetAllFightPower();
        UpdateArrangeSolider();
    }

    /// <summary>
    /// Each side's power is the sum of GetAllFightPower over all of its entries.
    /// </summary>
    public void UpdatetAllFightPower()
    {
        float selfPower = 0;
        float enemyPower = 0;
        for (int i = 0; i < SelfArmyDataList.Count; i++)
        {
            selfPower += SelfArmyDataList[i].GetAllFightPower();
        }

        for (int i = 0; i < EnemyArmyDataList.Count; i++)
        {
            enemyPower += EnemyArmyDataList[i].GetAllFightPower();
        }

        UI_pve_tuitu.Instance.UpdateAttackPowerUI(selfPower, enemyPower);
    }
    #endregion

    /// <summary>
    /// 战斗UI逻辑
    /// </summary>
    #region 
    public void UpdateFightArmyUI(int indx)
    {
        // -1 hides the matchup marker; any other index shows which of the two sides still has
        // units of that type.
        if (indx == -1)
        {
            UI_pve_tuitu.Instance.SetFightMarkUIState(-1, false, false);
            return;
        }
        bool self = SelfArmyDataList[indx].IsCanFight();
        bool enemy = EnemyArmyDataList[indx].IsCanFight();
        UI_pve_tuitu.Instance.SetFightMarkUIState(indx, self, enemy);
    }
    #endregion

    #region 屏幕闪烁效果

    public void ScreenTwinkle(bool isHosw)
    {
        if (Instance != null)
        {
            ScreenTwinkleUI.SetActive(isHosw);
        }
    }

    #endregion

    #region 屏幕抖动效果
    /// <summary>
    /// Shakes or stops all three cameras together, whichever is visible.
    /// </summary>
    public void ScreenShake(bool isShake = true)
    {
        if (Instance != null)
        {
            cameraCenter.ScreenShake(isShake);
            cameraLeft.ScreenShake(isShake);
            cameraRight.ScreenShake(isShake);
        }
    }

    #endregion
    #region 统计结果 并添加奖励

   
    /// <summary>
    /// Shows the result UI first, which also grants level rewards on a win, and then updates the
    /// map record. A win sets lock state 2, records quest progress and saves; a loss goes to
    /// FightDefeat. The guide event carries the waiting-event code and 1 or 0 for the result.
    /// </summary>
    public void OnFightFinish(bool isVictor)
    {
        ShowResulsUI(isVictor);
        int mapid = UI_pve_tuitu.Instance.PlayerLevelTemplate.id;

        MapcopyLevelInstance currentMap = MapCopyManager.Instance.GetMapcopy(mapid);
        if (isVictor)
        {
            //首次挑战胜利
            currentMap.SetLockState(2);
            MonoSingletion<QuestionManager>.Instance.AddMapcopyFightSucc(mapid, 1);
            GameDataManager.SavePlayerData();
        }
        else
        {
            currentMap.FightDefeat();
        }
        WinOrLoseAnimation(isVictor);
        MtaForGame.TrackEndFight(mapid, isVictor);
        int[] guideFight = new int[] { GameConfig.GUIDE_WAITEVENT_PVESUCC, isVictor?1:0 };
        EventCenter.Broadcast<int[]>(EventCenter.EventType.ChooseSoldierForGuide, guideFight);

        //战败 新手战斗直接显示英雄礼包
        if (!isVictor && !LocalDataManager.HadBuyHeroGift)
        {
            // On a loss, the hero gift window opens unless it has already been bought.
            UIManager.Instance.OpenUI("UI_GiftPackage");
            UI_GiftPackage.Instance.Init(UI_GiftPackage.GiftType.PveHeroGift);
        }
    }

    /// <summary>
    /// Both cameras move to each side's last fightable entry in split view. Every entry then plays
    /// its end animation with the win flag, and the enemy gets the opposite flag.
    /// </summary>
    void WinOrLoseAnimation(bool isVector)
    {

        Vector3 selfv3 = GetVactorCameraPos(SelfArmyDataList, false);
        Vector3 enemyv3 = GetVactorCameraPos(EnemyArmyDataList, true);

        CameraSate(false);
        cameraLeft.SetPosX(selfv3.x);
        cameraRight.SetPosX(enemyv3.x);
        for (int i = 0; i < 4; i++)
        {
            ArmyClazz self = SelfArmyDataList[i];
            ArmyClazz enemy = EnemyArmyDataList[i];
            self.PlayFightEndAnimation(isVector);
            enemy.PlayFightEndAnimation(!isVector);
        }
    }

    /// <summary>
    /// The loop keeps overwriting, so the result is the highest-index fightable entry; when none
    /// can fight it falls back to the side's origin.
    /// </summary>
    Vector3 GetVactorCameraPos(List<ArmyClazz> armys, bool isEnemy)
    {
        Vector3 v3;
        if (isEnemy)
        {
            v3 = enemyOrgPos.position;
        }
        else
        {
            v3 = selfOrgPos.position;
        }

        for (int i = 0; i < armys.Count; i++)
        {
            if (armys[i].IsCanFight())
            {
                v3 = armys[i].GetCameraPos();
            }
        }
        return v3;
    }

    /// <summary>
    /// Fills the four rows in list order (type labels 0 to 3, a loss label, and "- " plus each
    /// entry's loss). It shows win or lose art and the ad button if an ad is ready. On a win it
    /// shows one reward slot per produced item and grants them.
    /// </summary>
    public void ShowResulsUI(bool isWin)
    {
        Transform resultTr = ResultUI.transform;
        Text B_text = resultTr.Find("panel_win/bubing_text").GetComponent<Text>();
        Text G_text = resultTr.Find("panel_win/gongbing_text").GetComponent<Text>();
        Text Q_text = resultTr.Find("panel_win/qiangbing_text").GetComponent<Text>();
        Text R_text = resultTr.Find("panel_win/qibing_text").GetComponent<Text>();
        B_text.text = TextConstant.barracksinfo_soldiertypes[0];
        G_text.text = TextConstant.barracksinfo_soldiertypes[1];
        Q_text.text = TextConstant.barracksinfo_soldiertypes[2];
        R_text.text = TextConstant.barracksinfo_soldiertypes[3];

        Text B_desc = resultTr.Find("panel_win/bubing_text/bubing_jiesuan_xingcun").GetComponent<Text>();
        Text G_desc = resultTr.Find("panel_win/gongbing_text/gongbing_jiesuan_xingcun").GetComponent<Text>();
        Text Q_desc = resultTr.Find("panel_win/qiangbing_text/qiangbing_jiesuan_xingcun").GetComponent<Text>();
        Text R_desc = resultTr.Find("panel_win/qibing_text/qibing_jiesuan_xingcun").GetComponent<Text>();

        B_desc.text = TextConstant.tuitu_lostlabel;
        G_desc.text = TextConstant.tuitu_lostlabel;
        R_desc.text = TextConstant.tuitu_lostlabel;
        Q_desc.text = TextConstant.tuitu_lostlabel;


        Text B_num = resultTr.Find("panel_win/bubing_text/num").GetComponent<Text>();
        Text G_num = resultTr.Find("panel_win/gongbing_text/num").GetComponent<Text>();
        Text Q_num = resultTr.Find("panel_win/qiangbing_text/num").GetComponent<Text>();
        Text R_num = resultTr.Find("panel_win/qibing_text/num").GetComponent<Text>();

        Transform reward = resultTr.Find("panel_win/award_panel");

        ResultUI.SetActive(true);
        resultTr.Find("panel_win/win").gameObject.SetActive(isWin);
          resultTr.Find("panel_win/lose").gameObject.SetActive(!isWin);
        //看广告按钮
        Button adsButton = resultTr.Find("Button_video").GetComponent<Button>();
        string btnShow = isWin ? TextConstant.ui_pve_tuitu_adsbtnname_win : TextConstant.ui_pve_tuitu_adsbtnname_lose;
        resultTr.Find("Button_video/Text_power").GetComponent<Text>().text = btnShow;
        adsButton.gameObject.SetActive(GameMain.Instance.IsAdsReady);
        // A listener is added on each call, and the win flag is captured for AbsContrllor.
        adsButton.onClick.AddListener(()=> {
            AbsContrllor(isWin);
        });

        B_num.text = "- " + SelfArmyDataList[0].GetLoss();
        G_num.text = "- " + SelfArmyDataList[1].GetLoss();
        Q_num.text = "- " + SelfArmyDataList[2].GetLoss();
        R_num.text = "- " + SelfArmyDataList[3].GetLoss();
        // All reward slots are hidden first, so only the slots filled below are visible.
        GameTools.ActiveChildren(reward, false);

        AudioManager.StopPlayAudioBackGround();
        if (isWin)
        {
            AudioManager.PlayAudioEffectA("win");
        }
        else
        {
            AudioManager.PlayAudioEffectA("lose");
        }

        if (isWin)
        {
            //添加数据
            MapcopyLevelTemplate temp = UI_pve_tuitu.Instance.PlayerLevelTemplate;

            //关卡奖励
            for (int i = 0; i < temp.ProduceItems.Count; i++)
            {
                // Slot i shows ProduceItems[i], so the panel needs at least as many children as
                // the level has items.
                Transform currItem = reward.GetChild(i);
                if (currItem != null)
                {
                    currItem.gameObject.SetActive(true);
                    SetItemInfo(currItem, temp.ProduceItems[i]);
                }
            }
            AddRewardItem(temp.ProduceItems);
        }

        UI_pve_tuitu.Instance.SetButtonSate(!isWin);
    }



    /// <summary>
    /// Returns when no ad is ready or the guide is running. A win goes to SucceedShowABS; a loss
    /// plays an ad only while the map's defeatCount is within Max_Defeat_Count.
    /// </summary>
    void AbsContrllor(bool isWin)
    {
        if (!GameMain.Instance.IsAdsReady)
            return;
        //新手引导战斗失败无法看广告
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            return;
        }

        if (isWin)
        {
            SucceedShowABS();
        }
        else
        {
            //检测当前关卡的ADS
            int mapid = UI_pve_tuitu.Instance.PlayerLevelTemplate.id;
           
            MapcopyLevelInstance currentMap = MapCopyManager.Instance.GetMapcopy(mapid);
            if (currentMap.defeatCount <= Max_Defeat_Count)
            {
                DefeatShowABS();
            }
        }
    }

    /// <summary>
    /// Logs the ad request against the map's template id and plays the ad with CloseAdsButton as
    /// its callback; if no ad is ready, a notice is shown instead.
    /// </summary>
    public void SucceedShowABS()
    {
        if (GameMain.Instance.IsAdsReady) {
            int mapid = UI_pve_tuitu.Instance.PlayerLevelTemplate.id;
            MtaForGame.TrackFightWatchAds(MapCopyManager.Instance.GetMapcopy(mapid).templateId, true);
            GameMain.Instance.ShowAds(CloseAdsButton, 397);
            MtaForGame.TrackClickAdsButton(397);
        }
        else {
            UIManager.Instance.ShowRemind("广告准备中，请稍后再试！");
        }
    }

    /// <summary>
    /// Grants the level's ProduceItems again through AddRewardItem.
    /// </summary>
    public void SucceedShowABSAction()
    {
        MapcopyLevelTemplate temp = UI_pve_tuitu.Instance.PlayerLevelTemplate;
        AddRewardItem(temp.ProduceItems);
    }

    /// <summary>
    /// Same flow as SucceedShowABS, logged as a defeat ad.
    /// </summary>
    public void DefeatShowABS()
    {
        if (GameMain.Instance.IsAdsReady) {
            int mapid = UI_pve_tuitu.Instance.PlayerLevelTemplate.id;
            MtaForGame.TrackFightWatchAds(MapCopyManager.Instance.GetMapcopy(mapid).templateId, false);
            GameMain.Instance.ShowAds(CloseAdsButton, 398);
            MtaForGame.TrackClickAdsButton(398);
        }
        else {
            UIManager.Instance.ShowRemind("广告准备中，请稍后再试！");
        }
        
    }

    /// <summary>
    /// Hides the ad button so it can't be used again on this result screen.
    /// </summary>
    public void CloseAdsButton()
    {
        Button adsButton = ResultUI.transform.Find("Button_video").GetComponent<Button>();
        if (adsButton != null)
        {
            adsButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Returns the level's strength cost to each hero, capped at the maximum, and saves. Example:
    /// strength 8, cost 5, max 10 gives 13, capped to 10.
    /// </summary>
    public void RecoverHeroStrength()
    {
        ResultUI.transform.Find("Button_video").gameObject.SetActive(false);
        int fightUse = UI_pve_tuitu.Instance.PlayerLevelTemplate.fightStrengthUse;
        foreach (HeroData heroData in UI_pve_tuitu.Instance.PlayerHeroList)
        {
            heroData.strength += fightUse;
            if (heroData.strength > heroData.strengthMax)
            {
                heroData.strength = heroData.strengthMax;
            }
        }
        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Expects the item's icon Image at child 1, and name and count texts at child 2's children 0
    /// and 1; a count of 5 shows as "X5".
    /// </summary>
    void SetItemInfo(Transform item, MapCopyOwn gameitem)
    {
        //关卡奖励
        GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(gameitem.id);
        if (itemTemplate == null)
        {
            Debug.Log("gameitem.id  =="+gameitem.id);
        }
        Sprite sprite = ResourcesManager.LoadIconSprite(itemTemplate.icon);
        item.GetChild(1).GetComponent<Image>().sprite = sprite;
        item.GetChild(2).GetChild(0).GetComponent<Text>().text = itemTemplate.name; //物品名称
        item.GetChild(2).GetChild(1).GetComponent<Text>().text = "X" + gameitem.count; //物品数量
    }

    /// <summary>
    /// Item ids 270 and 269 go straight into the bag, past the bag check. All other items are
    /// gathered into one batch: if CheckBagIsFull returns true they are added to the bag, otherwise
    /// they are mailed and a bag-full notice is shown. Null data does nothing and saves nothing.
    /// </summary>
    void AddRewardItem(List<MapCopyOwn> data)
    {
        List<OnhookGrid> recivItems = new List<OnhookGrid>();
        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                MapCopyOwn gameitem = data[i];
                //直接添加 并设置为免背包检测的奖励（没有关卡会得到刷出兵概率的令牌物品(数量多的也直接添加无脑保护)）
                if (gameitem.id == 270 || gameitem.id == 269)
                {
                    GameMain.player.AddBag(gameitem.id, gameitem.count, false,false);
                }
                else
                {
                    OnhookGrid item = new OnhookGrid();
                    item.itemId = gameitem.id; //需要得到物品的id
                    item.count = gameitem.count;
                    recivItems.Add(item);
                }
            }

            if (GameMain.player.bag.CheckBagIsFull(recivItems))
            {
                for (int i = 0; i < recivItems.Count; i++)
                {
                    OnhookGrid item = recivItems[i];
                    int id = item.itemId;
                    int itemCount = item.count;
                    GameMain.player.AddBag(id, itemCount, false, true);
                }
            }
            else
            {
                //邮件添加物品
                MailManager.AddMaillIByBagFull(recivItems);
                //背包不足提示
                UIManager.Instance.ShowRemind(TextConstant.BagIsFullForMail);
            }
            GameDataManager.SavePlayerData();
        }
    }
    #endregion

    #region 战斗开始OR新的一轮战斗开始


    /// <summary>
    /// roundIndex is zero-based, so index 1 shows "2/10" in the window and round 2 in the tip.
    /// After three seconds the tip hides and the round's first matchup starts.
    /// </summary>
    public void OnRoundStart(int roundIndex)
    {
        CurrFigfhtRound = (roundIndex + 1);
        string roundMsg = string.Format(TextConstant.combatroundtext, CurrFigfhtRound.ToString());
        UI_pve_tuitu.Instance.TxtRound.text = string.Format(TextConstant.combatroundtext, CurrFigfhtRound + "/" + Max_Round);
        RoundTip.gameObject.SetActive(true);
        RoundTip.text = roundMsg;
        SetAllCameraDelfaulPos();
        TimeStart(3f, () =>
         {
             RoundTip.gameObject.SetActive(false);
             FightSolider(sortList[0]);
         });
    }


    #endregion

    #region 摄像机回位

    /// <summary>
    /// Always stops shaking and resets camera state. With setPos, the left and right cameras snap
    /// to the two origins and the center camera to their midpoint: origins at -8 and 8 put it at 0.
    /// The end callbacks pass false to keep the current view.
    /// </summary>
    public void SetAllCameraDelfaulPos(bool setPos = true)
    {
        ScreenShake(false);
        if (setPos)
        {
            cameraLeft.SetPosX(selfOrgPos.position.x);
            cameraRight.SetPosX(enemyOrgPos.position.x);
            cameraCenter.SetPosX((enemyOrgPos.position.x + selfOrgPos.position.x) / 2);
        }

        cameraLeft.SetDefault();
        cameraRight.SetDefault();
        cameraCenter.SetDefault();

    }


    #endregion
    #region 计时器
    /// <summary>
    /// Runs on this behaviour's coroutines, so StopAllCoroutines in CloseBatScene also cancels any
    /// pending action.
    /// </summary>
    public void TimeStart(float time, Action action = null)
    {
        StartCoroutine(ITimeAction(time, action));

    }

    public IEnumerator ITimeAction(float time, Action action = null)
    {
        // WaitForSeconds uses scaled game time.
        yield return new WaitForSeconds(time);
        action?.Invoke();
    }


    #endregion
    #region  战斗算法计算伤害发生
    /// <summary>
    /// The current type's soldiers on each side attack the whole opposing list, and counts are
    /// updated without committing old counts. The heroes then attack, and counts are updated again
    /// with old counts committed. Entries of other types can lose units here too.
    /// </summary>
    void CombatCalculate()
    {
        Debug.Log("----------------计算伤害 一次--------------------------");
        ArmyClazz self = SelfArmyDataList[(int)CurrFightSoliderType];
        ArmyClazz enemcy = EnemyArmyDataList[(int)CurrFightSoliderType];
        self.SoliderAttackContorllor(EnemyArmyDataList);
        enemcy.SoliderAttackContorllor(SelfArmyDataList);
        UpdateSoliderCount(false);
        self.HeroAttackContorllor(EnemyArmyDataList);
        enemcy.HeroAttackContorllor(SelfArmyDataList);
        UpdateSoliderCount(true);
    }

    /// <summary>
    /// With changOldCount false, only current counts are recomputed; true also commits the old
    /// counts.
    /// </summary>
    void UpdateSoliderCount(bool changOldCount)
    {
        for (int i = 0; i < 4; i++)
        {
            SelfArmyDataList[i].currArmyInfo.ChangeSoliderCount();
            EnemyArmyDataList[i].currArmyInfo.ChangeSoliderCount();
            if (!changOldCount) continue;

            SelfArmyDataList[i].currArmyInfo.ChangeOldCount();
            EnemyArmyDataList[i].currArmyInfo.ChangeOldCount();
        }
    }

    /// <summary>
    /// Resets the buff data of every entry and of every living hero, then wraps each living hero's
    /// existing skills with the hero's quality. BuffManager is given both full lists, so buffs are
    /// applied only after all resets have finished; otherwise a later reset could erase a buff that
    /// was already added.
    /// </summary>
    void AllArmyBuffInfoCheck()
    {
        List<BuffSkillTeamplate> selfData = new List<BuffSkillTeamplate>();
        List<BuffSkillTeamplate> enemyaData = new List<BuffSkillTeamplate>();
        for (int i = 0; i < 4; i++)
        {
            SelfArmyDataList[i].currArmyInfo.buffGainIns.ResetData();
            //技能
            for (int j = 0; j < SelfArmyDataList[i].currHeroInfoLis.Count; j++)
            {
                LocalRoleInfo roleInfo = SelfArmyDataList[i].currHeroInfoLis[j];
                if (roleInfo.Hp > 0)
                {
                    roleInfo.buffGainIns.ResetData();
                    GameSkillTemplate skill1 = GameSkillTemplateManager.GetGameSkillTemplate(roleInfo.skill1);
                    GameSkillTemplate skill2 = GameSkillTemplateManager.GetGameSkillTemplate(roleInfo.skill2);
                    if (skill1 != null)
                    {
                        BuffSkillTeamplate currBuff = new BuffSkillTeamplate(roleInfo.quality, skill1);
                        selfData.Add(currBuff);
                    }
                    if (skill2 != null)
                    {
                        BuffSkillTeamplate currBuff = new BuffSkillTeamplate(roleInfo.quality, skill2);
                        selfData.Add(currBuff);
                    }
                }
            }

            EnemyArmyDataList[i].currArmyInfo.buffGainIns.ResetData();
            for (int j = 0; j < EnemyArmyDataList[i].currHeroInfoLis.Count; j++)
            {
                LocalRoleInfo roleInfo = EnemyArmyDataList[i].currHeroInfoLis[j];
                if (roleInfo.Hp > 0)
                {
                    roleInfo.buffGainIns.ResetData();
                    GameSkillTemplate skill1 = GameSkillTemplateManager.GetGameSkillTemplate(roleInfo.skill1);
                    GameSkillTemplate skill2 = GameSkillTemplateManager.GetGameSkillTemplate(roleInfo.skill2);
                    if (skill1 != null)
                    {
                        BuffSkillTeamplate currBuff = new BuffSkillTeamplate(roleInfo.quality, skill1);
                        enemyaData.Add(currBuff);
                    }

                    if (skill2 != null)
                    {
                        BuffSkillTeamplate currBuff = new BuffSkillTeamplate(roleInfo.quality, skill2);
                        enemyaData.Add(currBuff);
                    }
                }
            }
        }
        // Our buffs are applied with our list first and the enemy list second, and enemy buffs
        // with the lists swapped.
        for (int i = 0; i < selfData.Count; i++)
        {
            BuffManager.AddBuffDataToBuffIns(selfData[i], SelfArmyDataList, EnemyArmyDataList);
        }

        for (int i = 0; i < enemyaData.Count; i++)
        {
            BuffManager.AddBuffDataToBuffIns(enemyaData[i], EnemyArmyDataList, SelfArmyDataList);
        }
    }


    #endregion

    #region  战斗兵种动画的回调

    /// <summary>
    /// Seconds of footman fighting after which OnFootManAttackCallBack ends the matchup once no
    /// deaths remain to show.
    /// </summary>
    private float footmanmFightLimitTime = 3;
    /// <summary>
    /// Ignored once the matchup has ended. Each call removes the soldier object at standPosIdx from
    /// the first entry with deaths still to show, checking ours before the enemy's at each index.
    /// Only when none remain and the timer has reached three seconds does it go to
    /// SoliderDeathCallBack.
    /// </summary>
    public void OnFootManAttackCallBack(Vector2Int standPosIdx) //战斗闪烁
    {
        if (RoundEndWait)
            return;
        footmanmFightEndBool = true;
        for (int i = 0; i < 4; i++) //4种兵种每种兵地集合体
        {
            ArmyClazz a = SelfArmyDataList[i];
            ArmyClazz b = EnemyArmyDataList[i];
            if (a.CheckHasDeath())
            {
                a.SoliderInsDeath(standPosIdx);
                return;
            }
            if (b.CheckHasDeath())
            {
                b.SoliderInsDeath(standPosIdx);
                return;
            }

        }

        if (footmanmFightTime >= footmanmFightLimitTime)
        {
            SoliderDeathCallBack();
        }

    }


    /// <summary>
    /// Only the given target side and type are checked; one soldier object is removed per hit while
    /// that entry still has deaths to show.
    /// </summary>
    public void RiderAttackCallBack(int TargerTypeIdx, Vector2Int standPosIdx, bool TargetisEnemy)
    {

        if (TargetisEnemy)
        {
            if (EnemyArmyDataList[TargerTypeIdx].CheckHasDeath())
            {
                EnemyArmyDataList[TargerTypeIdx].SoliderInsDeath(standPosIdx);
                return;
            }
        }
        else
        {
            if (SelfArmyDataList[TargerTypeIdx].CheckHasDeath())
            {
                SelfArmyDataList[TargerTypeIdx].SoliderInsDeath(standPosIdx);
                return;
            }
        }
    }

    /// <summary>
    /// Finishes the matchup only once no entry on either side has deaths still to show. It keeps
    /// the cameras where they are, resets the footman timer, sets every soldier to Wait, and runs
    /// FightEnd after 0.8 seconds.
    /// </summary>
    public void SoliderDeathCallBack() //近战士兵战斗结束
    {
        if (RoundEndWait)
            return;

        bool result = true;
        for (int i = 0; i < 4; i++) //4种兵种每种兵地集合体
        {
            ArmyClazz a = SelfArmyDataList[i];
            ArmyClazz b = EnemyArmyDataList[i];
            if (a.CheckHasDeath() || b.CheckHasDeath())
            {
                result = false;
                break;
            }
        }

        if (result)
        {
            RoundEndWait = true;
            SetAllCameraDelfaulPos(false);
            footmanmFightTime = 0;
            footmanmFightEndBool = false;
            SetAllSoliderState(SoliderScr.SoliderState.Wait);
            TimeStart(0.8f, () =>
            {
                FightEnd();
            });
        }
    }

    /// <summary>
    /// Cavalry can end with deaths still to show, so UpdateSoliderIns clears them all before
    /// FightEnd runs one second later.
    /// </summary>
    public void RiderFinishCallBack()//骑兵战斗结束
    {
        if (RoundEndWait)
            return;
        UpdateSoliderIns();
        SetAllCameraDelfaulPos(false);
        RoundEndWait = true;
        TimeStart(1f, () =>
        {
            FightEnd();
        });
    }

    /// <summary>
    /// Like the cavalry end, but it keeps the camera state and waits three seconds before FightEnd.
    /// </summary>
    public void RemoteAttackFinishCallBack() //远程士兵战斗结束等待片刻delay3秒
    {
        if (RoundEndWait)
            return;
        RoundEndWait = true;
        UpdateSoliderIns();
        TimeStart(3f, () =>
        {
            FightEnd();
        });
    }

    /// <summary>
    /// Removes any remaining dead soldier objects and hero head effects for entries 0 to 3 on both
    /// sides.
    /// </summary>
    public void UpdateSoliderIns()
    {
        for (int i = 0; i < 4; i++)
        {
            ArmyClazz a = SelfArmyDataList[i];
            ArmyClazz b = EnemyArmyDataList[i];
            a.SetSoliderInsDeath();
            b.SetSoliderInsDeath();
            a.CloseHeroHeadEffect();
            b.CloseHeroHeadEffect();
        }
    }
    #endregion

    #region  战斗子弹获取部队的位置
    /// <summary>
    /// Archers aim at the highest-index fightable entry, and every other type aims at the lowest.
    /// The shot lands at a random soldier position of that entry, or Vector3.zero when the target
    /// side has no fightable entry.
    /// </summary>
    public Vector3 GetBulletTargetPos(bool targetIsEnemy, bool archer)
    {
        List<ArmyClazz> target = targetIsEnemy ? EnemyArmyDataList : SelfArmyDataList;

        if (archer)
        {
            //弓箭手特殊
            for (int i = target.Count - 1; i >= 0; i--)
            {
                if (target[i].IsCanFight())
                {
                    return target[i].GetSoliderPosRandom();
                }
            }
        }
        else
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i].IsCanFight())
                {
                    return target[i].GetSoliderPosRandom();
                }
            }
        }


        return Vector3.zero;
    }
    #endregion

    #region 镜头设置跟踪和改变跟踪目标

    /// <summary>
    /// With isAllCamera, the follow target is set through the center camera; otherwise only the
    /// right camera for the enemy side or the left camera for ours follows the target.
    /// </summary>
    public void CameraMoveChange(Transform target, bool isAllCamera, bool isEnemy)
    {
        if (isAllCamera)
        {
            cameraCenter.SetAllCarmerFollow(target);
        }
        else
        {
            if (isEnemy)
            {
                cameraRight.SetFollowTarget(target);
            }
            else
            {
                cameraLeft.SetFollowTarget(target);
            }
        }
    }

    #endregion
}
