/*
 * Opens the smithy UI by name and then passes this structure to that UI's Init.
 */
using UnityEngine;

public class Tiejiangpu : Structure
{

	void Start()
	{		
	}

	public override void OpenStructureUI ()
	{
		UIManager.Instance.OpenUI("UI_build_smithy");
		UI_build_smithy.Instance.Init(this);
	}
}
