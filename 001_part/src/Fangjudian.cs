/*
 * Structure that opens the business window, then initializes it with itself.
 */
using UnityEngine;
using DragonBones;

public class Fangjudian : Structure {
	void Start () {
	}
    public override void OpenStructureUI()
    {
        UIManager.Instance.OpenUI("UI_build_business");
        UI_build_business.Instance.Init(this);
    }
}
