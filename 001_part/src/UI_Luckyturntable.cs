/*
 * Runs a lucky wheel panel that loads its spin allowance and reward slots from a server and spins
 * a highlight around the slots to a result the server picks. Start asks for the wheel data, and
 * InitRewardsPanel fills the slots and reveals the panel. ClickVideo asks for a spin result, and
 * GetReward starts the animators and loads the step counters. Update then moves the highlight each
 * frame until the counters run out, stops the animation and hands out the reward through
 * SendRewards. The isrunning flag is shared by the click handlers and blocks closing or spinning
 * again until the whole request and spin have finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using DG.Tweening;

    public class UI_Luckyturntable: UIBase
    {
        public const string UINAME = "UI_Luckyturntable";



        public Button btnClose;
        public GameObject Chilunxiao;
        public GameObject Chilunda;
        string animName_da = "chilun_da";
        string animName_xiao = "chilun_xiao";
        string animName_lights = "turntable_light";

        public Button btnVideo;
        public GameObject rewardsPanel;
        public GameObject infoPanel;
        public GameObject lightAnimator;
        /// <summary>
        /// Spins left, as the server reports it; lowered locally by one after each finished spin.
        /// </summary>
        int limitcount;
        /// <summary>
        /// Flat list of (itemId, count) pairs, one pair per wheel slot, in slot order.
        /// </summary>
        int[] rewardsInfo;

        public Animator animator_dachilun;
        public Animator animator_xiaochilun;
        public Animator animator_lights;

        /// <summary>
        /// Slot the highlight is on; kept between spins so the next spin's step count starts from
        /// here.
        /// </summary>
        int currentPointIndex = 0;
        bool isrunning = false;

        /// <summary>
        /// Highlight object of each slot, indexed like the slots; Update cycles over all of its
        /// entries.
        /// </summary>
        GameObject[] mask;

        private void Start()
        {
            btnClose.onClick.AddListener(ClickClose);
            btnClose_Back.onClick.AddListener(ClickClose);
            btnVideo.onClick.AddListener(ClickVideo);

            // Fixed child paths: these lines rely on the prefab's layout.
            transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = TextConstant.wheeltitle;
            infoPanel.transform.GetChild(0).GetComponent<Text>().text = TextConstant.wheellimitcountlabel;
            infoPanel.transform.GetChild(3).GetComponent<Text>().text = TextConstant.wheelhint;

            NetworkManager.Get(string.Format(GlobalSetting.Url_GetWheelData, NetworkManager.uuid), InitRewardsPanel);
        }

        //初始化SS
        public void InitRewardsPanel(UnityWebRequest urw)
        {
            string strResult = urw.downloadHandler.text;
            Debug.Log("------------" + strResult);

            // The reply is colon-separated integers: the spin count first, then the pairs. For
            // example, "3:101:5:102:1" gives limitcount 3 and rewardsInfo [101,5,102,1], which
            // fills two slots.
            string[] strArr = strResult.Split(':');
            rewardsInfo = new int[strArr.Length - 1];
            int[] info = new int[strArr.Length];
            for (int i = 0; i < strArr.Length; ++i)
            {
                info[i] = int.Parse(strArr[i]);
                if (i > 0)
                    rewardsInfo[i - 1] = info[i];
            }

            mask = new GameObject[8];
            for (int i = 0; i < rewardsInfo.Length / 2; ++i)
            {
                GameObject panelGo = rewardsPanel.transform.GetChild(i).gameObject;
                // The slot is renamed to its item id so that OnPointerDown can read the id back
                // with int.Parse.
                panelGo.name = rewardsInfo[i * 2].ToString();
                panelGo.transform.GetChild(1).gameObject.SetActive(i == currentPointIndex);
                mask[i] = panelGo.transform.GetChild(1).gameObject;
                SetRewardInfo(panelGo, rewardsInfo[i * 2], rewardsInfo[i * 2 + 1]);
            }

            limitcount = info[0];
            SetInfo(info[0]);
            // The panel stays see-through until the data has arrived and the slots are filled.
            canvas.alpha = 1;
        }

        //单个奖励初始化
        public void SetRewardInfo(GameObject itemGo, int itemid, int _count)
        {
            Sprite rewardSprite = null;
            int quality = 0;
            string name = null;

            int count = _count;

            // Ids are looked up as plain items first and as equipment second; if neither is found,
            // the icon is null and the quality is 0.
            GameItemTemplate gameTemplate = ItemTemplateManager.GetGameItemTemplate(itemid);
            if (gameTemplate == null)
            {
                GameEquipTemplate equipTemplate = GameEquipTemplateManager.GetGameEquipTemplate(itemid);
                if (equipTemplate != null)
                {
                    rewardSprite = ResourcesManager.LoadIconSprite(equipTemplate.icon);

                    name = equipTemplate.GetName();

                    quality = equipTemplate.quality;
                }
            }
            else
            {
                rewardSprite = ResourcesManager.LoadIconSprite(gameTemplate.icon);
                name = gameTemplate.name;
                quality = gameTemplate.quality;

            }

            itemGo.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = rewardSprite;
            Transform titlebg = itemGo.transform.GetChild(0).GetChild(1);
            SetQuality(titlebg, quality);

            itemGo.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = count.ToString();
        }
        //显示剩余次数
        public void SetInfo(int _count)
        {
            Text notrestext = infoPanel.transform.GetChild(1).GetComponent<Text>();
            // Both labels show 30 minus the given count out of 30, so a count of 28 reads "2/30".
            // Only one of them is visible: the first when the count is above zero, the second
            // otherwise.
            notrestext.text = (30 - _count) + "/" + 30;

            Text resfultext = infoPanel.transform.GetChild(2).GetComponent<Text>();
            resfultext.text = (30 - _count) + "/" + 30;

            bool isShowNotrestext = _count > 0;
            notrestext.gameObject.SetActive(isShowNotrestext);
            resfultext.gameObject.SetActive(!isShowNotrestext);
        }

        public void ClickClose()
        {
            if (isrunning)
                return;
            UIManager.Instance.CloseUI(UINAME);
        }

        public void ClickVideo()
        {
            if (isrunning)
                return;
            if (limitcount <= 0)
            {

                UIManager.Instance.ShowRemind(TextConstant.wheelwarning);

                return;
            }

            NetworkManager.Get(string.Format(GlobalSetting.Url_GetWheelResult, NetworkManager.uuid), GetReward);
            // Set as soon as the request is sent, so clicks made while waiting for the reply are
            // ignored.
            isrunning = true;
        }

        int rewardResultIndex;
        public void GetReward(UnityWebRequest urw)
        {
            string strResult = urw.downloadHandler.text;
            // "99" means the server refused the spin; clearing the flag lets the player close or
            // try again.
            if (strResult.Equals("99"))
            {

                UIManager.Instance.ShowRemind(TextConstant.wheelwarning);
                isrunning = false;

            }
            else
            {
                Debug.Log(">>>>>>>>>>>>>>>>>>>>>>result = " + strResult + " currentPointIndex=" + currentPointIndex);
                int index = int.Parse(strResult);
                rewardResultIndex = index;
                PlayAnimation();
                timedelayconst = 0.051f;
                // Counts the extra steps after the four fixed laps. Because both indexes lie
                // within 0..7, the value is always between 1 and 15. For example, going from slot
                // 2 to slot 5 gives 11.
                pointroundoffset = 8 + rewardResultIndex - currentPointIndex;
                // 32 steps make four full laps of 8 slots, so the highlight comes back to where it
                // started.
                pointround = 32;
                runpoint = true;
            }
        }

        /// <summary>
        /// True while Update is stepping the highlight.
        /// </summary>
        bool runpoint = false;
        int pointround =32;
        int pointroundoffset;

        /// <summary>
        /// Seconds between highlight steps; it grows during the final approach to slow the wheel.
        /// </summary>
        float timedelayconst = 0.051f;
        float timedelay = 0f;
        private void Update()
        {
            if (runpoint)
            {
                timedelay += Time.deltaTime;
                if (timedelay > timedelayconst)
                {
                    timedelay = 0;
                    // Every tick moves the highlight one slot forward, wrapping around after the
                    // last slot.
                    currentPointIndex = (currentPointIndex + 1) % mask.Length;
                    for (int i = 0; i < mask.Length; ++i)
                    {
                        mask[i].SetActive(i == currentPointIndex);
                    }


                    // The fast laps run first; the slowing steps start only once pointround
                    // reaches zero.
                    if (pointround > 0)
                    {
                        pointround--;
                    }else
                    {
                        if (pointroundoffset > 0)
                        {
                            pointroundoffset--;
                            // Each slowing step adds 0.05 s to the delay, and the next-to-last
                            // step adds 0.5 s for a long pause before the stop. From 0.051 s the
                            // steps wait 0.101, 0.151 and so on.
                            if(pointroundoffset==1)
                            timedelayconst += 0.5f;
                            else
                                timedelayconst += 0.05f;

                        }
                        else
                        {
                            // The tick that ends the spin has also moved the highlight, so every
                            // slot is set again here to show only the result slot.
                            for (int i = 0; i < rewardsInfo.Length / 2; ++i)
                            {
                                rewardsPanel.transform.GetChild(i).GetChild(1).gameObject.SetActive(rewardResultIndex == i);
                            }
                            runpoint = false;
                            isrunning = false;
                            StopAnimation();
                            // Runs before currentPointIndex is updated; it reads only
                            // rewardResultIndex.
                            SendRewards();
                        
                            // The next spin's offset is counted from the slot the reward was given
                            // on.
                            currentPointIndex = rewardResultIndex;
                        }
                    }
                
                    }
            }
        }

        /// <summary>
        /// 发奖
        /// </summary>
        void SendRewards()
        {
            // Only the local count is lowered, and the labels are refreshed to match; the server's
            // count is not read again here.
            this.limitcount = limitcount - 1;
            SetInfo(limitcount);
            // The result index picks its (itemId, count) pair out of rewardsInfo.
            int rewardId = rewardsInfo[rewardResultIndex * 2];
            int rewardCount = rewardsInfo[rewardResultIndex * 2 + 1];
            GameMain.player.AddBag(rewardId, rewardCount, true, true);
            MonoSingletion<QuestionManager>.Instance.AddChoujiang(1);
        }

        //启动动画
        void PlayAnimation()
        {
            // A cross-fade time of zero switches the animators to the named state at once.
            animator_dachilun.CrossFade(animName_da, 0);
            animator_xiaochilun.CrossFade(animName_xiao, 0);
            // The lights object is turned on first, because an Animator on an inactive object does
            // not play.
            animator_lights.gameObject.SetActive(true);
            animator_lights.CrossFade(animName_lights, 0);
        }

        void StopAnimation()
        {
            animator_dachilun.CrossFade("stop", 0);
            animator_xiaochilun.CrossFade("stop", 0);
            animator_lights.CrossFade("stop", 0);
            // The animators are sent to their "stop" states, and then the lights are hidden until
            // the next spin.
            animator_lights.gameObject.SetActive(false);
        }

        //--------------------------------------------显示tips
        void SetHintEnabled(bool enable) {
        }

        public GameObject equipIntroduce;
        /// <summary>
        /// Its alpha is set to 1 once the wheel data has loaded.
        /// </summary>
        public CanvasGroup canvas;
        public void OnPointerDown(GameObject go)
        {
            // Does nothing unless equipIntroduce is assigned in the inspector.
            if (equipIntroduce)
            {
                int zhubaoId = int.Parse(go.name);
                ShowEquipIntroduce(zhubaoId);
                SetHintEnabled(true);
            }
        }

        public void OnPointerUp(GameObject go)
        {
            SetHintEnabled(false);
        }

        void ShowEquipIntroduce(int equipId)
        {
            int itemId = equipId;
            string name = "";
            int quality = 0;
            string itemFrom = "";

            GameItemTemplate gameTemplate = ItemTemplateManager.GetGameItemTemplate(itemId);
            if (gameTemplate == null)
            {
                GameEquipTemplate equipTemplate = GameEquipTemplateManager.GetGameEquipTemplate(itemId);
                if (equipTemplate != null)
                {

                    // The quality picks a format string from GameConfig.QualityColor, and the item
                    // name is inserted into it.
                    name = string.Format(GameConfig.QualityColor[equipTemplate.quality], equipTemplate.name);

                    quality = equipTemplate.quality;

                    itemFrom = equipTemplate.GetFromPath();
                }
            }
            else
            {
                name = string.Format(GameConfig.QualityColor[gameTemplate.quality], gameTemplate.name);
                quality = gameTemplate.quality;
                itemFrom = gameTemplate.itemFrom;
            }

            // The popup is placed at the centre of the screen.
            UIManager.Instance.ShowCommonRemind(name, quality, "", "", new Vector3(Screen.width / 2, Screen.height / 2));

        }
    }
