/*
 * Routes touch gestures on the town map. A tap becomes a grid cell and then either moves the
 * building being placed, opens the gift on a friend's town hall, picks up a building in editor
 * mode, or selects a building and opens its panel. A drag either carries the building being placed
 * or pans the camera, and a pinch zooms. Calls share three pieces of state: the focused building,
 * whether one is held in editor mode, and a flag fixed at the start of each drag.
 * SetMapModleEditorState switches the editor UI and, when editor mode is turned off, drops the
 * selection and returns the game to the normal state.
 */
using UnityEngine;

/// <summary>
/// 城镇平时的手势：点建筑打开它的界面，拖动平移地图，捏合缩放（漂浮宝箱自己接收点击）。
/// 编辑模式（IsMpaEdiorMode）下点建筑选中它来移动，再点格子或拖动把它搬过去
/// </summary>
public class MapControl : IControl
{
    /// <summary>
    /// Created lazily on first access and kept in a static field; this is a plain object, not a
    /// scene component.
    /// </summary>
    private static MapControl instance;
    public static MapControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MapControl();
            }
            return instance;
        }
    }

    /// <summary>
    /// Select changes this building, and a tap on empty ground clears it.
    /// </summary>
    public Structure CurrentSelBuild;
    /// <summary>
    /// PickUp sets this; only turning editor mode off here resets it.
    /// </summary>
    public bool IsHasSelect;
    public bool IsMpaEdiorMode;

    /// <summary>
    /// Set once in the Started phase of a drag and kept until Ended or Detach. A drag that starts
    /// off the held building keeps panning even if the finger later passes over it.
    /// </summary>
    private bool dragBuilding;

    public void SetMapModleEditorState(bool state)
    {
        IsMpaEdiorMode = state;
        if (UIManager.Instance != null)
        {
            UIManager.Instance.ShowCloseEditorBtton(state);
            UIManager.Instance.SetHideUIByEditorMode(state);
            if (state)
            {
                UIManager.Instance.ShowBuilingBtns();
            }
            else
            {
                UIManager.Instance.HideBuilingBtns();
            }
        }
        if (!state)
        {
            IsHasSelect = false;
            // Leaving editor mode removes the focus but keeps the CurrentSelBuild reference.
            if (CurrentSelBuild != null)
            {
                CurrentSelBuild.SetFocus(false);
            }
            if (GameMain.Instance != null)
            {
                GameMain.Instance.eGameState = GameMain.EGameState.Normal;
            }
        }
    }

    /// <summary>
    /// 格子上的建筑（只找自己的场景）
    /// </summary>
    public Structure FindStructure(Vector2 mapPos)
    {
        // In a friend's scene this returns null, so taps there go only through the town-hall check
        // in OnTap.
        if (!MapBuildingManager.Instance.IsMyScene || GameDataManager.gameData == null)
        {
            return null;
        }
        // The cast truncates, so (3.7, 5.2) is tested as cell (3, 5).
        int x = (int)mapPos.x;
        int y = (int)mapPos.y;
        foreach (StructureData data in GameDataManager.buildings)
        {
            Structure s = data.GetStructure();
            if (s == null)
            {
                continue;
            }
            // The anchor cell is checked before the footprint cells, and the first building in
            // list order that matches wins.
            if (data.mapX == x && data.mapY == y)
            {
                return s;
            }
            foreach (Vector3Int grid in s.GetGridsMapPosition())
            {
                if (grid.x == x && grid.y == y)
                {
                    return s;
                }
            }
        }
        return null;
    }

    void Select(Structure structure)
    {
        // Focus is turned off only for a different building, so tapping the same building again
        // keeps its focus.
        if (CurrentSelBuild != null && CurrentSelBuild != structure)
        {
            CurrentSelBuild.SetFocus(false);
        }
        CurrentSelBuild = structure;
        structure.SetFocus(true);
    }

    /// <summary>
    /// 编辑模式下拿起一栋建筑：清掉它占的格子，进入摆放状态，打开摆放面板
    /// </summary>
    void PickUp(Structure structure)
    {
        Select(structure);
        // Its footprint cells are marked as empty ground before the move starts, so the cells it
        // stands on count as free while it is carried.
        MapBuildingManager.Instance.SetBuildingGridFlag(structure.GetGridsMapPosition(), (int)MapTileFlag.MAPFLAG_NORMAL);
        // Keeps the facing from before the move.
        structure.structureData.lastDirection = structure.structureData.direction;
        structure.SetControlState_Edit();
        structure.CheckCanPutState();
        GameMain.Instance.SetGameState(GameMain.EGameState.Edit, structure);
        IsHasSelect = true;
        // The building buttons are hidden through the callback passed to OpenUI.
        UIManager.Instance.OpenUI(UI_BuildingOption.UINAME, UIManager.Instance.HideBuilingBtns);
        UI_BuildingOption.Instance.Init(true);
    }

    public void Detach()
    {
        dragBuilding = false;
    }

    public void OnTap(TapGesture gesture)
    {
        // Taps that land on UI are ignored, so a button press does not also act on the map.
        if (GameMain.IsPointerOverUIObject(gesture.Position))
        {
            return;
        }
        Vector2 mapPos = GameMain.Instance.MouseGridCoOrds(gesture);
        // While a building is being placed, every map tap moves it to the tapped cell, and no
        // selection logic runs.
        if (BuildControl.Instance.IsEditing)
        {
            BuildControl.Instance.MoveTo(mapPos);
            return;
        }

        if (!MapBuildingManager.Instance.IsMyScene)
        {
            Shizhengting friendHall = GameDataManager.friendTownHall;
            // In a friend's town, only the exact anchor cell of their town hall reacts.
            if (friendHall != null && friendHall.structureData.mapX == (int)mapPos.x && friendHall.structureData.mapY == (int)mapPos.y)
            {
                friendHall._FriendGiftbag.ClickGift();
            }
            return;
        }

        Structure structure = FindStructure(mapPos);
        if (structure == null)
        {
            if (CurrentSelBuild != null)
            {
                CurrentSelBuild.SetFocus(false);
                CurrentSelBuild = null;
            }
            return;
        }
        if (IsMpaEdiorMode)
        {
            // A building in its preview animation or currently gathering cannot be picked up.
            if (!structure.IsPreviewAnimState() && !structure.IsGather())
            {
                PickUp(structure);
            }
            return;
        }
        Select(structure);
        OpenBuildingUI(structure);
    }

    /// <summary>
    /// 没有界面名的建筑显示信息面板；有自己脚本的建筑走它的 OpenStructureUI，
    /// 其余建好的建筑按模板的界面名打开
    /// </summary>
    void OpenBuildingUI(Structure structure)
    {
        if (!structure.structureData.CanOpenInfoUI())
        {
            return;
        }
        string uiName = structure.structureData.GetBuildingTemplate().UIName;
        // Subclasses of Structure, buildings not in the normal animation state, and templates with
        // no UI name all use the building's own OpenUI. For example, a plain Structure in the
        // normal state with UIName "UI_build_production" falls through to OpenProductUI.
        if (structure.GetType() != typeof(Structure) || !structure.IsNormalAnimState() || string.IsNullOrEmpty(uiName))
        {
            structure.OpenUI();
            return;
        }
        // This gate applies only to template panels, not to the OpenUI path above.
        if (!UIManager.Instance.CanClickBuilding)
        {
            return;
        }
        if (uiName == "UI_build_production")
        {
            UIManager.Instance.OpenProductUI(structure);
            return;
        }
        if (uiName == "UI_build_factory")
        {
            UIManager.Instance.OpenFactoryUI(structure);
            return;
        }
        // The panel opens first and is then initialised with the building; names not listed below
        // open without Init.
        UIManager.Instance.OpenUI(uiName);
        switch (uiName)
        {
            case UI_build_warehouse.UINAME:
                UI_build_warehouse.Instance.Init(structure);
                break;
            case "UI_build_barracks":
                UI_build_barracks.Instance.Init(structure);
                break;
            case UI_build_business.UI_NAME:
                UI_build_business.Instance.Init(structure);
                break;
            case UI_build_smithy.UINAME:
                UI_build_smithy.Instance.Init(structure);
                break;
        }
    }

    public void OnDoubleTap(TapGesture gesture)
    {
    }

    public void OnLongPress(LongPressGesture gesture)
    {
    }

    /// <summary>
    /// 从摆放中的建筑上开始拖动就搬建筑，否则平移地图
    /// </summary>
    public void OnDrag(DragGesture gesture)
    {
        Vector2 mapPos = GameMain.Instance.MouseGridCoOrds(gesture);
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            // FindEditing compares only the anchor cell, so a drag must start on the held
            // building's anchor to carry it.
            dragBuilding = BuildControl.Instance.IsEditing && FindEditing(mapPos);
        }
        if (dragBuilding)
        {
            // The building follows the cell under the finger on every phase, including the Ended
            // frame.
            BuildControl.Instance.MoveTo(mapPos);
            if (gesture.Phase == ContinuousGesturePhase.Ended)
            {
                dragBuilding = false;
            }
            return;
        }
        CameraControl.Instance.OnMove(gesture);
    }

    bool FindEditing(Vector2 mapPos)
    {
        Structure building = BuildControl.Instance.CurrentSelBuild;
        return building.structureData.mapX == (int)mapPos.x && building.structureData.mapY == (int)mapPos.y;
    }

    public void OnPinch(PinchGesture gesture)
    {
        CameraControl.Instance.PinchZoom(gesture);
    }
}
