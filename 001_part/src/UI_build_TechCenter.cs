/*
 * Shows the tech center as one row per building. Each row holds up to four technology ids in fixed
 * bonus slots (coin production, carry time, production count, carry capacity), and -1 marks an
 * empty slot. Init builds the rows from the center's view list, and the tabs then show only rows
 * whose building type, taken from TechCenter.GetTechTypes by the same index, matches the tab.
 * Pressing a bonus slot shows a hint panel, and the study button opens the study window for that
 * row. Closing asks the center to check its work state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_build_TechCenter : UIBase
{
    public const string UINAME = "UI_build_TechCenter";

    public static UI_build_TechCenter Instance;
    public Button BtnClose;
    public ToggleGroup Togglegroup;
    public GameObject Grid;
    public GameObject BuildItem;
    public Toggle[] toggles;
    public GameObject hintPrefab;
    GameObject HintIns;
    private List<GameObject> TabList = new List<GameObject>();//界面需要显示的数据
    /// <summary>
    /// Read by row index in ClickStudy.
    /// </summary>
    private List<string> buildNames = new List<string>();
    /// <summary>
    /// One format per bonus slot: the first two show percentages and the last two show plain
    /// numbers, as in "+15%" or "+3".
    /// </summary>
    private string[] flags = new string[] { "+{0}%", "+{0}%", "+{0}", "+{0}" };

    List<int[]> techList;
    List<GameConfig.BUILDINGTYPE> techTypes;
    public Structure curStructure;
    TechCenter center;
    public Text txtTitle;
    void Awake()
    {

        if (Instance == null)
        {
            Instance = this;
        }
        for (int i = 0; i < toggles.Length; i++)
        {
            var tog = toggles[i];
            for (int j = 0; j < tog.transform.childCount; j++)
            {
                Text text = tog.transform.GetChild(j).GetComponent<Text>();
                if (text != null)
                {
                    text.text = TextConstant.techcenter_tablabels[i];
                }
            }
            tog.gameObject.name = i.ToString();
            tog.isOn = false;
            // The toggle's bool argument is ignored and tog.isOn is read instead; tog is declared
            // inside the loop, so each listener keeps its own toggle.
            tog.onValueChanged.AddListener((bool a) => { OnValueChange(tog.isOn, tog.gameObject); });
        }
        txtTitle.text = TextConstant.techcenter_title;
    }
    // Use this for initialization
    void Start()
    {
        BuildItem.SetActive(false);
        BtnClose.onClick.AddListener(ClickClose);
        // The hint is created under UIManager rather than under this window, which is why
        // OnDisable destroys it explicitly.
        HintIns = GameObject.Instantiate(hintPrefab, UIManager.Instance.transform);
        SetHintEnabled(false);
        btnClose_Back.onClick.AddListener(ClickClose);
        EventCenter.Broadcast(EventCenter.EventType.ChangeStructureState, new int[] { 11, 0 });


    }

    // Update is called once per frame
    void Update()
    {


    }

    void SetHintEnabled(bool enable)
    {
        // The hint never takes input, so it cannot catch the pointer release that hides it.
        var img = HintIns.GetComponent<CanvasGroup>();
        img.alpha = enable ? 1 : 0;
        img.interactable = false;
        img.blocksRaycasts = false;
    }
    /// <summary>
    /// The first non-zero bonus field picks both the format and the icon child 3 + index. For
    /// example, if only subcarrytime is 10, the label is "+10%" and child 4 shows. At level 0 the
    /// value is shown as +0. If every field is zero, the label stays empty and index stays 0.
    /// </summary>
    void SetHintInfo(int techInsId)
    {
        TechnologyInstance techInstance = center.GetTechnologyInstance(techInsId);
        TechnologyTemplate template = TechnologyTemplateManager.GetGameItemTemplate(techInstance.templateId);
        int[] fulls = new int[] { template.addcoinsproduce, template.subcarrytime, template.addbuildingproducecount, template.addcarrycapacity };
        string final = "";
        int index = 0;
        for (int i = 0; i < fulls.Length; i++)
        {
            if (fulls[i] != 0)
            {
                final = string.Format(flags[i], fulls[i]);
                index = i;
                break;
            }
        }

        if (techInstance.level == 0)
        {
            fulls = new int[] { 0, 0, 0, 0 };
            final = string.Format(flags[index], fulls[index]);
        }

        Transform tranHint;
        Text txtTitle, txtLabel, txtContent;

        tranHint = HintIns.transform;

        txtTitle = tranHint.GetChild(0).GetComponent<Text>();
        SetText(txtTitle, template.nameingame);

        txtLabel = tranHint.GetChild(1).GetComponent<Text>();
        SetText(txtLabel, final);

        txtContent = tranHint.GetChild(2).GetComponent<Text>();
        // The template description is a format string whose {0} receives the bonus label.
        var des = string.Format(template.descript, final);
        SetText(txtContent, des);

        for (int i = 3; i < tranHint.childCount; i++)
        {
            tranHint.GetChild(i).gameObject.SetActive(index == i - 3);
        }
    }
    public void Init(Structure structure)
    {
        TabList.Clear();
        this.curStructure = structure;
        // The structure must be a TechCenter, or this cast throws.
        center = (TechCenter)structure;
        techList = center.GetTechListForView();
        techTypes = TechCenter.GetTechTypes();
        for (int i = 0; i < techList.Count; i++)
        {

            GameObject ItemInstance = GameObject.Instantiate(this.BuildItem);
            ItemInstance.SetActive(true);
            // SetParent keeps world space by default, so the scale is reset after it.
            ItemInstance.transform.SetParent(Grid.transform);
            ItemInstance.transform.localScale = Vector3.one;

            SetItemInfo(ItemInstance, i, techList[i]);
            TabList.Add(ItemInstance);
        }

        // Turning on the first tab now filters to Produce rows, because TabList is no longer
        // empty.
        toggles[0].isOn = true;
        Togglegroup.NotifyToggleOn(toggles[0]);

        GameDataManager.SavePlayerData();
    }

    public void OnValueChange(bool isOn, GameObject go)
    {
        // Toggle events that fire before Init has built any rows are ignored.
        if (TabList.Count == 0)
            return;
        int index = int.Parse(go.name);
        if (isOn)
        {
            switch (index)
            {
                case 0:
                    for (int i = 0; i < TabList.Count; i++)
                    {
                        // techTypes must line up with TabList row by row.
                        TabList[i].SetActive(techTypes[i] == GameConfig.BUILDINGTYPE.Produce);
                    }
                    break;
                case 1:
                    for (int i = 0; i < TabList.Count; i++)
                    {
                        TabList[i].SetActive(techTypes[i] == GameConfig.BUILDINGTYPE.Factory);
                    }
                    break;
                case 2:
                    for (int i = 0; i < TabList.Count; i++)
                    {
                        TabList[i].SetActive(techTypes[i] == GameConfig.BUILDINGTYPE.Business);
                    }
                    break;
            }
        }
    }
    public void RefreshUI()
    {
        for (int i = 0; i < techList.Count; i++)
        {
            var IinstanceGo = TabList[i];
            SetItemInfo(IinstanceGo, i, techList[i]);

        }
    }
    void SetItemInfo(GameObject item, int index, int[] teches)
    {
        Text buildName = item.transform.GetChild(3).GetChild(0).GetComponent<Text>();
        Sprite icon = null;
        for (int i = 0; i < teches.Length; i++)
        {
            // The first filled slot supplies the row's icon and building name.
            if (teches[i] != -1)
            {
                TechnologyTemplate template = TechnologyTemplateManager.GetGameItemTemplate(teches[i]);
                icon = ResourcesManager.LoadIconSprite(template.icon);
                SetText(buildName, template.buildName);
                break;
            }
        }
        buildNames.Add(buildName.text);
        SetImage(item.transform, 0, 1, 0, icon);




        Transform parentFulls = item.transform.GetChild(1);
        bool isStudy;
        isStudy = false;

        GameObject state = item.transform.GetChild(3).GetChild(1).gameObject;
        state.GetComponent<Text>().text = TextConstant.techcenter_onstudy;
        for (int i = 0; i < teches.Length; i++)
        {
            Transform child = parentFulls.GetChild(i);
            // Each bonus slot is shown only when the row has a technology in it.
            child.gameObject.SetActive(!(teches[i] == -1));

            if (teches[i] != -1)
            {
                TechnologyInstance techInstance = center.GetTechnologyInstance(teches[i]);
                TechnologyTemplate template = TechnologyTemplateManager.GetGameItemTemplate(techInstance.templateId);
                Text txtFulls = child.GetComponentInChildren<Text>();
                int[] fulls = new int[] { template.addcoinsproduce, template.subcarrytime, template.addbuildingproducecount, template.addcarrycapacity };
                if (techInstance.level == 0)
                {
                    fulls = new int[] { 0, 0, 0, 0 };
                }

                // The slot is named with the instance id, which OnPointerDown parses and passes to
                // SetHintInfo.
                child.gameObject.name = techInstance.instanceId.ToString();

                SetText(txtFulls, string.Format(flags[i], fulls[i]));

                // A positive upgradeSeconds means research is running, so the "studying" label
                // shows and is hidden when that technology's timer ends; the null check covers a
                // row destroyed before then.
                if (techInstance.upgradeSeconds > 0)
                {
                    isStudy = true;

                    MyTimer timer = center.GetMyTimerByTechInsId(techInstance.instanceId);
                    if (timer)
                        timer.RegisterEndAction(() =>
                        {
                            if (state != null)
                                state.SetActive(false);
                        });
                }

            }


        }
        state.SetActive(isStudy);
        var study = item.transform.GetChild(2).GetComponent<Button>();
        var txtStudy = item.transform.GetChild(2).GetChild(0).GetComponent<Text>();
        if (txtStudy != null)
        {
            txtStudy.text = TextConstant.techcenter_study;
        }

        // The button's name carries the row index that ClickStudy parses.
        study.gameObject.name = index.ToString();
        study.onClick.RemoveAllListeners();
        study.onClick.AddListener(() => { ClickStudy(study.gameObject); });
    }

    public void CheckTechUpgradeStateEnd()
    {

    }

    public void OnPointerDown(GameObject go)
    {

        int index = int.Parse(go.name);

        if (HintIns)
        {
            RectTransform hintRect = HintIns.GetComponent<RectTransform>();
            // The hint is always centred on the screen, not placed at the pressed slot.
            HintIns.transform.position = new Vector2(Screen.width / 2, Screen.height / 2);
            SetHintInfo(index);
            SetHintEnabled(true);
        }
    }

    public void OnPointerUp(GameObject go)
    {
        SetHintEnabled(false);
    }
    void ClickStudy(GameObject btn)
    {
        int index = int.Parse(btn.name);
        int[] teches = techList[index];
        UIManager.Instance.OpenUI("UI_build_TechCenter_study");
        UI_build_TechCenter_study.Instance.Init(buildNames[index], teches, center);
    }
    void ClickClose()
    {
        center.CheckWorkState();
        UIManager.Instance.CloseUI(UINAME);
    }

    void OnDisable()
    {
        Destroy(HintIns);
    }
}
