/*
 * Moves the town camera. OnMove pans so the world point under the finger stays put, and PinchZoom
 * changes the orthographic size between minSize and maxSize. Both then clamp the camera centre to
 * a rectangle around the map. Drag start and end set MapBuildingManager.IsDragMap, and drag end
 * also broadcasts a MoveMap event.
 */
using UnityEngine;

/// <summary>
/// 城镇镜头：拖动平移，捏合缩放，限制在地图范围内
/// </summary>
public class CameraControl : MonoBehaviour
{
    public static CameraControl Instance;

    public Transform mTransform;
    public Camera mCamera;

    public float minSize = 2f;
    public float maxSize = 8f;

    private Vector3 lastWorldPos;

    void Awake()
    {
        Instance = this;
        mTransform = transform;
        mCamera = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    Camera Cam
    {
        get { return mCamera != null ? mCamera : Camera.main; }
    }

    /// <summary>
    /// 拖动地图：手指下的世界坐标保持不动
    /// </summary>
    public void OnMove(DragGesture gesture)
    {
        if (!MapBuildingManager.Instance.canScroll)
        {
            return;
        }
        Vector3 world = Cam.ScreenToWorldPoint(gesture.Position);
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            MapBuildingManager.Instance.IsDragMap = true;
        }
        else
        {
            // Moving the camera by the old point minus the new one keeps the content under the
            // finger. For example, a finger moving from world x 3 to 2 shifts the camera by +1.
            Vector3 delta = lastWorldPos - world;
            mTransform.position = ClampToMap(mTransform.position + new Vector3(delta.x, delta.y, 0));
            // The point is read again because the camera has just moved. Storing the pre-move
            // point would make the next delta count this frame's pan a second time.
            world = Cam.ScreenToWorldPoint(gesture.Position);
        }
        lastWorldPos = world;
        if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            MapBuildingManager.Instance.IsDragMap = false;
            EventCenter.Broadcast<int>(EventCenter.EventType.MoveMap, 1);
        }
    }

    /// <summary>
    /// 由 MapControl 转来（不叫 OnPinch：手势消息也直接发给镜头物体，缩放会做两次）
    /// </summary>
    public void PinchZoom(PinchGesture gesture)
    {
        Camera cam = Cam;
        // A positive pinch delta shrinks the size and zooms in; a delta of 100 changes the size by
        // 1.
        cam.orthographicSize = Mathf.Clamp(cam.orthographicSize - gesture.Delta * 0.01f, minSize, maxSize);
        mTransform.position = ClampToMap(mTransform.position);
    }

    /// <summary>
    /// 镜头中心不离开地图的菱形外框
    /// </summary>
    Vector3 ClampToMap(Vector3 pos)
    {
        MapBuildingManager map = MapBuildingManager.Instance;
        if (map.mapdata == null)
        {
            return pos;
        }
        Vector3 origin = map.MapPosition;
        float minX = origin.x - map.MapRows * GameConfig.TileWidthHalf;
        float maxX = origin.x + map.MapColumns * GameConfig.TileWidthHalf;
        float maxY = origin.y;
        float minY = origin.y - (map.MapRows + map.MapColumns) * GameConfig.TileHeightHalf;
        return new Vector3(Mathf.Clamp(pos.x, minX, maxX), Mathf.Clamp(pos.y, minY, maxY), pos.z);
    }
}
