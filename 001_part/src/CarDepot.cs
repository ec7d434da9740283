/*
 * Keeps a car's cargo as a list of grids, each with an id and a count. Add appends without
 * checking limitCapacity, which only feeds the GetItemCountStr display.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarDepot  {

    

    private List<StructureDepotGrid> _grids;

    private int _limitcapacity = 99;
    public int limitCapacity
    {
        set { _limitcapacity = value; }
        get { return _limitcapacity; }
    }

    public List<StructureDepotGrid> Grids
    {
        get { return _grids; }
        set { _grids = value; }
    }

    
    public CarDepot()
    {
        _grids = new List<StructureDepotGrid>();
    }

    public void ClearDepot()
    {
        _grids.Clear();
    }

    /// <summary>
    /// Returns the summed count of all grids with the id. Add never merges, so one id may span
    /// several grids.
    /// </summary>
    public int GetItemCount(int _id)
    {
        int total = 0;
        foreach (StructureDepotGrid g in _grids)
        {
            if (g.id == _id) {
                total += g.count;
            }
        }
        return total;
    }

    public void Sort(int itemId)
    {
        // Grids with itemId get sortIndex 99 so the descending sort puts them first, then their
        // index is reset to 0. List.Sort is unstable, so the order among the other grids may
        // change.
        for (int i = 0; i < _grids.Count; i++)
        {
            if(_grids[i].id == itemId)
            {
                _grids[i].sortIndex = 99;
            }
        }
        _grids.Sort((StructureDepotGrid a, StructureDepotGrid b) =>
        {
            return -a.sortIndex.CompareTo(b.sortIndex);
        });
        for (int i = 0; i < _grids.Count; i++)
        {
            if (_grids[i].id == itemId)
            {
                _grids[i].sortIndex = 0;
            }
        }
    }

    //获取物品数量
    public string GetItemCountStr(int _id,int techAddCount)
    {
        // Example: 40 items, limit 99 and techAddCount 10 give "40/109".
        return string.Format("{0}/{1}", GetItemCount(_id), limitCapacity + techAddCount);
    }
    


    //仓库添加用
    public void Add(int _id, int _count)
    {
        StructureDepotGrid grid = new StructureDepotGrid();
        grid.id = _id;
        grid.count = _count;
        _grids.Add(grid);
    }


}
