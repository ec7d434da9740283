/*
 * Shows how the player's soldiers split across four types, as counts and as a stacked bar. Start
 * hooks up the buttons, sets the localized labels and then calls InitPanel, which reads the four
 * upgrade instances from GameMain.player. Nothing changes any data: every button only closes the
 * panel by its name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_build_barracks_info : UIBase
{
    public UnityEngine.UI.Button ok_Button;
    public UnityEngine.UI.Button cancel_Button;
    public UnityEngine.UI.Text barracks_number_Text;
    public Image infantry_Img;
    public Image archer_Img;
    public Image gunner_Img;
    public Image cavalry_Img;
    public Text infantry_number_Text;
    public Text archer_number_Text;
    public Text gunner_number_Text;
    public Text cavalry_number_Text;
    public UnityEngine.UI.Text txtTitle;
    /// <summary>
    /// Each label takes the string at the same index in TextConstant.barracksinfo_soldiertypes, so
    /// that array needs at least as many entries as this one.
    /// </summary>
    public Text[] soldierTypes;

    public const string UINANME = "UI_build_barracks_info";
	// Use this for initialization
	void Start ()
    {
        ok_Button.onClick.AddListener(Click_OK);
        cancel_Button.onClick.AddListener(Click_Cancel);
        btnClose_Back.onClick.AddListener(Click_Cancel);
        // The barracks number text is hidden as soon as the panel starts, and nothing here shows
        // it again.
        barracks_number_Text.gameObject.SetActive(false);
        for(int i = 0; i < soldierTypes.Length; i++)
        {
            soldierTypes[i].text = TextConstant.barracksinfo_soldiertypes[i];
        }
        ok_Button.GetComponentInChildren<Text>().text = TextConstant.commonbtn_ok;
        cancel_Button.GetComponentInChildren<Text>().text = TextConstant.commonbtn_cancel;
        txtTitle.text = TextConstant.barracksinfo_title;
        InitPanel();
    }

    public void InitPanel()
    {
        SoldierUpgradeInstance sldierUpradeInstance1 = GameMain.player.soldierUpgradeInstances[(int)SoldierType.INFANTRY];

        SoldierUpgradeInstance sldierUpradeInstance2 = GameMain.player.soldierUpgradeInstances[(int)SoldierType.ARCHER];

        SoldierUpgradeInstance sldierUpradeInstance3 = GameMain.player.soldierUpgradeInstances[(int)SoldierType.GUNNER];

        SoldierUpgradeInstance sldierUpradeInstance4 = GameMain.player.soldierUpgradeInstances[(int)SoldierType.CAVALRY];

        int soldierCount1 = sldierUpradeInstance1.SoldierCount;
        int soldierCount2 = sldierUpradeInstance2.SoldierCount;
        int soldierCount3 = sldierUpradeInstance3.SoldierCount;
        int soldierCount4 = sldierUpradeInstance4.SoldierCount;

        // Max(1, ...) keeps the divisor from being zero, so with no soldiers every fill comes out
        // 0 instead of NaN.
        int soldierCount = Mathf.Max(1, soldierCount1 + soldierCount2 + soldierCount3 + soldierCount4);

        float soldierCountPer1 = soldierCount1 / (float)soldierCount;
        float soldierCountPer2 = soldierCount2 / (float)soldierCount;
        float soldierCountPer3 = soldierCount3 / (float)soldierCount;
        float soldierCountPer4 = soldierCount4 / (float)soldierCount;

        // Each fill is cumulative: it covers its own type plus every type after it, so the
        // overlapping images read as one stacked bar. For counts 2, 3, 1 and 4 (total 10), the
        // fills are infantry 1.0, archer 0.8, gunner 0.5 and cavalry 0.4, so infantry fills
        // completely whenever any soldier exists.
        infantry_Img.fillAmount = (soldierCount1 + soldierCount2 + soldierCount3 + soldierCount4) / (float)soldierCount;
        archer_Img.fillAmount = (soldierCount2 + soldierCount3 + soldierCount4) / (float)soldierCount;
        gunner_Img.fillAmount = (soldierCount3 + soldierCount4) / (float)soldierCount;
        cavalry_Img.fillAmount = soldierCount4 / (float)soldierCount;

        infantry_number_Text.text = "" + soldierCount1;
        archer_number_Text.text = "" + soldierCount2;
        gunner_number_Text.text = "" + soldierCount3;
        cavalry_number_Text.text = "" + soldierCount4;
    }

    void Click_OK()
    {
        UIManager.Instance.CloseUI(UINANME);
    }

    /// <summary>
    /// Cancel, the back button and OK all close the same panel the same way.
    /// </summary>
    void Click_Cancel()
    {
        UIManager.Instance.CloseUI(UINANME);
    }
}
