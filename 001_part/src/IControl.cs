using UnityEngine;

/// <summary>
/// 手指控制接口类
/// </summary>
public interface IControl
{
    /// <summary>
    /// 停止控制
    /// </summary>
    void Detach();

    /// <summary>
    /// 单击操作
    /// </summary>
    /// <param name="gesture"></param>
    void OnTap(TapGesture gesture);

    /// <summary>
    /// 双击操作
    /// </summary>
    /// <param name="gesture"></param>
    void OnDoubleTap(TapGesture gesture);

    /// <summary>
    /// 长按操作
    /// </summary>
    /// <param name="gesture"></param>
    void OnLongPress(LongPressGesture gesture);

    /// <summary>
    /// 拖拽
    /// </summary>
    /// <param name="gesture"></param>
    void OnDrag(DragGesture gesture);

    /// <summary>
    /// 捏合操作
    /// </summary>
    /// <param name="gesture"></param>
    void OnPinch(PinchGesture gesture);
}
