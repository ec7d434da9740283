/*
 * Runs the research building. It builds the list of researchable techs from level-1 building
 * templates and keeps one TechnologyInstance per tech chain in structureData.techList. When
 * research ends, it moves that instance along its template chain. StartUpgradeTech sets the
 * remaining seconds and starts a MyTimer on a child object. The timer's tick writes the remaining
 * time back into the instance, and its completion calls FinishTech. Any instance with
 * upgradeSeconds above zero marks the building as busy, which CanUpgrade and CheckWorkState read.
 * On load, CheckOffline subtracts the time spent away and then either finishes or restarts each
 * pending research.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 科技中心。科技存放在 structureData.techList：实例 id 为该科技 0 级模板的 id，
/// 升级沿着模板的 nexttechid 走；同一时间只能研究一项
/// </summary>
public class TechCenter : Structure
{
    /// <summary>
    /// Timers keyed by tech instance id. Each lives on its own child GameObject made by StartTimer
    /// and is reused for later upgrades of the same tech.
    /// </summary>
    private Dictionary<int, MyTimer> timers = new Dictionary<int, MyTimer>();

    public override void OpenStructureUI()
    {
        UIManager.Instance.OpenUI(UI_build_TechCenter.UINAME);
        // Init runs on UI_build_TechCenter.Instance right after OpenUI has been asked to show that
        // panel.
        UI_build_TechCenter.Instance.Init(this);
    }

    /// <summary>
    /// 有科技的建筑（每种建筑的 1 级模板），按模板 id 排序
    /// </summary>
    static List<BuildingTemplate> GetTechBuildings()
    {
        List<BuildingTemplate> list = new List<BuildingTemplate>();
        foreach (BuildingTemplate template in StructureTemplateManager.buildingDatas.Values)
        {
            if (template.Level != 1)
            {
                continue;
            }
            for (int i = 0; i < 4; i++)
            {
                // A building qualifies if any of its four slots holds an id other than -1. The
                // break stops at the first match, so the building is added only once.
                if (template.GetTechInsId(i) != -1)
                {
                    list.Add(template);
                    break;
                }
            }
        }
        // Sorting by template id gives one fixed order, which GetTechTypes and GetTechListForView
        // both follow, so their entries line up by index.
        list.Sort((a, b) => a.id.CompareTo(b.id));
        return list;
    }

    public static List<TechnologyInstance> InitTechnologyInstances()
    {
        List<TechnologyInstance> list = new List<TechnologyInstance>();
        foreach (BuildingTemplate template in GetTechBuildings())
        {
            for (int i = 0; i < 4; i++)
            {
                int id = template.GetTechInsId(i);
                // A tech id that appears in two slots or two buildings produces a single instance.
                if (id != -1 && !list.Exists(t => t.instanceId == id))
                {
                    list.Add(NewInstance(id));
                }
            }
        }
        return list;
    }

    static TechnologyInstance NewInstance(int id)
    {
        TechnologyTemplate template = TechnologyTemplateManager.GetGameItemTemplate(id);
        // A missing template gives level 0. An upgradeSeconds of 0 means the tech is not being
        // researched.
        return new TechnologyInstance { instanceId = id, templateId = id, level = template != null ? template.level : 0, upgradeSeconds = 0 };
    }

    public static List<GameConfig.BUILDINGTYPE> GetTechTypes()
    {
        List<GameConfig.BUILDINGTYPE> types = new List<GameConfig.BUILDINGTYPE>();
        foreach (BuildingTemplate template in GetTechBuildings())
        {
            types.Add((GameConfig.BUILDINGTYPE)template.buildingType);
        }
        return types;
    }

    /// <summary>
    /// 每栋有科技的建筑一行：四组科技的实例 id，-1 为没有
    /// </summary>
    public List<int[]> GetTechListForView()
    {
        List<int[]> list = new List<int[]>();
        foreach (BuildingTemplate template in GetTechBuildings())
        {
            int[] ids = new int[4];
            for (int i = 0; i < ids.Length; i++)
            {
                // Empty slots keep -1 in the array, so the view can tell them apart by position.
                ids[i] = template.GetTechInsId(i);
            }
            list.Add(ids);
        }
        return list;
    }

    public TechnologyInstance GetTechnologyInstance(int instanceId)
    {
        if (instanceId == -1)
        {
            return null;
        }
        // Instances are created on demand. An id not yet in techList gets a new instance appended,
        // so later calls find the same object.
        TechnologyInstance ti = structureData.techList.Find(t => t.instanceId == instanceId);
        if (ti == null)
        {
            ti = NewInstance(instanceId);
            structureData.techList.Add(ti);
        }
        return ti;
    }

    /// <summary>
    /// 已学到的加成（0 级为 0）
    /// </summary>
    public int GetTechValue(int instanceId)
    {
        TechnologyInstance ti = GetTechnologyInstance(instanceId);
        if (ti == null || ti.level == 0)
        {
            return 0;
        }
        TechnologyTemplate t = TechnologyTemplateManager.GetGameItemTemplate(ti.templateId);
        if (t == null)
        {
            return 0;
        }
        // The fields are checked in this fixed order and the first nonzero one wins. For example,
        // addcoinsproduce 0 and subcarrytime 15 gives 15, returned as a raw number whatever kind
        // of bonus it is.
        int[] values = { t.addcoinsproduce, t.subcarrytime, t.addbuildingproducecount, t.addcarrycapacity };
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] != 0)
            {
                return values[i];
            }
        }
        return 0;
    }

    bool IsStudying()
    {
        // upgradeSeconds is kept current by the timer's tick callback and set to zero by
        // FinishTech.
        return structureData.techList.Exists(t => t.upgradeSeconds > 0);
    }

    public bool CanUpgrade(int techId)
    {
        TechnologyInstance ti = GetTechnologyInstance(techId);
        if (ti == null || !IsNormalAnimState() || IsStudying())
        {
            return false;
        }
        TechnologyTemplate t = TechnologyTemplateManager.GetGameItemTemplate(ti.templateId);
        // A nexttechid of -1 marks the top of the chain, so a tech at its highest level cannot
        // upgrade.
        return t != null && t.nexttechid != -1;
    }

    public void StartUpgradeTech(int techId)
    {
        TechnologyInstance ti = GetTechnologyInstance(techId);
        TechnologyTemplate t1 = TechnologyTemplateManager.GetGameItemTemplate(ti.templateId);
        TechnologyTemplate t2 = TechnologyTemplateManager.GetGameItemTemplate(t1.nexttechid);
        // From level 0 the current template's mergetime is used. Otherwise the next template's
        // value is used, falling back to the current one if the next template is missing. For
        // example, level 2 with t1.mergetime 60 and t2.mergetime 120 takes 120 seconds.
        int seconds = (ti.level == 0 || t2 == null) ? t1.mergetime : t2.mergetime;
        // Held to at least 1 so that IsStudying sees the tech as busy even when the table gives 0.
        ti.upgradeSeconds = seconds > 0 ? seconds : 1;
        StartTimer(ti);
        // The work state is refreshed and the save is written at once, so the running research is
        // on disk for CheckOffline to resume.
        CheckWorkState();
        GameDataManager.SavePlayerData();
    }

    void StartTimer(TechnologyInstance ti)
    {
        MyTimer timer = GetMyTimerByTechInsId(ti.instanceId);
        if (timer == null)
        {
            GameObject go = new GameObject("techtimer_" + ti.instanceId);
            // As a child of this building, the timer object is destroyed together with it.
            go.transform.SetParent(transform);
            timer = go.AddComponent<MyTimer>();
            timers[ti.instanceId] = timer;
        }
        // The lambdas capture ti, so each tick keeps the instance's remaining seconds up to date
        // for saving.
        timer.StartTimer(ti.upgradeSeconds, left => ti.upgradeSeconds = left, () => FinishTech(ti));
    }

    /// <summary>
    /// 研究完成：升到下一级模板
    /// </summary>
    void FinishTech(TechnologyInstance ti)
    {
        TechnologyTemplate t1 = TechnologyTemplateManager.GetGameItemTemplate(ti.templateId);
        TechnologyTemplate t2 = t1 != null ? TechnologyTemplateManager.GetGameItemTemplate(t1.nexttechid) : null;
        // Cleared first so that the CheckWorkState and the save that follow see the building as
        // idle.
        ti.upgradeSeconds = 0;
        // Without a next template the instance stays at its level, but the quest counter, refresh
        // and save still run.
        if (t2 != null)
        {
            ti.level = t2.level;
            ti.templateId = t2.id;
            UI_hint_common.Instance?.Show(string.Format(TextConstant.techcompletehint, t2.buildName), null, null, null);
        }
        QuestionManager.Instance.AddTech(1);
        GameDataManager.RefreshCarryTime3();
        CheckWorkState();
        GameDataManager.SavePlayerData();
    }

    public MyTimer GetMyTimerByTechInsId(int techInsId)
    {
        MyTimer timer;
        // A timer whose GameObject has been destroyed compares equal to null under Unity's rules,
        // so a stale dictionary entry also yields null.
        if (timers.TryGetValue(techInsId, out timer) && timer != null)
        {
            return timer;
        }
        return null;
    }

    /// <summary>
    /// 没有在研究的科技时，建筑上显示提示（只给自己，不广播到实例id为11的建筑）
    /// </summary>
    public void CheckWorkState()
    {
        // The second value is 1 when idle, which shows the hint, and 0 while researching.
        StateChange(new int[] { (int)TimerType.Click_Texiaoo, IsStudying() ? 0 : 1 });
    }

    /// <summary>
    /// 读档时扣掉离线时间，没研究完的继续计时
    /// </summary>
    public void CheckOffline(int offlineSeconds)
    {
        foreach (TechnologyInstance ti in structureData.techList.ToArray())
        {
            if (ti.upgradeSeconds <= 0)
            {
                continue;
            }
            // Negative offline time counts as 0. For example, 300 seconds left and 500 away gives
            // -200, so the tech finishes at once; 100 away leaves 200 and the timer restarts.
            ti.upgradeSeconds -= offlineSeconds > 0 ? offlineSeconds : 0;
            if (ti.upgradeSeconds <= 0)
            {
                FinishTech(ti);
            }
            else if (GetMyTimerByTechInsId(ti.instanceId) == null || !GetMyTimerByTechInsId(ti.instanceId).isRunning)
            {
                StartTimer(ti);
            }
        }
    }
}
