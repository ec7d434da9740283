/*
 * Drives a unit's health bar and health number. InitHp fills the front bar and counts the text up
 * to the maximum over several frames. SetHpChange snaps the front bar to the new value, then
 * Update slides the back bar and the number down or up to it. CurrHp, temp, targetValue and state
 * are shared by all three methods: each call resets them, and Update animates according to state.
 * While the number is changing, SocalChange pulses the text's scale, and it restores the original
 * scale once the target is reached.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SoliderHpTweenScr : MonoBehaviour
{
    public Text Hptext, MaxHptext;
    public Image hpImage, hpImage_back;

    private int CurrHp, MaxHp;
    private const int State_None = 0, State_Init = 1, State_Damage = 2;
    /// <summary>
    /// temp holds the fractional value shown while animating. It starts at 0 for init or the old
    /// health for a change, and approaches its goal by a fraction speed * deltaTime each frame.
    /// </summary>
    private float speed = 3, targetValue, temp;
    public int state;
    private Image SoliderIcon;

    private Tweener tweenHp;
    private const float Max_Socal = 1.8f, Mid_Socal = 1.5f;
    private Vector3 orgSocal;

    private void Start()
    {
        // This is the base scale that pulses are multiplied from and restored to. It is captured
        // once, before any pulse runs.
        orgSocal = Hptext.transform.localScale;
    }

    public void InitHp(int Max)
    {
        MaxHp = CurrHp = Max;
        if (Max != 0)
        {
            hpImage.fillAmount = 0;
            hpImage_back.fillAmount = 0;
            temp = 0;
            state = State_Init;
            MaxHptext.text = "/ " + MaxHp;
            if (SoliderIcon != null)
            {
                UIManager.Instance.SetImageNormal(SoliderIcon);
            }
        }
        else
        {
            if (SoliderIcon != null)
            {
                UIManager.Instance.SetImageGray(SoliderIcon);
            }
            // The bar is cleared without an icon argument, so SoliderIcon becomes null here.
            SetDelf();
        }
    }

    public void SetDelf(Image icon = null)
    {
        hpImage.fillAmount = 0;
        hpImage_back.fillAmount = 0;
        Hptext.text = "0";
        MaxHptext.text = "/ 0";
        temp = 0;
        state = State_None;
        // The icon passed here is the one InitHp and SetHpChange later turn normal or gray.
        SoliderIcon = icon;
    }

    public void SetHpChange(int newValue)
    {
        if (newValue == CurrHp)
        {
            // The number is already correct, so only the pulse is stopped.
            SocalChange(false);
            return;
        }
        // The back bar starts at the old fraction and the front bar jumps to the new one. For
        // example, with MaxHp 200, CurrHp 150 and newValue 100, the back bar shows 0.75 and the
        // front shows 0.5, and Update then slides the back bar from 0.75 to 0.5.
        hpImage_back.fillAmount = CurrHp / (float)MaxHp;
        hpImage.fillAmount = newValue / (float)MaxHp;
        targetValue = newValue;
        temp = CurrHp;
        state = State_Damage;
        SocalChange(true);
        if (newValue == 0)
        {
            if (SoliderIcon != null)
            {
                UIManager.Instance.SetImageGray(SoliderIcon);
            }
        }
    }

    private void SocalChange(bool isStart)
    {
        if (isStart)
        {
            Hptext.transform.localScale = orgSocal * Mid_Socal;
            if (tweenHp==null)
            {
                // The tween is built once and reused. It yoyos endlessly between the 1.5x scale
                // set just above and 1.8x, in 0.2-second legs, until it is paused.
                tweenHp = Hptext.transform.DOScale(orgSocal * Max_Socal, 0.2f).SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                tweenHp.Restart();
            }
        }
        else
        {
            if (tweenHp != null)
            {
                tweenHp.Pause();
            }
            Hptext.transform.localScale = orgSocal;
        }
        

    }

    private void Update()
    {
        switch (state)
        {
            case State_Init:
                hpImage.fillAmount = Mathf.Lerp(hpImage.fillAmount, 1, speed * Time.deltaTime);
                temp = Mathf.Lerp(temp, MaxHp, speed * Time.deltaTime);
                // Ceil rounds up, so temp can reach MaxHp exactly. For example, with MaxHp 100 and
                // a frame step of 0.06, 99 moves to 99.06 and Ceil gives 100, which ends the
                // state.
                temp = Mathf.Ceil(temp);
                Hptext.text = temp.ToString();
                if (temp == MaxHp)
                {
                    hpImage.fillAmount = 1;
                    state = State_None;
                }
                break;
            case State_Damage:
                temp = Mathf.Lerp(temp, targetValue, speed * Time.deltaTime);
                hpImage_back.fillAmount = temp / MaxHp;
                // The cast truncates toward zero. While counting down, temp becomes targetValue
                // once it is below targetValue + 1; for example, 50.3 with a target of 50 gives
                // 50.
                // While counting up, Ceil is used instead so the value can reach targetValue.
                CurrHp = temp < targetValue ? Mathf.CeilToInt(temp) : (int)temp;
                Hptext.text = CurrHp.ToString();
                if (CurrHp == targetValue)
                {
                    state = State_None;
                    hpImage_back.fillAmount = CurrHp / (float)MaxHp;
                    SocalChange(false);
                }
                break;
        }

    }
}
