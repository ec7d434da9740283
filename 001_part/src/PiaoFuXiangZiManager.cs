/*
 * Spawns and manages floating reward boxes on the map's edge tiles, and hands out their rewards
 * under a daily limit. Edge tile positions must be collected first through AddAllTileMapData,
 * because GetRandomData draws ten distinct entries from that list. UpdatePiaoFuBoxList then either
 * spawns the boxes or moves the ones already spawned. UpdatePiaoFuBoxTime is meant to be called
 * every frame: it runs the refresh timer and each box's UpdateLoading. OnClickBox grants up to
 * three rewards per click, each counted against LocalDataManager.PiaoFuBoxTodayGetNum and the
 * current chapter's limitarray.
 */
using System.Collections.Generic;
using UnityEngine;

public class PiaoFuXiangZiManager
{
    const int MAX_BOX_COUNT = 10;//最大箱子数
    const int MAX_GET_COUNT = 3;//最大领取次数
    const int UP_DATA_BOX_TIME = 1200;//刷新箱子时间（秒）

    static List<Vector3> AllBoxPosData = new List<Vector3>();
    /// <summary>
    /// Box components spawned so far; its count decides whether a refresh moves the boxes or
    /// creates them.
    /// </summary>
    static List<PiaoFuXiangZi> PiaoFuBoxScr = new List<PiaoFuXiangZi>();

    /// <summary>
    /// Seconds accumulated since the last refresh; reset to 0 once it passes UP_DATA_BOX_TIME.
    /// </summary>
    static float currUpdateTime = 0;

    //采集TileBase预设物坐标
    public static void AddAllTileMapData(Vector3 pos, int posX, int posY,int MaxLength) 
    {
        // Only cells on the outer ring of a MaxLength-by-MaxLength grid are kept; with MaxLength
        // 5, a cell qualifies when posX or posY is 0 or 4.
        if (posX == 0 || posX == MaxLength - 1 || posY == 0 || posY == MaxLength - 1) 
        {
            AllBoxPosData.Add(pos);
        }
    }

    //在预设物坐标点  随机取点
    public static List<Vector3> GetRandomData()
    {
        List<Vector3> randomData = new List<Vector3>();
        // Works on a copy, so removing picked points leaves AllBoxPosData intact for later
        // refreshes.
        List<Vector3> allData = new List<Vector3>();

        for (int i = 0; i < AllBoxPosData.Count; i++)
        {
            allData.Add(AllBoxPosData[i]);
        }

        // Removing each pick from the copy keeps the ten chosen points apart by index; this needs
        // at least ten collected positions.
        for (int i = 0; i < 10; i++)
        {
            int randomNum = MathTools.GetRandom(allData.Count);
            Vector3 getCurrPos = allData[randomNum];
            randomData.Add(getCurrPos);
            allData.Remove(getCurrPos);
        }
        return randomData;
    }

    public static void GeneratePiaoFuBoxInstance()
    {
        // A day change since the saved time resets today's claim count before the boxes are
        // refreshed.
        if (GameDataManager.ChangeDay(GameMain.player.lastSaveTime)) 
        {
            LocalDataManager.PiaoFuBoxTodayGetNum = 0;
        }

        UpdatePiaoFuBoxList();
    }

    //随机点 刷新箱子  
    public static void UpdatePiaoFuBoxList()
    {
        //随机获取地图箱子坐标
        List<Vector3> randomData = GetRandomData();

        // Once all ten boxes exist, they are only moved to new random points instead of being
        // instantiated again.
        if (PiaoFuBoxScr.Count == MAX_BOX_COUNT)
        {
           
            //刷新箱子坐标
            for (int i = 0; i < PiaoFuBoxScr.Count; i++)
            {
                PiaoFuBoxScr[i].ResetInit(randomData[i]);
            }
            return;
        }
        Transform parent = MapBuildingManager.Instance.treesParent.transform;

        //生成箱子物体
        for (int i = 0; i < MAX_BOX_COUNT; i++)
        {
            GameObject boxGo = LoadBuildingBox();
            if (boxGo != null)
            {
                PiaoFuXiangZi Data = boxGo.GetComponent<PiaoFuXiangZi>();
                Data.OnInt(randomData[i], parent);
                PiaoFuBoxScr.Add(Data);
            }
        }
    }
    //刷新倒计时
    public static void UpdatePiaoFuBoxTime()
    {
        currUpdateTime += Time.deltaTime;

        // With 1200 seconds, a refresh happens on the first frame after twenty minutes of
        // accumulated delta time.
        if (currUpdateTime > UP_DATA_BOX_TIME)
        {
            currUpdateTime = 0;
            Debug.Log("刷新 箱子");
            GeneratePiaoFuBoxInstance();
        }

        for (int i = 0; i < PiaoFuBoxScr.Count; i++)
        {
            PiaoFuBoxScr[i].UpdateLoading();
        }
    }

    public static GameObject LoadBuildingBox() 
    {
        string boxPrefabResName = "building_salvage";

        GameObject boxGo = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>(GameConfig.ResoucePath + GameConfig.BuildingsPrefabPath + boxPrefabResName));

        boxGo.transform.localScale = Vector3.one;
        return boxGo;
    }

    //箱子  领取
    public static void OnClickBox() 
    {
        // Checked once up front, so an exhausted limit shows the reminder before any quest count
        // or tracking happens.
        if (!CheckIsCanGetReward())
        {
            return;
        }

        PiaoFuBoxRandomTemplate boxRandomTemp = PiaoFuBoxRandomTemplateManager.GetRandomTemplate(GameMain.player.GetPlayerCurrChapterID());
        if (boxRandomTemp != null)
        {
            if (MonoSingletion<QuestionManager>.Instance != null)
            {
                MonoSingletion<QuestionManager>.Instance.AddBreakItemCount(1);
            }
            MtaForGame.TrackGetFloating();
            // Each of the up to three grants rechecks the limit; with a limit of 5 and 3 already
            // used, two rewards are given, then the third check shows the reminder and stops.
            for (int i = 0; i < MAX_GET_COUNT; i++)
            {
                if (CheckIsCanGetReward())
                {
                    GetReward(boxRandomTemp);
                }
                else
                {
                    return;
                }
            }
        }
    }

    static void GetReward(PiaoFuBoxRandomTemplate piaoFuBoxRandomTemplate)
    {
        // MathTools.Inder picks an index from the weight list; that same index selects the item id
        // and count from the parallel lists.
        int randomNum = MathTools.Inder(piaoFuBoxRandomTemplate.weightarrayLst);
        int itemId = piaoFuBoxRandomTemplate.itemarrayList[randomNum];
        int itemCount = piaoFuBoxRandomTemplate.erveryitemcountLst[randomNum];

        MonoSingletion<QuestionManager>.Instance.AddEventRandomGameItem(itemId, itemCount);
        GameMain.player.AddBag(itemId, itemCount);

        GameDataManager.SavePlayerData();

        LocalDataManager.PiaoFuBoxTodayGetNum++;

        // 270 and 269 are the ids PlayerData.AddBag routes to diamonds and gold coins, so only
        // those rewards are reported to the currency trackers.
        if (itemId == 270)
        {
            MtaForGame.TrackDiamondGet("PiaoFuWu", itemCount);  
        }
        else if(itemId == 269) 
        {
            MtaForGame.TrackCoinsGet("PiaoFuWu", itemCount);
        }
    }

    //判断次数
    public static bool CheckIsCanGetReward()
    {
        PiaoFuBoxRandomTemplate piaoFuBoxRandomTemplate = PiaoFuBoxRandomTemplateManager.GetRandomTemplate(GameMain.player.GetPlayerCurrChapterID());

        // The daily limit comes from the current chapter's template, so it can change as the
        // player advances chapters.
        int currTotalCanGetNum = piaoFuBoxRandomTemplate.limitarray;

        if (LocalDataManager.PiaoFuBoxTodayGetNum >= currTotalCanGetNum)
        {
            //今日飘浮箱可领取次数已经用完，请明日再来。

            UIManager.Instance.ShowRemind(TextConstant.TodayPiaoFuWuBoxGetCount); 

            return false;
        }

        return true;
    }
}
