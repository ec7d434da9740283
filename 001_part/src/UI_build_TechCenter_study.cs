/*
 * Fills a technology study panel with one row per entry in Teches, showing each technology's
 * current bonus, its next-level bonus, its study time, and either a gold purchase button or a
 * diamond speed-up button. Init reads each instance and its current and next template from the
 * TechCenter, hides rows whose id is -1, and rebinds button listeners and timer callbacks on every
 * call. Each button GameObject is renamed to its tech id so that ClickGold and ClickSpeedUp can
 * recover the id by parsing the name. Buying with gold starts the upgrade and re-runs Init;
 * speeding up opens a diamond dialog and passes it FinishUpgrade, which moves the instance
 * straight to its next template. curUpgradeTechIns is shared state: both click handlers set it,
 * and SetUpgradeEndActions and FinishUpgrade read it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 科技学习面板
/// </summary>
public class UI_build_TechCenter_study : UIBase {
    /// <summary>
    /// Set only by the first Awake; later copies leave it pointing at the first panel.
    /// </summary>
    public static UI_build_TechCenter_study Instance;
    public const string UINAME = "UI_build_TechCenter_study";

    public Button BtnCancel; 
    public Text TxtTitle; 
    public GameObject[] Teches; 

    /// <summary>
    /// Gold buttons from the latest Init; SetUpgradeEndActions re-checks their visibility when the
    /// current upgrade's timer ends.
    /// </summary>
    List<GameObject> upgradeEndNeedShowGoldBtns = new List<GameObject>();
    /// <summary>
    /// Speed-up buttons collected alongside the gold buttons and cleared at the start of every
    /// Init.
    /// </summary>
    List<GameObject> upgradeRmwBtns = new List<GameObject>();

    TechCenter techCenter;
    /// <summary>
    /// The instance last bought with gold or picked for speed-up; FinishUpgrade advances it and
    /// SetUpgradeEndActions hooks its timer.
    /// </summary>
    TechnologyInstance curUpgradeTechIns;
    /// <summary>
    /// Tech id per row, index i matching Teches[i], with -1 marking an empty row; kept so timer end
    /// callbacks can re-run Init with the same arguments.
    /// </summary>
    int[] techesIns;
    string buildingName;

    private void Awake()
    {
        if (Instance == null)
            {
            Instance = this;
            }
    }


    void Start () {

        BtnCancel.onClick.AddListener(ClickCancel);
        btnClose_Back.onClick.AddListener(ClickCancel);
        BtnCancel.transform.GetChild(0).GetComponent<Text>().text = TextConstant.commonbtn_cancel;
    }
 
    void Update () {
		
	}

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="buildName"></param>
    /// <param name="teches"></param>
    /// <param name="techCenter"></param>
    public void Init(string buildName, int[] teches, TechCenter techCenter)
    {
        // Init runs many times on the same panel, so the lists are emptied first to keep buttons
        // from earlier passes from piling up.
        upgradeEndNeedShowGoldBtns.Clear();
        upgradeRmwBtns.Clear();
        buildingName = buildName;
        this.techCenter = techCenter;
        techesIns = teches;
        #region 配置数据
        // Index i of desc and yincang belongs to row i: row 0 is coin production, 1 carry time, 2
        // production count, 3 carry capacity, so Teches longer than four would index past these
        // arrays.
        string[] desc = new string[] {
            TextConstant.TechUpgradeCoinDesc,
            TextConstant.TechUpgradeZjDesc,
            TextConstant.TechUpgradeProduceDesc,
            TextConstant.TechUpgradeZjrlDesc
        };


        // Value format per row: the first two show a percentage and the last two a plain number,
        // so value 5 in row 0 shows "+5%" and in row 2 "+5".
        string[] yincang = new string[] {
            "+{0}%",
            "+{0}%",
            "+{0}",
            "+{0}"
        };
        #endregion
        SetText(TxtTitle, buildName);
        for (int i = 0; i < Teches.Length; i++)
        {
            GameObject go = Teches[i];
            go.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = TextConstant.techcenter_techlabels[i];
            SetText(go.transform, 2, 0, TextConstant.techcenter_onstudy);
            SetText(go.transform, 2, 5, TextConstant.techcenter_fullhint);
            // A -1 id hides the whole row and skips all of its setup.
            bool hasTech = teches[i] != -1;
            go.SetActive(hasTech);
            if (hasTech)
            {
                TechnologyInstance T = techCenter.GetTechnologyInstance(teches[i]);

                TechnologyTemplate tt1 = TechnologyTemplateManager.GetGameItemTemplate(T.templateId);
                TechnologyTemplate tt2 = TechnologyTemplateManager.GetGameItemTemplate(tt1.nexttechid);
                int[] arr = new int[] {
                    tt1.addcoinsproduce,
                    tt1.subcarrytime,
                    tt1.addbuildingproducecount,
                    tt1.addcarrycapacity
                };
                // A level-0 tech gives no bonus yet, so all current values become zero and the row
                // shows "+0%" or "+0".
                if (T.level == 0)
                {
                    arr = new int[4];
                }
                // nexttechid -1 marks the top level; tt2 is read only when this is false.
                bool isLimitLevel = tt1.nexttechid == -1;
                Text TxtCoinPer = go.transform.GetChild(6).GetComponentInChildren<Text>();
                Text TxtSpeedPer = go.transform.GetChild(5).GetComponentInChildren<Text>();
                if (!isLimitLevel)
                {
                    int[] arr2 = new int[] {
                    tt2.addcoinsproduce,
                    tt2.subcarrytime,
                    tt2.addbuildingproducecount,
                    tt2.addcarrycapacity
                    };
                    // Below the top level, the description and the second value show what the next
                    // level would give.
                    SetText(TxtCoinPer, string.Format(desc[i], arr2[i]));
                    SetText(TxtSpeedPer, string.Format(yincang[i], arr2[i]));

                }
                else
                {
                    // At the top level, only the text after the first full-width comma is kept and
                    // filled with the current value; if there is no such comma, IndexOf returns -1
                    // and the whole string is kept.
                    string fullDesc = desc[i].Substring(desc[i].IndexOf('，') + 1);
                    SetText(TxtCoinPer, string.Format(fullDesc, arr[i]));
                }

                // Children 4 and 5 show next-level content and are hidden at the top level.
                go.transform.GetChild(4).gameObject.SetActive(!isLimitLevel);
                go.transform.GetChild(5).gameObject.SetActive(!isLimitLevel);

                Text TxtPer1 = go.transform.GetChild(3).GetComponentInChildren<Text>();
                string str2 = string.Format(yincang[i], arr[i]);
                SetText(TxtPer1, str2);

                bool isCanUpgrade = techCenter.CanUpgrade(teches[i]);
                Button goldBtn = go.transform.GetChild(0).GetComponent<Button>();
                goldBtn.transform.GetChild(1).GetComponent<Text>().text = tt1.pricecount.ToString();
                // The gold button shows only when another level exists, the tech center allows the
                // upgrade, and no upgrade is running.
                goldBtn.gameObject.SetActive(!isLimitLevel && isCanUpgrade && T.upgradeSeconds == 0);
                // The tech id stored as the name is what ClickGold and SetUpgradeEndActions parse
                // back.
                goldBtn.gameObject.name = teches[i].ToString();
                // Without removing the old listeners, each Init would add one more handler and a
                // click would fire several purchases.
                goldBtn.onClick.RemoveAllListeners();
                goldBtn.onClick.AddListener(() =>
                  {
                      ClickGold(goldBtn.gameObject);
                  });
                upgradeEndNeedShowGoldBtns.Add(goldBtn.gameObject);

                Button speedUpBtn = go.transform.GetChild(1).GetComponent<Button>();
                Text txtPrice = speedUpBtn.transform.GetChild(0).GetComponent<Text>();
                txtPrice.text = TextConstant.common_speeduptext;
                // The speed-up button shows only while a countdown is running.
                speedUpBtn.gameObject.SetActive(!isLimitLevel && T.upgradeSeconds > 0);
                speedUpBtn.gameObject.name = teches[i].ToString();
                speedUpBtn.onClick.RemoveAllListeners();
                speedUpBtn.onClick.AddListener(() =>
                {
                    ClickSpeedUp(speedUpBtn.gameObject);
                });
                upgradeRmwBtns.Add(speedUpBtn.gameObject);

                go.transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
                Text txtLevel = go.transform.GetChild(2).GetChild(3).GetComponent<Text>();
                Text txtStudy = go.transform.GetChild(2).GetChild(4).GetComponent<Text>();
                if (!isLimitLevel)
                {
                    // Time shown: the next level's mergetime normally, the current template's
                    // mergetime at level 0, or the remaining seconds while upgrading; with 40
                    // seconds left, 40 is shown whatever the templates say.
                    int timeCost = tt2.mergetime;
                    if (T.level == 0)
                        timeCost = tt1.mergetime;
                    if (T.upgradeSeconds > 0)
                        timeCost = T.upgradeSeconds;
                    SetText(txtLevel, GetTime(timeCost));
                    // Idle rows show the full study time in txtLevel; running rows show the
                    // countdown in txtStudy.
                    txtLevel.gameObject.SetActive(T.upgradeSeconds == 0);
                    SetText(txtStudy, GetTime(timeCost));
                    txtStudy.gameObject.SetActive((T.upgradeSeconds > 0));
                }
                else
                {
                    txtLevel.gameObject.SetActive(false);
                    txtStudy.gameObject.SetActive(false);
                }
                if (T.upgradeSeconds > 0)
                {
                    MyTimer myTimer = techCenter.GetMyTimerByTechInsId(T.instanceId);
                    if (myTimer)
                    {
                        // Clearing first stops repeated Init calls from stacking callbacks on the
                        // same timer.
                        myTimer.ClearAllActions();
                        myTimer.RegisterRunningAction(() =>
                        {
                            // Each tick reads T.upgradeSeconds again, so the text follows the
                            // countdown the timer keeps on the instance.
                            if (txtStudy != null)
                                SetText(txtStudy, GetTime(T.upgradeSeconds));
                        });
                        // When the countdown ends, the whole panel is rebuilt; the null check on
                        // speedUpBtn skips this once the panel's objects have been destroyed.
                        myTimer.RegisterEndAction(() =>
                        {
                            if (speedUpBtn != null)
                            {
                                Init(buildingName, techesIns, this.techCenter);
                            }
                        });
                    }
                }
                // Child 5 of column 2 is the full-level hint, shown only at the top level.
                go.transform.GetChild(2).GetChild(5).GetComponent<Text>().gameObject.SetActive(isLimitLevel);
            }

        }
        // This must come after the loop, because the loop's ClearAllActions would wipe an end
        // action registered earlier on the same timer.
        SetUpgradeEndActions();
    }

    /// <summary>
    /// Registers on the current upgrade's timer an end action that, for each gold button still
    /// alive, parses its tech id and shows it only if another level exists, the upgrade is allowed,
    /// and no countdown is running; does nothing without a current upgrade or its timer.
    /// </summary>
    void SetUpgradeEndActions()
    {
        if (curUpgradeTechIns != null)
        {
            MyTimer myTimer = techCenter.GetMyTimerByTechInsId(curUpgradeTechIns.instanceId);
            if (myTimer)
            {
                myTimer.RegisterEndAction(() =>
                    {
                        for (int i = 0; i < upgradeEndNeedShowGoldBtns.Count; i++)
                        {
                            if (upgradeEndNeedShowGoldBtns[i] != null)
                            {
                                int id = int.Parse(upgradeEndNeedShowGoldBtns[i].name);
                                TechnologyInstance ti = techCenter.GetTechnologyInstance(id);
                                TechnologyTemplate tt = TechnologyTemplateManager.GetGameItemTemplate(ti.templateId);
                                upgradeEndNeedShowGoldBtns[i].SetActive(tt.nexttechid != -1 && techCenter.CanUpgrade(id) && ti.upgradeSeconds == 0);
                            }
                        }
                    });
            }
        }
    }

    /// <summary>
    /// 通过金币升级
    /// </summary>
    /// <param name="btn"></param>
    void ClickGold(GameObject btn)
    {
        // The name must be the tech id set in Init; int.Parse throws on anything else.
        int techId = int.Parse(btn.name);

        Debug.Log("ClickGold>>>>>>>>>>: " + techId);
        TechnologyInstance ti = techCenter.GetTechnologyInstance(techId);

        TechnologyTemplate tt = TechnologyTemplateManager.GetGameItemTemplate(ti.templateId);

        int price = tt.pricecount;
        // The price is checked before anything is deducted; if the gold is short, a reminder is
        // shown and no state changes.
        if (price > GameMain.player.goldCoin)
        {
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
            return;
        }
        GameMain.player.DelGoldCoin(price);

        techCenter.StartUpgradeTech(techId);
        // Set before the rebuild so that Init's closing SetUpgradeEndActions hooks the new
        // upgrade's timer.
        curUpgradeTechIns = ti;
        MtaForGame.TrackCoinsPrice("UpgradeTech", price);
        SetUpgradeEndActions();
        Init(buildingName, techesIns, techCenter);
        // Saved last, after the gold, the upgrade and the UI are all updated.
        GameDataManager.SavePlayerData();
    }
    /// <summary>
    /// 通过钻石加速升级
    /// </summary>
    /// <param name="btn"></param>
    void ClickSpeedUp(GameObject btn)
    {
        int techId = int.Parse(btn.name);
        Debug.Log("ClickSpeedUp>>>>>>>>>>: " + techId);

        // The clicked tech is the one that is sped up.
        curUpgradeTechIns = techCenter.GetTechnologyInstance(techId);
        if (curUpgradeTechIns != null)
        {
            // Diamond cost is the remaining seconds divided by GameConfig.TimetoDiamonCount with
            // integer division, and at least 1; with a divisor of 60, 250 seconds cost 4 and 30
            // seconds cost 0, raised to 1.
            int dCount = curUpgradeTechIns.upgradeSeconds / GameConfig.TimetoDiamonCount;
            if (dCount < 1)
                dCount = 1;
            UI_build_submenu_speedup.Instance.Open(270, dCount, TextConstant.techspeeduphint, FinishUpgrade);
        }
    }



    /// <summary>
    /// Finishes curUpgradeTechIns at once: stops its timer and clears its callbacks so the normal
    /// end action does not fire later, sets the instance to the next template's level and id,
    /// zeroes its remaining seconds, shows a completion hint, then rebuilds and saves.
    /// </summary>
    void FinishUpgrade()
    {
        if (curUpgradeTechIns != null)
        {
            MyTimer timer = techCenter.GetMyTimerByTechInsId(curUpgradeTechIns.instanceId);
            if (timer)
            {
                timer.StopAllCoroutines();
                timer.ClearAllActions();
            }
            TechnologyTemplate tt = TechnologyTemplateManager.GetGameItemTemplate(curUpgradeTechIns.templateId);
            TechnologyTemplate tt2 = TechnologyTemplateManager.GetGameItemTemplate(tt.nexttechid);
            if(tt2 == null)
            {
                Debug.Log("--------------: " + tt.nexttechid);
            }
            curUpgradeTechIns.level = tt2.level;
            curUpgradeTechIns.templateId = tt2.id;
            curUpgradeTechIns.upgradeSeconds = 0;
            string text = string.Format(TextConstant.techcompletehint, tt2.buildName);
            UI_hint_common.Instance.Show(text, null, null, null);
        }
        Init(buildingName, techesIns, techCenter);
        GameDataManager.SavePlayerData();
    }

    void ClickCancel()
    {
        // Refreshing the parent tech center panel after closing lets it show upgrades made here.
        UIManager.Instance.CloseUI(UINAME);
        if (UI_build_TechCenter.Instance != null)
            UI_build_TechCenter.Instance.RefreshUI();
    }

}
