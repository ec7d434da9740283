/*
 * Drives a textile building's animations and UI. While producing, it plays the name one slot past
 * the current item index; when stopped, it plays the first name; when opened, it shows the factory
 * UI.
 */
using UnityEngine;

public class TextileMill : Structure
{
	string[] anims = {"act_B_TM_common_normal","act_B_TM_loom_cotton_working","act_B_TM_loom_linen_working","act_B_TM_loom_silk_working","act_B_TM_CottonMill_woolen_working","act_B_TM_curriery_leather_1_working"};	

	void Start()
	{		
	}
	//资源产生动画播放阶段
	public override void CheckAnimagionStartProduceRun ()
	{			
		// The offset of one skips entry zero, which is the stop animation, so item index 2 plays
		// the fourth name.
		buildingArmature.animation.GotoAndPlayByTime(anims[CurrentProduceItemIndex+1]);
	}
	//设置资源停止产出动画播放
	public override void SetStructureStopState ()
	{			
		if (buildingArmature!=null)
			buildingArmature.animation.GotoAndPlayByTime(anims[0]);
	}


	public override void OpenStructureUI ()
	{
		UIManager.Instance.OpenFactoryUI(this);
	}
}
