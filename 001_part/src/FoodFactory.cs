/*
 * Food factory building that plays a per-product working animation while producing, returns to the
 * idle animation when stopped, and opens the factory window for its UI.
 */
using UnityEngine;
using DragonBones;

public class FoodFactory : Structure {

	// Use this for initialization
	void Start () {
	
	}

    public override  void CheckAnimagionStartProduceRun()
    {
        // Entry 0 is the idle animation, so product index i plays entry i + 1.
        buildingArmature.animation.GotoAndPlayByTime(anims[CurrentProduceItemIndex + 1]);
    }

    public override void SetStructureStopState()
    {
        if (buildingArmature != null)
        {
            buildingArmature.animation.GotoAndPlayByTime(anims[0]);
        }
        
    }
    public override void OpenStructureUI()
    {
        UIManager.Instance.OpenFactoryUI(this);
    }

    string[] anims = new string[]
   {
        "act_Build_p_normal",
        "act_Build_p_flour_working",
        "act_Build_p_cream_working",
        "act_Build_p_sugar_working",
        "act_Build_p_dy_working",
        "act_Build_p_butter_working",
        "act_Build_p_cheese_working",
        "act_Build_p_juice_working",
        "act_Build_p_bacon_working",
       
   };
}
