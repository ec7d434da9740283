/*
 * Opens the business UI by name and then passes this structure to that UI's Init.
 */
using UnityEngine;

public class Tianpindian : Structure {

	void Start()
	{

	}

	public override void OpenStructureUI ()
	{
		UIManager.Instance.OpenUI("UI_build_business");
		UI_build_business.Instance.Init(this);
	}
}
