/*
 * Shows or hides four direction arrows at the road end. Arrow i is active when MapBuildingManager
 * allows building at MapPos plus offset i, so the object needs at least four children.
 */
using UnityEngine;

/// <summary>
/// 铺路时路头上的标记：子节点 0..3 为 x-1, y+1, x+1, y-1 方向的箭头，能继续铺路的方向才显示
/// </summary>
public class RoadSignCheck : MonoBehaviour
{
    public Vector2 MapPos;

    private static readonly int[] offsetX = { -1, 0, 1, 0 };
    private static readonly int[] offsetY = { 0, 1, 0, -1 };

    public void CheckSigns()
    {
        for (int i = 0; i < offsetX.Length; i++)
        {
            Vector2 pos = new Vector2(MapPos.x + offsetX[i], MapPos.y + offsetY[i]);
            transform.GetChild(i).gameObject.SetActive(MapBuildingManager.Instance.CanBuild(pos));
        }
    }
}
