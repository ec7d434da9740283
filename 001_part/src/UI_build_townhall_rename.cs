/*
 * Runs the city rename dialog. Init stores the callback and fills the input with the town hall's
 * current name. OK trims the input, rejects empty or unchanged names, and otherwise opens the
 * speed-up submenu with Rename as its confirm action. Rename hands the input text to the callback
 * and closes the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UI_build_townhall_rename : UIBase {
    public static UI_build_townhall_rename Instance;
    public const string UINAME = "UI_build_townhall_rename";

    public Text text_title;
    public InputField Input;
    public Button BtnOK;
    public Button BtnCancel;
    public GameObject Remind;
    Action<string> ActionOK;
    public Text txtInputDefault;


    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Listeners are wired in Awake, so they are in place before Init runs.
        BtnOK.onClick.AddListener(ClickOK);
        BtnCancel.onClick.AddListener(ClickCancel);
        btnClose_Back.onClick.AddListener(ClickCancel);
        Input.onEndEdit.AddListener(EndValue);
    }
    public void EndValue(string value)
    {
       
            // Ending an edit only notifies the guide while a guide is running.
            if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
            {
            UI_Guide.Instance.InputExit();
            }
        
    }


    // Use this for initialization
    void Start()
    {
        Remind.SetActive(false);
        text_title.text = TextConstant.townhall_renamecitynametitle;
        txtInputDefault.text= TextConstant.townhall_renameinputdefaulttext;
        BtnOK.transform.GetChild(0).GetComponent<Text>().text = TextConstant.commonbtn_ok;
        BtnCancel.transform.GetChild(0).GetComponent<Text>().text = TextConstant.commonbtn_cancel;
    }

    // Update is called once per frame
    void Update () {

    }

    public void Init(Action<string> _ok)
    {
        ActionOK = _ok;
        Input.text = GameDataManager.GetTownHall().structureData.StructurName;
    }

    void ClickOK()
    {
        // Trimming makes a whitespace-only name count as empty.
        string inputText = Input.text.Trim();
        if (inputText == null || inputText.Equals(""))
        {
            UIManager.Instance.ShowRemind(TextConstant.townhall_renamewarningnull);
            return;
        }
        string currentName = GameDataManager.GetTownHall().structureData.StructurName;
        // The name is compared with the stored town hall name, so resubmitting the same name is
        // refused.
        if (inputText.Equals(currentName))
        {
            UIManager.Instance.ShowRemind(TextConstant.townhall_renamewarningduplicate);
            return;
        }
        // Nothing is renamed here; the name changes only if the submenu calls Rename back.
        UI_build_submenu_speedup.Instance.Open(270, 5, TextConstant.townhall_renamehint, Rename);
        
    }
    void Rename()
    {
        if (ActionOK != null)
        {
            string name = Input.text;
            ActionOK(name);
        }
        UIManager.Instance.CloseUI(UINAME);
    }

    void ClickCancel()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    public void OnInputClick()
    {
        Debug.Log("OnInputClickOnInputClickOnInputClickOnInputClick");
    }

    public void OnInputExit()
    {
    }
}
