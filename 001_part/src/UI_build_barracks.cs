/*
 * Drives the barracks panel, where the player trains four soldier types, indexed 0 to 3, and views
 * their stats. Start labels the controls and wires every button, so that each group of drill
 * controls calls shared handlers with its panel, whose name is set to that index. Init must then
 * receive the barracks structure to set soldier levels, counts, prices and the town hall locks.
 * OccupationTabSelectHandler is the common refresh: it marks the selected type, stores its price,
 * and redraws stats, power, level and the animated model. Each per-type count property clamps to
 * 1..999 and rewrites its input field and total cost, and Click_Drill spends gold and adds the
 * soldiers.
 */
using System;
using DragonBones;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UI_build_barracks : UIBase
{
	public const string UINANME = "UI_build_barracks";

	/// <summary>
	/// Awake sets this only while it is still null, so the first panel created stays the shared
	/// instance.
	/// </summary>
	public static UI_build_barracks Instance;

	public UnityEngine.UI.Button close_Button;

	public UnityEngine.UI.Button update_Button;

	public UnityEngine.UI.Button help_Button;

	public UnityEngine.UI.Text barracks_hint_Text;

	public UnityEngine.UI.Toggle[] occupation_toggle_Arr;

	public GameObject[] occBgArr;

	public UnityEngine.UI.Text barracks_lv_number_Text;

	public UnityEngine.UI.Text number_title_Text;

	public UnityEngine.UI.Text number_name_Text;

	public UnityEngine.UI.Text fighting_title_Text;

	public UnityEngine.UI.Text fighting_name_Text;

	public UnityEngine.UI.Text lv_number_Text;

	public UnityEngine.UI.Text drill_Text;

	public UnityEngine.UI.Text drill_Text1;

	public UnityEngine.UI.Text drill_Text2;

	public UnityEngine.UI.Text drill_Text3;

	public UnityEngine.UI.Text barracks_title_Text;

	public GameObject[] drill_dismiss_pnls;

	public UnityEngine.UI.Button drill_Btn;

	public UnityEngine.UI.Button drill_min_Btn;

	public UnityEngine.UI.Button drill_max_Btn;

	public UnityEngine.UI.Button drill_reduce_Btn;

	public UnityEngine.UI.Button drill_add_Btn;

	public UnityEngine.UI.Text drill_total_number_Text;

	public UnityEngine.UI.InputField drill_InputField;

	public UnityEngine.UI.Text txtTotalCount;

	public UnityEngine.UI.Button drill_Btn1;

	public UnityEngine.UI.Button drill_min_Btn1;

	public UnityEngine.UI.Button drill_max_Btn1;

	public UnityEngine.UI.Button drill_reduce_Btn1;

	public UnityEngine.UI.Button drill_add_Btn1;

	public UnityEngine.UI.Text drill_total_number_Text1;

	public UnityEngine.UI.InputField drill_InputField1;

	public UnityEngine.UI.Text txtTotalCount1;

	public UnityEngine.UI.Button drill_Btn2;

	public UnityEngine.UI.Button drill_min_Btn2;

	public UnityEngine.UI.Button drill_max_Btn2;

	public UnityEngine.UI.Button drill_reduce_Btn2;

	public UnityEngine.UI.Button drill_add_Btn2;

	public UnityEngine.UI.Text drill_total_number_Text2;

	public UnityEngine.UI.InputField drill_InputField2;

	public UnityEngine.UI.Text txtTotalCount2;

	public UnityEngine.UI.Button drill_Btn3;

	public UnityEngine.UI.Button drill_min_Btn3;

	public UnityEngine.UI.Button drill_max_Btn3;

	public UnityEngine.UI.Button drill_reduce_Btn3;

	public UnityEngine.UI.Button drill_add_Btn3;

	public UnityEngine.UI.Text drill_total_number_Text3;

	public UnityEngine.UI.InputField drill_InputField3;

	public UnityEngine.UI.Text txtTotalCount3;

	/// <summary>
	/// Upper bound for every drill count; the four count setters, Click_DrillMax and Click_DrillAdd
	/// all cap at this value.
	/// </summary>
	private int maxDrillUnitNum = 999;

	/// <summary>
	/// Per-type unit prices in gold for types 0 to 3. Init loads all four from the soldier
	/// templates, and OccupationTabSelectHandler reloads the selected type's price each time that
	/// tab is refreshed.
	/// </summary>
	private int DrillUnitPrice;

	private int DrillUnitPrice1;

	private int DrillUnitPrice2;

	private int DrillUnitPrice3;

	/// <summary>
	/// Barracks being shown. Init sets it, and handlers read its level, template and upgrade state
	/// from it, so Init must run before any handler that touches it.
	/// </summary>
	[HideInInspector]
	public Structure curStructure;

	public UnityEngine.UI.Text TxtLevel;

	public UnityEngine.UI.Text TxtAttack;

	public UnityEngine.UI.Text TxtHp;

	public UnityEngine.UI.Text TxtDef;

	public UnityEngine.UI.Button[] buttonBg;

	public UnityEngine.UI.Text TxtTitle;

	public UnityEngine.UI.Text TxtLabelLevel;

	public UnityEngine.UI.Text TxtLabelAttack;

	public UnityEngine.UI.Text TxtLabelHp;

	public UnityEngine.UI.Text TxtLabelDef;

	/// <summary>
	/// Index of the soldier type last refreshed by OccupationTabSelectHandler; ClickShowProperty
	/// reads its stats from this entry.
	/// </summary>
	private int CurrentTabIndex;

	public UnityEngine.UI.Button BtnShowProperty;

	public Transform soldierModelPos;

	public UnityEngine.UI.Text txtPros;

	public UnityEngine.UI.Text[] txtTotalPrice;

	public UnityEngine.UI.Text txtHadLabel;

	public UnityEngine.UI.Text txtHadLabel1;

	public UnityEngine.UI.Text txtHadLabel2;

	public UnityEngine.UI.Text txtHadLabel3;

	/// <summary>
	/// Backing fields for the four drill counts; write them through the DrillUnitNum properties so
	/// the clamping and the labels stay in step.
	/// </summary>
	private int drillUnitNum;

	private int drillUnitNum3;

	private int drillUnitNum1;

	private int drillUnitNum2;

	private int maxBarracksNum;

	private int mBarracksLvNumber;

	private void Awake()
	{
		if (UI_build_barracks.Instance == null)
		{
			UI_build_barracks.Instance = this;
		}
	}

	private void Start()
	{
		// Every total-price label gets the same caption; the null check lets a prefab without
		// these labels skip the loop.
		if (this.txtTotalPrice != null)
		{
			for (int i = 0; i < this.txtTotalPrice.Length; i++)
			{
				this.txtTotalPrice[i].text = TextConstant.barrackspricelabel;
			}
		}
		this.TxtTitle.text = TextConstant.barrackstitle;
		this.TxtLabelHp.text = TextConstant.barracksproplabels[0];
		this.TxtLabelAttack.text = TextConstant.barracksproplabels[1];
		this.TxtLabelDef.text = TextConstant.barracksproplabels[2];
		this.TxtLabelLevel.text = TextConstant.barracksproplabels[7];
		this.drill_Btn.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = TextConstant.barracksdrillbtn;
		this.drill_Btn1.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = TextConstant.barracksdrillbtn;
		this.drill_Btn2.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = TextConstant.barracksdrillbtn;
		this.drill_Btn3.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = TextConstant.barracksdrillbtn;
		this.drill_Text.text = TextConstant.barracksdrilllabels[0];
		this.drill_Text1.text = TextConstant.barracksdrilllabels[1];
		this.drill_Text2.text = TextConstant.barracksdrilllabels[2];
		this.drill_Text3.text = TextConstant.barracksdrilllabels[3];
		this.txtHadLabel.text = TextConstant.bankhadcoinslabel;
		this.txtHadLabel1.text = TextConstant.bankhadcoinslabel;
		this.txtHadLabel2.text = TextConstant.bankhadcoinslabel;
		this.txtHadLabel3.text = TextConstant.bankhadcoinslabel;
		// Naming each drill panel by its index lets the Click_* handlers recover the soldier type
		// with int.Parse(goType.name); renaming these objects afterwards would break every one of
		// them.
		for (int j = 0; j < this.drill_dismiss_pnls.Length; j++)
		{
			this.drill_dismiss_pnls[j].name = j.ToString();
		}
		for (int k = 0; k < this.buttonBg.Length; k++)
		{
			// Copy of the loop variable, so each listener keeps its own index instead of sharing
			// k.
			int index = k;
			this.buttonBg[k].onClick.AddListener(delegate()
			{
				this.OccupationTabSelectHandler(index);
			});
		}
		this.close_Button.onClick.AddListener(new UnityAction(this.Click_Close));
		this.update_Button.onClick.AddListener(new UnityAction(this.Click_UpdateButton));
		this.help_Button.onClick.AddListener(new UnityAction(this.Click_HelpButton));
		// Both close buttons route to the same handler.
		this.btnClose_Back.onClick.AddListener(new UnityAction(this.Click_Close));
		// The same five buttons and input field are wired four times, once per soldier type. The
		// sets differ only in which panel is passed and which count property the field writes.
		this.drill_Btn.onClick.AddListener(delegate()
		{
			this.Click_Drill(this.drill_dismiss_pnls[0]);
		});
		this.drill_min_Btn.onClick.AddListener(delegate()
		{
			this.Click_DrillMin(this.drill_dismiss_pnls[0]);
		});
		this.drill_max_Btn.onClick.AddListener(delegate()
		{
			this.Click_DrillMax(this.drill_dismiss_pnls[0]);
		});
		this.drill_add_Btn.onClick.AddListener(delegate()
		{
			this.Click_DrillAdd(this.drill_dismiss_pnls[0]);
		});
		this.drill_reduce_Btn.onClick.AddListener(delegate()
		{
			this.Click_DrillReduce(this.drill_dismiss_pnls[0]);
		});
		// The setter clamps the parsed value to 1..maxDrillUnitNum and writes it back into this
		// field, along with the new total cost. An entry that does not parse, such as an empty
		// field, leaves the count as it was.
		this.drill_InputField.onValueChanged.AddListener(delegate(string value)
		{
			int num;
			if (int.TryParse(value, out num))
				this.DrillUnitNum = num;
		});
		this.drill_Btn1.onClick.AddListener(delegate()
		{
			this.Click_Drill(this.drill_dismiss_pnls[1]);
		});
		this.drill_min_Btn1.onClick.AddListener(delegate()
		{
			this.Click_DrillMin(this.drill_dismiss_pnls[1]);
		});
		this.drill_max_Btn1.onClick.AddListener(delegate()
		{
			this.Click_DrillMax(this.drill_dismiss_pnls[1]);
		});
		this.drill_add_Btn1.onClick.AddListener(delegate()
		{
			this.Click_DrillAdd(this.drill_dismiss_pnls[1]);
		});
		this.drill_reduce_Btn1.onClick.AddListener(delegate()
		{
			this.Click_DrillReduce(this.drill_dismiss_pnls[1]);
		});
		this.drill_InputField1.onValueChanged.AddListener(delegate(string value)
		{
			int num;
			if (int.TryParse(value, out num))
				this.DrillUnitNum1 = num;
		});
		this.drill_Btn2.onClick.AddListener(delegate()
		{
			this.Click_Drill(this.drill_dismiss_pnls[2]);
		});
		this.drill_min_Btn2.onClick.AddListener(delegate()
		{
			this.Click_DrillMin(this.drill_dismiss_pnls[2]);
		});
		this.drill_max_Btn2.onClick.AddListener(delegate()
		{
			this.Click_DrillMax(this.drill_dismiss_pnls[2]);
		});
		this.drill_add_Btn2.onClick.AddListener(delegate()
		{
			this.Click_DrillAdd(this.drill_dismiss_pnls[2]);
		});
		this.drill_reduce_Btn2.onClick.AddListener(delegate()
		{
			this.Click_DrillReduce(this.drill_dismiss_pnls[2]);
		});
		this.drill_InputField2.onValueChanged.AddListener(delegate(string value)
		{
			int num;
			if (int.TryParse(value, out num))
				this.DrillUnitNum2 = num;
		});
		this.drill_Btn3.onClick.AddListener(delegate()
		{
			this.Click_Drill(this.drill_dismiss_pnls[3]);
		});
		this.drill_min_Btn3.onClick.AddListener(delegate()
		{
			this.Click_DrillMin(this.drill_dismiss_pnls[3]);
		});
		this.drill_max_Btn3.onClick.AddListener(delegate()
		{
			this.Click_DrillMax(this.drill_dismiss_pnls[3]);
		});
		this.drill_add_Btn3.onClick.AddListener(delegate()
		{
			this.Click_DrillAdd(this.drill_dismiss_pnls[3]);
		});
		this.drill_reduce_Btn3.onClick.AddListener(delegate()
		{
			this.Click_DrillReduce(this.drill_dismiss_pnls[3]);
		});
		this.drill_InputField3.onValueChanged.AddListener(delegate(string value)
		{
			int num;
			if (int.TryParse(value, out num))
				this.DrillUnitNum3 = num;
		});
		if (this.occupation_toggle_Arr != null && this.occupation_toggle_Arr.Length > 0)
		{
			for (int l = 0; l < this.occupation_toggle_Arr.Length; l++)
			{
				// Copied per iteration so each toggle reports its own index.
				int indexParam = l;
				UnityEngine.UI.Toggle toggle = this.occupation_toggle_Arr[l];
				toggle.isOn = false;
				if (!(toggle == null))
				{
					// Only a toggle being turned on selects its tab; the off event from the toggle
					// that was selected before is ignored.
					toggle.onValueChanged.AddListener(delegate(bool flag)
					{
						if (flag)
						{
							this.OccupationTabSelectHandler(indexParam);
						}
					});
				}
			}
			// Turning the first toggle on after the listeners are attached fires the handler, so
			// the panel opens on type 0 with its stats and model drawn.
			this.occupation_toggle_Arr[0].isOn = true;
		}
		this.BtnShowProperty.onClick.AddListener(new UnityAction(this.ClickShowProperty));
	}

	/// <summary>
	/// Formats the current tab's hp, attack, defense, crit, critsub, hit and dodge, in that order,
	/// into TextConstant.SoldierProperties and shows the result as a text reminder.
	/// </summary>
	public void ClickShowProperty()
	{
		GameSoldierUpgradeTemplate template = GameMain.player.soldierUpgradeInstances[this.CurrentTabIndex].GetTemplate();
		string text = string.Format(TextConstant.SoldierProperties, new object[]
		{
			template.hp,
			template.attack,
			template.defense,
			template.crit,
			template.critsub,
			template.hit,
			template.dodge
		});
		UIManager.Instance.ShowTextRemind(text, 1);
	}

	public void SetProperties(GameSoldierUpgradeTemplate template)
	{
		// The level shown here comes from the barracks' building template, not from the soldier
		// upgrade instance; lv_number_Text is where the soldier level goes.
		this.TxtLevel.text = this.curStructure.structureData.GetBuildingTemplate().Level.ToString();
		this.TxtHp.text = template.hp.ToString();
		this.TxtAttack.text = template.attack.ToString();
		this.TxtDef.text = template.defense.ToString();
	}

	/// <summary>
	/// Loads the panel for one barracks. The drill and tab handlers read curStructure and the
	/// prices set here, so this must be called before they are used.
	/// </summary>
	public void Init(Structure structure)
	{
		this.curStructure = structure;
		this.txtPros.text = "+" + this.curStructure.structureData.GetBuildingTemplate().addProsperity;
		this.CheckUpgradeBtnState();
		// Setting these two properties also redraws the capacity hint and the barracks level
		// label.
		this.MaxBarracksNum = this.curStructure.structureData.GetBuildingTemplate().addSoldier;
		this.BarracksLvNumber = this.curStructure.structureData.level;
		SoldierUpgradeInstance soldierUpgradeInstance = GameMain.player.soldierUpgradeInstances[0];
		SoldierUpgradeInstance soldierUpgradeInstance2 = GameMain.player.soldierUpgradeInstances[1];
		SoldierUpgradeInstance soldierUpgradeInstance3 = GameMain.player.soldierUpgradeInstances[2];
		SoldierUpgradeInstance soldierUpgradeInstance4 = GameMain.player.soldierUpgradeInstances[3];
		// Only type 0 is compared. When it differs from the barracks level, all four soldier types
		// are set to that level together, so they are kept moving as one.
		if (soldierUpgradeInstance.Level != this.curStructure.structureData.level)
		{
			soldierUpgradeInstance.Level = this.curStructure.structureData.level;
			soldierUpgradeInstance2.Level = this.curStructure.structureData.level;
			soldierUpgradeInstance3.Level = this.curStructure.structureData.level;
			soldierUpgradeInstance4.Level = this.curStructure.structureData.level;
		}
		// The owned count for each type goes into its total-count label.
		int soldierCount = soldierUpgradeInstance.SoldierCount;
		int soldierCount2 = soldierUpgradeInstance2.SoldierCount;
		int soldierCount3 = soldierUpgradeInstance3.SoldierCount;
		int soldierCount4 = soldierUpgradeInstance4.SoldierCount;
		this.txtTotalCount.text = soldierCount.ToString();
		this.txtTotalCount1.text = soldierCount2.ToString();
		this.txtTotalCount2.text = soldierCount3.ToString();
		this.txtTotalCount3.text = soldierCount4.ToString();
		// All four prices are loaded before the counts below are set, because each count setter
		// multiplies by its price to show the total cost.
		this.DrillUnitPrice = soldierUpgradeInstance.GetTemplate().price;
		this.DrillUnitPrice1 = soldierUpgradeInstance2.GetTemplate().price;
		this.DrillUnitPrice2 = soldierUpgradeInstance3.GetTemplate().price;
		this.DrillUnitPrice3 = soldierUpgradeInstance4.GetTemplate().price;
		// Both branches start type 0 at 1, like types 1 to 3 below. Each assignment goes through
		// its setter, which also fills the input field and the total cost.
		if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
		{
			this.DrillUnitNum = 1;
		}
		else
		{
			this.DrillUnitNum = 1;
		}
		this.DrillUnitNum1 = 1;
		this.DrillUnitNum2 = 1;
		this.DrillUnitNum3 = 1;
		// Shows the infantry model; SetSoldierModel casts the enum value to an int and uses it as
		// an index into the upgrade instances.
		this.SetSoldierModel(GameConfig.SoldierType.infantry);
		int num = GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level;
		// Minimum town hall level for each drill panel, by index. Child 1 of a panel is shown
		// while the town hall is below that level. At town hall level 2, for example, panels 0 and
		// 1 hide it and panels 2 and 3 show it.
		int[] array = new int[]
		{
			1,
			2,
			3,
			3
		};
		for (int i = 0; i < this.drill_dismiss_pnls.Length; i++)
		{
			this.drill_dismiss_pnls[i].transform.GetChild(1).gameObject.SetActive(num < array[i]);
		}
	}

	/// <summary>
	/// Replaces the displayed soldier with the model for the given type, whose value doubles as an
	/// index into soldierUpgradeInstances. If the model cannot be created, the old one stays in
	/// place.
	/// </summary>
	private void SetSoldierModel(GameConfig.SoldierType soldierType)
	{
		GameSoldierUpgradeTemplate template = GameMain.player.soldierUpgradeInstances[(int)soldierType].GetTemplate();
		GameObject gameObject = ResourcesManager.CreateSoliderModle_UI(template.model);
		if (gameObject != null)
		{
			for (int i = 0; i < this.soldierModelPos.transform.childCount; i++)
			{
				// Destroy is deferred to the end of the frame, so the child count does not shrink
				// while this loop runs.
				UnityEngine.Object.Destroy(this.soldierModelPos.transform.GetChild(i).gameObject);
			}
			gameObject.transform.SetParent(this.soldierModelPos);
			gameObject.transform.localPosition = Vector3.zero;
			// Cavalry is drawn at 80% of the model's current scale.
			if (soldierType == GameConfig.SoldierType.cavalry)
			{
				gameObject.transform.localScale *= 0.8f;
			}
			UnityArmatureComponent component = gameObject.GetComponent<UnityArmatureComponent>();
			if (component != null)
			{
				// Plays the template's action at index 8 through the DragonBones armature, when
				// the model has one.
				component.animation.Play(template.actions[8], -1);
			}
		}
	}

	/// <summary>
	/// Grays the upgrade button once the barracks is at its level limit and restores it otherwise;
	/// Click_UpdateButton still checks the limit on its own.
	/// </summary>
	public void CheckUpgradeBtnState()
	{
		if (this.curStructure.IsLimitLevel())
		{
			UIManager.Instance.SetImageGray(this.update_Button.image);
		}
		else
		{
			UIManager.Instance.SetImageNormal(this.update_Button.image);
		}
	}

	public int DrillUnitNum
	{
		get
		{
			return this.drillUnitNum;
		}
		// Clamps the value to 1..maxDrillUnitNum, writes it back into the input field and shows
		// count times unit price as the total. For example, 15 at price 20 shows 300, and 0 or any
		// negative value becomes 1.
		set
		{
			this.drillUnitNum = value;
			if (this.drillUnitNum <= 0)
			{
				this.drillUnitNum = 1;
			}
			if (this.drillUnitNum >= this.maxDrillUnitNum)
			{
				this.drillUnitNum = this.maxDrillUnitNum;
			}
			this.drill_InputField.text = string.Concat(this.drillUnitNum);
			this.drill_total_number_Text.text = string.Concat((long)(this.drillUnitNum * this.DrillUnitPrice));
		}
	}

	/// <summary>
	/// This property and the two after it repeat DrillUnitNum for types 3, 1 and 2, each with its
	/// own field, total label and price.
	/// </summary>
	public int DrillUnitNum3
	{
		get
		{
			return this.drillUnitNum3;
		}
		set
		{
			this.drillUnitNum3 = value;
			if (this.drillUnitNum3 <= 0)
			{
				this.drillUnitNum3 = 1;
			}
			if (this.drillUnitNum3 >= this.maxDrillUnitNum)
			{
				this.drillUnitNum3 = this.maxDrillUnitNum;
			}
			this.drill_InputField3.text = string.Concat(this.drillUnitNum3);
			this.drill_total_number_Text3.text = string.Concat((long)(this.drillUnitNum3 * this.DrillUnitPrice3));
		}
	}

	public int DrillUnitNum1
	{
		get
		{
			return this.drillUnitNum1;
		}
		set
		{
			this.drillUnitNum1 = value;
			if (this.drillUnitNum1 <= 0)
			{
				this.drillUnitNum1 = 1;
			}
			if (this.drillUnitNum1 >= this.maxDrillUnitNum)
			{
				this.drillUnitNum1 = this.maxDrillUnitNum;
			}
			this.drill_InputField1.text = string.Concat(this.drillUnitNum1);
			this.drill_total_number_Text1.text = string.Concat((long)(this.drillUnitNum1 * this.DrillUnitPrice1));
		}
	}

	public int DrillUnitNum2
	{
		get
		{
			return this.drillUnitNum2;
		}
		set
		{
			this.drillUnitNum2 = value;
			if (this.drillUnitNum2 <= 0)
			{
				this.drillUnitNum2 = 1;
			}
			if (this.drillUnitNum2 >= this.maxDrillUnitNum)
			{
				this.drillUnitNum2 = this.maxDrillUnitNum;
			}
			this.drill_InputField2.text = string.Concat(this.drillUnitNum2);
			this.drill_total_number_Text2.text = string.Concat((long)(this.drillUnitNum2 * this.DrillUnitPrice2));
		}
	}

	public int MaxBarracksNum
	{
		get
		{
			return this.maxBarracksNum;
		}
		// Shows the barracks' soldier capacity followed by the house limit inside a yellow
		// rich-text tag. With capacity 50 and house limit 20, the hint receives "50 +" followed by
		// a colored 20.
		set
		{
			this.maxBarracksNum = value;
			int num = GameDataManager.GetSoldiersLimitCount_House();
			string arg = string.Format(" +<color=#FFE400>{0}</color>", num);
			this.barracks_hint_Text.text = string.Format(TextConstant.barracksfightLimitHint, this.maxBarracksNum + arg);
		}
	}

	public int BarracksLvNumber
	{
		get
		{
			return this.mBarracksLvNumber;
		}
		set
		{
			this.mBarracksLvNumber = value;
			this.barracks_lv_number_Text.text = string.Concat(this.mBarracksLvNumber);
		}
	}

	/// <summary>
	/// Trains the chosen count of soldiers for the type named by the panel. The cost is count times
	/// that type's price; type 0 keeps the initial DrillUnitPrice value.
	/// </summary>
	private void Click_Drill(GameObject goType)
	{
		int num = int.Parse(goType.name);
		int num2 = 0;
		int price = this.DrillUnitPrice;
		switch (num)
		{
		case 0:
			num2 = this.DrillUnitNum;
			break;
		case 1:
			num2 = this.DrillUnitNum1;
			price = this.DrillUnitPrice1;
			break;
		case 2:
			num2 = this.DrillUnitNum2;
			price = this.DrillUnitPrice2;
			break;
		case 3:
			num2 = this.DrillUnitNum3;
			price = this.DrillUnitPrice3;
			break;
		}
		// While the guide is running, training is free: there is no gold check, no deduction and
		// no tracking.
		if (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide)
		{
			// Fails with a reminder and changes nothing when the cost exceeds the player's gold.
			// For example, 40 soldiers at price 30 cost 1200, so a player with 1199 gold is
			// refused.
			if (num2 * price > GameMain.player.goldCoin)
			{
				UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
				return;
			}
			GameMain.player.DelGoldCoin(num2 * price);
			MtaForGame.TrackCoinsPrice("DrillUnit", num2 * price);
		}
		// The panel index doubles as the index into the player's soldier upgrade instances.
		SoldierUpgradeInstance soldierUpgradeInstance = GameMain.player.soldierUpgradeInstances[num];
		soldierUpgradeInstance.AddCount(num2);
		this.OccupationTabSelectHandler(num);
		// Raises the soldier level to the barracks level but never lowers it.
		if (soldierUpgradeInstance.Level < this.curStructure.structureData.level)
		{
			soldierUpgradeInstance.Level = this.curStructure.structureData.level;
		}
		switch (num)
		{
		case 0:
			this.txtTotalCount.text = soldierUpgradeInstance.SoldierCount.ToString();
			break;
		case 1:
			this.txtTotalCount1.text = soldierUpgradeInstance.SoldierCount.ToString();
			break;
		case 2:
			this.txtTotalCount2.text = soldierUpgradeInstance.SoldierCount.ToString();
			break;
		case 3:
			this.txtTotalCount3.text = soldierUpgradeInstance.SoldierCount.ToString();
			break;
		}
		// Reports the trained amount for this type, one drill action for this type, and the amount
		// again under index 4.
		QuestionManager.Instance.AddDrillSoldierCount(num, num2);
		QuestionManager.Instance.AddDrillCount(num, 1);
		QuestionManager.Instance.AddDrillSoldierCount(4, num2);
	}

	/// <summary>
	/// Resets the selected type's count to 1 and refreshes that tab.
	/// </summary>
	private void Click_DrillMin(GameObject goType)
	{
		int num = int.Parse(goType.name);
		switch (num)
		{
		case 0:
			this.DrillUnitNum = 1;
			break;
		case 1:
			this.DrillUnitNum1 = 1;
			break;
		case 2:
			this.DrillUnitNum2 = 1;
			break;
		case 3:
			this.DrillUnitNum3 = 1;
			break;
		}
		this.OccupationTabSelectHandler(num);
	}

	/// <summary>
	/// Sets the count to as many soldiers as the player's gold can buy, capped at maxDrillUnitNum.
	/// For example, 2500 gold at price 30 gives 83. If nothing is affordable, the setter raises the
	/// count to 1. During the guide, type 0 is set to 30 regardless.
	/// </summary>
	private void Click_DrillMax(GameObject goType)
	{
		int num = GameMain.player.goldCoin;
		int num2 = int.Parse(goType.name);
		int num3;
		switch (num2)
		{
		case 0:
			num3 = Convert.ToInt32(num / this.DrillUnitPrice);
			this.DrillUnitNum = ((num3 <= this.maxDrillUnitNum) ? num3 : this.maxDrillUnitNum);
			if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
			{
				this.DrillUnitNum = 30;
			}
			break;
		case 1:
			num3 = Convert.ToInt32(num / this.DrillUnitPrice1);
			this.DrillUnitNum1 = ((num3 <= this.maxDrillUnitNum) ? num3 : this.maxDrillUnitNum);
			break;
		case 2:
			num3 = Convert.ToInt32(num / this.DrillUnitPrice2);
			this.DrillUnitNum2 = ((num3 <= this.maxDrillUnitNum) ? num3 : this.maxDrillUnitNum);
			break;
		case 3:
			num3 = Convert.ToInt32(num / this.DrillUnitPrice3);
			this.DrillUnitNum3 = ((num3 <= this.maxDrillUnitNum) ? num3 : this.maxDrillUnitNum);
			break;
		}
		this.OccupationTabSelectHandler(num2);
	}

	/// <summary>
	/// Lowers the count by 10. The setter floors it at 1, so a count of 5 becomes 1.
	/// </summary>
	private void Click_DrillReduce(GameObject goType)
	{
		int num = int.Parse(goType.name);
		switch (num)
		{
		case 0:
			this.DrillUnitNum -= 10;
			break;
		case 1:
			this.DrillUnitNum1 -= 10;
			break;
		case 2:
			this.DrillUnitNum2 -= 10;
			break;
		case 3:
			this.DrillUnitNum3 -= 10;
			break;
		}
		this.OccupationTabSelectHandler(num);
	}

	/// <summary>
	/// Adds 10 only when the count is below the cap and the larger order is still affordable. For
	/// example, count 5 at price 20 with 300 gold gives 15 × 20 = 300, so the count becomes 15. At
	/// 995 the count rises to 1005, and the setter caps it at 999.
	/// </summary>
	private void Click_DrillAdd(GameObject goType)
	{
		int num = int.Parse(goType.name);
		int num2 = 0;
		int price = this.DrillUnitPrice;
		switch (num)
		{
		case 0:
			num2 = this.DrillUnitNum;
			break;
		case 1:
			num2 = this.DrillUnitNum1;
			price = this.DrillUnitPrice1;
			break;
		case 2:
			num2 = this.DrillUnitNum2;
			price = this.DrillUnitPrice2;
			break;
		case 3:
			num2 = this.DrillUnitNum3;
			price = this.DrillUnitPrice3;
			break;
		}
		if (num2 < this.maxDrillUnitNum && (num2 + 10) * price <= GameMain.player.goldCoin)
		{
			switch (num)
			{
			case 0:
				this.DrillUnitNum += 10;
				break;
			case 1:
				this.DrillUnitNum1 += 10;
				break;
			case 2:
				this.DrillUnitNum2 += 10;
				break;
			case 3:
				this.DrillUnitNum3 += 10;
				break;
			}
		}
		this.OccupationTabSelectHandler(num);
	}

	/// <summary>
	/// Common refresh after any tab change or drill action. It highlights the background for occ,
	/// records occ as CurrentTabIndex, refreshes that type's stored price, then redraws stats,
	/// model, power label and value, and the soldier level. occ must be a valid index into
	/// soldierUpgradeInstances.
	/// </summary>
	private void OccupationTabSelectHandler(int occ)
	{
		if (this.occBgArr != null && this.occBgArr.Length > 0)
		{
			for (int i = 0; i < this.occBgArr.Length; i++)
			{
				this.occBgArr[i].SetActive(occ == i);
			}
		}
		int num = 0;
		string text = string.Empty;
		int num2 = 0;
		SoldierUpgradeInstance soldierUpgradeInstance = GameMain.player.soldierUpgradeInstances[occ];
		GameSoldierUpgradeTemplate template = soldierUpgradeInstance.GetTemplate();
		this.CurrentTabIndex = occ;
		switch (occ)
		{
		case 0:
			this.DrillUnitPrice = template.price;
			num = soldierUpgradeInstance.Level;
			text = TextConstant.barrackspowerlabels[0];
			num2 = template.GetSoldierData().power;
			break;
		case 1:
			this.DrillUnitPrice1 = template.price;
			num = soldierUpgradeInstance.Level;
			text = TextConstant.barrackspowerlabels[1];
			num2 = template.GetSoldierData().power;
			break;
		case 2:
			this.DrillUnitPrice2 = template.price;
			num = soldierUpgradeInstance.Level;
			text = TextConstant.barrackspowerlabels[2];
			num2 = template.GetSoldierData().power;
			break;
		case 3:
			this.DrillUnitPrice3 = template.price;
			num = soldierUpgradeInstance.Level;
			text = TextConstant.barrackspowerlabels[3];
			num2 = template.GetSoldierData().power;
			break;
		}
		this.SetProperties(template);
		this.SetSoldierModel((GameConfig.SoldierType)occ);
		this.fighting_title_Text.text = text;
		this.fighting_name_Text.text = string.Concat(num2);
		this.lv_number_Text.text = num.ToString();
	}

	private void Click_HelpButton()
	{
		UIManager.Instance.OpenUI("UI_build_barracks_info");
	}

	/// <summary>
	/// Blocks the upgrade with a reminder while an upgrade animation is running or when the
	/// barracks is at its level limit. Otherwise it opens the upgrade panel first and then passes
	/// it this barracks' data.
	/// </summary>
	private void Click_UpdateButton()
	{
		if (this.curStructure.IsUpgradingAnimState())
		{
			UIManager.Instance.ShowRemind(TextConstant.StructureUpgrading);
		}
		else if (this.curStructure.IsLimitLevel())
		{
			UIManager.Instance.ShowRemind(TextConstant.StructureLimitLevel);
		}
		else
		{
			UIManager.Instance.OpenUI("UI_build_hh_update");
			UI_build_hh_update.Instance.Init(this.curStructure.structureData);
		}
	}

	private void Click_Close()
	{
		UIManager.Instance.CloseUI("UI_build_barracks");
	}
}
