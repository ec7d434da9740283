/*
 * Routes each tap, drag and pinch to the current IControl, but only once the game is past map
 * spawning and map data exists. Before each gesture, GetControl picks RoadControl while the game
 * state is road editing and MapControl otherwise. ControlAttach detaches the previous control
 * whenever the control changes.
 */
using UnityEngine;

/// <summary>
/// 接收城镇的手势（FingerGestures 的 OnTap/OnDrag/... 消息），交给当前的控制：
/// 铺路状态下是 RoadControl，其余时候是 MapControl
/// </summary>
public class ControlManager : MonoBehaviour
{
    private static ControlManager instance;
    public static ControlManager Instance
    {
        get
        {
            if (instance == null)
            {
                // AddComponent runs Awake before returning, so the new component registers itself
                // and this assignment stores the same object.
                instance = new GameObject("ControlManager").AddComponent<ControlManager>();
            }
            return instance;
        }
    }

    private IControl current;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ControlAttach(IControl control)
    {
        // Re-attaching the current control does not call Detach, so its state survives repeated
        // calls.
        if (current != null && current != control)
        {
            current.Detach();
        }
        current = control;
    }

    IControl GetControl()
    {
        bool roadEdit = GameMain.Instance != null && GameMain.Instance.GameState == GameState.roadEdit_CreateRoadState;
        if (roadEdit)
        {
            if (current != RoadControl.Instance)
            {
                //铺路/拆路按钮已经设好了 RoadControl 的模式，这里只接上它（Attach 会清掉模式）
                ControlAttach(RoadControl.Instance);
            }
        }
        else if (current == null || current == RoadControl.Instance)
        {
            ControlAttach(MapControl.Instance);
        }
        return current;
    }

    bool CanControl
    {
        get { return GameMain.Instance != null && !GameMain.Instance.IsSpawnMapsStep() && MapBuildingManager.Instance.mapdata != null; }
    }

    public void OnTap(TapGesture gesture)
    {
        if (CanControl)
        {
            GetControl().OnTap(gesture);
        }
    }

    public void OnDrag(DragGesture gesture)
    {
        if (CanControl)
        {
            GetControl().OnDrag(gesture);
        }
    }

    public void OnPinch(PinchGesture gesture)
    {
        if (CanControl)
        {
            GetControl().OnPinch(gesture);
        }
    }
}
