/*
 * Keeps the player's stored goods as a list with at most one grid per item id. Add creates a grid
 * on first use, and Delete removes it when it reaches zero. The per-grid limit is read from
 * GameDataManager; GetEmptyCount re-reads it on each call, while Add does not consult it.
 */
using System.Collections.Generic;

/// <summary>
/// 玩家仓库：每种物品一格，每格上限为所有仓库建筑容量之和
/// </summary>
public class WareHouseDepot
{
    public int limitCountOneGrid;
    public List<StructureDepotGrid> Grids = new List<StructureDepotGrid>();

    public void RefreshLimitCountOneGrid()
    {
        if (GameDataManager.gameData != null)
        {
            limitCountOneGrid = GameDataManager.GetWareHouseLimitCout();
        }
    }

    StructureDepotGrid GetGrid(int id)
    {
        for (int i = 0; i < Grids.Count; i++)
        {
            if (Grids[i].id == id)
            {
                return Grids[i];
            }
        }
        return null;
    }

    public int GetItemCount(int id)
    {
        StructureDepotGrid grid = GetGrid(id);
        return grid == null ? 0 : grid.count;
    }

    public int GetEmptyCount(int id)
    {
        RefreshLimitCountOneGrid();
        // Clamped at zero: a limit of 100 with 120 stored gives 0, not -20.
        int count = limitCountOneGrid - GetItemCount(id);
        return count > 0 ? count : 0;
    }

    public void Add(int id, int count)
    {
        if (count <= 0)
        {
            return;
        }
        StructureDepotGrid grid = GetGrid(id);
        if (grid == null)
        {
            grid = new StructureDepotGrid { id = id, count = 0 };
            Grids.Add(grid);
        }
        grid.count += count;
    }

    public bool Delete(int id, int count)
    {
        StructureDepotGrid grid = GetGrid(id);
        // A missing grid or too few items fails without changing anything.
        if (grid == null || grid.count < count)
        {
            return false;
        }
        grid.count -= count;
        if (grid.count == 0)
        {
            Grids.Remove(grid);
        }
        return true;
    }
}
