/*
 * Drives a projectile-style effect through a small state machine: callers set the destination with
 * InitEffect, then call SetEffectState, which plays the DragonBones animation looked up from the
 * effect type and state. While moving, FixedUpdate slides the object along x toward the
 * destination and switches to the end state on arrival. On the next fixed step in the end state,
 * the object destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class Effect : MonoBehaviour {
    public enum EffectType
    {
        Type_Normal,
        Type_Skill,
    }
    [HideInInspector]
    public float speed = 5.0f;
    /// <summary>
    /// Rows follow EffectType order and columns follow State_Moving and State_End, so Type_Skill
    /// with State_End plays "unique_skill_01_end".
    /// </summary>
    public string[,] effectNames = new string[,]
    {
        { "normal_attack_01_moving" , "normal_attack_01_end" },
        { "unique_skill_01_moving" , "unique_skill_01_end"},

    };

    public DragonBones.UnityArmatureComponent armature;
    public EffectType type;
    public const int State_None = -1;
    public const int State_Moving = 0;
    public const int State_End  = 1;
    public const int State_PlayEffect = 2;
    [HideInInspector]
    public int state;
    Vector3 dest;
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// 初始化特效
    /// </summary>
    /// <param name="_dest">目的坐标点</param>
    public void InitEffect(Vector3 _dest)
    {
        dest = _dest;
    }

    /// <summary>
    /// 设置特效状态
    /// </summary>
    /// <param name="_state"></param>
    public void SetEffectState(int _state)
    {
        state = _state;
        switch (state)
        {
            case State_Moving:
            case State_End:
                SetEffect(type, state);
                break;
            case State_PlayEffect:
                // The play-effect state reuses the end animation but keeps state at 2, which
                // FixedUpdate ignores, so the object is neither moved nor destroyed.
                SetEffect(type, State_End);  
                break;
            default:
                break;
        }
    }

    void SetEffect(EffectType type, int state)
    {
        if(armature != null)
        {
            armature.animation.Play(effectNames[(int)type, state],-1);
        }
        
    }

    public void moveEffect(float dt)
    {
        transform.DOMoveX(transform.right.x + 100f, 5f);
    }
    void FixedUpdate() {
        if (state == State_Moving)
        {
            // Only x changes; y and z are held at their current values, and the step length is
            // speed times the frame delta.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(dest.x, transform.position.y, transform.position.z), speed * Time.deltaTime);
            if (transform.position.x >= dest.x)
            {
                SetEffectState(State_End);
            }
        }
        else if(state == State_End)
        {
            Destroy(gameObject);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
