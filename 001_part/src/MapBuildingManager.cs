/*
 * Holds the town map in one lazily created instance. LoadMapEditorData reads the grid and sizes
 * mapTileFlag to match, CreateMapParent builds the persistent roots, and GenerateTileMap needs
 * both to lay out tiles. Cells are indexed by x (row) and y (column) and converted to isometric
 * positions and back. Map values give each cell's area, and mapTileFlag records what occupies it;
 * together they decide building, tree placement and tile shading. The player's OpenAreaIndex
 * drives dimmed tiles, extend hints, effect positions and new trees. HideMyScene and ShowMyScene
 * switch between the own and the friend view.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using DragonBones;

/// <summary>
/// 地图编辑器导出的数据：map[x][y] 为格子所属区域（-1 不可用，0 开局区域，n 第 n 次扩建的区域）
/// </summary>
public class MapEditorData
{
    public string initBuildings;
    public int[][] map;
}

/// <summary>
/// 城镇地图：瓦片、格子标记、区域、树，以及自己和好友场景的父节点。
/// 等距格子：格子 (x, y) 的中心 = 地图父节点 + ((y - x) * TileWidthHalf, -(x + y) * TileHeightHalf)
/// </summary>
public class MapBuildingManager
{
    private static MapBuildingManager instance;
    public static MapBuildingManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MapBuildingManager();
            }
            return instance;
        }
    }

    public const string MapDataPath = "MapData/mapdata";

    //扩建区域的提示，在 UIManager 启动时挂到主画布下
    public static List<GameObject> hint = new List<GameObject>();

    public MapEditorData mapdata;
    /// <summary>
    /// Same shape as map, with one occupancy flag per cell.
    /// </summary>
    public int[][] mapTileFlag;
    public string initBuildings;

    //每个扩建区域随机出来的树的位置
    public Dictionary<int, List<Vector2Int>> areasPosXY = new Dictionary<int, List<Vector2Int>>();
    //下一个扩建区域的特效位置（相对地图父节点）
    public List<Vector2> effectsPos = new List<Vector2>();
    public List<UnityArmatureComponent> effects = new List<UnityArmatureComponent>();

    public GameObject treesParent;
    public bool canScroll = true;
    public bool IsDragMap = false;
    public bool IsMyScene = true;

    private GameObject mapParent;
    private GameObject tileParent;
    private GameObject structureParent;
    private GameObject friendMapParent;
    private GameObject wall;
    private SpriteRenderer[][] tiles;

    public Vector3 MapPosition
    {
        get { return mapParent != null ? mapParent.transform.position : Vector3.zero; }
    }

    public int MapRows { get { return mapdata == null ? 0 : mapdata.map.Length; } }
    /// <summary>
    /// Columns are taken from row 0, so the grid is treated as rectangular.
    /// </summary>
    public int MapColumns { get { return mapdata == null || mapdata.map.Length == 0 ? 0 : mapdata.map[0].Length; } }

    /// <summary>
    /// 生成地图的父节点（跨场景保留）：瓦片、建筑、树、好友场景
    /// </summary>
    public void CreateMapParent()
    {
        // A second call destroys the old root with all its children, then resets the view flags
        // and the effect and tree caches.
        if (mapParent != null)
        {
            Object.Destroy(mapParent);
        }
        mapParent = new GameObject("Map");
        // DontDestroyOnLoad keeps the map alive across scene loads.
        Object.DontDestroyOnLoad(mapParent);
        tileParent = CreateChild("Tiles");
        structureParent = CreateChild("Structures");
        treesParent = CreateChild("Trees");
        friendMapParent = CreateChild("FriendMap");
        friendMapParent.SetActive(false);
        wall = CreateChild("Wall");
        wall.AddComponent<SpriteRenderer>();
        IsMyScene = true;
        IsDragMap = false;
        canScroll = true;
        effects.Clear();
        effectsPos.Clear();
        areasPosXY.Clear();
    }

    GameObject CreateChild(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(mapParent.transform);
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    public void LoadMapEditorData()
    {
        TextAsset text = Resources.Load<TextAsset>(MapDataPath);
        mapdata = JsonMapper.ToObject<MapEditorData>(text.text);
        initBuildings = mapdata.initBuildings;
        // Every flag starts at the int default of 0.
        mapTileFlag = new int[MapRows][];
        for (int i = 0; i < MapRows; i++)
        {
            mapTileFlag[i] = new int[MapColumns];
        }
    }

    /// <summary>
    /// 每个格子一块瓦片，未开放区域的瓦片变暗
    /// </summary>
    public void GenerateTileMap()
    {
        tiles = new SpriteRenderer[MapRows][];
        for (int x = 0; x < MapRows; x++)
        {
            tiles[x] = new SpriteRenderer[MapColumns];
            for (int y = 0; y < MapColumns; y++)
            {
                GameObject tile = new GameObject("tile_" + x + "_" + y);
                tile.transform.SetParent(tileParent.transform);
                tile.transform.localPosition = GetWroldLocalPosByMapXY(x, y);
                SpriteRenderer sr = tile.AddComponent<SpriteRenderer>();
                // Negative areas draw water and others draw grass; the open or dimmed shading is
                // applied afterwards by GenerateArea.
                sr.sprite = Resources.Load<Sprite>(mapdata.map[x][y] < 0 ? "Map/tile_water" : "Map/tile_grass");
                tiles[x][y] = sr;
                //地图边上的格子是飘浮宝箱的位置
                PiaoFuXiangZiManager.AddAllTileMapData(tile.transform.position, x, y, MapRows);
            }
        }
        // With no player yet, only area 0 is shown as open.
        GenerateArea(GameMain.player != null ? GameMain.player.OpenAreaIndex : 0);
    }

    public int GetArea(int x, int y)
    {
        if (!InMap(x, y))
        {
            return -1;
        }
        return mapdata.map[x][y];
    }

    int OpenAreaIndex
    {
        get { return GameMain.player != null ? GameMain.player.OpenAreaIndex : 0; }
    }

    /// <summary>
    /// 开放到 openAreaIndex 的区域正常显示，其余区域变暗
    /// </summary>
    public void GenerateArea(int openAreaIndex)
    {
        // Returns early until GenerateTileMap has created the tiles.
        if (tiles == null)
        {
            return;
        }
        for (int x = 0; x < MapRows; x++)
        {
            for (int y = 0; y < MapColumns; y++)
            {
                int area = mapdata.map[x][y];
                // For example, openAreaIndex 2 keeps areas 0, 1 and 2 white, while area 3 and the
                // unusable -1 cells are drawn at half brightness.
                bool open = area >= 0 && area <= openAreaIndex;
                tiles[x][y].color = open ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1f);
            }
        }
    }

    public bool InMap(int x, int y)
    {
        return mapdata != null && x >= 0 && y >= 0 && x < MapRows && y < MapColumns;
    }

    public bool InMap(Vector2 pos)
    {
        // A cast to int truncates toward zero, so (-0.5, 1) would pass as cell (0, 1); the sign
        // checks reject it.
        return InMap((int)pos.x, (int)pos.y) && pos.x >= 0 && pos.y >= 0;
    }

    /// <summary>
    /// 在已开放区域内，且格子没有道路和建筑
    /// </summary>
    public bool CanBuild(Vector2 pos)
    {
        if (!InMap(pos))
        {
            return false;
        }
        int x = (int)pos.x;
        int y = (int)pos.y;
        int area = mapdata.map[x][y];
        // All three conditions must hold: the cell is usable, its area is already open, and
        // nothing occupies it.
        return area >= 0 && area <= OpenAreaIndex && mapTileFlag[x][y] == (int)MapTileFlag.MAPFLAG_NORMAL;
    }

    public int GetMapGridFlag(Vector2 pos)
    {
        if (!InMap(pos))
        {
            return -1;
        }
        return mapTileFlag[(int)pos.x][(int)pos.y];
    }

    public void SetMapGridFlag(Vector2 pos, int flag)
    {
        if (InMap(pos))
        {
            mapTileFlag[(int)pos.x][(int)pos.y] = flag;
        }
    }

    /// <summary>
    /// 每个格子用它自己的 z 作为标记（占用或门口）
    /// </summary>
    public void SetBuildingGridFlag(Vector3Int[] grids)
    {
        for (int i = 0; i < grids.Length; i++)
        {
            // Each grid's z value is stored as the flag of its x, y cell; cells outside the map
            // are skipped by SetMapGridFlag.
            SetMapGridFlag(new Vector2(grids[i].x, grids[i].y), grids[i].z);
        }
    }

    public void SetBuildingGridFlag(Vector3Int[] grids, int flag)
    {
        for (int i = 0; i < grids.Length; i++)
        {
            SetMapGridFlag(new Vector2(grids[i].x, grids[i].y), flag);
        }
    }

    /// <summary>
    /// 格子中心相对地图父节点的位置
    /// </summary>
    public Vector3 GetWroldLocalPosByMapXY(int x, int y)
    {
        // With half width W and half height H, cell (2, 1) sits at (-W, -3H) relative to the map
        // root.
        return new Vector3((y - x) * GameConfig.TileWidthHalf, -(x + y) * GameConfig.TileHeightHalf, 0);
    }

    public Vector3 GetWorldPosByMapXY(int x, int y)
    {
        return MapPosition + GetWroldLocalPosByMapXY(x, y);
    }

    /// <summary>
    /// 世界坐标对应的格子坐标（小数）
    /// </summary>
    public Vector2 GetMapXYFloat(Vector3 worldPos)
    {
        Vector3 d = MapPosition - worldPos;
        // Inverts the formula above. A point at root + (-W, -3H) gives d = (W, 3H), so x = (1 + 3)
        // / 2 = 2 and y = (3 - 1) / 2 = 1, which is cell (2, 1). Fractions mean the point lies
        // between cell centres.
        float x = (d.x / GameConfig.TileWidthHalf + d.y / GameConfig.TileHeightHalf) / 2;
        float y = (d.y / GameConfig.TileHeightHalf - d.x / GameConfig.TileWidthHalf) / 2;
        return new Vector2(x, y);
    }

    public string GetRoadSpriteName(int level, string code)
    {
        // A negative level is clamped to 0; for example, level -1 with code "ab" gives
        // "road_0_ab".
        return string.Format("road_{0}_{1}", level < 0 ? 0 : level, code);
    }

    public Transform GetMapParent()
    {
        return mapParent.transform;
    }

    public Transform GetStructureParent()
    {
        return structureParent.transform;
    }

    public Transform GetFrientMapParent()
    {
        return friendMapParent.transform;
    }

    /// <summary>
    /// 城墙外观跟随市政厅等级
    /// </summary>
    public void CheckWallSprite()
    {
        Shizhengting townHall = GameDataManager.GetTownHall();
        // Without a town hall, the level-1 wall sprite is used.
        int level = townHall != null ? townHall.structureData.level : 1;
        wall.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Map/wall_" + level);
    }

    /// <summary>
    /// 为每个扩建区域随机出放树的空格子：每个树模板 3 棵
    /// </summary>
    public void RandomTreePoses()
    {
        areasPosXY.Clear();
        foreach (var kv in GameConfig.Dic_AreaTrees)
        {
            int area = kv.Key;
            List<Vector2Int> free = new List<Vector2Int>();
            for (int x = 0; x < MapRows; x++)
            {
                for (int y = 0; y < MapColumns; y++)
                {
                    // Only cells of this area that are still flagged normal can hold a tree.
                    if (mapdata.map[x][y] == area && mapTileFlag[x][y] == (int)MapTileFlag.MAPFLAG_NORMAL)
                    {
                        free.Add(new Vector2Int(x, y));
                    }
                }
            }
            List<Vector2Int> poses = new List<Vector2Int>();
            // Each tree template gets three positions.
            int count = kv.Value.Count * 3;
            // Positions are drawn without repeats until there are enough or no free cells remain,
            // so a crowded area can get fewer than three per template.
            while (poses.Count < count && free.Count > 0)
            {
                int index = Random.Range(0, free.Count);
                poses.Add(free[index]);
                free.RemoveAt(index);
            }
            areasPosXY[area] = poses;
        }
    }

    Vector2 AreaCenter(List<Vector2Int> cells)
    {
        Vector3 sum = Vector3.zero;
        for (int i = 0; i < cells.Count; i++)
        {
            sum += GetWroldLocalPosByMapXY(cells[i].x, cells[i].y);
        }
        // An empty list gives zero instead of dividing by zero.
        return cells.Count == 0 ? Vector2.zero : new Vector2(sum.x / cells.Count, sum.y / cells.Count);
    }

    List<Vector2Int> GetAreaCells(int area)
    {
        List<Vector2Int> cells = new List<Vector2Int>();
        for (int x = 0; x < MapRows; x++)
        {
            for (int y = 0; y < MapColumns; y++)
            {
                if (mapdata.map[x][y] == area)
                {
                    cells.Add(new Vector2Int(x, y));
                }
            }
        }
        return cells;
    }

    /// <summary>
    /// 给还没开放的区域挂上扩建提示
    /// </summary>
    public void SetAllExtendAreaCenterPos()
    {
        //每个还没开放的区域上方挂一个扩建提示（UI_extendPanelScr），下一个可扩建的区域点开扩建界面
        for (int area = OpenAreaIndex + 1; area <= AreaExtendTemplateManager.GetAreaExtendCount(); area++)
        {
            // Areas with no cells are skipped. The hint is anchored at the first non-empty block
            // centre, whatever direction that block is.
            List<Vector2> sides = AreaSideCenters(area);
            if (sides.Count == 0)
            {
                continue;
            }
            Transform target = new GameObject("extendTarget_" + area).transform;
            target.SetParent(GetMapParent(), false);
            target.localPosition = sides[0];
            GameObject panel = ResourcesManager.LoadUI("UI_extendPanel");
            panel.transform.SetParent(UIManager.Instance.HudParent, false);
            panel.GetComponent<UI_extendPanelScr>().OnInit(target, area);
        }
    }

    /// <summary>
    /// 下一个扩建区域按上、右、下、左四个方向分块，每块的中心放一个特效
    /// </summary>
    public void FindAreaCenterPos()
    {
        effectsPos.Clear();
        effectsPos.AddRange(AreaSideCenters(OpenAreaIndex + 1));
    }

    /// <summary>
    /// 区域按上、右、下、左四个方向分块，各块的中心（相对地图）
    /// </summary>
    List<Vector2> AreaSideCenters(int area)
    {
        List<Vector2> centers = new List<Vector2>();
        List<Vector2Int> cells = GetAreaCells(area);
        // The grid centre in cell units; for example, a 5 by 5 map gives (2, 2).
        float cx = (MapRows - 1) / 2f;
        float cy = (MapColumns - 1) / 2f;
        List<Vector2Int>[] sides = new List<Vector2Int>[4];
        for (int i = 0; i < sides.Length; i++)
        {
            sides[i] = new List<Vector2Int>();
        }
        foreach (Vector2Int c in cells)
        {
            float dx = c.x - cx;
            float dy = c.y - cy;
            // A cell goes to block 0 or 2 when its row offset is at least its column offset (ties
            // included), and to block 3 or 1 otherwise. On a 5 by 5 map, (0, 3) has dx -2 and dy
            // 1, so it goes to block 0; (3, 4) has dx 1 and dy 2, so it goes to block 1.
            int side = Mathf.Abs(dx) >= Mathf.Abs(dy) ? (dx < 0 ? 0 : 2) : (dy < 0 ? 3 : 1);
            sides[side].Add(c);
        }
        for (int i = 0; i < sides.Length; i++)
        {
            // Empty blocks are skipped, so the result holds zero to four centres, and an index no
            // longer fixes a direction.
            if (sides[i].Count > 0)
            {
                centers.Add(AreaCenter(sides[i]));
            }
        }
        return centers;
    }

    /// <summary>
    /// 扩建完成：播放特效，打开新区域，显示新区域的树并生成下一区域的树
    /// </summary>
    public void PlayExtendAreaEffect()
    {
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i] != null)
            {
                // The DragonBones play count of 1 plays each effect once.
                effects[i].animation.Play(null, 1);
            }
        }
        int openArea = OpenAreaIndex;
        GenerateArea(openArea);
        int nextArea = openArea + 1;
        List<Vector2Int> poses;
        List<int> tempIds;
        // Trees are planted only when positions and templates exist for the next area and it has
        // no gather building yet, so a repeated call does not plant twice.
        if (areasPosXY.TryGetValue(nextArea, out poses) && GameConfig.Dic_AreaTrees.TryGetValue(nextArea, out tempIds)
            && !HasTreesOfArea(nextArea))
        {
            // Position i uses template i / 3, matching the three per template from
            // RandomTreePoses. With six positions and two templates, positions 0 to 2 get the
            // first template and 3 to 5 the second.
            for (int i = 0; i < poses.Count && i / 3 < tempIds.Count; i++)
            {
                // Flags are checked again because cells may have been built on since the positions
                // were picked.
                if (CanPlaceTree(poses[i]))
                {
                    GameDataManager.CreateGatherTreesOther(tempIds[i / 3], poses[i]);
                }
            }
        }
        GameDataManager.CheckGatherTreesState();
        GameDataManager.SavePlayerData();
    }

    bool CanPlaceTree(Vector2Int pos)
    {
        return InMap(pos.x, pos.y) && mapTileFlag[pos.x][pos.y] == (int)MapTileFlag.MAPFLAG_NORMAL;
    }

    bool HasTreesOfArea(int area)
    {
        foreach (StructureData data in GameDataManager.buildings)
        {
            BuildingTemplate template = data.GetBuildingTemplate();
            // Any gather building counts, and its area is found from its map cell.
            if (template.smallType == (int)SmallType.Gather && GetArea(data.mapX, data.mapY) == area)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 去好友家：隐藏自己的建筑和道路
    /// </summary>
    public void HideMyScene()
    {
        IsMyScene = false;
        structureParent.SetActive(false);
        treesParent.SetActive(false);
        friendMapParent.SetActive(false);
    }

    /// <summary>
    /// 从好友家回来：清掉好友场景，显示自己的建筑，镜头回到市政厅
    /// </summary>
    public void ShowMyScene()
    {
        GameDataManager.UnloadFriendScene();
        friendMapParent.SetActive(false);
        structureParent.SetActive(true);
        treesParent.SetActive(true);
        IsMyScene = true;
        if (UIManager.Instance != null)
        {
            UIManager.Instance.CloseUI(UIConfig.UI_Friends_visit);
        }
        Shizhengting townHall = GameDataManager.GetTownHall();
        if (townHall != null && CameraControl.Instance != null)
        {
            Vector3 pos = townHall.transform.position;
            // Only x and y follow the town hall; the camera keeps its own z.
            CameraControl.Instance.mTransform.position = new Vector3(pos.x, pos.y, CameraControl.Instance.mTransform.position.z);
        }
    }
}
