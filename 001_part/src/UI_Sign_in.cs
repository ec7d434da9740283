/*
 * Drives a daily sign-in screen that has a 30-day reward grid and six cumulative "super" rewards,
 * with all state coming from server replies. Start fetches the check-in list, and InitSignedPanel
 * splits the reply into today's index, per-day states and super-reward states. It then builds the
 * grid through SetRewardInfo and SetRewardState and refreshes the super-reward slots. Clicking a
 * day sends a check-in request for today (mode 1) or a paid make-up for an earlier day (mode 2),
 * and CheckinResult applies the reply. Clicking a super slot opens a package panel whose Get
 * button posts a claim handled by GetSuperPackage. The click handlers and callbacks share the
 * remembered day, cell and super index between request and reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public class UI_Sign_in : UIBase {

    public const string UINAME = "UI_Sign_in";
    /// <summary>
    /// Wired to ClickClose in Start, which may also trigger the pending notice before the UI
    /// closes.
    /// </summary>
    public Button btnClose;
    public Transform rewardsParent;
    /// <summary>
    /// Template cell cloned once per configured day; it is hidden in Start so only the clones show.
    /// Its first four children are the four visual states that SetRewardInfo toggles.
    /// </summary>
    public GameObject rewardItem;

    public GameObject superReward;
    [HideInInspector]
    public GameObject currentItemStates;
    [HideInInspector]
    public int currentDayIndex;
    [HideInInspector]
    public int[] superRewardState;
    /// <summary>
    /// Must hold at least six slots, one per super-reward state, because InitSuperCheckinState
    /// indexes it by the state position.
    /// </summary>
    public GameObject[] superRewardItems;

    public Text txtTitle;
    public Text txtSuperTitle;
    public Text txtHint0;
    public Text txtHint1;

    //奖励获得界面
    public GameObject rewardPackagePanel;
    public Transform packageList;
    public GameObject packageGameobject;
    public Button btnCancel;
    public Button btnGet;
    /// <summary>
    /// Animator state names cross-faded on a super slot for states 0, 1 and 2 respectively.
    /// </summary>
    string animator_normal = "sign_in_material_normal";
    string animator_open = "sign_in_material_open";
    string animator_finish = "sign_in_material_finish";

    /// <summary>
    /// Day index of the last check-in request; CheckinResult compares it with currentDayIndex to
    /// tell a normal check-in from a make-up.
    /// </summary>
    private int currentCheckinDayindex;

    // Use this for initialization
    void Start() {
        // Hides the template so only instantiated copies appear in the grid.
        rewardItem.SetActive(false);
        btnClose.onClick.AddListener(ClickClose);
        btnClose_Back.onClick.AddListener(ClickClose);

        txtTitle.text = TextConstant.checkintitle;
        txtSuperTitle.text = TextConstant.supercheckintitle;
        txtHint0.text = TextConstant.checkinhint0;
        txtHint1.text = TextConstant.checkinhint1;
        btnCancel.GetComponentInChildren<Text>().text = TextConstant.commonbtn_cancel;
        btnGet.GetComponentInChildren<Text>().text = TextConstant.common_get;
        btnGet.onClick.AddListener(ClickGetPackage);
        btnCancel.onClick.AddListener(ClickCancelPackage);
        rewardPackagePanel.SetActive(false);

        // Everything below depends on this reply; until InitSignedPanel runs, superRewardState is
        // null and the grid is empty.
        NetworkManager.Get(string.Format(GlobalSetting.Url_Checkin_Getlist, NetworkManager.uuid), InitSignedPanel);
    }


    /// <summary>
    /// Super slot whose package panel is open; OpenRewardPackage, ClickGetPackage and
    /// GetSuperPackage all read it.
    /// </summary>
    public int currentSuperIndex;
    public void InitSignedPanel(UnityWebRequest uwr)
    {
        
        string response = uwr.downloadHandler.text;
        // An empty reply leaves the panel unbuilt and superRewardState unset.
        if (response.Equals(""))
        {
            return;
        }

        // Expected layout is 37 colon-separated integers: today's index, 30 day states, then 6
        // super states. With 37 fields, lists gets 37-7=30 entries filled from fields 1..30, and
        // the super states come from fields 31..36.
        string[] datas = response.Split(':');
        currentDayIndex = int.Parse(datas[0]);
        int[] lists = new int[datas.Length - 7];
        for (int i = 1; i < datas.Length - 6; i++)
        {
            lists[i - 1] = int.Parse(datas[i]);
        }
        superRewardState = new int[6];
        // Starts at the fixed position 31, so it assumes exactly 30 day fields precede the super
        // states.
        for (int i = 31; i < datas.Length; i++)
        {
            superRewardState[i - 31] = int.Parse(datas[i]);
        }
        InitCheckinState(lists, currentDayIndex);
        InitSuperCheckinState(superRewardState);
    }

    public void InitCheckinState(int[] dayStates,int currentDayIndex)
    {

        // Day templates use ids 1..30; a missing template skips that day entirely, so no cell is
        // created for it.
        for (int i = 0; i < 30; i++)
        {
            CheckinTemplate checkin = CheckinTemplateManager.GetGameItemTemplate(i + 1);
            if (checkin != null)
            {
                GameObject item = Instantiate(rewardItem, rewardsParent);
                item.transform.localScale = Vector3.one;
                item.SetActive(true);
                // Zero-based day index: cell 0 is labelled day 1.
                int dayindex = i;


                SetRewardInfo(item, dayindex, currentDayIndex, dayStates[i], checkin.rewarditemid,checkin.rewarditemcount);
            }
        }
    }
    /// <summary>
    /// Redraws every super slot from its state and rebinds its click. It is called again after each
    /// successful check-in or claim, so listeners are cleared first to avoid stacking.
    /// </summary>
    public void InitSuperCheckinState(int[] superRewardState)
    {
        
        for (int i = 0; i < superRewardState.Length; i++)
        {
            int rewardstate = superRewardState[i];
            GameObject rewardgo = superRewardItems[i];
            GameObject childGo0 = rewardgo.transform.GetChild(0).gameObject;
            GameObject childGo1 = rewardgo.transform.GetChild(1).gameObject;
            Text childGo2_txt = rewardgo.transform.GetChild(2).GetComponent<Text>();
            Text childText3_txt = rewardgo.transform.GetChild(3).GetComponent<Text>();

            // Child 0 (animated box) shows for states 0 and 1, child 1 for state 2, child 2 text
            // only for state 1, and child 3 text for states 0 and 2.
            childGo0.SetActive(rewardstate == 0 || rewardstate == 1);
            childGo1.SetActive(rewardstate == 2);
            childGo2_txt.gameObject.SetActive(rewardstate == 1);
            childText3_txt.gameObject.SetActive(rewardstate == 0 || rewardstate == 2);
            string animatorname = animator_normal;
            if (rewardstate == 1)
            {
                animatorname = animator_open;
            }else if (rewardstate == 2)
            {
                animatorname = animator_finish;
            }
            Animator childGo0_animator = childGo0.GetComponent<Animator>();
            if (childGo0_animator != null)
            {
                Debug.Log("animatorname======="+ animatorname);
                // A transition duration of 0 jumps straight to the chosen state instead of
                // blending.
                childGo0_animator.CrossFade(animatorname, 0);
            }
            
            // Copied into a local so each lambda captures its own slot index rather than the loop
            // variable.
            int index = i;
            //j将某一级领取奖品按钮添加点击事件
            Button btn = rewardgo.GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                ClickGetSuperRewardPackage(index);
            });
        }
    }

    /// <summary>
    /// Super-reward template ids start at 100, so slot 0 uses id 100 and slot 5 uses id 105.
    /// </summary>
    public void ClickGetSuperRewardPackage(int _index)
    {
        //总签次检测用的是100，101...
        int indextemplate = 100 + _index;
        CheckinTemplate template = CheckinTemplateManager.GetGameItemTemplate(indextemplate);
        //打开奖励领取界面
        rewardPackagePanel.SetActive(true);
        //1 先清空奖励界面
        for (int i = 0; i < packageList.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink during
            // this loop and every old entry is removed.
            Destroy(packageList.transform.GetChild(i).gameObject);
        }
        // Set before OpenRewardPackage, because that method reads superRewardState at this index
        // to colour the Get button.
        currentSuperIndex = _index;
        OpenRewardPackage(template, indextemplate);
    }

    public void OpenRewardPackage(CheckinTemplate template, int checkinTemplateId)
    {
        // The check-in template names a package item, and the panel lists that item's
        // useValueItems.
        GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(template.rewarditemid);

        string name = item.name;
        rewardPackagePanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = name;
        
        List<OnhookGrid> itemlist = item.useValueItems;
        for (int i = 0; i < itemlist.Count; i++)
        {
            OnhookGrid grid = itemlist[i];
            int itemtype = grid.itemtype;
            int itemId = grid.itemId;
            int count = grid.count;
            Sprite icon = null;
            int quality = 0;
            string itemname = "";
            // An itemtype outside 0..2 still produces an entry, but with a null icon, quality 0
            // and an empty name.
            if (itemtype == 0)
            {
                //材料
                GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(itemId);
                icon = ResourcesManager.LoadIconSprite(itemTemplate.icon);
                quality = itemTemplate.quality;
                itemname = itemTemplate.name;
            }
            else if (itemtype == 1)
            {
                //装备
                GameEquipTemplate equip = GameEquipTemplateManager.GetGameEquipTemplate(itemId);
                icon = ResourcesManager.LoadIconSprite(equip.icon);
                quality = equip.quality;
                itemname = equip.GetName();
            }
            else if (itemtype == 2)
            {
                //角色卡
                RolePropertyTemplate role = RolePropertyTemplateManager.GetRoleInfoTemplate(itemId);
                
                icon = ResourcesManager.LoadIconSprite(role.GetRoleData().icon);
                quality = role.quality;
                itemname = role.name;
            }

            GameObject itemGameobj = GameObject.Instantiate(packageGameobject, packageList);
            itemGameobj.transform.localScale = Vector3.one;
            itemGameobj.SetActive(true);
            itemGameobj.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = icon;
            itemGameobj.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = itemname;
            itemGameobj.transform.GetChild(1).GetChild(2).GetComponent<Text>().text = "x" + count;
            Transform iconBg = itemGameobj.transform.GetChild(1).GetChild(3);
            SetQuality(iconBg, quality);
        }

        // The button is only greyed out; ClickGetPackage does its own state check when pressed.
        int currentstate = superRewardState[currentSuperIndex];
        if (currentstate == 0 || currentstate == 2)
        {
            UIManager.Instance.SetImageGray(btnGet.image);
            UIManager.Instance.SetTextGray(btnGet.GetComponentInChildren<Text>());
        }
        else if (currentstate == 1)
        {
            UIManager.Instance.SetImageNormal(btnGet.image);
            UIManager.Instance.SetTextNormal(btnGet.GetComponentInChildren<Text>());
        }

       
    }

    /// <summary>
    /// Only state 0 is rejected locally; any other state sends the claim request and leaves the
    /// outcome to the server reply.
    /// </summary>
    public void ClickGetPackage()
    {
        if (superRewardState[currentSuperIndex] == 0)
        {
            UIManager.Instance.ShowTextRemind(TextConstant.checkin_cannotget, 2);
            return;
        }

        CheckinTemplate itemtemplate = CheckinTemplateManager.GetGameItemTemplate(100 + currentSuperIndex);
        GameItemTemplate itemTemp = ItemTemplateManager.GetGameItemTemplate(itemtemplate.rewarditemid);
        // The request is sent only when CheckBagIsFull returns true for the package contents; a
        // false result shows the bag-full reminder instead.
        if (!GameMain.player.bag.CheckBagIsFull(itemTemp.useValueItems))
        {
            UIManager.Instance.ShowTextRemind(TextConstant.BagIsFull, 1);
            return;
        }

        // Sends the player id and super index; the reply goes to GetSuperPackage.
        NetworkManager.Get(string.Format(GlobalSetting.Url_CheckinTotal, NetworkManager.uuid, currentSuperIndex), GetSuperPackage);
    }

    private void GetSuperPackage(UnityWebRequest uwr)
    {
        string response = uwr.downloadHandler.text;
        
        // The reply is a single integer: 0 is a refusal and 1 is a success; any other value just
        // closes the panel.
        int respondState = int.Parse(response);
            if (respondState == 0)
            {
                UIManager.Instance.ShowTextRemind(TextConstant.checkin_cannotget, 2);             
            }else if (respondState == 1)
            {
                // Marks the slot claimed locally and redraws, so the slot switches to its finished
                // look without refetching the list.
                superRewardState[currentSuperIndex] = 2;
                InitSuperCheckinState(superRewardState);

                CheckinTemplate itemtemplate = CheckinTemplateManager.GetGameItemTemplate(100+currentSuperIndex);
                GameItemTemplate itemTemp = ItemTemplateManager.GetGameItemTemplate(itemtemplate.rewarditemid);
                // The items are added only if the bag check passes again; otherwise the method
                // returns early and the package panel stays open.
                if (GameMain.player.bag.CheckBagIsFull(itemTemp.useValueItems))
                {
                    for (int j = 0; j < itemTemp.useValueItems.Count; j++)
                    {
                        OnhookGrid grid = itemTemp.useValueItems[j];
                        int itemid = grid.itemId;
                        int itemcount = grid.count;
                        // Each package entry goes into the bag by id and count; itemtype is not
                        // passed here.
                        GameMain.player.AddBag(itemid, itemcount, false, true);
                    }
                }
                else
                {
                    UIManager.Instance.ShowTextRemind(TextConstant.BagIsFull, 1);
                    return;
                }
             }
        
        rewardPackagePanel.SetActive(false);
    }

    public void ClickCancelPackage()
    {
        rewardPackagePanel.SetActive(false);
    }

    //_dayindex,  //表示是第几天的日期，current表示当前日期
    //currentindex 表示当天是索引为几的日期，state表示当前的状态
    public void SetRewardInfo(GameObject rewardGo, int _dayindex, int _currentindex, int _state,int itemid, int _count)
    {
        Sprite icon = null;
        int quality = 0;
        string itemname = "";
        // The item id is tried first as a general item, then as equipment; if neither matches, the
        // icon stays null, the name empty and the quality 0.
        GameItemTemplate media = ItemTemplateManager.GetGameItemTemplate(itemid);
        if (media == null)
        {
            GameEquipTemplate equip = GameEquipTemplateManager.GetGameEquipTemplate(itemid);
            if (equip != null)
            {
                icon = ResourcesManager.LoadIconSprite(equip.icon);
                itemname = equip.GetName();
                quality = equip.quality;
            }
        }
        else
        {
            icon = ResourcesManager.LoadIconSprite(media.icon);
            itemname = media.name;
            quality = media.quality;
        }
        

        // Relies on the cell having its four state children at positions 0..3 in this order.
        GameObject[] stateGos = new GameObject[4];
        for (int i = 0; i < stateGos.Length; i++) {
            stateGos[i] = rewardGo.transform.GetChild(i).gameObject;
        }
        int index = 0;
        Debug.Log("daylist=" + _dayindex + "  todayIndex=" + _currentindex + "  state="+_state);
        if (_dayindex == _currentindex)
        {
            if (_state == 0)
            {
                index = 1;
            }
            else if (_state == 1)
            {
                index = 0;
            }
        }
        else if (_dayindex < _currentindex)
        {
            if (_state == 0)
            {
                index = 2;
            }
            else if (_state == 1)
            {
                index = 0;
            }
        }
        else if (_dayindex > _currentindex)
        {
            index = 3;
        }

        for (int i = 0; i < stateGos.Length; i++)
        {
            stateGos[i].SetActive(i == index);
        }

        SetRewardState(rewardGo,stateGos[index], _dayindex, index, icon, itemname, quality, _count);
    }


    /// <summary>
    /// Fills the chosen state child. Children 1 (day label) and 2 (icon group: image at 1, quality
    /// background at 2, count at 4) are shared by all states. Child 3 is a button in states 1 and 2
    /// and a hint text in state 3. Any other state leaves dayText null before the label is written.
    /// </summary>
    public void SetRewardState(GameObject currentStateGos, GameObject _stateGo, int _index, int _state, Sprite _icon, string _name, int _quality,int _count)
    {
        Text dayText = null;
        Transform iconBackGround = null;
        Text countText = null;
        switch (_state)
        {
            case 0://已领取
                dayText = _stateGo.transform.GetChild(1).GetComponent<Text>();
                _stateGo.transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite = _icon;
                iconBackGround = _stateGo.transform.GetChild(2).GetChild(2);
                countText = _stateGo.transform.GetChild(2).GetChild(4).GetComponent<Text>();
                break;
            case 1://当天可领取
                dayText = _stateGo.transform.GetChild(1).GetComponent<Text>();
                _stateGo.transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite = _icon;
                iconBackGround = _stateGo.transform.GetChild(2).GetChild(2);
                countText = _stateGo.transform.GetChild(2).GetChild(4).GetComponent<Text>();
                Button getRewardBtn0 = _stateGo.transform.GetChild(3).GetComponent<Button>();
                Text fillRewardTxt0 = _stateGo.transform.GetChild(3).GetChild(0).GetComponent<Text>();
         
                int dayindex = _index;

                // Cleared first because SetRewardInfo can run again on the same cell after a
                // check-in.
                getRewardBtn0.onClick.RemoveAllListeners();
                getRewardBtn0.onClick.AddListener(() =>
                {
                    // Passes the whole cell, not just the state child, so a later success can
                    // redraw all four states.
                    ClickCheckin(dayindex, currentStateGos);
                });

                break;
            case 2://前几天可领取
                dayText = _stateGo.transform.GetChild(1).GetComponent<Text>();
                _stateGo.transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite = _icon;
                iconBackGround = _stateGo.transform.GetChild(2).GetChild(2);
                countText = _stateGo.transform.GetChild(2).GetChild(4).GetComponent<Text>();
                Button getRewardBtn1 = _stateGo.transform.GetChild(3).GetComponent<Button>();
                Text fillRewardTxt1 = _stateGo.transform.GetChild(3).GetChild(0).GetComponent<Text>();
                int dayindex1 = _index;
                getRewardBtn1.onClick.RemoveAllListeners();
                getRewardBtn1.onClick.AddListener(() =>
                {
                    ClickCheckinBack(dayindex1, currentStateGos);
                });
                break;
            case 3://未达日期
                dayText = _stateGo.transform.GetChild(1).GetComponent<Text>();
                _stateGo.transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite = _icon;
                iconBackGround = _stateGo.transform.GetChild(2).GetChild(2);
                countText = _stateGo.transform.GetChild(2).GetChild(4).GetComponent<Text>();
                Text hintText = _stateGo.transform.GetChild(3).GetComponent<Text>();
                break;
            default:
                break;
        }

        // Label shows the one-based day: index 4 displays 5.
        dayText.text = string.Format("第{0}天", _index + 1);
        SetQuality(iconBackGround, _quality);
        countText.text = "x" + _count;
    }

    //进行签到操作
    public void ClickCheckin(int _dayindex,GameObject _stateGo)
    {
        // Stored before the bag check and request so CheckinResult knows which cell to update.
        currentItemStates = _stateGo;
        //进行背包检测，如果满了则不能签到
        if (IsBagFull(_dayindex))
        {
            UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
            return;
        }
        currentCheckinDayindex = _dayindex;
        // The first format argument is the mode: 1 for today's check-in, 2 for a make-up.
        string url = string.Format(GlobalSetting.Url_Checkin,1, NetworkManager.uuid, _dayindex);
        Debug.Log("url==================" + url);
        NetworkManager.Get(url,  CheckinResult);     
    }

    public void ClickCheckinBack(int _dayindex, GameObject _stateGo)
    {
        // A make-up needs at least 5 diamonds here; they are deducted only after the server
        // reports success.
        if (GameMain.player.diamond < 5)
        {
            UIManager.Instance.ShowTextRemind(TextConstant.NotEnoughDiamon, 1);
            return;
        }
        currentItemStates = _stateGo;
        //进行背包检测，如果满了则不能签到
        if (IsBagFull(_dayindex))
        {
            UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
            return;
        }
        currentCheckinDayindex = _dayindex;
        string url = string.Format(GlobalSetting.Url_Checkin,2, NetworkManager.uuid, _dayindex);
        Debug.Log("url==================" + url);
        NetworkManager.Get(url, CheckinResult);
    }

    /// <summary>
    /// Returns the negation of CheckBagIsFull for the day's single reward (template id = day + 1),
    /// so a true result blocks the check-in.
    /// </summary>
    public bool IsBagFull(int _dayindex)
    {
        CheckinTemplate template = CheckinTemplateManager.GetGameItemTemplate(_dayindex + 1);
        List<OnhookGrid> infos = new List<OnhookGrid>();
        infos.Add(new OnhookGrid { itemId = template.rewarditemid, count = template.rewarditemcount });
        return !GameMain.player.bag.CheckBagIsFull(infos);
    }

    /// <summary>
    /// The reply is the state code, followed on success by six colon-separated super states. The
    /// make-up versus normal wording comes from comparing the requested day with today.
    /// </summary>
    public void CheckinResult(UnityWebRequest uwr)
    {
        string response = uwr.downloadHandler.text;
        Debug.Log("CheckinResult>>>>>>>>>>>>>>>" + response);
        string[] info = response.Split(':');
        int respondState = int.Parse(info[0]);
        // 0 表示失败 ， 1 表示成功 ， 98 已签到 ， 99 表示非签到日期
        if (respondState == 0)
        {
            string content = "";
            if (currentCheckinDayindex < currentDayIndex) {
                content = TextConstant.checkin_superfail;
            }
            else
            {
                content = TextConstant.checkin_fail;
            }
            UIManager.Instance.ShowTextRemind(content, 2);
        }else if (respondState == 1)
        {
            // A null cell skips the redraw and the item grant, but the check-in count below is
            // still added.
            if (currentItemStates != null)
            {
                CheckinTemplate template = CheckinTemplateManager.GetGameItemTemplate(currentCheckinDayindex + 1);
                // Passing state 1 with the original day index maps the cell to index 0, its
                // claimed look, whether it was today or a past day.
                SetRewardInfo(currentItemStates, currentCheckinDayindex, currentDayIndex, 1,template.rewarditemid, template.rewarditemcount);
                GameMain.player.AddBag(template.rewarditemid, template.rewarditemcount, true, true);
            }
            {
                QuestionManager.Instance.AddCheckin(1);
            }
            string content = "";
            if (currentCheckinDayindex < currentDayIndex)
            {
                // The 5 diamonds checked in ClickCheckinBack are removed here, only for a
                // successful past-day check-in.
                GameMain.player.DelDiamond(5);
                content = TextConstant.checkin_supersucc;
                
            }
            else
            {
                content = TextConstant.checkin_succ;
            }
            UIManager.Instance.ShowTextRemind(content , 2);

            // Overwrites the super states from fields 1..6 of the reply, since a check-in can make
            // a new cumulative reward claimable.
            for (int i = 0; i < superRewardState.Length; i++)
            {
                superRewardState[i] = int.Parse(info[i + 1]);
            }
            InitSuperCheckinState(superRewardState);
        }else if (respondState == 98)
        {
            UIManager.Instance.ShowTextRemind(TextConstant.checkin_dumplicat, 2);
        }else if (respondState == 99)
        {
            UIManager.Instance.ShowTextRemind(TextConstant.checkin_donotpre, 2);
        }

    }


    public void ClickClose() {
        // The notice is shown at most once: the flag flips to 1 before the coroutine starts, so
        // later closes skip it.
        if (GameMain.CanShowNotice == 0)
        {
            GameMain.CanShowNotice = 1;
            // Runs on CoroutineProvider instead of this component, and then the UI is closed by
            // name.
            CoroutineProvider.Instance().StartCoroutine(GameMain.Instance.ShowNotice());
        }

        UIManager.Instance.CloseUI(UINAME);
    }

    private void Update() {       
    }
}
