/*
 * Links one army's data (an ArmyInfoData plus its hero list) to the SoliderScr models shown on the
 * battlefield. ArrangeSolider spawns soldier models and then hero or boss models onto a grid of
 * positions from posArray. It marks used cells in posIdxMatrix, and every SoliderScr receives that
 * same array. UpdateArrangeSolider later moves the surviving models back onto that grid. Combat
 * runs through SoliderAttackContorllor and HeroAttackContorllor, which choose targets from a list
 * of opposing ArmyClazz objects and call LaunchingAttack on the data, while the death helpers
 * remove models until the model count matches the counts in the data. InitSolider must run before
 * ArrangeSolider, and ArrangeSolider before any method that reads posIdxMatrix or
 * CurrNumberOfUnit.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ArmyClazz
{
    /// <summary>
    /// Soldier data for the army; its count decides how many soldier models are spawned, and its
    /// clazz picks the attack pattern.
    /// </summary>
    public ArmyInfoData currArmyInfo;
    public List<LocalRoleInfo> currHeroInfoLis = new List<LocalRoleInfo>();

    /// <summary>
    /// Number of grid columns (x index) filled before layout wraps to the next line; it is also the
    /// first dimension of posIdxMatrix.
    /// </summary>
    const int NumberOfRow = 5;
    const int Rows = 3;
    /// <summary>
    /// Soldiers shown per model before the 15-model cap applies; with 1, each soldier gets its own
    /// model up to 15.
    /// </summary>
    int NumberOfUnit = 1;
    /// <summary>
    /// Actual soldiers represented by one spawned model, computed in ArrangeSolider and used by
    /// GetInsSoliderCount to turn the remaining count back into a model count.
    /// </summary>
    float CurrNumberOfUnit = 0;
    /// <summary>
    /// Recoil per target unit that SoliderAttackAll and HeroAttackAll apply to the attacker.
    /// </summary>
    float Rider_Damage_Rote = 0.02f;
    /// <summary>
    /// Scale used for soldier and hero models; boss models use their own fixed scale.
    /// </summary>
    float Army_Socal = 0.6f;
    /// <summary>
    /// Set in InitSolider; flips soldier models horizontally and decides whether the army sets the
    /// right or left camera limit.
    /// </summary>
    bool isEnemy;
    /// <summary>
    /// Every spawned model, soldiers and heroes together; isHero tells them apart.
    /// </summary>
    private List<SoliderScr> AllSoliderScrList = new List<SoliderScr>();
    /// <summary>
    /// Occupancy grid of 5 columns by 4 lines, with lines counted from the army's starLineIdx; a 1
    /// marks a used cell. Each SoliderScr receives this same array instance in Init.
    /// </summary>
    private int[,] posIdxMatrix;
    /// <summary>
    /// Position of the first cell of the army's first line, taken again on every layout and
    /// returned by GetCameraPos.
    /// </summary>
    private Vector3 CamerPos;

    /// <summary>
    /// Lifts hero and boss models 0.1 units above their grid cell.
    /// </summary>
    Vector3 posChangeValue = new Vector3(0, 0.1f, 0);


    /// <summary>
    /// Stores the data and treats the army as an enemy when its type is Boss or Monster; call this
    /// before any layout.
    /// </summary>
    public void InitSolider(ArmyInfoData data)
    {
        currArmyInfo = data;
        isEnemy = (data.type == GameConfig.RoleType.Boss || data.type == GameConfig.RoleType.Monster);
    }

    public void AddHero(LocalRoleInfo data)
    {
        currHeroInfoLis.Add(data);
    }


    /// <summary>
    /// 动画安排士兵
    /// </summary>
    /// <param name="posArray"></param>
    /// <param name="starLineIdx"></param>
    public int ArrangeSolider(Vector3[,] posArray, int starLineIdx)
    {
        int vector3IdxX = 0;//向量坐标索引x轴
        int vector3IdxY = starLineIdx;//向量坐标索引y轴
        CamerPos = posArray[0, starLineIdx];
        // Recreated on every full layout: at most three soldier lines (15 models) plus one hero
        // line.
        posIdxMatrix = new int[NumberOfRow, 4];
        int soliderCount = currArmyInfo.count;
        bool hasSolider = false;
        if (soliderCount != 0)
        {
            int totalLine = 0;
            // More soldiers than 15 models can show are spread over 15 models, each standing for
            // several soldiers.
            if (soliderCount > 15 * NumberOfUnit)
            {
                totalLine = 15;
            }
            else
            {
                // Ceiling division, so a partial unit still gets its own model.
                totalLine = soliderCount / NumberOfUnit;
                if (soliderCount % NumberOfUnit != 0)
                {
                    totalLine++;
                }
            }
            hasSolider = true;
            // Example: count 40 gives 15 models, each standing for 40 / 15 ≈ 2.67 soldiers.
            CurrNumberOfUnit = (float)soliderCount / (float)totalLine;
            for (int i = 0; i < totalLine; i++)
            {
                // Wrapping happens before a model is placed, so after the loop vector3IdxY still
                // points at the last line that holds soldiers.
                if (vector3IdxX >= NumberOfRow)
                {
                    vector3IdxX = 0;
                    vector3IdxY++;
                }
                Vector3 pos = posArray[vector3IdxX, vector3IdxY];
                // StandPos is relative to starLineIdx, which matches the row index used in
                // posIdxMatrix.
                CreateSoliderModel(Army_Socal, pos, new Vector2Int(vector3IdxX, vector3IdxY - starLineIdx));
                vector3IdxX++;
            }
        }

        // Moves to the line after the soldier lines only when soldiers were placed; otherwise
        // heroes take the first line.
        vector3IdxY = hasSolider == true ? vector3IdxY + 1 : vector3IdxY;
        if (currHeroInfoLis.Count > 0)
        {
            // Each hero takes column i of a single line, so the hero count must stay within
            // NumberOfRow and within the width of posArray.
            for (int i = 0; i < currHeroInfoLis.Count; i++)
            {
                if (currHeroInfoLis[i].type == GameConfig.RoleType.Boss)
                {
                    Vector3 pos = posArray[i, vector3IdxY] + posChangeValue;
                    CreateBossModel(currHeroInfoLis[i], pos, new Vector2Int(i, vector3IdxY - starLineIdx));
                }
                else
                {
                    Vector3 pos = posArray[i, vector3IdxY] + posChangeValue;
                    CreateHeroModel(currHeroInfoLis[i], Army_Socal, pos, new Vector2Int(i, vector3IdxY - starLineIdx));
                }
            }
        }
        // With no heroes but with soldiers, the empty hero line still counts, so the next army
        // starts one line further down; an army with neither returns starLineIdx and takes no
        // lines.
        if (currHeroInfoLis.Count == 0)
        {
            SetSoliderLastPos(posArray[0, vector3IdxY].x);
            if (hasSolider)
            {
                return vector3IdxY + 1;
            }
            else
            {
                return vector3IdxY;
            }
        }
        else
        {
            SetSoliderLastPos(posArray[0, vector3IdxY].x);
            return vector3IdxY + 1;
        }
    }
    /// <summary>
    /// 获取生成的军队数量
    /// </summary>
    /// <returns></returns>
    public int GetInsSoliderCount()
    {
        int soliderCount = currArmyInfo.count;
        if (soliderCount == 0)
        {
            return 0;
        }

        // Int divided by float gives a float quotient before Ceil, so a partial model rounds up.
        return (int)Mathf.Ceil(soliderCount / CurrNumberOfUnit);
    }

    /// <summary>
    /// Counts heroes whose data Hp is above zero, whether or not their model has already been
    /// removed.
    /// </summary>
    public int GetInsHeroCount()
    {
        int count = 0;
        for (int i = 0; i < currHeroInfoLis.Count; i++)
        {
            if(currHeroInfoLis[i].Hp>0)
            count++;
        }
        return count;
    }

    /// <summary>
    /// True when the scene holds more soldier or hero models than GetInsSoliderCount or
    /// GetInsHeroCount allow, which means some models still have to die; an army with no models
    /// reports false.
    /// </summary>
    public bool CheckHasDeath()
    {
        if (AllSoliderScrList.Count == 0)
            return false;
        int soliderCount = 0;
        int heroCount = 0;
        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            if (!AllSoliderScrList[i].isHero)
            {
                soliderCount++;
            }
            else
            {
                heroCount++;
            }
        }

        if (soliderCount > GetInsSoliderCount())
            return true;

        if (heroCount > GetInsHeroCount())
            return true;

        return false;
    }

    /// <summary>
    /// Same layout rules and return value as ArrangeSolider, but it moves the existing models in
    /// list order instead of spawning new ones. Each model is set to Wait before it is moved.
    /// </summary>
    public int UpdateArrangeSolider(Vector3[,] posArray, int starLineIdx)
    {

        /// <summary>
        /// 攻击后动画更新位置
        /// </summary>
        /// <param name="posArray"></param>
        /// <param name="starLineIdx"></param>
        int vector3IdxX = 0;//向量坐标索引x轴
        int vector3IdxY = starLineIdx;//向量坐标索引y轴
        CamerPos = posArray[0, starLineIdx];
        // Clears the shared grid in place; posIdxMatrix must already exist, which ArrangeSolider
        // ensures.
        ResetPosIdxMatrix();
        bool hasSolider = false;

        // With no models left, the army takes no lines and its camera limit is set at the start
        // line.
        if (AllSoliderScrList.Count == 0)
        {
            SetSoliderLastPos(posArray[0, starLineIdx].x);
            return starLineIdx;
        }

        //重排士兵
        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            AllSoliderScrList[i].SetSoliderState(SoliderScr.SoliderState.Wait);
            if (!AllSoliderScrList[i].isHero)
            {
                if (vector3IdxX >= NumberOfRow)
                {
                    vector3IdxX = 0;
                    vector3IdxY++;
                }
                hasSolider = true;
                AllSoliderScrList[i].SetPos(posArray[vector3IdxX, vector3IdxY], new Vector2Int(vector3IdxX, vector3IdxY - starLineIdx));
                vector3IdxX++;
            }
        }
        // Heroes restart at column 0 on their own line.
        vector3IdxX = 0;
        vector3IdxY = hasSolider == true ? vector3IdxY + 1 : vector3IdxY;
        //重排英雄
        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            if (AllSoliderScrList[i].isHero)
            {
                AllSoliderScrList[i].SetPos(posArray[vector3IdxX, vector3IdxY], new Vector2Int(vector3IdxX, vector3IdxY - starLineIdx));
                vector3IdxX++;
            }
        }

        // If vector3IdxX is still 0, no hero model was placed, so the same return rules as the
        // no-hero branch of ArrangeSolider apply.
        if (vector3IdxX == 0)
        {
            SetSoliderLastPos(posArray[0, vector3IdxY].x);
            if (hasSolider)
            {
                return vector3IdxY + 1;
            }
            else
            {
                return vector3IdxY;
            }
        }
        else
        {
            SetSoliderLastPos(posArray[0, vector3IdxY].x);
            return vector3IdxY + 1;
        }
    }

    /// <summary>
    /// Zeroes cells in place rather than allocating a new array; the SoliderScr instances hold this
    /// same reference, and a new array would leave them reading the old one.
    /// </summary>
    private void ResetPosIdxMatrix()
    {
        for (int i = 0; i < posIdxMatrix.GetLength(0); i++)
        {
            for (int j = 0; j < posIdxMatrix.GetLength(1); j++)
            {
                posIdxMatrix[i, j] = 0;
            }
        }
    }


    /// <summary>
    /// Removes at most one model per call. It first tries the soldier model standing at StandIdx,
    /// then any hero whose data Hp is 0 or less, and only removes a model whose SetSoliderDeath
    /// returns true.
    /// </summary>
    public void SoliderInsDeath(Vector2Int StandIdx)
    {
        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            if (!AllSoliderScrList[i].isHero)
                if (AllSoliderScrList[i].standPosIdx == StandIdx)
                    if (AllSoliderScrList[i].SetSoliderDeath())
                    {
                        SoliderScr scr = AllSoliderScrList[i];
                        AllSoliderScrList.Remove(scr);
                        return;
                    }

        }

        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            if (AllSoliderScrList[i].isHero)
                if (AllSoliderScrList[i].heroInfo.Hp <= 0)
                    if (AllSoliderScrList[i].SetSoliderDeath())
                    {
                        SoliderScr scr = AllSoliderScrList[i];
                        AllSoliderScrList.Remove(scr);
                        return;
                    }

        }

    }

    /// <summary>
    /// Switches off the head effect on every hero in the data list.
    /// </summary>
    public void CloseHeroHeadEffect()
    {
        for (int i = 0; i < currHeroInfoLis.Count; i++)
        {
            currHeroInfoLis[i].SetSkillEffectState(false);
        }
    }

    /// <summary>
    /// 战斗结束直接死亡
    /// </summary>
    public void SetSoliderInsDeath()
    {
        int soliderCount = GetInsSoliderCount();
        int count = 0;
        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            if (!AllSoliderScrList[i].isHero)
                count++;
            else
            {
                if (AllSoliderScrList[i].heroInfo.Hp <= 0)
                    if (AllSoliderScrList[i].SetSoliderDeath())
                    {
                        AllSoliderScrList.Remove(AllSoliderScrList[i]);
                        // Steps back because Remove shifted the next element into index i.
                        i--;
                    }
            }

        }

        // Walks backwards so removals do not shift unvisited elements; the models removed are the
        // ones added last.
        for (int i = AllSoliderScrList.Count - 1; i >= 0; i--)
        {
            if (!AllSoliderScrList[i].isHero)
                if (count > soliderCount)
                    if (AllSoliderScrList[i].SetSoliderDeath())
                    {
                        count--;
                        AllSoliderScrList.Remove(AllSoliderScrList[i]);
                    }
        }
    }

    /// <summary>
    /// Advances every model by one tick; the caller drives the timing.
    /// </summary>
    public void UpdateLogic()
    {
        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            AllSoliderScrList[i].SoliderUpdate();
        }
    }


    /// <summary>
    /// Needs at least one model: Random.Range with an int max excludes the max, so a count of 0
    /// would index an empty list.
    /// </summary>
    public Vector3 GetSoliderPosRandom()
    {
        int count = AllSoliderScrList.Count;
        int ran = Random.Range(0, count);
        return AllSoliderScrList[ran].transform.position;
    }

    /// <summary>
    /// Soldier models come from InstanceManager, carry no hero info (null), and use the army's
    /// actions and clazz.
    /// </summary>
    public Transform CreateSoliderModel(float scale, Vector3 pos, Vector2Int StandPos)
    {
        GameObject modelObj = InstanceManager.Instance.GetSoliderObj(currArmyInfo.model, scale);
        Transform tran = modelObj.transform;
        // A negative x scale mirrors enemy models so they face the other side.
        tran.localScale = isEnemy == true ? new Vector3(-scale, scale, scale) : new Vector3(scale, scale, scale);
        tran.localEulerAngles = Vector3.zero;
        tran.position = pos;
        // The cell is marked before Init, so the new model sees its own cell as taken.
        posIdxMatrix[StandPos.x, StandPos.y] = 1;
        SoliderScr scr = modelObj.GetComponent<SoliderScr>();
        scr.Init(currArmyInfo.actions, isEnemy, (GameConfig.SoldierType)currArmyInfo.clazz, null, StandPos, posIdxMatrix);
        AllSoliderScrList.Add(scr);
        CheakRider(modelObj);
        return tran;
    }



    /// <summary>
    /// Bosses are instantiated under HeroNode, always mirrored, use a fixed scale of 0.7 instead of
    /// the scale argument, and get a new SoliderScr that is initialised as an enemy.
    /// </summary>
    public Transform CreateBossModel(LocalRoleInfo bossInfo, Vector3 pos, Vector2Int StandPos)
    {
        float bossScale = 0.7f;
        GameObject modelObj = Object.Instantiate(ResourcesManager.LoadCharactre(bossInfo.model), InstanceManager.Instance.HeroNode);
        Transform tran = modelObj.transform;
        tran.localScale = new Vector3(-bossScale, bossScale, bossScale);
        tran.localEulerAngles = Vector3.zero;
        tran.position = pos;
        posIdxMatrix[StandPos.x, StandPos.y] = 1;
        SoliderScr scr = modelObj.AddComponent<SoliderScr>();
        scr.Init(bossInfo.actions, true, (GameConfig.SoldierType)bossInfo.clazz, bossInfo, StandPos, posIdxMatrix);
        CheakRider(modelObj);
        AllSoliderScrList.Add(scr);
        return tran;
    }

    /// <summary>
    /// Builds a hero model through ActorsManager, puts it on the combat layer with a trigger
    /// collider, and initialises SoliderScr with the template's animation names and the army's
    /// clazz rather than the hero's.
    /// </summary>
    public Transform CreateHeroModel(LocalRoleInfo RoleInfo, float scale, Vector3 pos, Vector2Int StandPos)
    {
        int mode = RoleInfo.roleModeId;
        HeroData heroInfo = RoleInfo.GetHeroInfo();
        GameObject modelObj = ActorsManager.SpawnActorModel(mode, false, heroInfo).gameObject;
        Transform tran = modelObj.transform;
        tran.SetParent(InstanceManager.Instance.HeroNode);
        tran.localScale = new Vector3(scale, scale, scale);
        tran.position = pos;
        posIdxMatrix[StandPos.x, StandPos.y] = 1;
        SetLayer(tran, GameConfig.Layer_Combat);
        modelObj.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        SoliderScr scr = modelObj.gameObject.AddComponent<SoliderScr>();
        CharacterModelTemplate template = CharacterModelTemplateManager.GetTemplate(mode);
        scr.Init(template.animationNames, false, (GameConfig.SoldierType)currArmyInfo.clazz, RoleInfo, StandPos, posIdxMatrix);
        CheakRider(modelObj.gameObject);
        AllSoliderScrList.Add(scr);
        return tran;
    }

    /// <summary>
    /// When the army clazz is 3, makes sure the model has a Rigidbody2D; a newly added one is made
    /// kinematic, and in every case simulation is turned off.
    /// </summary>
    public void CheakRider(GameObject obj)
    {
        if (currArmyInfo.clazz == 3)
        {
            var rig = obj.GetComponent<Rigidbody2D>();
            if (rig == null)
            {
                rig = obj.AddComponent<Rigidbody2D>();
                rig.bodyType = RigidbodyType2D.Kinematic;
                rig.useFullKinematicContacts = true;
            }
            rig.simulated = false;
        }
    }

    /// <summary>
    /// Sets the layer on the object and its direct children only; grandchildren keep their layer.
    /// </summary>
    public void SetLayer(Transform tran, int layer)
    {
        tran.gameObject.layer = layer;
        for (int i = 0; i < tran.childCount; i++)
        {
            tran.GetChild(i).gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Deletes every model and empties both lists; currArmyInfo and posIdxMatrix are kept.
    /// </summary>
    public void ClearArmy()
    {
        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            AllSoliderScrList[i].DeleteSolider();
        }
        AllSoliderScrList.Clear();
        currHeroInfoLis.Clear();
    }

    public void SetSoliderState(SoliderScr.SoliderState _state)
    {
        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            AllSoliderScrList[i].SetSoliderState(_state);
        }
    }

    /// <summary>
    /// Returns the position stored by the latest ArrangeSolider or UpdateArrangeSolider call.
    /// </summary>
    public Vector3 GetCameraPos()
    {
        return CamerPos;
    }

    /// <summary>
    /// 获取军队损失量
    /// </summary>
    /// <returns></returns>
    public int GetLoss()
    {
        return currArmyInfo.maxcount - currArmyInfo.count;
    }

    /// <summary>
    /// Uses oldCount, the round snapshot, so damage taken during the current round does not stop
    /// the army from fighting or being targeted until ChangeOldCount runs.
    /// </summary>
    public bool IsCanFight()
    {
        if (currArmyInfo.oldCount > 0)
        {
            return true;
        }

        foreach (var item in currHeroInfoLis)
        {
            if (item.Hp > 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sums soldier template power times the current count, plus each living hero's power: enemy
    /// heroes are read from the upgrade template by templateId, own heroes from HeroData. A missing
    /// template adds nothing.
    /// </summary>
    public float GetAllFightPower()
    {
        float powerValue = 0;
        GameSoldierUpgradeTemplate template = SoldierUpgradeTemplateManager.GetGameItemTemplate(currArmyInfo.templateId);
        if (template != null)
        {
            int power = template.GetSoldierData().GetHeroPowerValue();
            powerValue += power * currArmyInfo.count;
        }
        for (int i = 0; i < currHeroInfoLis.Count; i++)
        {
            if (currHeroInfoLis[i].Hp > 0)
            {
                if (isEnemy)
                {
                    GameSoldierUpgradeTemplate monsterTemplate = SoldierUpgradeTemplateManager.GetGameItemTemplate(currHeroInfoLis[i].templateId);
                    if (monsterTemplate != null)
                    {
                        int power = monsterTemplate.GetSoldierData().GetHeroPowerValue();
                        powerValue += power;
                    }
                }
                else
                {
                    int power = currHeroInfoLis[i].GetHeroInfo().GetHeroPowerValue();
                    powerValue += power;
                }

            }

        }
        return powerValue;
    }

    /// <summary>
    /// Every model plays its attack; when clazz is 3 or 0, the camera follows the first model in
    /// the list.
    /// </summary>
    public void PlayActionAttack(float targetx = 0f, bool isAllCamera = false)
    {
        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            AllSoliderScrList[i].SetSoliderAttack(targetx, isAllCamera);
            if (i == 0)
            {
                if (currArmyInfo.clazz == 3 || currArmyInfo.clazz == 0)
                {
                    CombatSceneManager.Instance.CameraMoveChange(AllSoliderScrList[i].transform, isAllCamera, AllSoliderScrList[i].isEnemy);
                }
            }
        }
    }

    /// <summary>
    /// Enemies set the right edge and own armies the left edge of the combat scene.
    /// </summary>
    public void SetSoliderLastPos(float limitX)
    {
        if (isEnemy)
        {
            CombatSceneManager.Instance.rightLimit = limitX;
        }
        else
        {
            CombatSceneManager.Instance.leftLimit = limitX;
        }
    }

    /// <summary>
    /// Pushes the data Hp to the health bar when one is attached.
    /// </summary>
    public void ChangeArmyCount()
    {
        if (currArmyInfo.hpScr != null)
        {
            currArmyInfo.hpScr.SetHpChange(currArmyInfo.Hp);
        }
    }


    /// <summary>
    /// Runs only in round 1. Each hero model whose skill1 template exists shows that template's
    /// effect, and the result tells whether any effect played.
    /// </summary>
    public bool PlayBuffEffect(int currRound)
    {
        if (currRound != 1)
            return false;
        bool hasBuff = false;
        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            if (AllSoliderScrList[i].isHero)
            {
                GameSkillTemplate temlate = GameSkillTemplateManager.GetGameSkillTemplate(AllSoliderScrList[i].heroInfo.skill1);
                if (temlate != null)
                {
                    AllSoliderScrList[i].ShowBuff(temlate.effect);
                    hasBuff = true;
                }
            }
        }
        return hasBuff;
    }

    /// <summary>
    /// Hides every grid child, then shows one icon per distinct skill icon name. Buffs sharing an
    /// icon collapse into one slot, and filling stops once the grid runs out of children.
    /// </summary>
    public void UpdateBuffByArmyUI()
    {
        Transform grid = currArmyInfo.buffGrid;
        if (grid == null)
        {
            return;
        }
        GameTools.ActiveChildren(grid, false);
        Dictionary<string, int> iconLis = new Dictionary<string, int>();
        List<int> usrBuffList = currArmyInfo.buffGainIns.usrBuffIds;
        for (int i = 0; i < usrBuffList.Count; i++)
        {
            int id = usrBuffList[i];
            string iconName = GameSkillTemplateManager.GetGameSkillTemplate(id).icon;
            if (!iconLis.ContainsKey(iconName))
            {
                iconLis.Add(iconName, id);
            }
        }
        int loop = 0;
        foreach (var item in iconLis.Keys)
        {
            Transform tran = GameTools.GetChildTrans(grid, loop);
            if (tran == null)
                return;
            Sprite sp = ResourcesManager.LoadIconSprite(item);
            tran.GetComponent<Image>().sprite = sp;
            tran.gameObject.SetActive(true);
            loop++;
        }
    }



    /// <summary>
    /// A negative oldCount skips attacking. clazz 1 hits from the back, 3 hits every target, 2 and
    /// 0 hit from the front, and other values do nothing.
    /// </summary>
    public void SoliderAttackContorllor(List<ArmyClazz> target)
    {
        if (currArmyInfo.oldCount < 0)
            return;

        int clazz = currArmyInfo.clazz;
        switch (clazz)
        {
            case 1:
                SoliderAttackAfter(target);
                break;
            case 3:
                SoliderAttackAll(target);
                break;
            case 2:
                SoliderAttackFront(target);
                break;
            case 0:
                SoliderAttackFront(target);
                break;
        }
    }

    /// <summary>
    /// Hits the first val targets that can fight. Example: val 2 with targets [down, B, C, D] hits
    /// B and C.
    /// </summary>
    public void SoliderAttackFront(List<ArmyClazz> target)
    {
        int val = 1;
        int attackCount = 0;
        // For clazz 2, val is PenetrateNum, or 2 when PenetrateNum is 0.
        if (currArmyInfo.clazz == 2)
        {
            int pene = currArmyInfo.buffGainIns.PenetrateNum;
            if (pene != 0)
            {
                val = pene;
            }
            else
            {
                val = 2;
            }
        }
        for (int i = 0; i < target.Count; i++)
        {

            if (target[i].IsCanFight())
            {
                attackCount++;
                // A target's soldier group is hit first; its heroes are hit, all of them, only
                // once it has no soldiers left in the snapshot.
                if (target[i].currArmyInfo.oldCount > 0)
                {
                    currArmyInfo.LaunchingAttack(target[i].currArmyInfo);
                }
                else if (target[i].currHeroInfoLis.Count > 0)
                {
                    for (int j = 0; j < target[i].currHeroInfoLis.Count; j++)
                    {
                        LocalRoleInfo heroInfo = target[i].currHeroInfoLis[j];
                        currArmyInfo.LaunchingAttack(heroInfo);
                    }
                }
                if (attackCount >= val)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Hits only the last target in the list that can still fight, then stops.
    /// </summary>
    public void SoliderAttackAfter(List<ArmyClazz> target)
    {
        for (int i = target.Count - 1; i >= 0; i--)
        {
            if (target[i].IsCanFight())
            {
                if (target[i].currArmyInfo.oldCount > 0)
                {
                    float damageValue = currArmyInfo.LaunchingAttack(target[i].currArmyInfo);
                    Debug.Log(currArmyInfo.name + "造成伤害  " + damageValue);
                }
                else if (target[i].currHeroInfoLis.Count > 0)
                {
                    for (int j = 0; j < target[i].currHeroInfoLis.Count; j++)
                    {
                        LocalRoleInfo heroInfo = target[i].currHeroInfoLis[j];
                        currArmyInfo.LaunchingAttack(heroInfo);
                    }
                }
                return;
            }
        }
    }

    /// <summary>
    /// Hits every target that can fight. Soldier hits add the target's oldCount and hero hits add 1
    /// to totalAttackNum, which then drives recoil damage to this army.
    /// </summary>
    public void SoliderAttackAll(List<ArmyClazz> target)
    {
        int totalAttackNum = 0;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i].IsCanFight())
            {
                int atkCount = target[i].currArmyInfo.oldCount;
                if (atkCount > 0)
                {
                    currArmyInfo.LaunchingAttack(target[i].currArmyInfo);
                    totalAttackNum += atkCount;
                }
                else if (target[i].currHeroInfoLis.Count > 0)
                {

                    for (int j = 0; j < target[i].currHeroInfoLis.Count; j++)
                    {
                        LocalRoleInfo heroInfo = target[i].currHeroInfoLis[j];
                        currArmyInfo.LaunchingAttack(heroInfo);
                        totalAttackNum++;
                    }
                }
            }
        }

        //计算箭士总伤害值
        float damageValue = totalAttackNum * Rider_Damage_Rote;
        // Example: targets with oldCount 30 and 20 give 50 × 0.02 = 1.0; ThornsDamageDefen 50
        // halves it to 0.5, which ChangeDamageValue truncates to 0 Hp lost.
        float desementValue = currArmyInfo.buffGainIns.ThornsDamageDefen / 100f;
        damageValue = (1 - desementValue) * damageValue;
        currArmyInfo.ChangeDamageValue(damageValue);
    }

    /// <summary>
    /// Each living hero first releases its skills through skillIns, then makes a normal attack
    /// whose targeting is chosen by its ClazzType; other ClazzType values get only the skills.
    /// </summary>
    public void HeroAttackContorllor(List<ArmyClazz> target)
    {
        for (int i = 0; i < currHeroInfoLis.Count; i++)
        {
            LocalRoleInfo heroinfo = currHeroInfoLis[i];
            if (heroinfo.Hp <= 0)
                continue;
            heroinfo.skillIns.ReleaseSkills(heroinfo, target);
            GameConfig.ClazzType clazz = (GameConfig.ClazzType)heroinfo.clazz;
            switch (clazz)
            {
                case GameConfig.ClazzType.JIANSHI:
                    HeroAttackFront(target, heroinfo);
                    break;
                case GameConfig.ClazzType.YONGSHI:
                    HeroAttackFront(target, heroinfo);
                    break;
                case GameConfig.ClazzType.GONGJIANSHOU:
                    HeroAttackAfter(target, heroinfo);
                    break;
                case GameConfig.ClazzType.QIANGSHOU:
                    HeroAttackFront(target, heroinfo);
                    break;
                case GameConfig.ClazzType.SHUANGQIANGSHOU:
                    HeroAttackHero(target, heroinfo);
                    break;
                case GameConfig.ClazzType.QISHI:
                    HeroAttackAll(target, heroinfo);
                    break;
            }
        }
    }

    /// <summary>
    /// Like SoliderAttackFront, but a target's heroes are struck before its soldiers. For a hero
    /// with clazz 3, the penetration count comes from the army's buffs, not the hero's.
    /// </summary>
    public void HeroAttackFront(List<ArmyClazz> target, LocalRoleInfo currHero)
    {
        int val = 1;
        int attackCount = 0;
        if (currHero.clazz == 3)
        {
            int pene = currArmyInfo.buffGainIns.PenetrateNum;
            if (pene != 0)
            {
                val = pene;
            }
            else
            {
                val = 2;
            }
        }
        for (int i = 0; i < target.Count; i++)
        {

            if (target[i].IsCanFight())
            {
                attackCount++;
                if (target[i].currHeroInfoLis.Count > 0)
                {
                    for (int j = 0; j < target[i].currHeroInfoLis.Count; j++)
                    {
                        LocalRoleInfo heroInfo = target[i].currHeroInfoLis[j];
                        currHero.LaunchingAttack(heroInfo);
                    }
                }
                else if (target[i].currArmyInfo.oldCount > 0)
                {
                    currHero.LaunchingAttack(target[i].currArmyInfo);
                }
                if (attackCount >= val)
                {
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Strikes only the last target that can fight, hitting its heroes first and its soldiers only
    /// when it has no heroes.
    /// </summary>
    public void HeroAttackAfter(List<ArmyClazz> target, LocalRoleInfo currHero)
    {
        for (int i = target.Count - 1; i >= 0; i--)
        {
            if (target[i].IsCanFight())
            {
                if (target[i].currHeroInfoLis.Count > 0)
                {
                    for (int j = 0; j < target[i].currHeroInfoLis.Count; j++)
                    {
                        LocalRoleInfo heroInfo = target[i].currHeroInfoLis[j];
                        currHero.LaunchingAttack(heroInfo);
                    }
                }
                else if (target[i].currArmyInfo.oldCount > 0)
                {
                    currHero.LaunchingAttack(target[i].currArmyInfo);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Single strike on the first target that can fight: the first entry of its hero list if it has
    /// heroes, otherwise its soldier group; the method then returns.
    /// </summary>
    public void HeroAttackHero(List<ArmyClazz> target, LocalRoleInfo currHero)
    {
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i].IsCanFight())
            {
                if (target[i].currHeroInfoLis.Count > 0)
                {
                    for (int j = 0; j < target[i].currHeroInfoLis.Count; j++)
                    {
                        LocalRoleInfo heroInfo = target[i].currHeroInfoLis[j];
                        currHero.LaunchingAttack(heroInfo);
                        return;
                    }
                }
                else if (target[i].currArmyInfo.oldCount > 0)
                {
                    currHero.LaunchingAttack(target[i].currArmyInfo);
                    return;
                }
            }
        }
    }



    /// <summary>
    /// Same as SoliderAttackAll with heroes struck first, but the recoil lands on the attacking
    /// hero and is reduced by that hero's own ThornsDamageDefen.
    /// </summary>
    public void HeroAttackAll(List<ArmyClazz> target, LocalRoleInfo currHero)
    {
        int totalAttackNum = 0;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i].IsCanFight())
            {
                if (target[i].currHeroInfoLis.Count > 0)
                {
                    for (int j = 0; j < target[i].currHeroInfoLis.Count; j++)
                    {
                        LocalRoleInfo heroInfo = target[i].currHeroInfoLis[j];
                        currHero.LaunchingAttack(heroInfo);
                        totalAttackNum++;
                    }
                }
                else if (target[i].currArmyInfo.oldCount > 0)
                {
                    currHero.LaunchingAttack(target[i].currArmyInfo);
                    totalAttackNum += target[i].currArmyInfo.oldCount;
                }
            }
        }
        //计算箭士总伤害值
        float damageValue = totalAttackNum * Rider_Damage_Rote;
        float desementValue = currHero.buffGainIns.ThornsDamageDefen / 100f;
        damageValue = (1 - desementValue) * damageValue;
        currHero.ChangeDamageValue(damageValue);
    }


    /// <summary>
    /// Every model that is not dead plays Win or Lose, depending on isVactor.
    /// </summary>
    public void PlayFightEndAnimation(bool isVactor)
    {
        for (int i = 0; i < AllSoliderScrList.Count; i++)
        {
            SoliderScr scr = AllSoliderScrList[i];
            if (scr.currSoliderState != SoliderScr.SoliderState.Death)
            {
                if (isVactor)
                {
                    scr.PlayAnimation(GameConfig.ActionType.Win, -1, null);
                }
                else
                {
                    scr.PlayAnimation(GameConfig.ActionType.Lose, -1, null);
                }
            }
        }
    }


}
