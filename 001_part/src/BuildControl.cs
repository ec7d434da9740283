/*
 * Holds the building currently being placed, in a lazily created plain-object singleton. It moves
 * that building across map cells only while the building is in the editing state.
 */
using UnityEngine;

/// <summary>
/// 正在摆放（新建或移动）的建筑
/// </summary>
public class BuildControl
{
    private static BuildControl instance;
    public static BuildControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BuildControl();
            }
            return instance;
        }
    }

    public Structure CurrentSelBuild;

    public bool IsEditing
    {
        get { return CurrentSelBuild != null && CurrentSelBuild.structureData.State_Control == Structure.STATE_CONTROL_EDITING; }
    }

    /// <summary>
    /// 把摆放中的建筑移到格子上并刷新能否放下的提示
    /// </summary>
    public void MoveTo(Vector2 mapPos)
    {
        // Does nothing unless a building is being edited and the cell lies inside the map, so
        // calls made with no selection are harmless.
        if (!IsEditing || !MapBuildingManager.Instance.InMap(mapPos))
        {
            return;
        }
        Structure building = CurrentSelBuild;
        building.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY((int)mapPos.x, (int)mapPos.y);
        building.structureData.SetStructureData(mapPos, building.transform.position, building.BuildingName);
        building.CheckCanPutState();
    }
}
