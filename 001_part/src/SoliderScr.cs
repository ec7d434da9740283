/*
 * Runs one battle unit as a state machine. SetSoliderState enters a state, plays its DragonBones
 * animation and chains the next state through animation callbacks. SoliderUpdate, which is called
 * from outside once per tick, performs the per-state behaviour: waiting for the camera, advancing
 * into free slots, moving and attacking on a timer. Units share posIdxMatrix, a row/column
 * occupancy grid where 1 means taken and 0 free. Units step toward column 0 and row 0 as slots
 * empty. Melee units (cavalry and HeadMan) attack by rushing with SetSolidrMove; other types play
 * an attack and fire a pooled projectile. Death is final until DeleteSolider destroys or recycles
 * the object.
 */
using UnityEngine;
using DragonBones;
using System;
using DG.Tweening;

public class SoliderScr : MonoBehaviour
{
    private Vector3 StandPos;

    public enum SoliderState
    {
        None,
        StandNone,//显示待机动画
        TakeOutWeapon,//站立后拿出武器
        Stand,//待战斗状态
        Buff,//buff状态
        Move,//位移
        Fight,//战斗
        Death,//死亡
        Wait,//等待主帅状态

    }

    public SoliderState currSoliderState;

    /// <summary>
    /// This is the time accumulated toward the next attack in the Fight state. It is reset to 0
    /// each time an attack starts.
    /// </summary>
    private float attackCdTime;
    private float attackCd;
    /// <summary>
    /// speed is the move rate in world units per second. SetSolidrMove overwrites it, and the new
    /// value stays for every later move.
    /// </summary>
    private float speed = 3, attackLimit = 1.5f;

    private string[] actions;

    public bool isEnemy;
    /// <summary>
    /// These are the offsets for one grid step in MovePosByIndx. A row step changes x, y and z. A
    /// column step moves only along x, by DisZ.
    /// </summary>
    private const float DisX = 0.2f, DisY = 0.7f, DisZ = 1f;

    private string HpDmagePathname = "UI_HpDamage";

    public GameConfig.SoldierType soliderType;
    public bool isHero;
    public Vector2Int standPosIdx;
    /// <summary>
    /// The grid is indexed [row, column], with row taken from standPosIdx.x and column from
    /// standPosIdx.y. This unit writes into the array it is given, so units sharing it see each
    /// other's slots.
    /// </summary>
    public int[,] posIdxMatrix;

    /// <summary>
    /// This runs once when a Move reaches MoveTargetPos. Which method is stored here decides what
    /// happens after the move.
    /// </summary>
    private Action MoveEndCallBack;
    public Vector3 MoveTargetPos;
    ItemPoolScr buffScr;
    private UnityArmatureComponent bodyArm;

    public LocalRoleInfo heroInfo;
    private Transform effectPos;
    private GameObject currSkillEffect;
    string BulletName = "effect_shooter_normal";
    string ArrowName = "effect_sagittary_normal";

    #region 初始化
    private void Awake()
    {
        bodyArm = transform.GetComponent<UnityArmatureComponent>();
    }
    void Start()
    {
        if (effectPos == null)
        {
            effectPos = new GameObject("effectPos").transform;
            effectPos.SetParent(transform);
            effectPos.localScale = Vector3.one;
            effectPos.localPosition = Vector3.zero;

        }
        // The random integer is scaled by 1/100 to give this unit's delay in seconds between
        // attacks in the Fight state.
        attackCd = MathTools.GetRandom(100) / 100f;
    }

    private void OnDestroy()
    {

    }

    public void Init(string[] actions, bool isEnemy, GameConfig.SoldierType soliderType, LocalRoleInfo heroInfo, Vector2Int standPosIdx, int[,] posIdxMatrix)
    {
        this.actions = actions;
        this.isEnemy = isEnemy;
        this.soliderType = soliderType;
        this.heroInfo = heroInfo;
        this.standPosIdx = standPosIdx;
        // A unit counts as a hero exactly when it has hero info, and later branches rely on
        // heroInfo being non-null for heroes.
        this.isHero = heroInfo == null ? false : true;
        this.posIdxMatrix = posIdxMatrix;
        SetSoliderState(SoliderState.StandNone);
    }

    public void PlayAnimation(GameConfig.ActionType type, int time = -1, Action callback = null)
    {
        // actions is indexed by the ActionType value, so the array must be ordered to match that
        // enum.
        string aniName = actions[(int)type];
        bodyArm.animation.Play(aniName, time, callback);
    } 

    public void SetPos(Vector3 Pos, Vector2Int standPosIdx)
    {
        transform.position = Pos;
        this.standPosIdx = standPosIdx;
        int row = standPosIdx.x;
        int col = standPosIdx.y;
        // The slot is marked occupied so neighbours do not advance into it.
        posIdxMatrix[row, col] = 1;
    }

    public void MovePosByIndx(bool isRow, bool isAdd)
    {
        float x = 0, y = 0, z = 0;
        if (isRow)
        {
            // For a row step with isAdd true, the offset is (-0.2, 0.7, 1); with isAdd false it is
            // (0.2, -0.7, -1). A column step is (+1 or -1, 0, 0).
            y = isAdd ? DisY : -DisY;
            z = isAdd ? DisZ : -DisZ;
            x = isAdd ? -DisX : DisX;
        }
        else
        {
            x = isAdd ? DisZ : -DisZ;
        }
        MoveTargetPos = transform.position + new Vector3(x, y, z);
        // The callback is set before entering Move so that it is in place when SoliderUpdate
        // reaches the target.
        MoveEndCallBack = ChangePosEndCallBack;
        SetSoliderState(SoliderState.Move);
    }
    #endregion


    #region 逻辑部分
    /// <summary>
    /// 设置士兵状态
    /// </summary>
    /// <param name="soliderState"></param>
    public void SetSoliderState(SoliderState soliderState)
    {
        // Once dead, every state change is ignored, so pending animation callbacks cannot revive
        // the unit. DeleteSolider clears this by writing None directly.
        if(currSoliderState == SoliderState.Death)
        {
            return;
        }
        currSoliderState = soliderState;
        switch (soliderState)
        {
            case SoliderState.StandNone:
                PlayAnimation(GameConfig.ActionType.AttackStandby);
                break;
            case SoliderState.TakeOutWeapon:
                PlayAnimation(GameConfig.ActionType.TakeOutWeapon, 1, ()=>SetSoliderState(SoliderState.Stand));
                break;
            case SoliderState.Stand:
                PlayAnimation(GameConfig.ActionType.AttackReady);
                break;
            case SoliderState.Buff:
                PlayAnimation(GameConfig.ActionType.Buff, 1, () =>
                {
                    SetSoliderState(SoliderState.Stand);
                    buffScr.SetTimeRecycleObj(0);
                });
                break;
            case SoliderState.Move:
                PlayAnimation(GameConfig.ActionType.AttackRun);
                break;
            case SoliderState.Fight:
                // Fight plays no animation of its own. Clearing the flag lets SoliderUpdate start
                // the first attack when the delay elapses.
                attackMark = false;
                break;
            case SoliderState.Death:
                int row = standPosIdx.x;
                int col = standPosIdx.y;
                // The slot is freed before the death animation, so living units can advance into
                // it during that animation.
                posIdxMatrix[row, col] = 0;
                PlayAnimation(GameConfig.ActionType.Dead, 1, () => { DeleteSolider(); });
                break;
            case SoliderState.Wait:
                PlayAnimation(GameConfig.ActionType.AttackReady);
                break;
            default:
                break;
        }
    }

    public void SoliderUpdate()
    {
        switch (currSoliderState)
        {
            case SoliderState.StandNone:
                if (CombatSceneManager.Instance != null)
                {
                    // The unit draws its weapon only once the camera centre has reached or passed
                    // its x position.
                    if (CombatSceneManager.Instance.cameraCenter.GetPosX() >= transform.position.x)
                    {
                        SetSoliderState(SoliderState.TakeOutWeapon);
                    }
                }
                break;
            #region 待战斗状态
            case SoliderState.Stand:
                CheckPosNeedMove();
                break;
            #endregion
            #region 位移行为
            case SoliderState.Move:
                transform.position = Vector3.MoveTowards(transform.position, MoveTargetPos, Time.deltaTime * speed);
                // MoveTowards returns the target exactly once the remaining distance fits in one
                // step, so this equality is reached.
                if (transform.position == MoveTargetPos)
                {
                    if (MoveEndCallBack != null)
                    {
                        // The callback is cleared after it runs so that it fires only once. Each
                        // callback used here sets a new state.
                        MoveEndCallBack.Invoke();
                        MoveEndCallBack = null;
                    }
                }
                break;
            #endregion
            #region 战斗
            case SoliderState.Fight:
                if (CheckPosNeedMove())
                {
                    // A move has just started and the state is now Move, so no attack is attempted
                    // this tick.
                    return;
                }
                if (!attackMark)
                {
                    attackCdTime += Time.deltaTime;
                    if (attackCdTime > attackCd)
                    {
                        attackCdTime = 0;
                        // attackMark blocks new attacks and stops the timer until the attack
                        // animation's callback clears it.
                        attackMark = true;
                        PalySkillEffect(false);
                        PlayAnimation(GameConfig.ActionType.Attack, 1, () =>
                        {
                            AttackAniCallBack();
                            attackMark = false;
                        });
                    }
                }
                break;
            #endregion
            default:
                break;
        }

    }

    bool attackMark;
    /// <summary>
    /// true 需要移动
    /// </summary>
    /// <returns></returns>
    public bool CheckPosNeedMove()
    {
        // Advancing happens only from Stand or Fight, so units that are moving, buffing, waiting
        // or dead keep their slot.
        if (currSoliderState != SoliderState.Fight && currSoliderState != SoliderState.Stand)
        {
            return false;
        }
        // A hero HeadMan never changes slot.
        if (soliderType == GameConfig.SoldierType.HeadMan && isHero)
        {
            return false;
        }
        int row = standPosIdx.x;
        int col = standPosIdx.y;

        // The unit first advances one column within its row. Only at column 0 does it change rows:
        // row 1 and row 2 feed row 0, row 3 feeds row 1 and row 4 feeds row 2. The grid is updated
        // before the move plays, so a unit checked later in the same tick already sees the new
        // slot as taken.
        if (col > 0)
        {
            if (posIdxMatrix[row, col - 1] == 0)
            {
                standPosIdx = new Vector2Int(row, col - 1);
                posIdxMatrix[row, col] = 0;
                posIdxMatrix[row, col - 1] = 1;
                // For example, at (2,3) with (2,2) free, the unit claims (2,2) and moves +1 along
                // x if it is a player unit or -1 if it is an enemy.
                MovePosByIndx(false, isEnemy ? false : true);
                return true;
            }
        }
        else
        {
            if (row > 0)
            {
                switch (row)
                {
                    case 1:
                        if (posIdxMatrix[0, col] == 0)
                        {
                            standPosIdx = new Vector2Int(0, col);
                            posIdxMatrix[1, col] = 0;
                            posIdxMatrix[0, col] = 1;
                            // Rows 1 and 3 step with negative y and z and rows 2 and 4 with
                            // positive, so odd and even rows lie on opposite sides of row 0.
                            MovePosByIndx(true, false);
                            return true;
                        }
                        break;
                    case 2:
                        if (posIdxMatrix[0, col] == 0)
                        {
                            standPosIdx = new Vector2Int(0, col);
                            posIdxMatrix[2, col] = 0;
                            posIdxMatrix[0, col] = 1;
                            MovePosByIndx(true, true);
                            return true;
                        }
                        break;
                    case 3:
                        if (posIdxMatrix[1, col] == 0)
                        {
                            posIdxMatrix[1, col] = 1;
                            posIdxMatrix[3, col] = 0;
                            standPosIdx = new Vector2Int(1, col);
                            MovePosByIndx(true, false);
                            return true;
                        }
                        break;
                    case 4:
                        if (posIdxMatrix[2, col] == 0)
                        {
                            standPosIdx = new Vector2Int(2, col);
                            posIdxMatrix[4, col] = 0;
                            posIdxMatrix[2, col] = 1;
                            MovePosByIndx(true, true);
                            return true;
                        }
                        break;
                }
            }
        }
        return false;

    }

    /// <summary>
    /// 设置骑军移动
    /// </summary>
    public void SetSolidrMove(float moveDis)
    {
        // The target x is moveDis shifted by 0.5 toward this unit's own side, plus a column offset
        // and a row stagger. For example, a player unit at (1,2) with moveDis 10 has face -1,
        // moveDis 9.5 and row -2.2, giving x 7.3. The same enemy unit gets 10.5 and 1.8, giving
        // 12.3.
        float row = 0;
        float face = isEnemy ? 1 : -1;
        moveDis = isEnemy ? moveDis + 0.5f : moveDis - 0.5f;
        float col = standPosIdx.y;
        float z = 0;
        speed = 2.5f;
        if (soliderType == GameConfig.SoldierType.HeadMan && isHero)
        {
            col = 0;
            z = 0.1f;
            speed = 3;
        }
        else if (soliderType == GameConfig.SoldierType.cavalry)
        {
            speed = 4;
        }
        switch (standPosIdx.x)
        {
            case 0:
                row = face * col;
                break;
            case 1:
                row = face * col - DisX;
                break;
            case 2:
                row = face * col + DisX;
                break;
            case 3:
                row = face * col - 0.4f;
                break;
            case 4:
                row = face * col + 0.4f;
                break;
            default:
                break;
        }
        MoveTargetPos = new Vector3(moveDis + row, transform.position.y, transform.position.z + z);
        // The start point is saved so SetBack can return the unit here after a cavalry rush.
        StandPos = transform.position;
        MoveEndCallBack = SoliderRushEnd;
        SetSoliderState(SoliderState.Move);
        if (soliderType == GameConfig.SoldierType.cavalry)
        {
            // Physics simulation is switched on only during the rush, letting OnTriggerEnter2D hit
            // enemies on the way.
            transform.GetComponent<Rigidbody2D>().simulated = true;
            if (isHero)
            {
                PalySkillEffect(true);
            }
        }
    }

    /// <summary>
    /// 骑兵冲刺
    /// </summary>
    void SoliderRushEnd()
    {
        // A HeadMan stays where the rush ended. Other types, in practice cavalry, stop physics,
        // notify the scene manager and return to their start point.
        if (soliderType == GameConfig.SoldierType.HeadMan)
        {
            if (standPosIdx.y == 0 || isHero)
            {
                SetSoliderState(SoliderState.Fight);
            }
            else
            {
                SetSoliderState(SoliderState.Stand);
            }

        }
        else
        {
            transform.GetComponent<Rigidbody2D>().simulated = false;
            CombatSceneManager.Instance.RiderFinishCallBack();
            SetBack();
        }
    }

    /// <summary>
    /// 士兵换位置
    /// </summary>
    void ChangePosEndCallBack()
    {
        // Units in the front column, and hero HeadMen, fight after a move; all others wait in
        // Stand.
        if (standPosIdx.y == 0 || (isHero && soliderType == GameConfig.SoldierType.HeadMan))
        {
            SetSoliderState(SoliderState.Fight);
        }
        else
        {
            SetSoliderState(SoliderState.Stand);
        }
    }

    private string GetNormalAttackSkillEffect(string DelfName = null)
    {
        // Non-heroes always get the default passed in. A hero's normal-attack effect replaces the
        // default even when it is empty. While the hero skill is in use, the effect comes from the
        // skill3 template, and the default is kept if no template is found.
        string name = DelfName;
        if (heroInfo != null)
        {
            if (heroInfo.skillIns.skillUse == GameConfig.SkilluseState.Useing)
            {
                GameSkillTemplate template = GameSkillTemplateManager.GetGameSkillTemplate(heroInfo.skill3);
                if (template != null)
                {
                    name = template.effect;
                }
            }
            else
            {
                name = heroInfo.normalAttackEffect;
            }

        }
        return name;
    }

    /// <summary>
    /// 士兵死亡
    /// </summary>
    public bool SetSoliderDeath()
    {
        // Death is accepted only from these states. A non-cavalry unit that is moving, or a unit
        // already dead, returns false and stays as it is.
        if (currSoliderState == SoliderState.Fight
           || currSoliderState == SoliderState.Stand
           || currSoliderState == SoliderState.Wait
           || (soliderType == GameConfig.SoldierType.cavalry && currSoliderState == SoliderState.Move))
        {
            CombatSceneManager.Instance.ScreenShake(true);
            BeAttackShowDamageUI();
            // This is read before the state change, which overwrites currSoliderState. The
            // delegate comparison is true only while the pending callback is SoliderRushEnd.
            bool wasRushing = currSoliderState == SoliderState.Move && MoveEndCallBack == SoliderRushEnd;
            SetSoliderState(SoliderState.Death);
            if (wasRushing)
            {
                // A rider killed mid-rush never reaches SoliderRushEnd, so its physics stop and
                // the manager's completion notice are done here instead.
                MoveEndCallBack = null;
                transform.GetComponent<Rigidbody2D>().simulated = false;
                CombatSceneManager.Instance.RiderFinishCallBack();
            }
            if (isHero)
            {
                heroInfo.SetSkillEffectState(false);
            }
            return true;
        }
        return false;
    }

    //军官发起攻击
    public void SetSoliderAttack(float targetX, bool isAllCamera)
    {
        if (heroInfo != null)
        {
            if (heroInfo.skillIns.IsCanRelease(heroInfo))
            {
                heroInfo.skillIns.SetSkillState(GameConfig.SkilluseState.Useing);
                GameSkillTemplate template = GameSkillTemplateManager.GetGameSkillTemplate(heroInfo.skill3);
                UI_tuitu_SkillTipScr.Instance.SetSkillTipShow(template.name, isEnemy);
            }
        }

        if (soliderType == GameConfig.SoldierType.cavalry || soliderType == GameConfig.SoldierType.HeadMan)
        {
            if (isHero)
            {
                // The hero's effect is created hidden here and shown later by PalySkillEffect.
                string skillName = GetNormalAttackSkillEffect();
                CreateAttackEffect(skillName);
            }
            SetSolidrMove(targetX);
            return;
        }
        // The projectile is sent immediately, not when the animation ends. The animation's
        // callback only moves the unit to Wait.
        PlayAnimation(GameConfig.ActionType.Attack, 1, () => { SetSoliderState(SoliderState.Wait); });
        string delName = soliderType == GameConfig.SoldierType.archer ? ArrowName : BulletName;
        // The arrow or bullet effect is the default, which a hero's own effect may replace.
        string pathname = GetNormalAttackSkillEffect(delName);
        SendBulletEffect(transform.position, pathname, isAllCamera);
    }

    public void SendBulletEffect(Vector3 startPos, string effectname, bool allCamra)
    {
        // The target is computed before the name check, so a random offset is drawn even when the
        // effect is missing.
        Vector3 targetPos = GetBulletTargetPos();
        if (string.IsNullOrEmpty(effectname))
        {
            Debug.LogError("-------------子弹特效为null--------------");
            if (isHero)
            {
                Debug.Log(heroInfo.name);
            }
            else
            {
                Debug.Log(transform.name);
            }
            return;
        }
        GameObject go = InstanceManager.Instance.GetItemObj(effectname);
        ItemPoolScr script = go.GetComponent<ItemPoolScr>();
        if (script == null)
        {
            script = go.AddComponent<ItemPoolScr>();
        }
        bool isArcher = soliderType == GameConfig.SoldierType.archer;
        // Archer projectiles get 1.5 for this value passed to InitOnShow; all other types get 1.
        float flys = isArcher ? 1.5f : 1;
        script.InitOnShow(startPos, targetPos, isEnemy, isHero, isArcher, flys);
        //是否看整体
        CombatSceneManager.Instance.CameraMoveChange(go.transform, allCamra,isEnemy);
    }

    public Vector3 GetBulletTargetPos()
    {
        bool isArche = soliderType == GameConfig.SoldierType.archer ? true : false;
        // The aim point is on the opposite side (!isEnemy).
        Vector3 HitPos = CombatSceneManager.Instance.GetBulletTargetPos(!isEnemy, isArche);
        // The same random value shifts both x and y, so the offset lies on a diagonal within ±0.1.
        // For example, a hit point of (5, 2, 0) with a random value of 0.05 gives (5.05, 2.05,
        // -0.1).
        float randam = UnityEngine.Random.Range(-0.1f, 0.1f);
        return new Vector3(HitPos.x + randam, HitPos.y + randam, HitPos.z - 0.1f);
    }


    /// <summary>
    /// 攻击1动画结束回调
    /// </summary>
    public void AttackAniCallBack()
    {
        if (CombatSceneManager.Instance == null)
        {
            return;
        }
        CombatSceneManager.Instance.ScreenShake(true);

        if (isHero)
        {
            // A hero reports column 0 of its row rather than its own column.
            CombatSceneManager.Instance.OnFootManAttackCallBack(new Vector2Int(standPosIdx.x, 0));
        }
        else
        {
            CombatSceneManager.Instance.OnFootManAttackCallBack(standPosIdx);
        }
    }

    /// <summary>
    /// 被骑兵的攻击
    /// </summary>
    public void BeRiderAttack()
    {
        if (CombatSceneManager.Instance == null)
        {
            return;
        }
        // A cavalry unit hit by a rider only shakes the screen and shows damage. Other types are
        // also reported with their type, slot and side.
        if (soliderType != GameConfig.SoldierType.cavalry)
        {
            CombatSceneManager.Instance.RiderAttackCallBack((int)soliderType, standPosIdx, isEnemy);
        }

        CombatSceneManager.Instance.ScreenShake(true);
        BeAttackShowDamageUI();
    }


    /// <summary>
    /// 被弓兵和卒兵攻击
    /// </summary>
    public void BeAttack()
    {
        if (CombatSceneManager.Instance == null)
        {
            return;
        }
        CombatSceneManager.Instance.ScreenShake(true);
        PlayAnimation(GameConfig.ActionType.BeAttack, 1, () =>
        {
            SetSoliderState(SoliderState.Wait);
        });
    }

    public void BeAttackShowDamageUI()
    {
        //增加受击UI
        int num = FightDamageManager.GetRoleTypeDmageValue(isEnemy, (int)soliderType, isHero);
        // Nothing is shown when the damage value is 0.
        if (num == 0)
        {
            return;
        }
        GameObject go = InstanceManager.Instance.GetUIObj(HpDmagePathname);
        if (go != null)
        {
            UIDamageHpScr script = go.GetComponent<UIDamageHpScr>();
            if (script != null)
            {
                // The damage popup appears one unit above the soldier.
                script.InitHp(num % 2, num, transform.position + Vector3.up);
            }
        }

    }

    public void ShowBuff(string path)
    {
        GameObject go = InstanceManager.Instance.GetItemObj(path);
        // The buff effect is kept so the Buff animation's callback and DeleteSolider can recycle
        // it.
        buffScr = go.GetComponent<ItemPoolScr>();
        if (buffScr == null)
        {
            buffScr = go.AddComponent<ItemPoolScr>();
        }
        buffScr.SetPos(transform.position);
        buffScr.PlayChildAnimationOnece();
        SetSoliderState(SoliderState.Buff);
    }

    public void PalySkillEffect(bool isLoop)
    {
        // This does nothing until CreateAttackEffect has set currSkillEffect. The local bodyArm
        // here is the effect's armature, not the soldier's.
        if (currSkillEffect != null)
        {
            currSkillEffect.SetActive(true);
            UnityArmatureComponent bodyArm = currSkillEffect.GetComponent<UnityArmatureComponent>();
            if (bodyArm != null)
            {
                if (isLoop)
                {
                    bodyArm.PlayDefaultAnimationLoop();
                }
                else
                {
                    bodyArm.PlayDefaultAnimationOnce();
                }
            }
        }
    }

    /// <summary>
    /// 创建骑军技能效果
    /// </summary>
    public void CreateAttackEffect(string effectName)
    {
        // Every effect is hidden first, so at most the chosen one is shown later.
        GameTools.ActiveChildren(effectPos, false);
        Transform effectTran = effectPos.Find(effectName);
        // The effect sits 1.5 units behind a cavalry unit along x and 1 unit ahead of other types.
        float posX = soliderType == GameConfig.SoldierType.cavalry ? -1.5f : 1;
        if (effectTran == null)
        {
            effectTran = GameObject.Instantiate(Resources.Load<GameObject>(GameConfig.ResoucePath + GameConfig.EffectPath + effectName)).transform;
            effectTran.SetParent(effectPos);
            effectTran.localPosition = new Vector3(posX, -0.5f, -0.1f);
            effectTran.localScale = new Vector3(2, 2, 2);
            // The instance is named after the effect so that Find reuses it on the next call
            // instead of loading again.
            effectTran.name = effectName;
            var unityComponent = effectTran.GetComponent<UnityArmatureComponent>();
            if (unityComponent != null)
            {
                unityComponent.animationName = "end";
            }
        }
        currSkillEffect = effectTran.gameObject;
        currSkillEffect.SetActive(false);

    }

    /// <summary>
    /// 骑军攻击结束
    /// </summary>
    public void SetBack()
    {
        if (currSkillEffect != null)
        {
            currSkillEffect.SetActive(false);
        }
        SetSoliderState(SoliderState.Wait);
        // The unit is teleported back to where SetSolidrMove recorded it.
        transform.position = StandPos;
    }

    public void DeleteSolider()
    {
        currSkillEffect = null;
        // The state is written directly, bypassing the Death guard in SetSoliderState, so a
        // recycled object can be re-initialised by Init.
        currSoliderState = SoliderState.None;
        GameTools.ActiveChildren(effectPos, false);
        if (buffScr != null && buffScr.gameObject.activeInHierarchy)
        {
            buffScr.SetTimeRecycleObj(0);
        }
        if (isHero)
        {
            Destroy(gameObject);
        }
        else
        {
            InstanceManager.Instance.RecycleSoliderObj(gameObject);
        }


    }
    #endregion


    #region 功能控制

    private void OnTriggerEnter2D(Collider2D collision)
    {
        SoliderScr soliderScr = collision.gameObject.GetComponent<SoliderScr>();
        if (soliderScr == null)
        {
            return;
        }
        // This fires only between units of opposite sides. In this file, Rigidbody2D simulation is
        // switched on only for a rushing cavalry unit.
        if (soliderScr.isEnemy != isEnemy)
        {
            soliderScr.BeRiderAttack();
        }
    }
    #endregion
}
