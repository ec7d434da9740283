/*
 * Keeps the town's shared static state (buildings and roads inside gameData, the build grid
 * gridArray, and the gift, guide and notice lists) together with the code that loads, queries,
 * saves and syncs it. Start-up runs Login, then ProcessUUID, then GetServerRecord, which hands a
 * "structures|player" string to InitStructureNew. InitStructureNew decodes both halves, applies
 * day-change resets and offline timing, builds the grid, blocks saving and starts the
 * InitStructures coroutine. That coroutine rebuilds stored roads and buildings, or seeds a starter
 * town from config. It then grants offline gains, re-enables saving and saves both locally and to
 * the server. Lookups scan the buildings list in order, and depot routing runs A* between road
 * cells touching buildings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.IO;
using System.IO.Compression;
using UnityEngine.Networking;
using System.Text;
using System.Linq;

/// <summary>
/// 这个类是服务器数据的管理
/// 
/// </summary>
public class GameDataManager
{

	private static string key = "YOUR_KEY_HERE";
	public static int limitGatherCount;
	public static int limitPiaofuwuCount;

	/// <summary>
	/// giftList keeps every parsed gift in server order. paygiftdic and paygiftItems are keyed by
	/// payid and keep only the first gift seen for each payid; paygiftItems holds that gift item's
	/// useValueItems. All three are cleared and rebuilt on each CheckGiftList call.
	/// </summary>
	public static List<GiftForActivity> giftList = new List<GiftForActivity>();
	public static Dictionary<string, GiftForActivity> paygiftdic = new Dictionary<string, GiftForActivity>();
	public static Dictionary<string, List<OnhookGrid>> paygiftItems = new Dictionary<string, List<OnhookGrid>>();
	/// <summary>
	/// Retries left for the gift request. Each failed response spends one, and this class only
	/// decrements it. Once it reaches 0, an error response is parsed like any other.
	/// </summary>
	public static int requestcount = 3;
	/// <summary>
	/// Invoked only when CheckGiftList finishes parsing. The early return for a count of zero skips
	/// it, and so does the retry path.
	/// </summary>
	public static Action giftAction;

	public static void RequestGiftList()
	{
		NetworkManager.Get(GlobalSetting.url_gift, CheckGiftList);
	}

	public static void CheckGiftList(UnityEngine.Networking.UnityWebRequest uwr)
	{
		// Clearing happens before the error check. A failed response that triggers a retry
		// therefore leaves all three collections empty until the retry's own response arrives.
		giftList.Clear();
		paygiftdic.Clear();
		paygiftItems.Clear();

		string str = uwr.downloadHandler.text;

		// On error with retries left, the request is sent again and this run stops; each retry
		// lands back in this same callback. Starting from 3, the request can go out up to four
		// times in total.
		if(uwr.error!=null && requestcount>0)
		{
			requestcount --;
			RequestGiftList();
			return;
		}
				
		// The expected layout is "name=N;json;json;...", where the number after '=' in the first
		// segment says how many JSON segments follow. For "n=2;{...};{...}" the count is 2, and
		// strs[1] and strs[2] are parsed. An empty segment is skipped but still counts toward N.
		string[] strs = str.Split(';');

		int count = int.Parse(strs[0].Split('=')[1]);
		if (count == 0)
			return;
		for (int i = 0; i < count; i++)
		{
			string str1 = strs[i + 1];
			if (!str1.Equals(""))
			{
				GiftForActivity gift = JsonMapper.ToObject<GiftForActivity>(str1);
				// e becomes 1 when a local save record already exists for this giftid. A new
				// record with buycount 0 is added only when none exists and canbuycount is 1, so
				// repeated runs add no second record for the same giftid.
				int e = 0;
				for (int a = 0; a < LocalDataManager.giftSaves.Count; a++)
				{
					if (LocalDataManager.giftSaves[a].giftid == gift.giftid)
					{
						e = 1;
						break;
					}
				}
				if (e == 0 && gift.canbuycount==1)
				{
					LocalDataManager.giftSaves.Add(new GiftSaveStruct { giftid = gift.giftid, buycount = 0 });
				}
				if (!paygiftdic.ContainsKey(gift.payid))
				{
					paygiftdic.Add(gift.payid,gift);
				}
				if(!paygiftItems.ContainsKey(gift.payid))
				{
					// The item list stored per payid is the useValueItems of the item template
					// named by the gift's giftitemid.
					GameItemTemplate gameItemTemplate = ItemTemplateManager.GetGameItemTemplate(gift.giftitemid);
					paygiftItems.Add(gift.payid,gameItemTemplate.useValueItems);
				}
				
				giftList.Add(gift);
			}
		}

		// The save records, including any just added, are written to disk after every successful
		// parse.
		LocalDataManager.SaveFile(JsonMapper.ToJson(LocalDataManager.giftSaves), LocalDataManager.giftSaveFileName);

		// The UI manager may not exist yet when the response arrives, hence the check before
		// refreshing the gift button state.
		if (UIManager.Instance != null)
		{
			UIManager.Instance.CheckGiftBtnState();
		}

		giftAction?.Invoke();
	}

	/// <summary>
	/// Guide entries keyed by their id; LoadGuideData clears and refills the dictionary.
	/// </summary>
	public static Dictionary<int, GuideUnit> guideUnits = new Dictionary<int, GuideUnit>();

	public static void LoadGuideData()
	{
		guideUnits.Clear();

		// GetValue picks one of the three XML file names through the localization manager, and the
		// chosen file is read as text from an asset bundle.
		string str = FileTools.LoadDataFromAB(LocalizationManager.GetInstance.GetValue("guides.xml","guides_en.xml","guides_ct.xml"));
		var doc = new System.Xml.XmlDocument();
		doc.LoadXml(str);
		if (doc == null)
		{
			return;
		}

		// Every child node of every "catalog" element becomes one GuideUnit. Dictionary.Add throws
		// when two entries share an id, so ids must be unique across all catalogs.
		var list = doc.GetElementsByTagName("catalog");

		int index = 0;
		foreach (System.Xml.XmlElement xe in list)
		{
			foreach (System.Xml.XmlNode xn in xe.ChildNodes)
			{
				GuideUnit guideunit = new GuideUnit();
				guideunit.Load((System.Xml.XmlElement)(xn));

				guideUnits.Add(guideunit.id,guideunit);
			}
			index++;
		}
	}

    /// <summary>
    /// Set by InitStructures to whole seconds since application start (realtimeSinceStartup
    /// truncated) at the moment loading finishes.
    /// </summary>
    public static int secondsForGoldcoinAverageValue;


    public const string GAMEDATAFILENAME = "playerdata";

    public const string roaddata = "roaddate";
    public const string bagdata = "bagdata";
    //persistentDataPath + "/playerdata
    public static GameData gameData;

    public static int[][] gridArray;
    /// <summary>
    /// Switches Base64Encode and Base64Decode between gzip plus Base64 and plain pass-through. Data
    /// written in one mode cannot be read back in the other, so the setting must match whatever
    /// produced the saved text.
    /// </summary>
    public static bool UseCompressMode = true;

    /// <summary>
    /// Seconds between the player's lastSaveTime and now. InitStructureNew computes it;
    /// InitStructures reuses it for offline gold, and it is also passed to
    /// MapCopyManager.InitLevels.
    /// </summary>
    private static int offlineTime;
    public static Shizhengting friendTownHall;
    /// <summary>
    /// Holds the lastSaveTime passed to the most recent ChangeDay call.
    /// </summary>
    public static int lastCheckTime;

    /// <summary>
    /// bag reads through GameMain.player, while buildings and roadList read through gameData. These
    /// properties need InitStructureNew to have created those objects first; otherwise the
    /// dereference throws NullReferenceException.
    /// </summary>
    public static Bag bag
    {
        get { return GameMain.player.bag; }
    }

    public static List<StructureData> buildings
    {
        get { return gameData.buildings; }
        set { gameData.buildings = value; }
    }

    public static List<RoadNodeSerialize> roadList
    {
        get { return gameData.roadList; }
        set { gameData.roadList = value; }
    }

    /// <summary>
    /// The new instance id is one more than the largest existing one: ids 3, 7 and 5 give 8, and an
    /// empty list gives 1. Ids left unused below the maximum are not handed out again.
    /// </summary>
    public static int GetStructureNewInstanceId()
    {
        int instanceid = 0;
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            if (instanceid < structureData.instanceId)
            {
                instanceid = structureData.instanceId;
            }
        }
        instanceid++;
        return instanceid;
    }

    /// <summary>
    /// Counts buildings whose template shares the given template's smallType. Every building of
    /// that kind counts, not only those built from this exact template.
    /// </summary>
    public static int GetStructureCount(BuildingTemplate template)
    {
        int count = 0;
        for (int i = 0; i < buildings.Count; i++)
        {
            if (buildings[i].GetBuildingTemplate().smallType == template.smallType)
            {
                count++;
            }
        }
        return count;
    }


    /// <summary>
    /// The road level comes from the town hall's level against two thresholds: below
    /// RoadLevelLimit1 gives 1, below RoadLevelLimit2 gives 2, and anything higher gives 3. A town
    /// hall must exist.
    /// </summary>
    public static int GetRoadLeve()
    {
        StructureData buildingZhuCheng = GetTownHall().structureData;
        if (buildingZhuCheng.level < GameConfig.RoadLevelLimit1)
        {
            return 1;
        }
        else if (buildingZhuCheng.level < GameConfig.RoadLevelLimit2)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }

    /// <summary>
    /// The serialized node is appended only once, even across repeated calls. Whenever it has a
    /// live RoadNode, its grid cell is set to NOBUILDING, so the cell no longer reads as
    /// CANBUILDING.
    /// </summary>
    public static void AddRoadNode(RoadNodeSerialize roadNode)
    {
        if (!roadList.Contains(roadNode))
        {
            roadList.Add(roadNode);
        }
        RoadNode node = roadNode.GetRoadNode();
        if (node != null)
        {
            gridArray[node.MapPos.x][node.MapPos.y] = GameConfig.NOBUILDING;
        }
    }
    /// <summary>
    /// Reverses AddRoadNode: the grid cell goes back to CANBUILDING, the serialized entry leaves
    /// roadList, and the tile's GameObject is destroyed.
    /// </summary>
    public static void DeleteRoadNode(RoadNode roadNode)
    {
        if (roadNode != null)
        {
            gridArray[roadNode.MapPos.x][roadNode.MapPos.y] = GameConfig.CANBUILDING;
        }
        roadList.Remove(roadNode.roadNodeSerialize);
        GameObject.Destroy(roadNode.gameObject);
    }

    /// <summary>
    /// Float coordinates are truncated by the int cast, so (3.7, 2.2) matches the road stored at
    /// (3, 2). The first matching entry wins, and null means there is no road at that cell.
    /// </summary>
    public static RoadNode GetRoadNode(Vector2 mapPos)
    {
        int x = (int)mapPos.x;
        int y = (int)mapPos.y;
        foreach (var item in roadList)
        {
            if (item.mapX == x && item.mapY == y)
            {
                return item.GetRoadNode();
            }
        }
        return null;
    }

    /// <summary>
    /// Same linear lookup for integer cells, with z ignored. GetRoundRoadsMappos uses it to keep
    /// only neighbour cells that hold a road.
    /// </summary>
    public static RoadNode GetRoadNode(Vector3Int mapPos)
    {
        foreach (var item in roadList)
        {
            if (item.mapX == mapPos.x && item.mapY == mapPos.y)
            {
                return item.GetRoadNode();
            }
        }
        return null;
    }

    /// <summary>
    /// Each road re-evaluates its neighbouring tiles. This runs after roads are instantiated and
    /// after buildings are added or removed. Entries whose live node is missing are logged and
    /// skipped.
    /// </summary>
    public static void CheckAllRoadsState()
    {
        foreach (var item in roadList)
        {
            if (item.GetRoadNode() == null)
            {
                Debug.LogError("----------------------------@@@");
                continue;
            }
            item.GetRoadNode().CheckOtherRoadTile();
        }
    }

    /// <summary>
    /// A hero house counts as free when EnterHeroInsId is -1. The first free one in list order is
    /// returned, or null when none is free or none exist.
    /// </summary>
    public static StructureData FindEmptyHeroHouse()
    {
        StructureData target = null;
        List<StructureData> structureDatas = GameDataManager.buildings;
        for (int i = 0; i < structureDatas.Count; i++)
        {
            StructureData data = structureDatas[i];
            if (data.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Hero && data.EnterHeroInsId == -1)
            {
                target = data;
                break;
            }
        }
        return target;
    }

    /// <summary>
    /// Mirrors FindEmptyHeroHouse from the hero side: it returns the first non-null hero whose
    /// heroHouseInsId is -1, or null.
    /// </summary>
    public static HeroData FindNoHouseHero()
    {
        for (int i = 0; i < GameMain.player.herosData.Count; i++)
        {
            HeroData hero = GameMain.player.herosData[i];
            if (hero != null)
            {
                if (hero.heroHouseInsId == -1)
                {
                    return hero;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first Bank-type building's structure, cast to Bank; the explicit cast throws
    /// InvalidCastException if that structure is another Structure subclass. Null means no bank is
    /// built. GetJiuguan and GetTiejiangpu below follow the same pattern for their own types.
    /// </summary>
    public static Bank GetBank()
    {
        for (int i = 0; i < GameDataManager.buildings.Count; i++)
        {
            StructureData structureData = GameDataManager.buildings[i];
            if (structureData != null)
            {
                if (structureData.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Bank)
                {
                    return (Bank)structureData.GetStructure();
                }
            }
        }
        return null;
    }

    public static Jiuguan GetJiuguan()
    {
        for (int i = 0; i < GameDataManager.buildings.Count; i++)
        {
            StructureData structureData = GameDataManager.buildings[i];
            if (structureData != null)
            {
                if (structureData.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Tavern)
                {
                    return (Jiuguan)structureData.GetStructure();
                }
            }
        }
        return null;
    }

    public static Tiejiangpu GetTiejiangpu()
    {
        for (int i = 0; i < GameDataManager.buildings.Count; i++)
        {
            StructureData structureData = GameDataManager.buildings[i];
            if (structureData != null)
            {
                if (structureData.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Tiejiangpu)
                {
                    return (Tiejiangpu)structureData.GetStructure();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Lists the level-1 templates whose needCitycenterLevel equals the given level exactly. The
    /// result is only what first unlocks at that town level, not everything available up to it.
    /// </summary>
    public static List<BuildingTemplate> GetStructureOpenByCityTownLevel(int level)
    {
        List<BuildingTemplate> buildingDatas = new List<BuildingTemplate>();
        foreach (int id in StructureTemplateManager.buildingDatas.Keys)
        {
            BuildingTemplate template = StructureTemplateManager.buildingDatas[id];
            if (template != null && template.needCitycenterLevel == level && template.Level == 1)
            {
                buildingDatas.Add(template);
            }
        }
        return buildingDatas;
    }

    /// <summary>
    /// Collects the live structures whose template buildingType matches; null entries in buildings
    /// are skipped.
    /// </summary>
    public static List<Structure> GetStructuresByeType(GameConfig.BUILDINGTYPE buildingType)
    {
        List<Structure> structures = new List<Structure>();
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData node = buildings[i];
            if (node != null && node.GetBuildingTemplate().buildingType == (int)buildingType)
            {
                structures.Add(node.GetStructure());
            }
        }
        return structures;
    }

    /// <summary>
    /// Warehouse capacity is the sum of stock over all Cangku buildings: stocks of 100 and 150 give
    /// 250, and no warehouse gives 0.
    /// </summary>
    public static int GetWareHouseLimitCout()
    {
        int count = 0;
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData node = buildings[i];
            if (node != null && node.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Cangku)
            {
                count += node.GetBuildingTemplate().stock;
            }
        }
        return count;
    }

    [Obsolete]
    static Structure GetNearestDepot(Structure structure)
    {
        Structure nearestDepot = null;
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData node = buildings[i];
            if (node != null && node.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Cangku)
            {
                if (nearestDepot == null)
                {
                    nearestDepot = node.GetStructure();
                }
                else
                {
                    float a = StructureDistance(structure, nearestDepot);
                    float b = StructureDistance(structure, node.GetStructure());
                    if (a > b)
                    {
                        nearestDepot = node.GetStructure();
                    }
                }
            }
        }
        return nearestDepot;
    }

    /// <summary>
    /// Every Cangku building's structure, in buildings order. GetShortestPathDepot first prunes
    /// this list and then ranks what remains.
    /// </summary>
    public static List<Structure> GetDepots()
    {
        List<Structure> depots = new List<Structure>();
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData node = buildings[i];
            if (node != null && node.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Cangku)
            {
                depots.Add(node.GetStructure());
            }
        }
        return depots;
    }

    public static Structure GetShortestPathDepot(int _structureInsId)//通过最短找到最近的仓库
    {
        List<Vector3Int> structureRoadsMappos = GetRoundRoadsMappos(_structureInsId);

        List<Structure> depots = GetDepots();//所有的仓库
        //先过滤不可达的仓库,
        for (int i = depots.Count - 1; i >= 0; i--)
        {
            // A depot is kept only if at least one pair (a road beside the building, a road beside
            // the depot) has an A* path. notreachcount counts the pairs for which search returns
            // 1. When either side has no adjacent road, the pair loops never run and the depot is
            // removed.
            List<Vector3Int> depotRoadsMappos = GetRoundRoadsMappos(depots[i].structureData.instanceId);
            int notreachcount = 0;
            for (int j = 0; j < depotRoadsMappos.Count; j++)
            {
                Vector3Int depotNearRoadMappos = depotRoadsMappos[j];
                for (int k = 0; k < structureRoadsMappos.Count; k++)
                {
                    Vector3Int buildingNearRoadMappos = structureRoadsMappos[k];
                    // Each pair costs a fresh full A* search over gridArray. A building with 4
                    // adjacent roads and a depot with 6 costs 24 searches here, and
                    // GetShortestRoadNodes repeats them for every surviving depot.
                    AStar aStar = new AStar(gridArray, gridArray.Length, gridArray[0].Length);
                    List<RoadNode> shorestRoadsTemp = new List<RoadNode>();
                    int b = aStar.search(new Vector2Int(buildingNearRoadMappos.x, buildingNearRoadMappos.y), new Vector2Int(depotNearRoadMappos.x, depotNearRoadMappos.y), out shorestRoadsTemp);
                    if (b == 1)//能够找到一条路
                    {
                        notreachcount++;
                    }
                }
            }
            if (notreachcount == 0)
            {
                depots.RemoveAt(i);
            }
        }

        // Among the remaining depots, the one whose best path has the fewest road nodes wins.
        // Scanning from the end with >= lets a tie go to the depot that comes earlier in buildings
        // order. With no depot left, the result is null.
        Structure minStructure = null;
        List<RoadNode> minshortestRoads = new List<RoadNode>();
        for (int k = depots.Count - 1; k >= 0; k--)
        {
            List<RoadNode> a = GetShortestRoadNodes(_structureInsId, depots[k].structureData.instanceId);
            if (minshortestRoads.Count == 0 || minshortestRoads.Count >= a.Count)
            {
                minshortestRoads = a;
                minStructure = depots[k];
            }
        }

        return minStructure;
    }

    /// <summary>
    /// Runs A* for every pair of start-side and target-side road cells and keeps the shortest node
    /// list; because of &gt;=, a later pair wins ties. An empty list means no pair connected, or
    /// one side had no adjacent road.
    /// </summary>
    public static List<RoadNode> GetShortestRoadNodes(int startInsId, int targetInsId)
    {
        List<RoadNode> shortestRoads = new List<RoadNode>();

        List<Vector3Int> startRoadsMappos = GetRoundRoadsMappos(startInsId);
        List<Vector3Int> targetRoadsMappos = GetRoundRoadsMappos(targetInsId);
        for (int i = 0; i < startRoadsMappos.Count; i++)
        {
            Vector3Int startNearRoadMappos = startRoadsMappos[i];
            for (int k = 0; k < targetRoadsMappos.Count; k++)
            {
                Vector3Int targetNearRoadMappos = targetRoadsMappos[k];
                AStar aStar = new AStar(gridArray, gridArray.Length, gridArray[0].Length);
                List<RoadNode> shorestRoadsTemp = new List<RoadNode>();
                int b = aStar.search(new Vector2Int(startNearRoadMappos.x, startNearRoadMappos.y), new Vector2Int(targetNearRoadMappos.x, targetNearRoadMappos.y), out shorestRoadsTemp);
                if (b == 1)//能够找到一条路
                {
                    if (shortestRoads.Count == 0 || shortestRoads.Count >= shorestRoadsTemp.Count)
                    {
                        shortestRoads = shorestRoadsTemp;
                    }
                }
            }

        }
        return shortestRoads;
    }

    /// <summary>
    /// Returns the road cells touching a building's footprint, chosen by okHints.Length. A length
    /// of 1 gives the four orthogonal neighbours of (x, y), and lengths other than 1, 2 or 4 give
    /// an empty list.
    /// </summary>
    public static List<Vector3Int> GetRoundRoadsMappos(int _structureInsId)
    {
        Structure structure = GetStructureByInsId(_structureInsId);

        List<Vector3Int> structureRoadsMappos = new List<Vector3Int>();
        int x = structure.structureData.mapX;
        int y = structure.structureData.mapY;
        int c = structure.okHints.Length;

        if (c == 1)
        {
            structureRoadsMappos.Add(new Vector3Int(x, y - 1, 0));
            structureRoadsMappos.Add(new Vector3Int(x + 1, y, 0));
            structureRoadsMappos.Add(new Vector3Int(x, y + 1, 0));
            structureRoadsMappos.Add(new Vector3Int(x - 1, y, 0));

        }
        else if (c == 2)
        {
            // With two hints, direction 0 gives the six edge-adjacent cells around (x, y) and
            // (x+1, y), and any other direction those around (x, y) and (x, y-1). Diagonal corners
            // are not included.
            if (structure.structureData.direction == 0)
            {
                structureRoadsMappos.Add(new Vector3Int(x, y - 1, 0));
                structureRoadsMappos.Add(new Vector3Int(x + 1, y - 1, 0));
                structureRoadsMappos.Add(new Vector3Int(x + 2, y, 0));
                structureRoadsMappos.Add(new Vector3Int(x, y + 1, 0));
                structureRoadsMappos.Add(new Vector3Int(x + 1, y + 1, 0));
                structureRoadsMappos.Add(new Vector3Int(x - 1, y, 0));
            }
            else
            {
                structureRoadsMappos.Add(new Vector3Int(x, y - 2, 0));
                structureRoadsMappos.Add(new Vector3Int(x + 1, y - 1, 0));
                structureRoadsMappos.Add(new Vector3Int(x + 1, y, 0));
                structureRoadsMappos.Add(new Vector3Int(x, y + 1, 0));
                structureRoadsMappos.Add(new Vector3Int(x - 1, y, 0));
                structureRoadsMappos.Add(new Vector3Int(x - 1, y - 1, 0));
            }
        }
        else if (c == 4)
        {
            // Four hints give the eight edge-adjacent cells around the square spanning x..x+1 and
            // y-1..y, with corners excluded.
            structureRoadsMappos.Add(new Vector3Int(x, y - 2, 0));
            structureRoadsMappos.Add(new Vector3Int(x + 1, y - 2, 0));
            structureRoadsMappos.Add(new Vector3Int(x + 2, y - 1, 0));
            structureRoadsMappos.Add(new Vector3Int(x + 2, y, 0));
            structureRoadsMappos.Add(new Vector3Int(x, y + 1, 0));
            structureRoadsMappos.Add(new Vector3Int(x + 1, y + 1, 0));
            structureRoadsMappos.Add(new Vector3Int(x - 1, y - 1, 0));
            structureRoadsMappos.Add(new Vector3Int(x - 1, y, 0));
        }

        //清理掉没有Node路径的位置数据
        for (int j = structureRoadsMappos.Count - 1; j >= 0; j--)
        {
            // Walking backwards lets RemoveAt drop cells with no road without shifting the entries
            // still to be checked.
            if (GetRoadNode(structureRoadsMappos[j]) == null)
            {
                structureRoadsMappos.RemoveAt(j);
            }
        }

        return structureRoadsMappos;
    }

    [Obsolete]//使用了排除法排除到不可达仓库
    static Structure FindNearestCanReachedDepot(int _structureInsId)
    {
        List<RoadNode> nodels = new List<RoadNode>();
        List<RoadNode> nearDepotnodels = new List<RoadNode>();
        Structure structure = GetStructureByInsId(_structureInsId);

        List<Structure> depots = GetDepots();//所有的仓库

        Vector3Int structurePos = structure.GetDoorRoadMappos();
        //先过滤不可达的仓库,
        for (int i = depots.Count - 1; i >= 0; i--)
        {
            Vector3Int depotPos = depots[i].GetDoorRoadMappos();

            AStar aStar = new AStar(gridArray, gridArray.Length, gridArray[0].Length);
            int b = aStar.search(
                new Vector2Int(structurePos.x, structurePos.y),
                new Vector2Int((int)(depotPos.x), (int)(depotPos.y)),
                out nodels);

            if (b == -1 || b == 0)
            {
                depots.RemoveAt(i);
            }
        }

        if (depots.Count == 0)
        {
            return null;
        }
        nodels.Clear();
        nearDepotnodels.Clear();
        Structure minStructure = null;
        for (int i = 0; i < depots.Count; i++)
        {
            StructureData data = depots[i].structureData;
            if (data != null)
            {
                if (minStructure == null)
                {
                    minStructure = data.GetStructure();
                }
                else
                {
                    Vector3Int vector1 = data.GetStructure().GetDoorRoadMappos();
                    AStar aStar0 = new AStar(gridArray, gridArray.Length, gridArray[0].Length);
                    aStar0.search(
                        new Vector2Int(structurePos.x, structurePos.y),
                        new Vector2Int((int)(minStructure.GetDoorRoadMappos().x), (int)(minStructure.GetDoorRoadMappos().y)),
                        out nodels);

                    AStar aStar1 = new AStar(gridArray, gridArray.Length, gridArray[0].Length);
                    aStar1.search(
                        new Vector2Int(structurePos.x, structurePos.y),
                        new Vector2Int((int)(vector1.x), (int)(vector1.y)),
                        out nearDepotnodels);

                    if (nodels.Count > nearDepotnodels.Count)
                    {
                        minStructure = data.GetStructure();
                    }
                }
            }
        }
        return minStructure;
    }

    /// <summary>
    /// The implicit Vector2 conversion drops z, so this is the straight-line distance in the world
    /// x-y plane.
    /// </summary>
    public static float StructureDistance(Structure source, Structure dest)
    {
        return Vector2.Distance(source.transform.position, dest.transform.position);
    }

    /// <summary>
    /// Finds a hero house by instance id. A building with that id but a different smallType returns
    /// null.
    /// </summary>
    public static StructureData GetHeroHouse(int InsId)
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            if (structureData != null && structureData.GetBuildingTemplate() != null)
            {
                if (structureData.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Hero)
                {
                    if (structureData.instanceId == InsId)
                    {
                        return structureData;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Reports whether any Hero-type building exists; entries with no data or no template are
    /// skipped.
    /// </summary>
    public static bool HaveHeroHouse()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            if (structureData != null && structureData.GetBuildingTemplate() != null)
            {
                if (structureData.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Hero)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first building built from exactly this template id, or null.
    /// </summary>
    public static Structure GetStructureByTemplateId(int tempId)
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            if (structureData != null && structureData.GetBuildingTemplate() != null)
            {
                if (structureData.GetBuildingTemplate().id == tempId)
                {
                    return structureData.GetStructure();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The instance-id lookup used by the routing code. Null entries and entries without a template
    /// are skipped, and no match returns null.
    /// </summary>
    public static Structure GetStructureByInsId(int insId)
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            if (structureData != null && structureData.GetBuildingTemplate() != null)
            {
                if (structureData.instanceId == insId)
                {
                    return structureData.GetStructure();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first building of the given smallType in list order; callers wanting every
    /// building of a kind need another method.
    /// </summary>
    public static Structure GetStructureBySmallType(int smallType)
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            if (structureData != null && structureData.GetBuildingTemplate() != null)
            {
                if (structureData.GetBuildingTemplate().smallType == smallType)
                {
                    return structureData.GetStructure();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first TechnologyCenter-type building, cast to TechCenter, or null.
    /// </summary>
    public static TechCenter GetTechCenter()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            if (structureData != null && structureData.GetBuildingTemplate() != null)
            {
                if (structureData.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.TechnologyCenter)
                {
                    return (TechCenter)structureData.GetStructure();
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Resets TempValue to 0 on every Business-type building; other building types keep their
    /// value.
    /// </summary>
    public static void ClearBusinessTempValue()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            if (structureData != null)
            {
                if (structureData.GetBuildingTemplate().buildingType == (int)GameConfig.BUILDINGTYPE.Business)
                {
                    structureData.TempValue = 0;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first Barrack-type building's structure, or null when there is none.
    /// </summary>
    public static Structure GetJunying()
    {
        for (int i = 0; i < GameDataManager.buildings.Count; i++)
        {
            if (GameDataManager.buildings[i].GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Barrack)
            {
                return GameDataManager.buildings[i].GetStructure();
            }
        }
        return null;
    }

    /// <summary>
    /// Soldier capacity adds addSoldier from every House-type building and every Barrack. Two
    /// houses at 5 and a barrack at 10 give 20, while GetSoldiersLimitCount_House below gives 10.
    /// </summary>
    public static int GetSoldiersLimitCount()
    {
        int count = 0;
        for (int i = 0; i < buildings.Count; i++)
        {
            if (buildings[i].GetBuildingTemplate().buildingType == (int)GameConfig.BUILDINGTYPE.House
                || buildings[i].GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Barrack)
            {
                count += buildings[i].GetBuildingTemplate().addSoldier;
            }
        }
        return count;
    }

    public static int GetSoldiersLimitCount_House()
    {
        int count = 0;
        for (int i = 0; i < buildings.Count; i++)
        {
            if (buildings[i].GetBuildingTemplate().buildingType == (int)GameConfig.BUILDINGTYPE.House)
            {
                count += buildings[i].GetBuildingTemplate().addSoldier;
            }
        }
        return count;
    }

    /// <summary>
    /// Unlike the other lookups, this reads the template through StructureTemplateManager by
    /// structureData.id. The first town hall found is cast to Shizhengting; HadTownHall applies the
    /// same test but only reports presence.
    /// </summary>
    public static Shizhengting GetTownHall()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            BuildingTemplate readTemplate = StructureTemplateManager.GetBuildingData(structureData.id);
            if (structureData != null && readTemplate.smallType == (int)GameConfig.SMALLTYPES.TownHall)
            {
                return (Shizhengting)structureData.GetStructure();
            }
        }
        return null;
    }

    private static bool HadTownHall()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            BuildingTemplate readTemplate = StructureTemplateManager.GetBuildingData(structureData.id);
            if (structureData != null && readTemplate.smallType == (int)GameConfig.SMALLTYPES.TownHall)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches only the anchor cell stored in mapX/mapY. A cell covered by the rest of a multi-tile
    /// footprint returns null.
    /// </summary>
    public static StructureData GetBuildingByMapXY(int x, int y)
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            if (structureData != null && structureData.mapX == x && structureData.mapY == y)
            {
                return structureData;
            }
        }
        return null;
    }

    /// <summary>
    /// A building whose instance id is already listed replaces that entry in place; otherwise it is
    /// appended. Roads are rechecked and the game saved afterwards, but the save is skipped while
    /// canSaveData is false during loading.
    /// </summary>
    public static void AddBuilding(Structure building)
    {
        bool exsist = false;
        for (int i = 0; i < buildings.Count; i++)
        {
            if (buildings[i].instanceId == building.structureData.instanceId)
            {
                buildings[i] = building.structureData;
                exsist = true;
                break;
            }
        }
        if (!exsist)
        {
            buildings.Add(building.structureData);
        }
        CheckAllRoadsState();
        SavePlayerData();
    }

    /// <summary>
    /// For a hero house, the hero living in it is released: work state NONE, stay id -1, and AI set
    /// to find a start node. Removal, destruction and the quest tally happen only for a listed
    /// building. The road check, save and header meter refresh run in either case.
    /// </summary>
    public static void DestroyBuilding(Structure building)
    {
        if (buildings.Contains(building.structureData))
        {
            if (building.structureData.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Hero)
            {
                int heroid = building.structureData.EnterHeroInsId;
                HeroData data = GameMain.player.GetHero(heroid);
                if (data != null)
                {
                    data.SetHeroState(GameConfig.HeroWorkState.NONE);
                    data.SetStayStructureInsId(-1);
                    data.SetAiState(GameConfig.HeroAiState.FindStartNode);
                }
            }
            buildings.Remove(building.structureData);
            GameObject.Destroy(building.gameObject);

            MonoSingletion<QuestionManager>.Instance.AddDestroyStructure(building.structureData.GetBuildingTemplate().smallType, 1);
        }

        CheckAllRoadsState();
        SavePlayerData();
        UI_HeadInfo.Instance.SetPrpsperityValue(GameDataManager.ProsperityValue);
        UI_HeadInfo.Instance.SetWaterMeter();
        UI_HeadInfo.Instance.SetSteamMeter();
    }

    /// <summary>
    /// Starts a delayed removal only for a building that is currently listed.
    /// </summary>
    public static void DestroyBuildingDelay(Structure building)
    {
        if (buildings.Contains(building.structureData))
        {
            CoroutineProvider.Instance().StartCoroutine(DestroyBuilding_Delay(building));
        }
    }

    /// <summary>
    /// The building stays listed for two seconds. After that its grid cells are reset to
    /// NOBUILDING, and it is removed, destroyed, counted for quests and saved. This path does no
    /// road check and no header refresh.
    /// </summary>
    public static IEnumerator DestroyBuilding_Delay(Structure building)
    {
        yield return new WaitForSeconds(2f);
        MapBuildingManager.Instance.SetBuildingGridFlag(building.GetGridsMapPosition(), (int)GameConfig.BUILDING_GIRD_FLAG.NOBUILDING);
        buildings.Remove(building.structureData);
        GameObject.Destroy(building.gameObject);

        MonoSingletion<QuestionManager>.Instance.AddDestroyStructure(building.structureData.GetBuildingTemplate().smallType, 1);

        SavePlayerData();
    }

    /// <summary>
    /// Bounds-checked read: any coordinate outside the jagged array returns 255, for example (-1,
    /// 0) or an x equal to gridArray.Length.
    /// </summary>
    public static int GetGRIDStatus(int _xPos, int _zPos)
    {
        if (_xPos >= 0 && _xPos < gridArray.Length && _zPos >= 0 && _zPos < gridArray[_xPos].Length)
            return gridArray[_xPos][_zPos];
        return 255;
    }
    /// <summary>
    /// Reads x and z with no bounds check. This overload and SetGRIDStatus are instance members
    /// working on the static grid, so they need a GameDataManager instance; SetGRIDStatus returns
    /// true in every case.
    /// </summary>
    public int GetGRIDStatus(Vector3 _position)
    {
        return gridArray[(int)_position.x][(int)_position.z];
    }
    public bool SetGRIDStatus(int _xPos, int _zPos, byte _status)
    {
        gridArray[_xPos][_zPos] = _status;
        return true;
    }

    /// <summary>
    /// Sum of every building's WaterValue; SteamValue below does the same for steam. Both call
    /// GetStructure on each entry, so every building must already be instantiated.
    /// </summary>
    public static int WaterValue
    {
        get
        {
            int result = 0;
            for (int i = 0; i < buildings.Count; i++)
            {
                result += buildings[i].GetStructure().WaterValue;
            }
            return result;
        }
    }

    public static int SteamValue
    {
        get
        {
            int result = 0;
            for (int i = 0; i < buildings.Count; i++)
            {
                result += buildings[i].GetStructure().SteamValue;
            }
            return result;
        }
    }

    /// <summary>
    /// Adds up buildings not in their creation animation, plus one roadPrice entry per road at
    /// index level*2+1. A level-2 road adds roadPrice[5], and a level-0 road adds roadPrice[1].
    /// </summary>
    public static int ProsperityValue
    {
        get
        {
            int result = 0;
            for (int i = 0; i < buildings.Count; i++)
            {
                if (!buildings[i].GetStructure().IsCreatingAnimState())
                {
                    result += buildings[i].GetStructure().ProsperityValue;
                }
            }

            foreach (RoadNodeSerialize item in roadList)
            {
                var rlevel = item.level;
                result += GameConfig.roadPrice[rlevel * 2 + 1];
            }
            return result;
        }
    }

    /// <summary>
    /// Sum of SoldierCount across the player's non-null soldier upgrade instances.
    /// </summary>
    public static int SoldiersCount
    {
        get
        {
            int soldierCount = 0;
            for (int i = 0; i < GameMain.player.soldierUpgradeInstances.Count; i++)
            {
                SoldierUpgradeInstance node = GameMain.player.soldierUpgradeInstances[i];
                if (node != null)
                {
                    soldierCount += node.SoldierCount;
                }
            }
            return soldierCount;
        }
    }

    /// <summary>
    /// True only for the six smallTypes in the case labels; every other value, including ones
    /// outside the enum, gives false.
    /// </summary>
    public bool IsSingleStructure(int smallType)
    {
        GameConfig.SMALLTYPES TYPE = (GameConfig.SMALLTYPES)smallType;
        switch (TYPE)
        {
            case GameConfig.SMALLTYPES.TownHall:
            case GameConfig.SMALLTYPES.TechnologyCenter:
            case GameConfig.SMALLTYPES.Barrack:
            case GameConfig.SMALLTYPES.Tavern:
            case GameConfig.SMALLTYPES.Tiejiangpu:
            case GameConfig.SMALLTYPES.Bank:
                return true;
            default: return false;
        }
    }

    /// <summary>
    /// Each building's LogoutTime is stamped with the same current time before serialising. The
    /// whole gameData, roads included, then becomes one encoded string.
    /// </summary>
    public static string GetStructuresJson()
    {
        int currentTime = NetworkManager.GetCurrentTime();
        for (int i = 0; i < gameData.buildings.Count; i++)
        {
            StructureData data = gameData.buildings[i];
            data.LogoutTime = currentTime;
            if (!data.GetStructure().IsCreatingAnimState()
                && !data.GetStructure().IsUpgradingAnimState())
            {
            }
        }

        return Base64Encode(JsonMapper.ToJson(gameData));
    }

    public static string GetPlayerData()
    {
        return Base64Encode(JsonMapper.ToJson(GameMain.player));
    }


    /// <summary>
    /// With compression on, the input is Base64 of gzip bytes. Decoding reverses CompressBytes and
    /// turns the bytes back into text with Encoding.Default, matching Base64Encode. With
    /// compression off, the text is returned unchanged.
    /// </summary>
    public static string Base64Decode(string str)
    {
        if (UseCompressMode)
        {
            byte[] bytes = Decompress(System.Convert.FromBase64String(str));
            return System.Text.Encoding.Default.GetString(bytes);
        }
        else
        {
            return str;
        }
    }

    public static string Base64Encode(string str)
    {
        if (UseCompressMode)
        {
            return System.Convert.ToBase64String(CompressBytes(System.Text.Encoding.Default.GetBytes(str)));
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// The local save format is "&lt;structures&gt;|&lt;player&gt;", which InitStructureNew splits
    /// on '|'. With compression on, both halves are Base64 text and contain no '|'. lastSaveTime is
    /// set before the player is serialised, so the stored value matches this save.
    /// </summary>
    public static void SavePlayerData()
    {
        // Blocked while InitStructures rebuilds the town, so a half-loaded state is not written.
        if (!canSaveData)
        {
            Debugger.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>> Can not save data <<<<<<<<<<<<<<<<<<<<<<<<<<<", Debugger.DebuggerColor.Red);
            return;
        }
        Debugger.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>> SavePlayerData <<<<<<<<<<<<<<<<<<<<<<<<<<<", Debugger.DebuggerColor.Green);
        GameMain.player.lastSaveTime = NetworkManager.GetCurrentTime();
        string playerString = GetPlayerData();
        LocalDataManager.SaveFile(GetStructuresJson() + "|" + playerString, GameDataManager.GAMEDATAFILENAME);
    }

    /// <summary>
    /// Sends the same two encoded halves to the server as separate posts. Unlike SavePlayerData, it
    /// ignores canSaveData.
    /// </summary>
    public static void SaveGameData_Net()
    {
        Debugger.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>> SaveGameData_Net <<<<<<<<<<<<<<<<<<<<<<<<<<<", Debugger.DebuggerColor.Blue);
        GameMain.player.lastSaveTime = NetworkManager.GetCurrentTime();
        string playerString = GetPlayerData();

        NetworkManager.SendStructuresDataPost(GetStructuresJson());
        NetworkManager.SendPlayerDataPost(playerString);
    }

    /// <summary>
    /// With a local save present, the game starts from it at once and still issues the server
    /// record request, with no callback. Without one, InitStructureNew runs only when the server
    /// answers.
    /// </summary>
    public static void GetServerRecord()
    {
        if (LocalDataManager.HadLocalData(GAMEDATAFILENAME))
        {
            InitStructureNew(LocalDataManager.ReadFile(GAMEDATAFILENAME));
            NetworkManager.Get(NetworkManager.Url_ServerRecord(), null);
        }
        else NetworkManager.Get(NetworkManager.Url_ServerRecord(), InitStructureNew);
    }

    public static void Login()
    {
        // The login URL carries the device uuid and thid, and ProcessUUID handles the reply before
        // loading continues.
        NetworkManager.Get(string.Format(GlobalSetting.URL_LOGIN, NetworkManager.uuid, NetworkManager.thid), ProcessUUID);
    }

    /// <summary>
    /// Expects "bindstate|uuid": "1|abc" sets bindstate to "1" and uuid to "abc". The server uuid
    /// replaces the local one only when non-empty and different. A reply without '|' changes
    /// nothing, and GetServerRecord runs in every case.
    /// </summary>
    public static void ProcessUUID(UnityEngine.Networking.UnityWebRequest uwr)
    {
        string result = uwr.downloadHandler.text;
        if (result != null && result.Contains("|"))
        {
            string[] datas = result.Split('|');
            NetworkManager.bindstate = datas[0];
            string serverUUID = datas[1];

            if (result != null && !result.Equals("") && !serverUUID.Equals("") && !serverUUID.Equals(NetworkManager.uuid))
            {
                NetworkManager.uuid = serverUUID;
            }
        }
        GetServerRecord();
    }

    public static void InitStructureNew(UnityEngine.Networking.UnityWebRequest uwr)
    {
        InitStructureNew(uwr.downloadHandler.text);
    }


    public static List<NpcPathFinding> npcs = new List<NpcPathFinding>();
    public static List<CarPathFinding> cars = new List<CarPathFinding>();

    public static Dictionary<int, List<int>> produceItemInfo = new Dictionary<int, List<int>>();
    /// <summary>
    /// Set by InitStructures to the building with template id 100327, and refreshed at the end of
    /// loading when present.
    /// </summary>
    public static youlun _youlun = null;
    public static bool canSaveData = true;//此处用于控制正式场景初始化时不可保存数据
    public static List<NoticeInstance> noticeList = new List<NoticeInstance>();
	/// <summary>
	/// Queue of notice icon names still to download; DownLoadRes consumes it from the front.
	/// </summary>
	public static List<string> NeedDownFiles = new List<string>();
	
    /// <summary>
    /// The reply "fail" skips parsing. Otherwise each half is decoded only when the text contains
    /// '|' and that half is non-empty. A blank half keeps the previous gameData or player, and a
    /// missing one is created below.
    /// </summary>
    public static void InitStructureNew(string context)
    {
        string[] strs = context.Split('|');
        if (!context.Equals("fail"))
        {
            if (context != null && context.Contains("|") && strs[0] != null && !strs[0].Equals(""))
            {
                gameData = JsonMapper.ToObject<GameData>(Base64Decode(strs[0]));
            }
            if (context != null && context.Contains("|") && strs[1] != null && !strs[1].Equals(""))
            {
                GameMain.player = JsonMapper.ToObject<PlayerData>(Base64Decode(strs[1]));
            }
        }

        if (gameData == null)
        {
            gameData = new GameData();
        }

        // A new player gets its initial bag grids, while a loaded one has its bag checked for new
        // equipment instead.
        if (GameMain.player == null)
        {
            GameMain.player = new PlayerData();
            GameMain.player.bag.InitBagGrids();
        }
        else
        {
            GameMain.player.bag.CheckBagIsHasNewEquip();
        }

        if (UI_HeadInfo.Instance != null)
        {
            UI_HeadInfo.Instance.CheckCurrentHead();
        }

        // On a day rollover the following are reset before offline time is measured: quests whose
        // template questType is 1, per-building ad counters, several daily counts, the daily quest
        // steps and list, and the friend visit state.
        if (ChangeDay(GameMain.player.lastSaveTime))
        {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>:ChangeDayChangeDayChangeDay");
            if (GameMain.player.questions != null)
            {
                foreach (var item in GameMain.player.questions)
                {
                    GameQuestTemplate qt = GameQuestTemplateManager.GetGameQuestTemplate(item.questId);
                    if (qt != null && qt.questType == 1)
                    {
                        item.ResetQuestion();//日常任务重置
                    }
                }
            }

            for (int i = 0; i < buildings.Count; i++)
            {
                StructureData data = buildings[i];
                if (data != null)
                {
                    data.AdsCanShowcountEveryDay = 0;
                    data.AdsCanSpeedupCreateAndUpgrade = 0;
                }
            }

            LocalDataManager.PiaoFuBoxTodayGetNum = 0;
            GameMain.player.adsGetDiamonCount = 0;
            LocalDataManager.AdsRefreshTavernCount = 0;
            GameMain.player.dailyQuestStepState = new int[3];
            GameMain.player.dailyQuests.Clear();
            GameMain.player.InitDailyQuest();

            GameMain.player.friendVisitState = 0;
        }

        // Saved at time 1000 and loaded at 4600, offlineTime is 3600 seconds.
        offlineTime = NetworkManager.GetCurrentTime() - GameMain.player.lastSaveTime;

        Debug.Log("offlineTime >>>>>>>>>>>>>>: " + offlineTime);

        // Speed-up buffs keep counting down while offline. A buff with 500 seconds left after a
        // 3600-second absence ends at 0 and stops running.
        for (int i = 0; i < GameMain.player.produceBuffs.Length; i++)
        {
            ProduceBuff buff = GameMain.player.produceBuffs[i];
            buff.SpeedupSeconds -= offlineTime;
            if (buff.SpeedupSeconds <= 0)
            {
                buff.SpeedupSeconds = 0;
                buff.isRunning = 0;
            }
        }

        #region 计算离线 英雄俱乐部恢复英雄生命
        // Resting heroes in hero houses regain strength for each full recovery interval spent
        // offline, capped at strengthMax. recoveryHpTime must be non-zero, since it is an integer
        // divisor.
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            if (structureData != null && structureData.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Hero)
            {
                if (structureData.EnterHeroInsId != -1)
                {
                    int heroid = structureData.EnterHeroInsId;
                    if (heroid > -1)
                    {
                        HeroData data = GameMain.player.GetHero(heroid);
                        if (data != null && data.IsRestState())
                        {
                            int RecoveryTime = structureData.GetBuildingTemplate().recoveryHpTime;
                            int RecoveryValue = structureData.GetBuildingTemplate().recoveryHpValue;
                            // Integer division drops partial intervals: 3700 s offline, with
                            // recoveryHpTime 600 and recoveryHpValue 5, gives 6 × 5 = 30.
                            int offlineValue = (int)(offlineTime / RecoveryTime * RecoveryValue);
                            data.strength += offlineValue;
                            if (data.strength > data.strengthMax)
                            {
                                data.strength = data.strengthMax;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        if (GameMain.player.herosData != null)
        {
            foreach (var item in GameMain.player.herosData)
            {
                item.InitHeroEquipAttr();
            }
        }
        UIManager.Instance.TxtCoin.text = GameMain.player.goldCoin.ToString();
        UIManager.Instance.TxtTicket.text = GameMain.player.diamond.ToString();

        // gridArray is rebuilt with one inner array per map row and every cell set to CANBUILDING.
        // Roads and buildings re-mark their cells as they load.
        int mapWidth = MapBuildingManager.Instance.mapdata.map[0].Length;//地图列数
        int mapHeight = MapBuildingManager.Instance.mapdata.map.Length;//地图行数

        gridArray = new int[mapHeight][];
        for (int i = 0; i < mapHeight; i++)
        {
            gridArray[i] = new int[mapWidth];
            for (int j = 0; j < mapWidth; j++)
            {
                gridArray[i][j] = GameConfig.CANBUILDING;
            }
        }
        // Loading-bar steps: an existing save counts its buildings plus 1. A starter town adds 1
        // for the town hall, one per road coordinate pair and one per structure triple, so 10 road
        // ints and 9 structure ints add 1 + 5 + 3.
        int count = buildings == null ? 0 : buildings.Count;


        if (!GameDataManager.HadTownHall())
        {
            count++;
            // 创建道路
            count += (GameConfig.initRoads != null ? GameConfig.initRoads.Length / 2 : 0);

            // 创建建筑
            count += GameConfig.initStructures.Length / 3;
        }
        else
        {
            count++;
        }

        UIManager.Instance.ShowLoadingWindow(count);

        // Saving stays off until InitStructures finishes, so the AddBuilding calls made while
        // seeding a town write nothing. lastSaveTime also stays unchanged, so the second ChangeDay
        // check in InitStructures compares against the same value as the check above.
        canSaveData = false;

        CoroutineProvider.Instance().StartCoroutine(InitStructures());

        MapBuildingManager.Instance.SetAllExtendAreaCenterPos();

        MailManager.GetAllMaillsByServer();

		LocalDataManager.LoadOpenProductIds();
    }

    /// <summary>
    /// Object.Destroy takes effect later in the frame, so childCount stays stable while this loop
    /// runs over the friend map's children.
    /// </summary>
    public static void UnloadFriendScene()
    {
        for (int i = 0; i < MapBuildingManager.Instance.GetFrientMapParent().childCount; ++i)
        {
            GameObject.Destroy(MapBuildingManager.Instance.GetFrientMapParent().GetChild(i).gameObject);
        }
    }

    public static void LoadFriendScene()
    {
        // A visited town is read from the local file named GAMEDATAFILENAME + 3, and only its
        // structures half is decoded. The camera then centres on the last town hall found, at z
        // -10, and one loading-bar step is reserved per building.
        string[] strs = FileTools.LoadPlayerData3(GAMEDATAFILENAME + 3).Split('|');
        GameData gameData3 = null;
        if (strs[0] != null && !strs[0].Equals(""))
        {
            gameData3 = JsonMapper.ToObject<GameData>(Base64Decode(strs[0]));
        }

        StructureData zhuch = null;

        for (int i = 0; i < gameData3.buildings.Count; i++)
        {
            if (gameData3.buildings[i] != null && gameData3.buildings[i].GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.TownHall)
            {
                zhuch = gameData3.buildings[i];
            }
        }

        Vector2 worldpos = MapBuildingManager.Instance.GetWorldPosByMapXY(zhuch.mapX, zhuch.mapY);

        CameraControl.Instance.mTransform.position = new Vector3(worldpos.x, worldpos.y, -10);

        int count = gameData3.buildings.Count;

        UIManager.Instance.ShowLoadingWindow(count);

        CoroutineProvider.Instance().StartCoroutine(InitFriendScene(gameData3));
    }

    /// <summary>
    /// Roads are instantiated and checked before any building. Buildings then load one per frame,
    /// each advancing the loading bar, and the friend town hall is remembered for the gift box.
    /// </summary>
    public static IEnumerator InitFriendScene(GameData gameData3)
    {
        for (int i = 0; i < gameData3.roadList.Count; i++)
        {
            RoadNodeSerialize node = gameData3.roadList[i];
            node.InitRoadNodeFriend();
            node.GetRoadNode().SetIgnoreLayer();
        }

        CheckAllRoadsState();

        for (int i = 0; i < gameData3.buildings.Count; i++)
        {
            StructureData node = gameData3.buildings[i];
            node.InitStructureForFriend();
            if (node.GetStructure() != null)
            {
                node.GetStructure().CheckBuildingGameObject();//检查断裂
                node.GetStructure().UpdateZorder();
                node.GetStructure().SetFocus(false);
            }
            if (node.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.TownHall)
            {
                friendTownHall = (Shizhengting)node.GetStructure();
            }
            UIManager.Instance.UpdateLoadingWindow();
			yield return 0;
		}
        MapBuildingManager.Instance.GetFrientMapParent().gameObject.SetActive(true);

        // friendVisitState 0, which a new day resets, becomes 1 on the first visit. The gift box
        // shows only while the state is 1; any other value closes it.
        if (GameMain.player.friendVisitState == 0)
        {
            GameMain.player.friendVisitState = 1;
        }

        MonoSingletion<QuestionManager>.Instance.AddVisitFriends(1);

        if (friendTownHall != null)
        {
            if (GameMain.player.friendVisitState == 1)
            {
                friendTownHall._FriendGiftbag.ShowVisiteGift();
            }
            else
            {
                friendTownHall._FriendGiftbag.Close();
            }
        }

        UIManager.Instance.OpenUI(UIConfig.UI_Friends_visit);
    }

    /// <summary>
    /// Same offline recovery as the block in InitStructureNew, with the offline seconds passed in:
    /// 1800 s, an interval of 600 and a value of 10 give 30, capped at strengthMax.
    /// </summary>
    public static void CheckHeroStrengthOffline(int _offlineTime)
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData structureData = buildings[i];
            if (structureData != null && structureData.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Hero)
            {
                if (structureData.EnterHeroInsId != -1)
                {
                    int heroid = structureData.EnterHeroInsId;
                    if (heroid > -1)
                    {
                        HeroData data = GameMain.player.GetHero(heroid);
                        if (data != null && data.IsRestState())
                        {
                            int RecoveryTime = structureData.GetBuildingTemplate().recoveryHpTime;
                            int RecoveryValue = structureData.GetBuildingTemplate().recoveryHpValue;
                            int offlineValue = (_offlineTime / RecoveryTime) * RecoveryValue;
                            data.strength += offlineValue;
                            if (data.strength > data.strengthMax)
                            {
                                data.strength = data.strengthMax;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Called once InitStructures completes: it starts the city background track and switches the
    /// game step to RUNNING.
    /// </summary>
    public static void SetGameStepToRunning()
    {
        AudioManager.PlayBackground(AudioConfig.CITYDAY);
        GameMain.Instance.SetGameStep((int)GameConfig.STEP.RUNNING);
    }


    /// <summary>
    /// Both times are seconds since the Unix epoch. Adding 8 hours and multiplying by 10^7 ticks
    /// per second turns them into DateTimes read as UTC+8 calendar times.
    /// </summary>
    public static bool ChangeDay(int lastSaveTime)
    {
        long timeBias = (NetworkManager.GetCurrentTime() + 8 * 60 * 60) * (long)Math.Pow(10, 7);
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);
        long ticket = startTime.Ticks + timeBias;
        DateTime currentDateTime = new DateTime(ticket);

        DateTime lastDateTime = new DateTime((lastSaveTime + 8 * 60 * 60) * (long)Math.Pow(10, 7) + startTime.Ticks);


        lastCheckTime = lastSaveTime;

        // The result is true when the current year, month or day number is greater than the saved
        // one, tested in that order. A save at 23:30 and a check at 00:10 on the next local day
        // returns true; two times on the same day return false.
        if (currentDateTime.Year > lastDateTime.Year)
        {
            return true;
        }
        else if (currentDateTime.Month > lastDateTime.Month)
        {
            return true;
        }
        else if (currentDateTime.Day > lastDateTime.Day)
        {
            return true;
        }
        return false;
    }

    public static IEnumerator InitStructures()
    {
        Debugger.Log(">>>>>>>>>>>>>1>>>>>>>>>>>>>:" + Time.realtimeSinceStartup, Debugger.DebuggerColor.Blue);
        int logintime = NetworkManager.GetCurrentTime();
        bool hadCityCenter = false;
        hadCityCenter = GameDataManager.HadTownHall();
        // With a town hall in the save, the stored town is rebuilt; otherwise a starter town is
        // created from config.
        if (hadCityCenter)
        {
            // 创建道路
            for (int i = 0; i < roadList.Count; i++)
            {
                RoadNodeSerialize node = roadList[i];
                node.InitRoadNode();
                node.GetRoadNode().SetIgnoreLayer();
            }
            Debugger.Log(">>>>>>>>>>>>>7>>>>>>>>>>>>>:" + Time.realtimeSinceStartup, Debugger.DebuggerColor.Blue);

            CheckAllRoadsState();
            // Cells flagged ROAD in the map's tile flags are marked NOBUILDING in gridArray
            // alongside the saved roads.
            for (int i = 0; i < MapBuildingManager.Instance.mapTileFlag.Length; i++)
            {
                for (int j = 0; j < MapBuildingManager.Instance.mapTileFlag[i].Length; j++)
                {
                    if (MapBuildingManager.Instance.mapTileFlag[i][j] == (int)GameConfig.BUILDING_GIRD_FLAG.ROAD)
                    {
                        GameDataManager.gridArray[i][j] = (int)GameConfig.BUILDING_GIRD_FLAG.NOBUILDING;
                    }
                }
            }
            // Warehouses are initialised in a pass of their own before every other building, so
            // each depot exists when the later pass calls ProcessCarryTimeMax. Each building costs
            // one frame and one loading-bar step.
            for (int i = 0; i < buildings.Count; i++)
            {
                StructureData node = buildings[i];
                if (node.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Cangku)
                {
                    node.LoginTime = logintime;
                    node.InitStructure();
                    if (node.GetStructure() != null)
                    {
                        node.GetStructure().CheckBuildingGameObject();//检查断裂
                        node.CheckCurrentProduceItemFull();
                        node.GetStructure().UpdateZorder();
                        node.GetStructure().SetFocus(false);
                    }
                    UIManager.Instance.UpdateLoadingWindow();
                    yield return 0;
                }
            }

            for (int i = 0; i < buildings.Count; i++)
            {
                StructureData node = buildings[i];
                if (node.GetBuildingTemplate().smallType != (int)GameConfig.SMALLTYPES.Cangku)
                {
                    node.LoginTime = logintime;
                    node.InitStructure();
                    if (node.GetStructure() != null)
                    {
                        node.GetStructure().CheckBuildingGameObject();//检查断裂
                        node.CheckCurrentProduceItemFull();
                        node.GetStructure().UpdateZorder();
                        node.GetStructure().SetFocus(false);
                        node.GetStructure().ProcessCarryTimeMax();
                         
                        //游轮，如果该区域为关闭核销任务则不创建
                        if (node.GetBuildingTemplate().smallType == 54 &&
                            node.GetBuildingTemplate().Level > GameMain.player.OpenAreaIndex)
                        {
                            node.GetStructure().buildingGameObject?.SetActive(false);
                        }
                    }
                    UIManager.Instance.UpdateLoadingWindow();
                    if (node.GetBuildingTemplate().id == 100327)
                    {
                     _youlun = (youlun)node.GetStructure();
                    }
                    yield return 0;
                }
            }
            Debugger.Log(">>>>>>>>>>>>>9>>>>>>>>>>>>>:" + Time.realtimeSinceStartup, Debugger.DebuggerColor.Blue);


        }
        else if (!hadCityCenter)
        {
            // initBuildings holds "templateId,mapX,mapY" for the town hall. It is placed, flagged
            // on the grid and added before any road.
            string[] initBuilding = MapBuildingManager.Instance.initBuildings.Split(',');

            int cityCenterTempId = int.Parse(initBuilding[0]);
            int cityCenterMapX = int.Parse(initBuilding[1]);
            int cityCenterMapY = int.Parse(initBuilding[2]);
            BuildingTemplate buildingTemp = StructureTemplateManager.GetBuildingData(cityCenterTempId);

            Structure building = ResourcesManager.LoadBuilding_Map(buildingTemp.sceneModel).GetComponent<Structure>();
            if (building == null)
            {
                Debug.LogErrorFormat("建筑创建失败：{0}", buildingTemp.sceneModel);
                yield return null;
            }
            building.InitBuildData(cityCenterTempId);
            building.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY(cityCenterMapX, cityCenterMapY);
            building.transform.SetParent(MapBuildingManager.Instance.GetStructureParent());
            building.SetControlState_Normal();
            building.SetBuildingState((int)GameConfig.BUILDING_STATE.NONE);
            building.structureData.SetStructureData(new Vector2(cityCenterMapX, cityCenterMapY), building.transform.position, building.BuildingName);
            MapBuildingManager.Instance.SetBuildingGridFlag(building.GetGridsMapPosition());
            AddBuilding(building);
            building.SetFocus(false);

            UIManager.Instance.UpdateLoadingWindow();
            yield return 0;

            RoadList roadListTmp = new RoadList();

            #region 道路

            // initRoads holds flat x,y pairs: {4,5,4,6} adds road nodes at (4,5) and (4,6) to a
            // temporary RoadList, one frame each.
            if (GameConfig.initRoads != null)
            {
                for (int i = 0; i < GameConfig.initRoads.Length; i += 2)
                {
                    int initRoadsX = GameConfig.initRoads[i];
                    int initRoadsY = GameConfig.initRoads[i + 1];
                    roadListTmp.AddLastForInit("0000", new Vector2Int(initRoadsX, initRoadsY));
                    UIManager.Instance.UpdateLoadingWindow();
                    yield return 0;
                }
            }

            // Walks the temporary list from First, registering each node's serialized form with
            // AddRoadNode and rechecking the temporary roads after each step. The live nodes are
            // then built from roadList below.
            RoadNode roadNodeTmp = roadListTmp.First;
            if (roadNodeTmp != null)
            {
                do
                {
                    roadNodeTmp.ClearState();
                    roadNodeTmp.UpdateRoadNodeData();
                    AddRoadNode(roadNodeTmp.roadNodeSerialize);
                    roadNodeTmp = roadNodeTmp.NextNode;

                    roadListTmp.CheckAllRoads();
                } while (roadNodeTmp != null);
            }

            #endregion
            // 创建道路
            for (int i = 0; i < roadList.Count; i++)
            {
                RoadNodeSerialize node = roadList[i];
                node.InitRoadNode();
                node.GetRoadNode().SetIgnoreLayer();
            }
            CheckAllRoadsState();
            //单独生产树
            CreateGatherTrees(GameConfig.firstAreaTree);
            MapBuildingManager.Instance.RandomTreePoses();
            //单独生产树
            int nextarea = GameMain.player.OpenAreaIndex + 1;
            // Trees for the next area are placed hidden at the positions the map keeps for that
            // area. Positions share templates in groups of three, so tempIds needs at least one
            // entry per three positions.
            List<int> tempIds = GameConfig.Dic_AreaTrees[nextarea];//直接获取
            List<Vector2Int> otherPoses = MapBuildingManager.Instance.areasPosXY[nextarea];
            for (int i = 0; i < otherPoses.Count; i++)
            {
                // i / 3 maps positions 0–2 to tempIds[0] and positions 3–5 to tempIds[1].
                CreateGatherTreesOther(tempIds[i / 3], otherPoses[i]);
            }


            // 创建除了树的其它建筑
            for (int i = 0; i < GameConfig.initStructures.Length; i += 3)
            {
                // initStructures holds flat triples of templateId, mapX and mapY. The frame yield
                // comes before each entry, so an entry whose model fails to load has still
                // advanced the bar.
                UIManager.Instance.UpdateLoadingWindow();
                yield return 0;
                int buildingTempId = GameConfig.initStructures[i];
                int buildingTempMapX = GameConfig.initStructures[i + 1];
                int buildingTempMapY = GameConfig.initStructures[i + 2];
                BuildingTemplate buildingTemplate = StructureTemplateManager.GetBuildingData(buildingTempId);
                Structure buildingStructure = ResourcesManager.LoadBuilding_Map(buildingTemplate.sceneModel).GetComponent<Structure>();
                if (buildingStructure == null)
                {
                    Debug.LogErrorFormat("建筑创建失败：{0}", buildingTemplate.sceneModel);
                    continue;
                }
                buildingStructure.InitBuildData(buildingTempId);
                buildingStructure.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY(buildingTempMapX, buildingTempMapY);
                buildingStructure.transform.SetParent(MapBuildingManager.Instance.GetStructureParent());
                buildingStructure.SetControlState_Normal();
                buildingStructure.SetBuildingState((int)GameConfig.BUILDING_STATE.NONE);
                buildingStructure.structureData.SetStructureData(new Vector2(buildingTempMapX, buildingTempMapY), buildingStructure.transform.position, buildingStructure.BuildingName);
                // When the starter set includes a Bank, the stored temporary coin count is seeded
                // with 50000, and the bank depot is loaded from it further down.
                if (buildingStructure.structureData.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Bank)
                {
                    if (buildingStructure as Bank != null)
                        PlayerPrefs.SetInt(GameConfig.TempCoinSaveCount, 50000);
                }
                MapBuildingManager.Instance.SetBuildingGridFlag(buildingStructure.GetGridsMapPosition());
                AddBuilding(buildingStructure);
                buildingStructure.SetFocus(false);
            }
        }
        // Second day-change check, made once the tavern exists, so the tavern can run its own
        // daily refresh.
        if (ChangeDay(GameMain.player.lastSaveTime))
        {
            Jiuguan jiuguan = GameDataManager.GetJiuguan();
            if (jiuguan != null)
            {
                jiuguan.ChangeDayProcess();
            }
        }



        Debugger.Log(">>>>>>>>>>>>>2>>>>>>>>>>>>>:" + Time.realtimeSinceStartup, Debugger.DebuggerColor.Blue);

        MapBuildingManager.Instance.GenerateArea(GameMain.player.OpenAreaIndex);
        if (UIManager.Instance != null)
        {
            UIManager.Instance.CheckExtendMap();
        }
        Debugger.Log(">>>>>>>>>>>>>3>>>>>>>>>>>>>:" + Time.realtimeSinceStartup, Debugger.DebuggerColor.Blue);

        GameMain.player.InitDailyQuest();
        GameMain.player.CheckMainQuestion();
        UIManager.Instance.CheckMainQuestBtn();

        Debugger.Log(">>>>>>>>>>>>>4>>>>>>>>>>>>>:" + Time.realtimeSinceStartup, Debugger.DebuggerColor.Blue);

        UI_HeadInfo.Instance.lastProsperityValue = GameDataManager.ProsperityValue;
        UI_HeadInfo.Instance.SetPrpsperityValue(GameDataManager.ProsperityValue);
        UI_HeadInfo.Instance.SetWaterMeter();
        UI_HeadInfo.Instance.SetSteamMeter();

        if (buildings != null)
        {
            for (int i = 0; i < buildings.Count; i++)
            {
                StructureData node = buildings[i];
                // Each building computes its offline gain after the header meters are set.
                node.ComputeOfflineGain();
            }
        }


        secondsForGoldcoinAverageValue = (int)Time.realtimeSinceStartup;

        // Offline gold is half the average rate times offline seconds, truncated and floored at 0:
        // an average of 2.0 over 3600 s gives 3600 coins.
        float offlineAverage = GameMain.player.GoldcoinAverageValue;
        int offlinegoldcount = (int)(offlineAverage * offlineTime * 0.5f);
        if (offlinegoldcount < 0)
        {
            offlinegoldcount = 0;
        }
        Debug.Log("offlinegoldcount =========== offlineAverage = " + offlineAverage + "  offlineTime = " + offlineTime + " offlinegoldcount =" + offlinegoldcount);
        Debugger.Log(">>>>>>>>>>>>>5>>>>>>>>>>>>>:" + Time.realtimeSinceStartup, Debugger.DebuggerColor.Blue);


        UI_hint_common commontip = UI_hint_common.Instance;

        Debugger.Log(">>>>>>>>>>>>>6>>>>>>>>>>>>>:" + Time.realtimeSinceStartup, Debugger.DebuggerColor.Blue);

        if (MonoSingletion<QuestionManager>.Instance != null)
        {
            MonoSingletion<QuestionManager>.Instance.AddUserLogin(1);
        }

        Debugger.Log(">>>>>>>>>>>>>10>>>>>>>>>>>>>:" + Time.realtimeSinceStartup, Debugger.DebuggerColor.Blue);

        GameDataManager.CheckProduceState();
        Debugger.Log(">>>>>>>>>>>>>11>>>>>>>>>>>>>:" + Time.realtimeSinceStartup, Debugger.DebuggerColor.Blue);

        UIManager.Instance.UpdateLoadingWindow();
        yield return 0;
        GameMain.player.CheckMuseumHadNotReward();

        // The bank depot is emptied and refilled with the count kept in PlayerPrefs under
        // TempCoinSaveCount, which is 0 if never set; offline coins are added next. Each call is
        // skipped when there is no bank.
        int TemBankCoin = PlayerPrefs.GetInt(GameConfig.TempCoinSaveCount);
       
        GameDataManager.GetBank()?.structureData.depot.ClearDepot();
        GameDataManager.GetBank()?.structureData.depot.Add(GameConfig.TEMPCOINID, TemBankCoin);

        if (offlinegoldcount > 0)
        {
            GameDataManager.GetBank()?.AddOfflineCoin(offlinegoldcount, true);
        }
        GameDataManager.GetBank()?.RefreshGoldHint();

        // A player without a head icon gets the icon of the first entry in HeadIconsItemIds.
        if (GameMain.player.playerHeadIcon == null)
        {
            GameItemTemplate gameItemTemplate = ItemTemplateManager.GetGameItemTemplate(GameConfig.HeadIconsItemIds[0]);
            if (gameItemTemplate != null)
            {
                GameMain.player.playerHeadIcon = gameItemTemplate.icon;
                Sprite heroSpriteIcon = ResourcesManager.LoadIconSprite(GameMain.player.playerHeadIcon);
                if (heroSpriteIcon != null)
                {
                    UI_HeadInfo.Instance.SetPlayerHead(heroSpriteIcon);
                }
            }
        }

        MapCopyManager.Instance.InitLevels(offlineTime);
        Debugger.Log(">>>>>>>>>>>>>12>>>>>>>>>>>>>:" + Time.realtimeSinceStartup, Debugger.DebuggerColor.Blue);

        if (_youlun!=null)
        {
            _youlun.RefreshShipState();
        }
        // Saving reopens only here, after every building exists. The first full save follows at
        // once, first locally and then to the server.
        canSaveData = true;
        SavePlayerData();
        SetGameStepToRunning();
        MtaForGame.TrackLoadingEnd(!hadCityCenter);
        EventCenter.Broadcast<int>(EventCenter.EventType.MoveMap, 1);

        GameDataManager.SaveGameData_Net();

        LocalDataManager.GetMails();
    }

    /// <summary>
    /// 单独生产树
    /// </summary>
    /// <param name="trees"></param>
    public static void CreateGatherTrees(int[][] trees)
    {
        // Each row is templateId, count, then count x,y pairs: {id, 2, 5, 6, 7, 8} places two
        // trees at (5,6) and (7,8). Each tree is positioned, flagged on the grid and registered
        // through AddBuilding.
        for (int i = 0; i < trees.Length; i++)
        {
            int buildingTempId = trees[i][0];
            int buildingTempCount = trees[i][1];
            for (int j = 0; j < buildingTempCount; j++)//个数
            {
                int buildingTempMapX = trees[i][2 + j * 2];
                int buildingTempMapY = trees[i][2 + j * 2 + 1];

                BuildingTemplate buildingTemplate = StructureTemplateManager.GetBuildingData(buildingTempId);
                Structure buildingStructure = ResourcesManager.LoadBuilding_Map(buildingTemplate.sceneModel).GetComponent<Structure>();
                if (buildingStructure == null)
                {
                    Debug.LogErrorFormat("建筑创建失败：{0}", buildingTemplate.sceneModel);
                    continue;
                }
                buildingStructure.InitBuildData(buildingTempId);
                buildingStructure.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY(buildingTempMapX, buildingTempMapY);
                buildingStructure.transform.SetParent(MapBuildingManager.Instance.GetStructureParent());
                buildingStructure.SetControlState_Normal();
                buildingStructure.SetBuildingState((int)GameConfig.BUILDING_STATE.NONE);
                buildingStructure.structureData.SetStructureData(new Vector2(buildingTempMapX, buildingTempMapY), buildingStructure.transform.position, buildingStructure.BuildingName);

                MapBuildingManager.Instance.SetBuildingGridFlag(buildingStructure.GetGridsMapPosition());
                AddBuilding(buildingStructure);
                buildingStructure.SetFocus(false);
            }
        }
    }
    /// <summary>
    /// 按顺序生产
    /// </summary>
    /// <param name="tempId"></param>
    /// <param name="pos"></param>
    public static void CreateGatherTreesOther(int tempId, Vector2Int pos)
    {
        // Same placement for a single tree, except that its model starts hidden;
        // CheckGatherTreesState shows it once the area opens.
        int buildingTempMapX = pos.x;
        int buildingTempMapY = pos.y;

        BuildingTemplate buildingTemplate = StructureTemplateManager.GetBuildingData(tempId);
        Structure buildingStructure = ResourcesManager.LoadBuilding_Map(buildingTemplate.sceneModel).GetComponent<Structure>();
        if (buildingStructure == null)
        {
            Debug.LogErrorFormat("建筑创建失败：{0}", buildingTemplate.sceneModel);
            return;
        }
        buildingStructure.InitBuildData(tempId);
        buildingStructure.buildingGameObject?.SetActive(false);
        buildingStructure.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY(buildingTempMapX, buildingTempMapY);
        buildingStructure.transform.SetParent(MapBuildingManager.Instance.GetStructureParent());
        buildingStructure.SetControlState_Normal();
        buildingStructure.SetBuildingState((int)GameConfig.BUILDING_STATE.NONE);
        buildingStructure.structureData.SetStructureData(new Vector2(buildingTempMapX, buildingTempMapY), buildingStructure.transform.position, buildingStructure.BuildingName);

        MapBuildingManager.Instance.SetBuildingGridFlag(buildingStructure.GetGridsMapPosition());
        AddBuilding(buildingStructure);
        buildingStructure.SetFocus(false);
    }

    /// <summary>
    /// A Gather building is visible only when its template Level is at most OpenAreaIndex. With
    /// area index 2, a level-3 tree is hidden and a level-2 tree is shown.
    /// </summary>
    public static void CheckGatherTreesState()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            var node = buildings[i];
            if (node.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Gather)
            {
                if (node.GetBuildingTemplate().Level > GameMain.player.OpenAreaIndex)
                {
                    node.GetStructure().buildingGameObject?.SetActive(false);
                }
                else
                {
                    node.GetStructure().buildingGameObject?.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 以下与初始数据管理无关
    /// </summary>
    public static void RequestNotice()
    {
        NetworkManager.Get(string.Format(GlobalSetting.noticeUrl, NetworkManager.uuid), CheckNotice);
    }

    /// <summary>
    /// Uses the same "name=N;json;..." layout as the gift list, and a reply without ';' means there
    /// is no notice. Icons missing locally are queued, and the notice window opens only after all
    /// of them are downloaded.
    /// </summary>
    public static void CheckNotice(UnityEngine.Networking.UnityWebRequest uwr)
    {
		noticeList.Clear();

        string str = uwr.downloadHandler.text;


        if (str == null || !str.Contains(";"))
        {
            Debug.Log("没有公告");
            return;
        }

        string[] strs = str.Split(';');


        int count = int.Parse(strs[0].Split('=')[1]);
        if (count == 0)
            return;
        for (int i = 0; i < count; i++)
        {
            string str1 = strs[i + 1];
            if (!str1.Equals(""))
            {
                NoticeInstance notice = JsonMapper.ToObject<NoticeInstance>(str1);

                if (notice.iconname != null && !notice.iconname.Equals(""))
                {
                    bool alreadyDown = FileTools.ExistFile(notice.iconname);

                    if (!alreadyDown)
                    {
                        NeedDownFiles.Add(notice.iconname);
                    }
                }
                noticeList.Add(notice);
            }
        }

		if(NeedDownFiles.Count>0)
		{
            DownLoadRes();
        }
		else
		{
			UIManager.Instance.OpenUI(UIConfig.UI_Notice);
			UI_Notice.Instance.Init(noticeList);
		}
    }


    /// <summary>
    /// Downloads queued files one at a time: each callback writes its file and calls this method
    /// again. The queue empties in order, and the notice window opens when it is empty.
    /// </summary>
    public static void DownLoadRes()
    {
        if(NeedDownFiles.Count == 0)
        {
            Debug.Log("Version Update Finish!!!");
            UIManager.Instance.OpenUI(UIConfig.UI_Notice);
            UI_Notice.Instance.Init(noticeList);
        }
        else
        {
            Debug.Log("DownLoading need Update File...");
            string file = NeedDownFiles[0];
            NeedDownFiles.RemoveAt(0);
            CoroutineProvider.Instance().StartCoroutine(LoadFile(file, delegate (UnityEngine.Networking.UnityWebRequest w)
            {
                ReplaceLocalRes(file, w.downloadHandler.data);
                DownLoadRes();
            }));
        }
    }

    /// <summary>
    /// The request is disposed when the using block ends, so the callback must use the response
    /// data before returning, as DownLoadRes does.
    /// </summary>
    static IEnumerator LoadFile(string filename, Action<UnityWebRequest> p)
    {
        string url = GlobalSetting.FileServerURL + "/melrarixdata/zalvavia/" + GlobalSetting.PackagePathByPlatform + filename;
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.SendWebRequest();

            p?.Invoke(www);
        }
    }

    /// <summary>
    /// Files are written under the local write path plus the platform folder, but only when the
    /// name passes IsRelativeFileName.
    /// </summary>
    private static void ReplaceLocalRes(string file, byte[] data)
    {
        if (!IsRelativeFileName(file))
        {
            Debug.LogError("ReplaceLocalRes invalid file name: " + file);
            return;
        }
        string filePath = GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + file;

        Debug.Log("ReplaceLocalRes=============" + filePath);
        FileTools.CreateFile(filePath, data);
    }

    /// <summary>
    /// Accepts only non-empty relative names; rooted paths, any ':' and any ".." segment between
    /// '/' or '\' are rejected. "icons/a.png" passes, while "../a.png" and "C:a.png" fail.
    /// </summary>
    private static bool IsRelativeFileName(string file)
    {
        if (string.IsNullOrEmpty(file) || Path.IsPathRooted(file) || file.IndexOf(':') >= 0)
        {
            return false;
        }
        foreach (string part in file.Split('/', '\\'))
        {
            if (part == "..")
            {
                return false;
            }
        }
        return true;
    }

    public static void RefreshCarryTime()
    {
        CoroutineProvider.Instance().StartCoroutine(RefreshCarryTime2());
    }

    public static IEnumerator RefreshCarryTime2()
    {
        // During a guide step that names a smallType to place near a road, the first building of
        // that type with a positive carry time broadcasts StructureCanReachDepot. A non-positive
        // carry time is recomputed once first, and the search stops after the broadcast.
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide && UI_Guide.Instance.currentSmalltypeForPutNearRoad > 0)
        {
            for (int i = 0; i < buildings.Count; i++)
            {
                StructureData node = buildings[i];
                if (UI_Guide.Instance.currentSmalltypeForPutNearRoad == node.GetBuildingTemplate().smallType)
                {
                    if (node.GetStructure().GetCarCarryTime() <= 0)
                    {
                        node.GetStructure().ProcessCarryTimeMax();
                    }
                    if (node.GetStructure().GetCarCarryTime() > 0)
                    {
                        Debug.Log("-----------------------$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$=" + node.instanceId);
                        EventCenter.Broadcast<int[]>(EventCenter.EventType.StructureCanReachDepot, new int[] { node.GetBuildingTemplate().smallType });
                        break;
                    }
                }
            }
        }

        // Producing, factory and business buildings then recompute carry time, one per frame after
        // WaitForEndOfFrame, spreading the path searches over frames. Count is reread on each step
        // because the list can change in between.
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData data = buildings[i];
            yield return new WaitForEndOfFrame();
            if (data != null && data.GetStructure() != null)
            {
                if (data.GetStructure().IsProduceStructure || data.GetStructure().IsFactoryStructure || data.GetStructure().IsBusinessStructure)
                {
                    data.GetStructure().ProcessCarryTimeMax();
                }
            }
        }
    }

    /// <summary>
    /// Synchronous variant that recomputes carry time for every live structure in one call,
    /// whatever its type.
    /// </summary>
    public static void RefreshCarryTime3()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData data = buildings[i];
            if (data != null && data.GetStructure() != null)
            {
                data.GetStructure().ProcessCarryTimeMax();
            }
        }
    }

    /// <summary>
    /// The null-conditional calls skip null entries and buildings without a live structure.
    /// </summary>
    public static void CheckProduceState()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            StructureData node = buildings[i];
            node?.GetStructure()?.RefreshProduceState(false);
        }
    }

    public static void AddProduceItem(int itemId, int structureInsId)
    {
    }

    /// <summary>
    /// The building currently selected in BuildControl keeps its visibility; every other building
    /// follows enabled.
    /// </summary>
    public static void SetAllBuildingsObjEnabled(bool enabled)
    {
        foreach (var item in buildings)
        {
            if (BuildControl.Instance.CurrentSelBuild != item.GetStructure())
            {
                item.GetStructure().SetBuildingObjActive(enabled);
            }
        }
    }

    /// <summary>
    /// The GZipStream must be disposed before ToArray so that it writes its final block and
    /// trailer. Reading the MemoryStream inside the inner using would return truncated data.
    /// </summary>
    public static byte[] CompressBytes(byte[] bytes)
    {
        using (MemoryStream msOrg = new MemoryStream())
        {
            using (GZipStream zipStream = new GZipStream(msOrg, System.IO.Compression.CompressionMode.Compress))
            {
                zipStream.Write(bytes, 0, bytes.Length);
            }
            return msOrg.ToArray();
        }
    }
    /// <summary>
    /// A gzip stream ends with the uncompressed length modulo 2^32 in its last four bytes. A
    /// 10-byte original ends in 0A 00 00 00, which sizes the buffer to 10. The read loops because
    /// Read may return fewer bytes than asked, and it stops early if the stream ends.
    /// </summary>
    public static byte[] Decompress(byte[] bytes)
    {
        using (MemoryStream msOrg = new MemoryStream(bytes))
        {
            using (GZipStream sr = new GZipStream(msOrg, System.IO.Compression.CompressionMode.Decompress))
            {
                int size = (int)BitConverter.ToInt32(bytes, bytes.Length - 4);
                byte[] dataBytes = new byte[size];
                int offset = 0;
                while (offset < size)
                {
                    int read = sr.Read(dataBytes, offset, size - offset);
                    if (read <= 0)
                        break;
                    offset += read;
                }
                return dataBytes;

            }
        }

    }
}
