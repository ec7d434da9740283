/*
 * Runs a timed tree-cutting action on a gatherable structure. OpenStructureUI checks the level,
 * guide, concurrency and bag-space rules, takes one slot of the shared
 * GameDataManager.limitGatherCount, builds the progress widget on first use and starts it through
 * SetLoadingState. updateOwn then advances the timer each frame while isUpdate is set. Once the
 * elapsed time passes upgradeTime, it pays out the template's produce items, saves, hides the tree
 * and schedules its destruction, and releases the gather slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class Gather_Tree : Structure
{
	/// <summary>
	/// Progress widget placed under the HUD; CreatClickLoadingUI creates it the first time and
	/// later gathers on this tree reuse it.
	/// </summary>
	private Transform LoadingPre;
	private Transform selfTrans;
	/// <summary>
	/// True while the timer runs, which also makes OpenStructureUI ignore a second start on the
	/// same tree.
	/// </summary>
	private bool isUpdate = false;
	private float Loading_Time_Lmit;
	private Text time_Text;
	private Image Loading_image;
	/// <summary>
	/// currTime drives the fill bar, while currTime2 only measures the one-second steps of the
	/// countdown text.
	/// </summary>
	private float currTime = 0;
	private float currTime2 = 0;
	private float textTime;

	public override void OpenStructureUI()
	{

        //限制性等级开放
		if (structureData.GetBuildingTemplate().smallType == 54 &&
		    structureData.GetBuildingTemplate().Level > GameMain.player.OpenAreaIndex)
		{
			return;
		}
		
		if (isUpdate)
		{
			return;
		}

		if(UI_Guide.Instance != null)
		{
			// While the guide runs, a zero canGatherTreeCount makes every tree ignore taps.
			if(UI_Guide.Instance.isGuide)
			{
				//如果引导中，且砍树等于0
				if(UI_Guide.Instance.canGatherTreeCount == 0)
				{
					return;
				}
			}
			
		}

		//可同一时间砍x棵树
		if (GameDataManager.limitGatherCount >= 3)
		{
			UIManager.Instance.ShowTextRemind(string.Format(TextConstant.collectwarning, TextConstant.collecttypename[0]), 2); 
			return;
		}

		// produceCount[i] is paired with produceItems[i], so produceCount needs at least as many
		// entries as produceItems.
		List<GameItemTemplate> gameItemTemplates = structureData.GetBuildingTemplate().produceItems;
		List<int> produceCount = structureData.GetBuildingTemplate().produceCount;
		List<OnhookGrid> onhookGrids = new List<OnhookGrid>();

		for (int i = 0; i < gameItemTemplates.Count; i++)
		{
			onhookGrids.Add(new OnhookGrid()
			{
				itemId = gameItemTemplates[i].id,
				count = produceCount[i],
			});
		}

		//背包位置不足
		if (!GameMain.player.bag.CheckBagIsFull(onhookGrids))
		{
			// Reached when CheckBagIsFull returns false for the payout this tree would give.
			UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
			return;
		}

		// The slot is taken before the timer starts and given back only at completion in
		// updateOwn, so three running gathers block a fourth.
		GameDataManager.limitGatherCount++;

		Debug.Log("----------------------Tree:" + structureData.GetBuildingTemplate().GetName());
		if(LoadingPre == null)
		{
			CreatClickLoadingUI();
		}
		SetLoadingState(true);
	}

	public void CreatClickLoadingUI()
	{
		GameObject _prefab = ResourcesManager.LoadUI("salvage_time");
		GameObject clickLoading = GameObject.Instantiate(_prefab);

		LoadingPre = clickLoading.transform;
		LoadingPre.SetParent(UIManager.Instance.HudParent);
		// Children are read by sibling index (2 fill image, 3 time text, 4 caption), so the
		// prefab's child order must match.
		time_Text = LoadingPre.GetChild(3).GetComponent<Text>();
		Loading_image = LoadingPre.GetChild(2).GetComponent<Image>();
		LoadingPre.GetChild(4).GetComponent<Text>().text = TextConstant.collecting;
	}
	private void SetLoadingState(bool _state)
	{
		if (LoadingPre != null)
		{
			LoadingPre.gameObject.SetActive(_state);
			isUpdate = _state;
			// The limit and countdown are reset from the template's upgradeTime on every call,
			// including the call that stops the timer.
			Loading_Time_Lmit = textTime = structureData.GetBuildingTemplate().upgradeTime;
			time_Text.text = "00:0" +textTime;
		}
	}
	public override void updateOwn()
	{
		if (isUpdate)
		{
			if (selfTrans == null)
			{
				selfTrans = this.transform;
			}
			LoadingPre.position = Camera.main.WorldToScreenPoint(selfTrans.position);
			currTime += Time.deltaTime;
			currTime2 += Time.deltaTime;
			// For example, upgradeTime 5 and 2.5 s elapsed give fillAmount 0.5.
			Loading_image.fillAmount = currTime / Loading_Time_Lmit;
			if (currTime2>1f)
			{
				currTime2 = 0;
                textTime--;
				time_Text.text ="00:0"+textTime;
			}
			if (currTime > Loading_Time_Lmit)
			{
				currTime = 0;
                textTime = Loading_Time_Lmit;
                SetLoadingState(false);
				// The tree is hidden at once, and DestroyBuildingDelay below disposes of it.
				this.gameObject.SetActive(false);
				Debug.Log("-----------------------gather tree SUcc");

				List<GameItemTemplate> gameItemTemplates = structureData.GetBuildingTemplate().produceItems;
				List<int> produceCount = structureData.GetBuildingTemplate().produceCount;
				List<OnhookGrid> onhookGrids = new List<OnhookGrid>();

				for (int i = 0; i < gameItemTemplates.Count; i++)
				{
					onhookGrids.Add(new OnhookGrid()
					{
						itemId = gameItemTemplates[i].id,
						count = produceCount[i],
					});
				}
				for (int i = 0; i < onhookGrids.Count; i++)
				{
					int itemId = onhookGrids[i].itemId;
					int itemNum = onhookGrids[i].count;
					GameMain.player.AddBag(itemId, itemNum, false, true);

					MonoSingletion<QuestionManager>.Instance.AddEventGatherGameItem(itemId, itemNum);
				}

				GameDataManager.SavePlayerData();

				//巨魂新手引导
				if(UI_Guide.Instance != null)
				{
					//如果引导是开启的，且砍树次数等于1了，表示现在砍的是第2棵树，结束引导，设为0
					if(UI_Guide.Instance.isGuide && UI_Guide.Instance.canGatherTreeCount == 1)
					{
						UI_Guide.Instance.canGatherTreeCount = 0;
					}
				}

				GameDataManager.DestroyBuildingDelay(this);

				// This guard keeps the shared counter from going below zero.
				if(GameDataManager.limitGatherCount > 0)
				{
					GameDataManager.limitGatherCount--;
				}
			}
		}
	}
}
