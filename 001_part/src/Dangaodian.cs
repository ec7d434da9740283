/*
 * Building that opens the shared business window first, then initializes it with this structure.
 */
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class Dangaodian : Structure {

	// Use this for initialization
	void Start () {
	
	}
    public override void OpenStructureUI()
    {
        UIManager.Instance.OpenUI("UI_build_business");
        UI_build_business.Instance.Init(this);
    }
}
