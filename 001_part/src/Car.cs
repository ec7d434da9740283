/*
 * Holds a transport car's cargo, numeric state, remaining and maximum transport time in seconds,
 * destination depot instance id and owning structure. The car starts stopped (0); the other states
 * are loading 1, to depot 2, unloading 3 and returning 4.
 */
using UnityEngine;

public class Car 
{

    public CarDepot depot;

    const int STATE_LOADING = 1;
    const int STATE_TODEPOT = 2;
    const int STATE_UNLOAD = 3;
    const int STATE_RETURN = 4;
    const int STATE_STOP = 0;

    public int state = STATE_STOP;

    //运输时间剩余,单位秒
    public int transportTime = 0;
    //运输最大时间
    public int transportTimeMax = 0;

    //运往仓库实例ID
    public int destDepotInsId = 0;

    private  Structure structure;

    public Car()
    {
        depot = new CarDepot();
    }

    public void SetStructure(Structure _structure)
    {
        structure = _structure;
    }

    public Structure GetStructure()
    {
        return structure;
    }

    public void AddDepot(int _id, int _count)
    {
        depot.Add(_id, _count);
    }

    //刷新运输剩余时间
    public void RefreshCarryTime()
    {
        // Lowers the remaining time by one each call; nothing here clamps it at zero or changes
        // the state.
        transportTime--;
        if (!IsGoDepotState())
        {
            IsReturnState();
        }
    }

    public void SetGoDepotState()
    {
        state = STATE_TODEPOT;
    }

    public void SetStopState()
    {
        state = STATE_STOP;
    }

    public bool IsStopState()
    {
        return state == STATE_STOP;
    }

    public bool IsGoDepotState()
    {
        return state == STATE_TODEPOT;
    }

    public bool IsReturnState()
    {
        return state == STATE_RETURN;
    }

    public void SetReturnState()
    {
        state = STATE_RETURN;
    }

    public void SetLoadingState()
    {
        state = STATE_LOADING;
    }

    public bool IsLoadingState()
    {
        return state == STATE_LOADING;
    }

    public void SetUnloadState()
    {
        state = STATE_UNLOAD;
    }

    public bool IsUnloadState()
    {
        return state == STATE_UNLOAD;
    }







}
