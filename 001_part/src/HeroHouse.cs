using UnityEngine;

/// <summary>
/// 英雄屋
/// </summary>
public class HeroHouse :Structure
{
    // Use this for initialization
    void Start ()
    {
		
	}

    /// <summary>
    /// Init is called on UI_build_herohouse.Instance after OpenUI, so the window has to be opened
    /// first.
    /// </summary>
    public override void OpenStructureUI()
    {
        UIManager.Instance.OpenUI("UI_build_herohouse");
        UI_build_herohouse.Instance.Init(structureData);
    }
}
