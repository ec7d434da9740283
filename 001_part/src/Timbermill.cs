/*
 * Drives a timber building whose wood objects, one per produce item, show growth stages based on
 * production progress. Start hooks frame events on each wood's first armature and relays them to
 * the farmer armature. Progress updates pick stage 0 to 3 from the remaining progress, and
 * gathering plays stage 4. Switching items first activates only the current wood object and stops
 * every armature.
 */
using UnityEngine;
using DragonBones;

public class Timbermill : Structure
{
	//大树种类动画名和对应下标的索引
	string[] farmAnimationNames = new string[]{"act_Build_TM_normal","act_Build_TM_working"};

	public UnityArmatureComponent farmer,timbermill;
	public GameObject [] woods;
	void Start()
	{
		for(int i=0;i<woods.Length;i++)
		{
			// Only the first armature found under each wood object sends frame events, so an empty
			// child list throws here.
			woods[i].GetComponentsInChildren<UnityArmatureComponent>()[0].AddEventListener("frameEvent",frame_event);
		}
	}
	private void frame_event(string type,EventObject evt)
	{
		// The event name, with the fixed marker text removed, is used as the farmer's animation
		// name.
		string tmpName = evt.name.Replace("播放动画","");
		// Restarts the farmer only when the animation name changes, so repeated events do not
		// reset a clip that is already running.
		if(farmer!=null && farmer.animation.lastAnimationName!=tmpName)
		{
			farmer.animation.Play(tmpName,-1);
		}
	}


	//重写资源动画播放的起始点
	public override void CheckAnimagionStartProduceRun ()
	{
		// Stops every wood armature before the stage is chosen again, so each new production run
		// starts from a fresh stage clip.
		for(int i=0;i<woods.Length;i++)
		{
			foreach(UnityArmatureComponent arm in woods[i].GetComponentsInChildren<UnityArmatureComponent>())
			{
				if(arm!=null && arm.animation!=null)
					arm.animation.Stop();
			}
		}
		UpdateProduceAnimation();
	}																																													


	//资源生产进度变化更新动画表现
	public override void UpdateProduceAnimation ()
	{		
		//开始加载动画 进度条取值[0 , 1]
		float rate = GetProgressRate();
		//不同阶段长度大小设置
		int tmpIndex = (int)(4 * (1-rate));		
		// Only a rate of 0 or less makes the index 4, and then the method returns without changing
		// any animation.
		if(tmpIndex>3)
		{
			tmpIndex = 3;
			return;
		}
		GameObject obj = woods[CurrentProduceItemIndex];

		// Runs only when the item has just changed: it shows the matching wood object, hides the
		// others and stops their armatures.
		if(obj.activeSelf==false)
		{
			for(int i=0;i<woods.Length;i++)
			{
				woods[i].SetActive(i==CurrentProduceItemIndex);
				foreach(UnityArmatureComponent arm in woods[i].GetComponentsInChildren<UnityArmatureComponent>())
				{
					if(arm!=null && arm.animation!=null)
						arm.animation.Stop();
				}
			}
		}

		for(int i=0;i<obj.transform.childCount;i++)
		{
		 	UnityArmatureComponent arm = obj.transform.GetChild(i).GetComponent<UnityArmatureComponent>();
		 	if(arm!=null && arm.animation!=null)
		 	{
		 		// The clip name is the armature name plus "_working_" plus the stage number, so
		 		// every direct child armature needs clips 0 to 3.
		 		arm.animation.GotoAndPlayByFrame(arm.armatureName+"_working_"+tmpIndex.ToString());
			}
		}
	}


	public override void PlayGatherAnimation ()
	{
		GameObject obj = woods[CurrentProduceItemIndex];
		if(obj.activeSelf==false)
		{
			for(int i=0;i<woods.Length;i++)
			{
				woods[i].SetActive(i==CurrentProduceItemIndex);
				foreach(UnityArmatureComponent arm in woods[i].GetComponentsInChildren<UnityArmatureComponent>())
				{
					if(arm!=null && arm.animation!=null)
						arm.animation.Stop();
				}
			}
		}

		var array = obj.GetComponentsInChildren<UnityArmatureComponent>();
		for(int i=0;i<array.Length;i++)
		{
			if(array[i]!=null)
			{
				// The stage 4 gather clip is optional and plays only on armatures that define it.
				string tmpAnim = array[i].armatureName+"_working_4";
				if(array[i].animation.animationNames.Contains(tmpAnim))
				{
					array[i].animation.Play(tmpAnim);
				}
			}
		}
	}




	public override void OpenStructureUI ()
	{
		UIManager.Instance.OpenProductUI(this);
	}
}
