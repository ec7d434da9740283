/*
 * Farm building that shows its current product through three DragonBones layers: the farm
 * armature, one crop object per product and a farmer. Crop armatures raise frame events that drive
 * the farmer's animation. Growth is drawn as one of four working frames chosen from production
 * progress, and gathering plays a fifth frame. Both of these first make sure only the current
 * product's crop object is active.
 */
using UnityEngine;
using DragonBones;

public class Farm : Structure {

    public UnityArmatureComponent farm;
    public GameObject[] crops;
    public UnityArmatureComponent farmer;
    /// <summary>
    /// Index 0 is the idle animation, so product index i maps to entry i + 1.
    /// </summary>
    string[] farmAnimationNames = new string[]
    {
        "act_Build_farm_normal",
        "act_Build_farm_wheat_working",
        "act_Build_farm_vegetable_working",
        "act_Build_farm_potatoes_working",
        "act_Build_farm_sugarcane_working",
        "act_Build_farm_cotton_working",
        "act_Build_farm_herb_working",
        "act_Build_farm_fruiter_working",
        "act_Build_farm_chili_working",
    };
	// Use this for initialization
	void Start () {
        for (int i = 0; i < crops.Length; i++)
        {
            // Only the first armature under each crop is hooked up for frame events.
            crops[i].GetComponentsInChildren<UnityArmatureComponent>()[0].AddEventListener("frameEvent", frame_event);
        }
	}

    void frame_event(string type, EventObject evt)
    {
        if(farmer != null)
        {
            // The event name minus the marker text is the farmer animation to play; repeating the
            // last one is skipped so it is not restarted mid-loop.
            string eventName = evt.name.Replace("播放动画", "");
            if (farmer != null && farmer.animation.lastAnimationName != eventName)
            {
                farmer.animation.Play(eventName);
            }
        }
    }

    public override void CheckAnimagionStartProduceRun()
    {
        farm.animation.Play(farmAnimationNames[CurrentProduceItemIndex + 1]);
        UpdateProduceAnimation();
    }

    public override void StopCurrentCropAnimation()
    {
        
        for (int i = 0; i < crops.Length; i++)
        {
            // Hides every crop but the current one while stopping all of their armatures.
            crops[i].SetActive(i == CurrentProduceItemIndex);
            UnityArmatureComponent[] crop = crops[i].GetComponentsInChildren<UnityArmatureComponent>();
            for (int j = 0; j < crop.Length; j++)
            {
                if (crop[j] != null && crop[j].animation != null)
                {
                    crop[j].animation.Stop();
                }
            }
        }
        
    }

    public override void UpdateProduceAnimation()
    {
        
        float rate = GetProgressRate();
        // The frame number counts down as progress rises: a rate of 0.3 gives 4 × 0.7 = 2.8, so
        // frame 2; a rate of 0 gives 4, which is clamped to 3.
        int animIndex = (int)(4f * (1 - rate));
        if (animIndex > 3)
        {
            animIndex = 3;
        }
        GameObject crop = crops[CurrentProduceItemIndex];
        if (!crop.activeSelf)
        {
            for (int i = 0; i < crops.Length; i++)
            {
                crops[i].SetActive(i == CurrentProduceItemIndex);
            }
        }
        
        for (int i = 0; i < crop.transform.childCount; i++)
        {
            UnityArmatureComponent a = crop.transform.GetChild(i).GetComponent<UnityArmatureComponent>();
            if (a != null && a.animation != null)
            {
                a.animation.Play(a.armatureName + "_working_" + animIndex.ToString());
            }
        }
        
    }

    public override void PlayGatherAnimation()
    {
        GameObject crop = crops[CurrentProduceItemIndex];
        if (!crop.activeSelf)
        {
            for (int i = 0; i < crops.Length; i++)
            {
                crops[i].SetActive(i == CurrentProduceItemIndex);
            }
        }
        
        UnityArmatureComponent[] cropChildrens = crop.GetComponentsInChildren<UnityArmatureComponent>();
        for (int i = 0; i < cropChildrens.Length; i++)
        {
            if (cropChildrens[i] != null)
            {
                // Frame 4 lies past the 0–3 growth range used during production.
                cropChildrens[i].animation.Play(cropChildrens[i].armatureName + "_working_" + 4);
            }
        }
    }
    public override void OpenStructureUI()
    {
        UIManager.Instance.OpenProductUI(this);
    }
}
