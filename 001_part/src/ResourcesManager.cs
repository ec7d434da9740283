/*
 * Loads prefabs, icons and text from Unity's Resources folders and hands out scene objects,
 * caching prefabs and sprites in static dictionaries keyed by path or name. Scene objects come
 * from Spawn, which instantiates a cached prefab. Effects, cars and building timers go through
 * pools: a Recover or Add call deactivates an object and a later Spawn or Get call reactivates it.
 * LoadResources and LoadMapInitData only warm the prefab cache; LoadMapInitData needs GameConfig
 * and the building templates loaded first. All of this state is static and shared for the whole
 * run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源加载。预制体都在Resources/Prefabs下：
/// 建筑 Prefabs/Buildings/，角色、士兵、车和行人 Prefabs/Characters/，特效和子弹 Prefabs/Effects/，
/// 界面和头顶显示 Prefabs/UI/；图标 Icons/，角色部件数据 CharacterParts/。
/// 加载过的预制体和图标缓存起来；特效、车和建筑计时条用完放回对象池再用
/// </summary>
public class ResourcesManager
{
    const string IconPath = "Icons/";
    const string CharacterPartsPath = "CharacterParts/";
    /// <summary>
    /// These folder prefixes are read from GameConfig once, when the class is initialised.
    /// </summary>
    static readonly string BuildingPath = GameConfig.ResoucePath + GameConfig.BuildingsPrefabPath;
    static readonly string CharacterPath = GameConfig.ResoucePath + GameConfig.CharactrePath;
    static readonly string EffectPath = GameConfig.ResoucePath + GameConfig.EffectPath;
    static readonly string UIPath = GameConfig.ResoucePath + GameConfig.UIPath;
    //车的预制体名：car_等级
    const string CarName = "car_";

    /// <summary>
    /// Keyed by full Resources path, so the same file name under two folders is cached separately.
    /// </summary>
    private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Keyed by icon name alone; the Icons/ prefix is added only at load time.
    /// </summary>
    private static Dictionary<string, Sprite> icons = new Dictionary<string, Sprite>();

    /// <summary>
    /// One pool per effect name. A spawned effect's GameObject name is set to that key so
    /// RecoverEffect can find its pool again.
    /// </summary>
    private static Dictionary<string, List<GameObject>> effectPool = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// One pool per car level; cars sitting in a pool are inactive.
    /// </summary>
    private static Dictionary<int, List<GameObject>> carPool = new Dictionary<int, List<GameObject>>();
    private static List<UI_building_time> buildTimePool = new List<UI_building_time>();

    #region 基础加载
    /// <summary>
    /// 加载预制体（不是场景里的物体），找不到时报错并返回null
    /// </summary>
    static GameObject LoadPrefab(string path)
    {
        GameObject prefab;
        // 引擎重新开始后缓存的对象会失效（==null），重新加载
        if (prefabs.TryGetValue(path, out prefab) && prefab != null)
        {
            return prefab;
        }
        // Failed loads are not cached, so a missing path is retried and logged again on every
        // call.
        prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            Debug.LogError("can not load prefab " + path);
            return null;
        }
        prefabs[path] = prefab;
        return prefab;
    }

    /// <summary>
    /// 加载预制体并生成一个场景里的物体
    /// </summary>
    static GameObject Spawn(string path)
    {
        GameObject prefab = LoadPrefab(path);
        if (prefab == null)
        {
            return null;
        }
        // Each call makes a new instance; the cached prefab itself is never handed out here.
        return Object.Instantiate(prefab);
    }

    /// <summary>
    /// 从对象池取一个未使用的物体，池里已销毁的物体顺便清掉
    /// </summary>
    static GameObject TakeFromPool(List<GameObject> pool)
    {
        // Destroyed Unity objects compare equal to null, so this drops pooled entries that were
        // destroyed while they waited.
        pool.RemoveAll(go => go == null);
        if (pool.Count == 0)
        {
            return null;
        }
        // Takes from the front. Pooled objects were deactivated when recovered, so they are
        // switched back on here.
        GameObject obj = pool[0];
        pool.RemoveAt(0);
        obj.SetActive(true);
        return obj;
    }

    public static Sprite LoadIconSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        Sprite sprite;
        if (icons.TryGetValue(name, out sprite) && sprite != null)
        {
            return sprite;
        }
        // A missing sprite returns null and is not cached, so the next call tries again.
        sprite = Resources.Load<Sprite>(IconPath + name);
        if (sprite != null)
        {
            icons[name] = sprite;
        }
        return sprite;
    }

    /// <summary>
    /// Resources下的文本文件内容，没有时返回""
    /// </summary>
    public static string LoadText(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            Debug.LogError("can not load text " + path);
            return "";
        }
        return asset.text;
    }

    /// <summary>
    /// 角色部件的骨骼数据，path形如"Hat/hat01/hat01_ske"
    /// </summary>
    public static TextAsset LoadCharacterAsset(string path)
    {
        // Neither cached nor logged; a missing asset yields null.
        return Resources.Load<TextAsset>(CharacterPartsPath + path);
    }

    /// <summary>
    /// 启动时预加载常用的预制体
    /// </summary>
    public static void LoadResources()
    {
        LoadPrefab(UIPath + UI_building_time.UINAME);
        LoadPrefab(UIPath + Build_productionStates.RESNAME);
        LoadPrefab(EffectPath + "effect_speedup");
    }

    /// <summary>
    /// 预加载开局地图要用的建筑预制体（开局建筑和开局的树，GameConfig.LoadConfig之后调用）
    /// </summary>
    public static void LoadMapInitData()
    {
        // initStructures is read as triples whose first entry is a template id. The i + 2 bound
        // skips a trailing incomplete triple: a length of 7 reads indices 0 and 3 only.
        for (int i = 0; i + 2 < GameConfig.initStructures.Length; i += 3)
        {
            PreloadBuilding(GameConfig.initStructures[i]);
        }
        for (int i = 0; i < GameConfig.firstAreaTree.Length; i++)
        {
            // Empty tree entries are skipped; only the first value of each entry is used, as a
            // template id.
            if (GameConfig.firstAreaTree[i].Length > 0)
            {
                PreloadBuilding(GameConfig.firstAreaTree[i][0]);
            }
        }
    }

    static void PreloadBuilding(int templateId)
    {
        BuildingTemplate template = StructureTemplateManager.GetBuildingData(templateId);
        // Unknown ids and templates without a scene model are skipped without an error.
        if (template != null && !string.IsNullOrEmpty(template.sceneModel))
        {
            LoadPrefab(BuildingPath + template.sceneModel);
        }
    }
    #endregion

    #region 场景里的物体
    /// <summary>
    /// 生成一个建筑模型（场景里的物体）
    /// </summary>
    public static GameObject LoadBuilding_Map(string model)
    {
        return Spawn(BuildingPath + model);
    }

    /// <summary>
    /// 生成一个界面物体（头顶提示等，调用方自己设置父节点）
    /// </summary>
    public static GameObject LoadUI(string name)
    {
        return Spawn(UIPath + name);
    }

    /// <summary>
    /// 角色预制体（由调用方Instantiate）
    /// </summary>
    public static GameObject LoadCharactre(string name)
    {
        return LoadPrefab(CharacterPath + name);
    }

    /// <summary>
    /// 子弹、表情等战斗特效预制体（由调用方Instantiate）
    /// </summary>
    public static GameObject LoadBullet(string name)
    {
        return LoadPrefab(EffectPath + name);
    }

    /// <summary>
    /// 伤害数字、货箱等战斗界面预制体（由调用方Instantiate）
    /// </summary>
    public static GameObject LoadDamageUI(string name)
    {
        return LoadPrefab(UIPath + name);
    }

    /// <summary>
    /// 道路标志预制体（由调用方Instantiate）
    /// </summary>
    public static GameObject GetRoadSprite(string name)
    {
        return LoadPrefab(BuildingPath + name);
    }

    /// <summary>
    /// 界面上展示用的士兵模型，放在UI层
    /// </summary>
    public static GameObject CreateSoliderModle_UI(string model)
    {
        GameObject go = Spawn(CharacterPath + model);
        if (go != null)
        {
            SetLayer(go.transform, GameConfig.Layer_UI);
        }
        return go;
    }

    /// <summary>
    /// Recursive, so every descendant gets the layer, not only the root.
    /// </summary>
    static void SetLayer(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        for (int i = 0; i < trans.childCount; i++)
        {
            SetLayer(trans.GetChild(i), layer);
        }
    }

    /// <summary>
    /// 行人模型，放在地图下
    /// </summary>
    public static GameObject SpawnNpcModel(string name)
    {
        GameObject npc = Spawn(CharacterPath + name);
        // If there is no map manager, the npc stays at the scene root.
        if (npc != null && MapBuildingManager.Instance != null)
        {
            npc.transform.SetParent(MapBuildingManager.Instance.GetMapParent());
        }
        return npc;
    }
    #endregion

    #region 对象池
    /// <summary>
    /// 取一个特效（Prefabs/Effects/name），用完调用RecoverEffect
    /// </summary>
    public static GameObject SpawnEffect(string name)
    {
        List<GameObject> pool;
        if (!effectPool.TryGetValue(name, out pool))
        {
            pool = new List<GameObject>();
            effectPool.Add(name, pool);
        }
        GameObject effect = TakeFromPool(pool);
        if (effect == null)
        {
            // The pool is empty, so a new instance is made. A missing prefab yields null, and
            // nothing is renamed.
            effect = Spawn(EffectPath + name);
            if (effect != null)
            {
                // 回收时按名字放回对应的池
                effect.name = name;
            }
        }
        return effect;
    }

    public static void RecoverEffect(GameObject effect)
    {
        if (effect == null)
        {
            return;
        }
        // The pool key comes from the object's current name, so renaming a spawned effect would
        // send it to a different pool.
        effect.SetActive(false);
        List<GameObject> pool;
        if (!effectPool.TryGetValue(effect.name, out pool))
        {
            pool = new List<GameObject>();
            effectPool.Add(effect.name, pool);
        }
        // The Contains check stops a double recovery from putting one object in the pool twice,
        // which would hand the same object to two callers.
        if (!pool.Contains(effect))
        {
            pool.Add(effect);
        }
    }

    /// <summary>
    /// 取一辆对应建筑等级的车（Prefabs/Characters/car_等级），用完调用AddCar
    /// </summary>
    public static GameObject SpawnCar(int level)
    {
        List<GameObject> pool;
        if (!carPool.TryGetValue(level, out pool))
        {
            pool = new List<GameObject>();
            carPool.Add(level, pool);
        }
        GameObject car = TakeFromPool(pool);
        if (car != null)
        {
            // 重新用的车清掉上一次的路线和所属建筑
            CarPathFinding pathFinding = car.GetComponent<CarPathFinding>();
            if (pathFinding != null)
            {
                // Only cars taken from the pool are reset; a newly spawned car skips this step.
                pathFinding.ResetCar();
            }
            return car;
        }
        // The prefab name is car_ plus the level, e.g. level 2 loads car_2 from the character
        // folder.
        return Spawn(CharacterPath + CarName + level);
    }

    public static void AddCar(GameObject car, int level)
    {
        if (car == null)
        {
            return;
        }
        // The level passed here chooses the pool, so it must match the level the car was spawned
        // with, or SpawnCar hands it out at the wrong level.
        car.SetActive(false);
        List<GameObject> pool;
        if (!carPool.TryGetValue(level, out pool))
        {
            pool = new List<GameObject>();
            carPool.Add(level, pool);
        }
        if (!pool.Contains(car))
        {
            pool.Add(car);
        }
    }

    /// <summary>
    /// 取一个建筑计时条（建造、升级时头顶显示），用完调用AddBuildingTimeUI
    /// </summary>
    public static UI_building_time GetBuildTimeUI()
    {
        // This is the same destroyed-entry sweep as TakeFromPool, done inline because this pool
        // holds components rather than GameObjects.
        buildTimePool.RemoveAll(t => t == null);
        UI_building_time timer;
        if (buildTimePool.Count > 0)
        {
            timer = buildTimePool[0];
            buildTimePool.RemoveAt(0);
            timer.gameObject.SetActive(true);
            return timer;
        }
        // Yields null when the prefab is missing or has no UI_building_time component.
        GameObject go = Spawn(UIPath + UI_building_time.UINAME);
        return go == null ? null : go.GetComponent<UI_building_time>();
    }

    public static void AddBuildingTimeUI(UI_building_time timer)
    {
        if (timer == null)
        {
            return;
        }
        timer.gameObject.SetActive(false);
        if (!buildTimePool.Contains(timer))
        {
            buildTimePool.Add(timer);
        }
    }

    /// <summary>
    /// 生成一个建筑生产状态提示（头顶的停产、缺材料图标）
    /// </summary>
    public static Build_productionStates GetProduceStateUI()
    {
        // Not pooled: each call instantiates a new object.
        GameObject go = Spawn(UIPath + Build_productionStates.RESNAME);
        return go == null ? null : go.GetComponent<Build_productionStates>();
    }
    #endregion
}
