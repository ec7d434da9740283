/*
 * Keeps a bank building's uncollected coins in its depot and shows them as a fill bar on the HUD
 * over the building. Deposits reset the depot limit from the template stock, add coins and call
 * RefreshGoldHint, which builds the hint on first use through checkHint. TakeOut, reached from the
 * hint's button, moves the whole stored amount to the player and zeroes the PlayerPrefs copy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//银行
public class Bank : Structure
{

    public GameObject goldcoinhint;

    private Vector3 lastHintPos = Vector3.zero;

    void Start()
    {
    }

    /// <summary>
    /// Builds the hint once and wires its button to ClickGetCoin; later calls do nothing while
    /// goldcoinhint is set.
    /// </summary>
    void checkHint()
    {
        if (goldcoinhint == null)
        { 
            goldcoinhint = ResourcesManager.LoadUI("state");
            if (goldcoinhint != null)
            {
                Vector2 pos = Camera.main.WorldToScreenPoint(structureState.transform.position);
                goldcoinhint.transform.SetParent(UIManager.Instance.HudParent);
                goldcoinhint.transform.position = pos;
                goldcoinhint.GetComponentInChildren<Button>().onClick.AddListener(ClickGetCoin);
            }
        }
    }

    public void ClickGetCoin()
    {
        TakeOut();
    }

    void LateUpdate()
    {
        // Follows the building only while the map is dragged; otherwise the hint stays put until
        // RefreshFlagPos runs.
        if (goldcoinhint != null && MapBuildingManager.Instance.IsDragMap)
        {
            Vector2 pos = Camera.main.WorldToScreenPoint(structureState.transform.position);
            goldcoinhint.transform.position = pos;
            lastHintPos = structureState.transform.position;
            UpdateZorder();
        }
    }

    public void RefreshFlagPos()
    {
        if (goldcoinhint != null)
        {
            Vector2 pos = Camera.main.WorldToScreenPoint(structureState.transform.position);
            goldcoinhint.transform.position = pos;
        }
    }

    //the capacity is full
    public bool IsFull()
    {

        return limitCoinCount <= TempCoinCount;
    }

    public void AddOfflineCoin(int count,bool showHint = true)
    {
        structureData.depot.limitCapacity = structureData.GetBuildingTemplate().stock;
        //必须要上限，否则仓库满的时候无法丢弃货物
        structureData.AddDepot(GameConfig.TEMPCOINID, count);
        // The bar is refreshed even for zero coins; only the popup is skipped.
        RefreshGoldHint();
        if (count == 0)
        {
            return;
        }
        if (showHint)
            UI_hint_common.Instance.Show2(TextConstant.commonbtn_offlinerewardtitle, new List<string>() { TextConstant.itemTypeDesc[0] },
               new List<Sprite>() { ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(269).icon) }, new List<int>() { count });
    }


    public void AddTempCoin(int count)
    {
        // While the double-coin timer is positive the depot gets twice the count, e.g. 50 stores
        // 100, while goldCount grows by 50.
        int times = 1;
        if(GameConfig.DoubleCoinsTime > 0)
        {
            times = 2;
        }
        structureData.depot.limitCapacity = structureData.GetBuildingTemplate().stock;
        //必须要上限，否则仓库满的时候无法丢弃货物
        structureData.AddDepot(GameConfig.TEMPCOINID, count * times);
        GameMain.Instance.goldCount += count;
        //计算金币数量
        if (Time.realtimeSinceStartup - GameDataManager.secondsForGoldcoinAverageValue > 30)
        {
            // Coins per second since startup, e.g. 600 after 120 s gives 5; computed only more
            // than 30 s past secondsForGoldcoinAverageValue and kept only if it beats the stored
            // value.
            float value = (GameMain.Instance.goldCount * 1.0f) / (Time.realtimeSinceStartup);
            //必须值大于平均值才保存
            if (value > GameMain.player.GoldcoinAverageValue)
            {
                GameMain.player.GoldcoinAverageValue = value;
            }
        }
        //存储金币数量
        PlayerPrefs.SetInt(GameConfig.TempCoinSaveCount, structureData.depot.GetItemCount(GameConfig.TEMPCOINID));
        RefreshGoldHint();
    }

    public void RefreshGoldHint()
    {
        checkHint();
        Image image = goldcoinhint.transform.GetChild(0).GetComponent<Image>();
        int curvalue = structureData.depot.GetItemCount(GameConfig.TEMPCOINID);
        int ratevalue = structureData.depot.limitCapacity;
        // E.g. 30 coins with limit 120 fills 0.25; at or over the limit the fill is 1 and the full
        // animation plays.
        float rate = (curvalue * 1.0f) / structureData.depot.limitCapacity;
        Animator animator = goldcoinhint.GetComponent<Animator>();
        if (curvalue >= ratevalue)
        {
            rate = 1;
            if (animator != null)
            {
                animator.CrossFade("state_gold", 0);
            }
        }
        else
        {
            if (animator != null)
            {
                animator.CrossFade("stop", 0);
            }
        }
        if (image)
        {
            image.fillAmount = rate;
        }
    }

    public void TakeOut()
    {
        // During a guide, withdrawal is allowed only at guide step id 13; other steps show a
        // warning instead.
        if(UI_Guide.Instance != null )
        {
            if(UI_Guide.Instance.isGuide &&
                UI_Guide.Instance.guideProgress.currentGuideId != 13)
            {
                UIManager.Instance.ShowGuideComplateWarning();
                return;
            }
        }

        if (TempCoinCount <= 0)
        {
            return;
        }
        // The amount is read before deletion so the player, the depot and both quest counters use
        // the same number.
        int backCount = TempCoinCount;
        
        PlayerPrefs.SetInt(GameConfig.TempCoinSaveCount,0);

        structureData.DeleteDepot(GameConfig.TEMPCOINID,backCount);
        GameMain.player.AddGoldCoinForBankTakeout(backCount);
        GameDataManager.ClearBusinessTempValue();
        //追踪银行提取操作
        MonoSingletion<QuestionManager>.Instance.AddBankGetcount(1);
        MonoSingletion<QuestionManager>.Instance.AddBankGetGoldCoin(backCount);
        RefreshGoldHint();
        GameDataManager.SavePlayerData();
    }

    public int TempCoinCount
    {
        get
        {
            return structureData.depot.GetItemCount(GameConfig.TEMPCOINID);
        }
    }

    public int limitCoinCount
    {
        get
        {
            return structureData.depot.limitCapacity;
        }
    }

    public override void OpenStructureUI()
    {
        UIManager.Instance.OpenUI("UI_build_bank");
        UI_build_bank.Instance.Init(this);
    }

    void OnDisable()
    {
        // Unity reports a destroyed object as null, so a later checkHint builds a new hint.
        Destroy(goldcoinhint);
    }


}
