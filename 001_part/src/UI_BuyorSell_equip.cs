/*
 * Drives an equipment detail panel with an item icon, name, property texts and a scrollable text
 * of acquisition routes, plus OK and close buttons. It relies on UIBase helpers such as SetButton,
 * SetScrollViewText and SetImage. Both buttons and btnClose_Back simply close the panel by its
 * UINAME.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_BuyorSell_equip : UIBase
{
	public const string UINAME = "UI_BuyorSell_equip";

    public static UI_BuyorSell_equip Instance;

    public GameObject GoItem;
    public Text TxtItemName;
    public Text TxtItemType;
    public Text TxtItemLevel;

    public Text TxtPropertiesNormal;
    public Text TxtPropertiesAttach;

    /// <summary>
    /// Rich-text templates in which {0} receives the property lines placed under a coloured
    /// heading.
    /// </summary>
    private string PropertyTitleNormal = "<color=#ffae00ff><size=28>基础属性:</size> </color>\n{0}";
    private string PropertyTitleAttach = "<color=#ffae00ff><size=28>附加属性:</size> </color>\n{0}";

    private string PropertyNormal = "<size=26><color=#ffE400>{0}</color><color=#ffffff>+{1}</color></size>";
    /// <summary>
    /// Five templates that differ only in the colour of the name; each shows {0} and then {1}
    /// followed by a percent sign.
    /// </summary>
    private string[] PropertyAttach = new string[] 
    {
        "<size=26><color=#00eaff>{0}</color><color=#ffffff>{1}%</color></size>",
        "<size=26><color=#ff3115>{0}</color><color=#ffffff>{1}%</color></size>",
        "<size=26><color=#ffde00>{0}</color><color=#ffffff>{1}%</color></size>",
        "<size=26><color=#3cff00>{0}</color><color=#ffffff>{1}%</color></size>",
        "<size=26><color=#fc00ff>{0}</color><color=#ffffff>{1}%</color></size>"
    };

    [HideInInspector]
    public string GetPathTitle = "<color=#ffae00ff><size=28>获取途径:</size> </color>\n<size=26><color=#ffffff>{0}</color></size>";
    public Text TxtItemGetPath;


    public ScrollRect scrollRect;
    public Button BtnClose;
    public Button BtnOk;
    public Text TxtPrice;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        SetButton(BtnOk, ClickOK);
        SetButton(BtnClose, ClickClose);

        btnClose_Back.onClick.AddListener(ClickClose);
        Init();
    }
    void Update()
    {

    }


    public void Init()
    {
        string path = "道具出处1";
        for (int i = 0; i < 30; i++)
        {
            path += "道具出处的测试文字\n";
        }
        SetScrollViewText(scrollRect, TxtItemGetPath, string.Format(GetPathTitle, path));
    }

    /// <summary>
    /// Expects GoItem's children in this order: 1 icon image, 2 quality, 3 stars, 4 count text; a
    /// count of 3 shows as X3.
    /// </summary>
    private void SetItemIcon(Sprite icon, int quality, int stars, int count)
    {
        SetImage(GoItem.transform, 1, icon);

        Transform transQuality = GoItem.transform.GetChild(2);
        SetQuality(transQuality, quality);

        Transform transStar = GoItem.transform.GetChild(3);

        SetStars(transStar, stars);
        SetText(GoItem.transform, 4, string.Format("X{0}", count));

    }
    
    public void ClickOK()
    {
        Debug.Log("ClickOk>>>>>>>>>>>>>>>>");
        UIManager.Instance.CloseUI(UINAME);
    }

    public void ClickClose()
    {
        Debug.Log("ClickClose--------------------");
        UIManager.Instance.CloseUI(UINAME);
        
    }

}
