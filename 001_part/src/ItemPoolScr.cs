/*
 * Moves one pooled projectile or effect per activation. InitOnShow resets its pose and starts a
 * flight. Update interpolates the position each frame and lifts arrows onto an arc. On arrival it
 * reports to CombatSceneManager and returns itself to the pool. Pending Invoke timers are
 * cancelled on every restart or recycle, so a delayed recycle from an earlier use cannot fire on
 * the reused object.
 */
using DragonBones;
using UnityEngine;

/// <summary>
/// 战斗中对象池里的子弹、箭和buff特效：InstanceManager.GetItemObj取出后由它飞行、播放和定时回收
/// </summary>
public class ItemPoolScr : MonoBehaviour
{
    //基础飞行时间（秒），乘以InitOnShow传入的倍数
    public float flyTime = 0.5f;
    //箭的弧线高度
    public float arrowHeight = 1f;

    private bool isFlying;
    private Vector3 startPos;
    private Vector3 targetPos;
    private float flyDuration;
    private float flyElapsed;
    private bool isArcher;
    private Vector3 defaultScale = Vector3.one;

    void Awake()
    {
        // Captures the prefab's scale once, so flips and resets start from it rather than from a
        // scale left by the previous use.
        defaultScale = transform.localScale;
    }

    /// <summary>
    /// 从startPos飞向targetPos，敌方的子弹水平翻转；箭走弧线并沿飞行方向转动；
    /// 飞行时间为flyTime * flys，到达后通知战斗远程攻击结束并回收
    /// </summary>
    public void InitOnShow(Vector3 _startPos, Vector3 _targetPos, bool isEnemy, bool isHero, bool _isArcher, float flys)
    {
        CancelInvoke();
        startPos = _startPos;
        targetPos = _targetPos;
        isArcher = _isArcher;
        flyDuration = flyTime * flys;
        flyElapsed = 0;
        transform.position = startPos;
        transform.localEulerAngles = Vector3.zero;
        Vector3 scale = defaultScale;
        // Only the sign of x changes; the size stays as captured in Awake.
        scale.x = isEnemy ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
        transform.localScale = scale;
        isFlying = true;
        PlayChildAnimationOnece();
    }

    void Update()
    {
        if (!isFlying)
        {
            return;
        }
        flyElapsed += Time.deltaTime;
        // A zero or negative duration lands on the first frame. Otherwise t rises to 1: flyTime
        // 0.5 with flys 2 gives a 1 s flight, and t is 0.5 at half a second.
        float t = flyDuration <= 0 ? 1 : Mathf.Min(1, flyElapsed / flyDuration);
        Vector3 pos = Vector3.Lerp(startPos, targetPos, t);
        if (isArcher)
        {
            // 抛物线：两端为0，中间最高
            pos.y += arrowHeight * 4 * t * (1 - t);
            // Samples a point 0.01 further along the same curve; the difference gives the current
            // flight direction for the rotation.
            Vector3 next = Vector3.Lerp(startPos, targetPos, Mathf.Min(1, t + 0.01f));
            next.y += arrowHeight * 4 * (t + 0.01f) * (1 - t - 0.01f);
            Vector3 dir = next - pos;
            if (dir.x != 0 || dir.y != 0)
            {
                // Using the absolute x measures the angle as if the arrow flew right. A flipped
                // object, with negative scale, gets the negated angle so the arrow still points
                // along its path.
                float angle = Mathf.Atan2(dir.y, Mathf.Abs(dir.x)) * Mathf.Rad2Deg;
                transform.localEulerAngles = new Vector3(0, 0, transform.localScale.x < 0 ? -angle : angle);
            }
        }
        transform.position = pos;
        if (t >= 1)
        {
            isFlying = false;
            // 子弹落地：远程一轮结束（只有第一颗生效，见RemoteAttackFinishCallBack）
            if (CombatSceneManager.Instance != null)
            {
                CombatSceneManager.Instance.RemoteAttackFinishCallBack();
            }
            // Recycles at once after reporting the hit.
            SetTimeRecycleObj(0);
        }
    }

    public void SetPos(Vector3 pos)
    {
        transform.position = pos;
    }

    /// <summary>
    /// 子物体上的骨骼动画各播放一次
    /// </summary>
    public void PlayChildAnimationOnece()
    {
        UnityArmatureComponent[] armatures = GetComponentsInChildren<UnityArmatureComponent>();
        for (int i = 0; i < armatures.Length; i++)
        {
            armatures[i].PlayDefaultAnimationOnce();
        }
    }

    /// <summary>
    /// time秒后回收到InstanceManager的对象池，0为立即回收
    /// </summary>
    public void SetTimeRecycleObj(float time)
    {
        // Cancels any earlier scheduled recycle, so only the latest request takes effect.
        CancelInvoke();
        if (time <= 0)
        {
            Recycle();
        }
        else
        {
            Invoke("Recycle", time);
        }
    }

    /// <summary>
    /// 恢复初始状态并回收（InstanceManager.RecleAllItemObj清空对象池后调用）
    /// </summary>
    public void SetObjDefault()
    {
        CancelInvoke();
        isFlying = false;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = defaultScale;
        Recycle();
    }

    void Recycle()
    {
        isFlying = false;
        // Without an InstanceManager, the object is only deactivated and not returned to a pool.
        if (InstanceManager.Instance != null)
        {
            InstanceManager.Instance.RecycleObj(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
