/*
 * Shows a confirmation panel that charges a cost in gold coins or diamonds, then runs a
 * caller-supplied callback and adds one structure speed-up to QuestionManager. Each Open variant
 * stores the cost, the paying item id and the callback, checks the player's balance, and then
 * either shows the panel or, when the hint toggle is off or the guide is running, charges and runs
 * the callback at once. btnClick_Ok checks the balance again, charges, runs the stored callback
 * and clears it. The panel is shown and hidden through its CanvasGroup, not by deactivating the
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_build_submenu_speedup : MonoBehaviour
{
	/// <summary>
	/// Only the first instance to wake or enable claims this slot; later instances leave it
	/// unchanged.
	/// </summary>
	public static UI_build_submenu_speedup Instance;

	public Text text_cost;

	public Toggle toggle_noPopup;

	public Button btn_ok;

	public Button btn_cancel;

	public Button btnClose_Back;

	public Image priceItemIcon;

	public Text TxtHint;

	/// <summary>
	/// Set false once the player ticks the toggle. The Open(itemId, ...) and Open(cost, action)
	/// variants then skip the panel and charge at once. OpenForStructureSpeedup and
	/// ShowForProduceUpdate do not read this flag.
	/// </summary>
	private bool ShowHint = true;

	/// <summary>
	/// Callback kept from Open until OK is pressed. Cancel leaves it in place, and the next Open
	/// overwrites it.
	/// </summary>
	private Action _action;

	private bool isFirst = true;
	public CanvasGroup canvasGroup;

	public Structure curStructure;

	/// <summary>
	/// btnClick_Ok reads cost and costItemId to check the balance again and to charge. Item id 269
	/// is checked against goldCoin and 270 against diamond; any other id is charged nothing there.
	/// </summary>
	private int cost;
	private int costItemId;

	public Text txtOkLabel;
	public Text txtTitle;

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
		// The CanvasGroup is fetched here because Start calls OnUIDisable, which needs it.
		canvasGroup = GetComponent<CanvasGroup>();

	}

	void OnEnable()
	{
		if(Instance == null)
		{
			Instance = this;
		}
	}

	// Use this for initialization
	void Start ()
	{
		OnUIDisable();
		transform.localPosition = Vector3.zero;
		// Passes the toggle state to toggleClick, which inverts it into ShowHint.
		toggle_noPopup.onValueChanged.AddListener(toggleClick);

		// The back/close button behaves exactly like Cancel.
		btnClose_Back.onClick.AddListener(btnClick_Cancel);

		btn_ok.GetComponentInChildren<Text>().text = TextConstant.commonbtn_ok;
		btn_cancel.GetComponentInChildren<Text>().text = TextConstant.commonbtn_cancel;

		txtOkLabel.text = TextConstant.common_submenu_speeduplabel;
		txtTitle.text = TextConstant.commonTip;
	}

	public bool IsShowHint { 
		get{ return ShowHint;}
	}

	public void toggleClick(bool choosed)
	{
		ShowHint = !choosed;
        isFirst = false;
	}

    /// <summary>
    /// Always charges diamonds (item 270). During the guide the balance check is skipped and the
    /// cost is taken at once without the panel. Otherwise the panel always shows, whatever ShowHint
    /// is.
    /// </summary>
    public void OpenForStructureSpeedup(Structure _structure, int cost, string hintText, Action action)
    {
        curStructure = _structure;
        this.cost = cost;
        costItemId = 270;
        TxtHint.text = hintText;
        if (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide)
        {
            if (cost > GameMain.player.diamond)
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughDiamon);
                return;
            }
        }
        // The price icon is loaded before the guide branch, so it is set even when the panel is
        // not shown.
        Sprite sp = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(270).icon);
        priceItemIcon.sprite = sp;
        if (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide)
        {
            text_cost.text = cost.ToString();
            OnUIEnable();
            _action = action;
        }
        else
        {
            GameMain.player.DelDiamond(cost);
            action();
            QuestionManager.Instance.AddStructureSpeedup(1);
        }
        
    }

    public void Open(Structure structure, int itemId, int cost, string hintText, Action action)
    {
        this.curStructure = structure;
        // curStructure is set just above, then this delegated Open runs.
        this.Open(itemId, cost, hintText, action);
    }

    /// <summary>
    /// Diamond-only variant with no structure and no guide branch. With enough diamonds it always
    /// shows the panel.
    /// </summary>
    public void ShowForProduceUpdate(int cost, string hintText, Action action)
    {
        curStructure = null;
        this.cost = cost;
        costItemId = 270;
        TxtHint.text = hintText;
        if (cost > GameMain.player.diamond)
        {
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughDiamon);
            return;
        }
        Sprite sp = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(270).icon);
        priceItemIcon.sprite = sp;
        text_cost.text = cost.ToString();
        OnUIEnable();
        _action = action;
    }

	/// <summary>
	/// Checks the balance only for template ids 269 and 270; other ids skip the check. Example:
	/// itemId 269 and cost 50 with the hint off calls DelGoldCoin(50), then runs the action, then
	/// AddStructureSpeedup(1), with no panel shown.
	/// </summary>
	public void Open(int itemId, int cost, string hintText, Action action)
	{
        curStructure = null;
        this.cost = cost;
        this.costItemId = itemId;
        GameItemTemplate gameItemTemplate = ItemTemplateManager.GetGameItemTemplate(itemId);
        TxtHint.text = hintText;
        if (gameItemTemplate.id == 269)
		{
			if(cost > GameMain.player.goldCoin)
			{
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
				return;
			}
		}else if(gameItemTemplate.id == 270)
		{
			if(cost > GameMain.player.diamond)
			{
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughDiamon);
				return;
			}
		}

        Sprite sp = ResourcesManager.LoadIconSprite(gameItemTemplate.icon);
        priceItemIcon.sprite = sp;
        if (ShowHint)
        {
            if (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide)
            {
                text_cost.text = cost.ToString();
                this.OnUIEnable();
                _action = action;
            }
            else
            {
                // On the guide path the cost is taken with DelDiamond and the panel is skipped.
                GameMain.player.DelDiamond(cost);
                action();
                QuestionManager.Instance.AddStructureSpeedup(1);
            }
        }
        else
        {
            if (itemId == 269)
                GameMain.player.DelGoldCoin(cost);
            else
                GameMain.player.DelDiamond(cost);
            action();
            QuestionManager.Instance.AddStructureSpeedup(1);
        }
	}

	/// <summary>
	/// Gold-only variant. It leaves the hint text, icon and curStructure as the previous call set
	/// them.
	/// </summary>
	public void Open(int cost, Action action)
	{
		this.cost = cost;
		costItemId = 269;
		if(cost > GameMain.player.goldCoin)
		{
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
			return;
		}

		if(ShowHint)
		{
			text_cost.text = cost.ToString();
			this.OnUIEnable();
			_action = action;
		}else
		{
            GameMain.player.DelGoldCoin(cost);
            action();
            QuestionManager.Instance.AddStructureSpeedup(1);
		}
	}

	/// <summary>
	/// If a structure is attached, OK is refused unless the structure is still in its creating or
	/// upgrading animation state. The balance is then checked again, because it can change while
	/// the panel is open.
	/// </summary>
	public void btnClick_Ok()
	{
		if(curStructure != null)
			if(!curStructure.IsCreatingAnimState() && !curStructure.IsUpgradingAnimState())
            {
                UIManager.Instance.ShowRemind(TextConstant.CannotSpeedUp);
				return;
			}

        if (costItemId == 269)
        {
            if (cost > GameMain.player.goldCoin)
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
                return;
            }
        }
        else if (costItemId == 270)
        {
            if (cost > GameMain.player.diamond)
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughDiamon);
                return;
            }
        }

		// The panel is hidden before the callback runs, so any UI the callback opens is not
		// covered by it.
		OnUIDisable();

		if(costItemId == 269)
		{
			GameMain.player.DelGoldCoin(cost);
            MtaForGame.TrackCoinsPrice("SpeedUp", cost);
		}
		else if(costItemId == 270)
		{
			GameMain.player.DelDiamond(cost);
            MtaForGame.TrackDiamondPrice("SpeedUp", cost);
		}
       

		if (_action != null)
		{
			_action();
		}
		QuestionManager.Instance.AddStructureSpeedup(1);
		if(isFirst)
		{
			isFirst = false;
		}
		// Clearing the callback stops a later OK from running it a second time.
		_action = null;
		UIManager.Instance.DelayClick();
	}

	/// <summary>
	/// Hides the panel only; the stored cost and callback stay until the next Open replaces them.
	/// </summary>
	public void btnClick_Cancel()
	{
		OnUIDisable();
		UIManager.Instance.DelayClick();
	}
		
	// Update is called once per frame
	void Update ()
	{
	
	}
	/// <summary>
	/// Makes the panel visible and clickable, moves it above its siblings and turns off building
	/// clicks.
	/// </summary>
	void OnUIEnable()
	{
		canvasGroup.alpha = 1;
		canvasGroup.interactable = true;   
		canvasGroup.blocksRaycasts = true;  
		transform.SetAsLastSibling();
		UIManager.Instance.CanClickBuilding = false;
	}

	void OnUIDisable()
	{
		canvasGroup.alpha = 0;
		canvasGroup.interactable = false;   
		canvasGroup.blocksRaycasts = false;   
	}
}
