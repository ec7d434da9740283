/*
 * Bank panel showing stored coins against the bank's stock limit, with take-out and upgrade
 * actions. Init stores the Bank, reads TempCoinCount and the template's stock into the progress
 * bar and labels, and sets the upgrade button's state; ClickTakeout calls TakeOut and re-runs Init
 * to refresh. ClickUpgrade refuses while the bank is upgrading or at its top level, otherwise it
 * opens the upgrade panel for this building's data. Init must run before any click handler, since
 * they all use the stored bank.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_build_bank : UIBase {

    public const string UINAME = "UI_build_bank";
    /// <summary>
    /// Set only by the first Awake.
    /// </summary>
    public static UI_build_bank Instance;
    /// <summary>
    /// 取出标签
    /// </summary>
    public Text txtTackout;
    /// <summary>
    /// 限度标签
    /// </summary>
    public Text txtLimitLabel;
    /// <summary>
    /// 拥有金币标签
    /// </summary>
    public Text txtHadCountLabel;
    /// <summary>
    /// 银行等级
    /// </summary>
    public Text TxtLevel; 
    /// <summary>
    /// 银行标题
    /// </summary>
    public Text TxtTitle;
    /// <summary>
    /// 升级按钮
    /// </summary>
    public Button BtnUpgrade; 
    /// <summary>
    /// 提取按钮
    /// </summary>
    public Button BtnTackout;
    
    /// <summary>
    /// 钱数
    /// </summary>
    public Text TxtMoney;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button BtnClose;
    /// <summary>
    /// 限度数值文字
    /// </summary>
    public Text[] LimitCount;
    /// <summary>
    /// 进度条
    /// </summary>
    public Image LimitImage; 
    /// <summary>
    /// Cached from the latest Init for the bar and labels.
    /// </summary>
    int myMoney = 0;
    int limitMoney = 0;
    Bank bank;

    public GameObject go_Remind;
    public Text txtProsp;
    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }
    void Start () {
        TxtTitle.text = TextConstant.banktitle;
        txtHadCountLabel.text = TextConstant.bankhadcoinslabel;
        txtLimitLabel.text = TextConstant.banklimitlabel;
        txtTackout.text = TextConstant.banktakeout;
        BtnClose.onClick.AddListener(ClickClose);
        BtnTackout.onClick.AddListener(ClickTakeout);
        BtnUpgrade.onClick.AddListener(ClickUpgrade);
        btnClose_Back.onClick.AddListener(ClickClose);
    }
 
    void Update () {
		
	}

    public void Init(Bank bank)
    {
        this.bank = bank;
        // Needs the bank field, so it must come after the assignment.
        CheckUpgradeBtnState();
        txtProsp.text = "+" + bank.structureData.GetBuildingTemplate().addProsperity;
        // nextLevelId 0 means no next level; the button is grayed and disabled. This runs after
        // CheckUpgradeBtnState, so its gray or normal choice is the one that stays.
        if (this.bank.structureData.GetBuildingTemplate().nextLevelId == 0)
        {
            UIManager.Instance.SetImageGray(BtnUpgrade.GetComponent<Image>());
            BtnUpgrade.interactable = false;
        }
        else
        {
            BtnUpgrade.interactable = true;
            UIManager.Instance.SetImageNormal(BtnUpgrade.GetComponent<Image>());
        }
        myMoney = bank.TempCoinCount;
        limitMoney = bank.structureData.GetBuildingTemplate().stock;
        // Fill ratio is coins over stock; 300 of 1000 gives 0.3. A stock of 0 gives infinity or
        // NaN with float division instead of throwing.
        float ratio = (float)myMoney / (float)limitMoney;
        Debug.Log("ratio: = "+ myMoney+"  "+limitMoney+"  "+ ratio);
        LimitImage.fillAmount = ratio;
        SetText(TxtLevel, bank.structureData.level.ToString());
        SetText(TxtMoney, myMoney.ToString());
        // Two copies of the limit text: LimitCount[0] while below the limit and LimitCount[1] once
        // coins reach it, both showing the same number.
        LimitCount[0].gameObject.SetActive(myMoney < limitMoney);
        LimitCount[1].gameObject.SetActive(myMoney >= limitMoney);
        SetText(LimitCount[0], limitMoney.ToString());
        SetText(LimitCount[1], limitMoney.ToString());
    }

    public void CheckUpgradeBtnState()
    {
        // Only changes the image's look; interactable is set separately in Init.
        if (bank.IsLimitLevel())
        {
            UIManager.Instance.SetImageGray(BtnUpgrade.image);
        }
        else
        {
            UIManager.Instance.SetImageNormal(BtnUpgrade.image);
        }
    }
    public void ClickClose()
    {
        UIManager.Instance.CloseUI(UINAME);
    }
    public void ClickTakeout()
    {
        bank.TakeOut();
        // Init re-reads the bank so the labels and bar show the amount after the take-out.
        Init(bank);
    }
    /// <summary>
    /// 点击升级
    /// </summary>
    public void ClickUpgrade()
    {
        // The upgrading check comes first, so an upgrading bank shows that reminder even at its
        // top level.
        if (bank.IsUpgradingAnimState())
        {
            UIManager.Instance.ShowRemind(TextConstant.StructureUpgrading);
        }
        else if (bank.IsLimitLevel())
        {
            UIManager.Instance.ShowRemind(TextConstant.StructureLimitLevel);
        }
        else
        {
            UIManager.Instance.OpenUI("UI_build_hh_update");
            UI_build_hh_update.Instance.Init(bank.structureData);
        }
    }

    /// <summary>
    /// Being an iterator, this runs only when started with StartCoroutine; it shows go_Remind with
    /// the text for one second and then hides it.
    /// </summary>
    public IEnumerator ShowRemind(string text)
    {
        SetText(go_Remind.transform, 0, text);
        go_Remind.SetActive(true);
        yield return new WaitForSeconds(1);
        go_Remind.SetActive(false);
    }
}
