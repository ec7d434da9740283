/*
 * Edits roads on the map grid from FingerGestures input by converting taps and drags to grid
 * cells. In creation mode a cell extends or trims the road being laid out in UI_MainMenu_Bottom's
 * roadList, and in deletion mode it marks existing road nodes for removal. When neither mode is
 * on, drags pan the camera instead. A single shared instance is reached through Instance, and
 * Attach clears both modes and registers that instance with ControlManager. Each edit drag is tied
 * to the finger that started it until its Ended phase.
 */
using UnityEngine;

public class RoadControl : IControl
{
    #region Data
    private Vector2 dragStartPos;
    private Vector3 _prevPosition;
    private Vector3 startMousePosition;

    private bool isDeleteRoad = false;
    private bool isCreatingRoad = false;

    #endregion

    #region Public
    /// <summary>
    /// Marker object for the road currently being laid. It is created on the first placed cell,
    /// moved to each accepted cell, and destroyed when IsCreate is set to false.
    /// </summary>
    public GameObject roadFlag;

    public bool IsDelete
    {
        set
        {
            isDeleteRoad = value;
        }
    }

    /// <summary>
    /// Turning creation off destroys roadFlag. Unity's overloaded null check then treats the
    /// destroyed object as null, which lets the next road create a new marker.
    /// </summary>
    public bool IsCreate
    {
        set
        {
            isCreatingRoad = value;
            if (!isCreatingRoad && roadFlag != null)
            {
                Object.Destroy(roadFlag);
            }
        }
    }

    #endregion
    
    #region Instance
    private static RoadControl control;
    /// <summary>
    /// Created on first access and shared by every caller, since the constructor is private.
    /// </summary>
    public static RoadControl Instance
    {
        get
        {
            if (control == null)
            {
                control = new RoadControl();
            }
            return control;
        }
    }
    #endregion

    #region 成员变量

    /// <summary>
    /// Index of the finger that began the current edit drag, or -1 when there is none; Updated
    /// phases from any other finger are ignored.
    /// </summary>
    private int dragFingerIndex = -1;

    /// <summary>
    /// 当前道路等级信息，在玩家没有点击道路按钮的时候为-1
    /// </summary>
    public int CurrentRoadLevel = -1;

    #endregion

    private RoadControl()
    {
    }


    public void Attach()
    {
        IsCreate = false;
        IsDelete = false;
        ControlManager.Instance.ControlAttach(this);
    }

    public void Detach()
    {
        IsCreate = false;
        IsDelete = false;
    }

    #region Helper
    /// <summary>
    /// Handles the first cell of a tap or drag. In delete mode it marks the road node under pos and
    /// hands it to the bottom menu. In create mode it starts a road only where CanBuild allows and
    /// the gold check passes, and the gold check is skipped while UI_Guide exists.
    /// </summary>
    private void EditRoadStart(Gesture gesture, Vector2 pos)
    {
        if (isDeleteRoad)
        {
            RoadNode roadNode = GameDataManager.GetRoadNode(pos);
            if (roadNode != null)
            {
                roadNode.SetDestroyState();
                UI_MainMenu_Bottom.Instance.AddRoadNode(roadNode);
            }
        }
        else
        {
            if (isCreatingRoad)
            {
                if (!MapBuildingManager.Instance.CanBuild(pos))
                {
                    return;
                }
                if (!hadEnoughMoney() && UI_Guide.Instance == null)
                    return;
                MapBuildingManager.Instance.GetMapGridFlag(pos);
                // The marker is created only once per road; while it exists, a tap adds nothing
                // here and EditRoad extends the road instead.
                if (null == roadFlag)
                {
                    var spriteName=MapBuildingManager.Instance.GetRoadSpriteName(CurrentRoadLevel, "9999");
                    // The first cell goes into roadList here, which gives EditRoad a roadList.Last
                    // to measure adjacency from.
                    var obj = UI_MainMenu_Bottom.Instance.roadList.AddLast("0000", pos);
                    roadFlag = GameObject.Instantiate(ResourcesManager.GetRoadSprite(spriteName));
                    roadFlag.GetComponent<RoadSignCheck>().MapPos = pos;
                    roadFlag.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY((int)pos.x,(int)pos.y);
                    roadFlag.transform.SetParent(MapBuildingManager.Instance.GetStructureParent());
                    roadFlag.GetComponent<RoadSignCheck>().CheckSigns();
                }
            }
        }
        if (!isCreatingRoad)
        {
            // Outside create mode, the drag origin is stored as the map position minus the touched
            // world point, together with the screen position of the touch.
            this.dragStartPos = (Vector2)(MapBuildingManager.Instance.MapPosition -
                                Camera.main.ScreenToWorldPoint(gesture.Position));
            this._prevPosition = gesture.Position;
            this.startMousePosition = gesture.Position;
        }
    }

    /// <summary>
    /// Returns true when the price of the road laid so far does not exceed the player's goldCoin,
    /// or when the bottom menu is absent. For example, a price of 120 with 100 gold returns false.
    /// </summary>
    private bool hadEnoughMoney()
    {
        if (UI_MainMenu_Bottom.Instance != null)
        {
            if (UI_MainMenu_Bottom.Instance.GetCurRoadListPrice() > GameMain.player.goldCoin)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Handles each Updated drag step. Delete mode marks every road node the finger passes over.
    /// Create mode either extends the road by one adjacent cell or, on an unbuildable cell flagged
    /// 1 that matches the node before the last, steps back by deleting the last node.
    /// </summary>
    private void EditRoad(Gesture gesture, Vector2 pos)
    {
        if(isDeleteRoad)
        {
            RoadNode roadNode = GameDataManager.GetRoadNode(pos);
            if (roadNode != null)
            {
                roadNode.SetDestroyState();
                UI_MainMenu_Bottom.Instance.AddRoadNode(roadNode);
            }
        } else if (isCreatingRoad )
        {
            if (MapBuildingManager.Instance.CanBuild(pos))
            {
                // If no marker exists yet, this cell starts the road as in EditRoadStart, and
                // nothing more is done for this step.
                if (null == roadFlag)
                {
                    var spriteName = MapBuildingManager.Instance.GetRoadSpriteName(CurrentRoadLevel, "9999");
                    var obj = UI_MainMenu_Bottom.Instance.roadList.AddLast("0000", pos);
                    roadFlag = GameObject.Instantiate(ResourcesManager.GetRoadSprite(spriteName));
                    roadFlag.GetComponent<RoadSignCheck>().MapPos = pos;
                    roadFlag.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY((int)pos.x, (int)pos.y);
                    roadFlag.transform.SetParent(MapBuildingManager.Instance.GetStructureParent());
                    roadFlag.GetComponent<RoadSignCheck>().CheckSigns();
                    return;
                }

                if (UI_MainMenu_Bottom.Instance != null)
                {
                    var lastpos = UI_MainMenu_Bottom.Instance.roadList.Last.roadNodeSerialize.MapPos();
                    var dx = lastpos.x - (int)pos.x;
                    var dy = lastpos.y - (int)pos.y;
                    MonoBehaviour.print($">>>>>>>>>>>>>>>: {dx} {dy}");
                    // Only straight steps of one cell are accepted. With the last node at (3,4),
                    // pos (4,4) gives dx -1 and dy 0 and is kept; (4,5) gives -1 and -1 and is
                    // rejected as diagonal; (5,4) gives dx -2 and is rejected.
                    if ((Mathf.Abs(dx) >= 1 && Mathf.Abs(dy) >= 1) || (Mathf.Abs(dx) > 1 || Mathf.Abs(dy) > 1))
                    {
                        return;
                    }
                }

                roadFlag.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY((int)pos.x, (int)pos.y);
                roadFlag.GetComponent<RoadSignCheck>().MapPos = pos;
                UI_MainMenu_Bottom.Instance.roadList.AddLast("0000", pos);
            }
            else
            {
                int flag = MapBuildingManager.Instance.GetMapGridFlag(pos);
                if (flag == 1)
                {
                    // Backtracking applies only when the node before the last exists and is not
                    // the first node, so the first segment of a road cannot be undone by dragging
                    // back.
                    if (UI_MainMenu_Bottom.Instance.roadList.Last != null && UI_MainMenu_Bottom.Instance.roadList.Last.PreviousNode!= UI_MainMenu_Bottom.Instance.roadList.First
                        && UI_MainMenu_Bottom.Instance.roadList.Last.PreviousNode != null)
                    {
                        if ((int)pos.x == UI_MainMenu_Bottom.Instance.roadList.Last.PreviousNode.roadNodeSerialize.mapX &&
                        (int)pos.y == UI_MainMenu_Bottom.Instance.roadList.Last.PreviousNode.roadNodeSerialize.mapY)
                        {
                            roadFlag.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY((int)pos.x, (int)pos.y);
                            roadFlag.GetComponent<RoadSignCheck>().MapPos = pos;
                            UI_MainMenu_Bottom.Instance.roadList.Delete(UI_MainMenu_Bottom.Instance.roadList.Last);
                        }
                    }
                }
            }
            // Re-runs the marker's CheckSigns after every create-mode step, including steps that
            // were rejected.
            if (roadFlag != null)
            {
                roadFlag.GetComponent<RoadSignCheck>().CheckSigns();
            }
        }
    }
    #endregion

    #region FingerGestures 回调
    public void OnTap(TapGesture gesture)
    {
        // Taps outside the map are dropped before any editing.
        Vector2 pos = GameMain.Instance.MouseGridCoOrds(gesture);
        if (!MapBuildingManager.Instance.InMap(pos))
            return;
        Debugger.Log("OnTapOnTapOnTap.OnTap.OnTap", Debugger.DebuggerColor.Blue);
        EditRoadStart(gesture, pos);
    }

    public void OnDoubleTap(TapGesture gesture)
    {

    }

    public void OnDrag(DragGesture gesture)
    {
        FingerGestures.Finger finger = gesture.Fingers[0];
        Vector2 pos = GameMain.Instance.MouseGridCoOrds(gesture);
        // The InMap test comes before the mode test, so a drag over a cell outside the map neither
        // edits nor pans the camera for that frame.
        if (!MapBuildingManager.Instance.InMap(pos))
            return;
        if (!isCreatingRoad && !isDeleteRoad)
        {
            CameraControl.Instance.OnMove(gesture);
        }
        else
        {
            if (gesture.Phase == ContinuousGesturePhase.Started)
            {
                // Records the finger that began the drag, so Updated phases from a second finger
                // cannot extend the road.
                dragFingerIndex = finger.Index;
                Debugger.Log("ContinuousGesturePhase.StartedContinuousGesturePhase.Started", Debugger.DebuggerColor.Red);
                EditRoadStart(gesture, pos);
            }
            else if (gesture.Phase == ContinuousGesturePhase.Updated)
            {
                if (finger.Index != dragFingerIndex)
                    return;
                if (isCreatingRoad || isDeleteRoad)
                {
                    // In create mode the road stops advancing while its price exceeds the player's
                    // gold; deletion has no such limit.
                    if (isCreatingRoad && !hadEnoughMoney())
                        return;
                    EditRoad(gesture, pos);
                }
            }
            else if (gesture.Phase == ContinuousGesturePhase.Ended)
            {
                dragFingerIndex = -1;
                // When the finger lifts, the drag origin is reset to (-1,-1) and map scrolling and
                // dragging are enabled again.
                this.dragStartPos = new Vector2(-1, -1);
                MapBuildingManager.Instance.canScroll = true;
                MapBuildingManager.Instance.IsDragMap = false;
            }
        }
    }

    public void OnLongPress(LongPressGesture gesture)
    {
    }

    public void OnPinch(PinchGesture gesture)
    {
    }
    #endregion
}
