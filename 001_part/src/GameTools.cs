/*
 * Helpers over a Transform's direct children: one shows or hides them all, one fetches a single
 * child by index with bounds checks, and one collects them into an array. Grandchildren are never
 * touched.
 */
using UnityEngine;

/// <summary>
/// 子物体操作工具
/// </summary>
public static class GameTools
{
    /// <summary>
    /// 设置所有直接子物体的显示状态
    /// </summary>
    public static void ActiveChildren(Transform parent, bool active)
    {
        if (parent == null)
        {
            // A null parent does nothing.
            return;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// 取第index个子物体，超出子物体数量时返回null（调用方据此复用或新建列表项）
    /// </summary>
    public static Transform GetChildTrans(Transform parent, int index)
    {
        // A null parent or an out-of-range index returns null instead of throwing.
        if (parent == null || index < 0 || index >= parent.childCount)
        {
            return null;
        }
        return parent.GetChild(index);
    }

    /// <summary>
    /// 所有直接子物体
    /// </summary>
    public static GameObject[] GetAllChildrenObj(this GameObject go)
    {
        Transform parent = go.transform;
        // The array is sized from childCount at the time of the call, so it is empty when there
        // are no children.
        GameObject[] children = new GameObject[parent.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = parent.GetChild(i).gameObject;
        }
        return children;
    }
}
