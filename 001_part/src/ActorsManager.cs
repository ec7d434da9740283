/*
 * Builds actor models and keeps the hero and soldier registries. SpawnActorModel assembles a
 * DragonBones armature from per-part assets named by a CharacterModelTemplate. It loads the body
 * first, builds an armature whose name comes from person type and class, then swaps in a skin for
 * each other part; weapon parts can take their skin index from the hero's equipped items. Heroes
 * live in GameMain.player.herosData, soldiers in a static dictionary keyed by instanceId, and a
 * new id is the current maximum plus one. Random hero generation picks a person type, a class
 * allowed for it and a weighted quality, then filters role templates. Each random draw uses a
 * fresh System.Random seeded from the cryptographic generator.
 */
using DragonBones;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class ActorsManager
{
    //元素顺序即为动作所在插槽
    public static Dictionary<PartType, string> partsFolder = new Dictionary<PartType, string> {
        {PartType.Body, "Body" },
        {PartType.Hat, "Hat" },
        {PartType.Head, "Head" },
        {PartType.Hair, "Hair" },
        {PartType.Face, "Face" },
        {PartType.Cloth, "Cloth" },
        {PartType.Wing, "Wing" },
        {PartType.Tail, "Tail" },
        {PartType.WeaponL, "WeaponL" },
        {PartType.WeaponR, "WeaponR" },
        {PartType.Weapon, "Weapon" },
        {PartType.Horse, "Ride" },
        {PartType.Effect, "Effects" },
        {PartType.Skin, "Skin" },
        {PartType.LeftArm,"LeftArm" },
        {PartType.RightArm,"RightArm" },
        {PartType.LeftLeg,"LeftLeg" },
        {PartType.RightLeg,"RightLeg" },
        {PartType.Pants,"Pants" }
    };

    /// <summary>
    /// These arrays are indexed directly by a template's personType (0–3) and clazz (0–5) in
    /// GetArmatureName, so those values must stay inside these ranges.
    /// </summary>
    public static string[] personTypesEn = new string[] { "rl", "sr", "yz", "jxr" };
    public static string[] clazzesEn = new string[] { "warrior_D", "warrior", "sagittary", "shooter", "shooter_D", "knight" };

    /// <summary>
    /// The registry is static, so it is shared by every caller. Entries are never removed here.
    /// </summary>
    private static Dictionary<int, SoldierData> soldiersData = new Dictionary<int, SoldierData>();



    /// <summary>
    /// The numeric order is relied on: SpawnActorModel walks Hat through Pants by int value, and
    /// replacePart switches on the raw values 8, 9 and 10, which are WeaponL, WeaponR and Weapon.
    /// </summary>
    public enum PartType
    {
        Body,
        Hat,
        Head,
        Hair,
        Face,
        Cloth,
        Wing,
        Tail,
        WeaponL,
        WeaponR,
        Weapon,
        Horse,
        Effect,
        Skin,
        LeftArm,
        RightArm,
        LeftLeg,
        RightLeg,
        Pants
    }

	/// <summary>
	/// Returns one more than the largest existing id, or 1 for an empty list. For example, ids 3
	/// and 7 give 8, and the gap at 4–6 is not reused.
	/// </summary>
	public static int GetHeroNewInstanceId()
	{
		int max = 0;
		foreach (HeroData data in GameMain.player.herosData)
		{
			if (data != null && max < data.instanceId)
			{
				max = data.instanceId;
			}
		}

		max = max + 1;
		return max;

	}

	/// <summary>
	/// Uses the same maximum-plus-one rule over the soldier registry.
	/// </summary>
	public static int GetSoldierNewInstanceId()
	{
		int max = 0;

		foreach (var data in soldiersData.Values)
		{
			if (data != null && max < data.instanceId)
			{
				max = data.instanceId;
			}
		}

		max = max + 1;
		return max;

	}
	/// <summary>
	/// Adds the hero only if no stored hero has the same instanceId. Only a real addition is
	/// reported to QuestionManager.
	/// </summary>
	public static void AddHero(HeroData data)
    {

        bool isAdd = true;
        for (int i = 0; i < GameMain.player.herosData.Count; i++)
        {
            if (GameMain.player.herosData[i].instanceId == data.instanceId)
            {
                isAdd= false;
            }
        }

        if (isAdd)
        {
            GameMain.player.AddHero(data);
            QuestionManager.Instance.AddGetHero(1);
        }



    }

    /// <summary>
    /// Linear search that returns the first match or null.
    /// </summary>
    public static HeroData GetHeroData(int insId)
    {
        HeroData data = null;
        for (int i = 0; i < GameMain.player.herosData.Count; i++)
        {
            if (GameMain.player.herosData[i].instanceId == insId)
            {
                data = GameMain.player.herosData[i];
                break;
            }
        }

        return data;
    }

    public static Hero GetHero(int insId)
    {
        HeroData data = GetHeroData(insId);
        if (data != null)
        {
            return data.GetHero();
        }

        return null;
    }
    /// <summary>
    /// The first data registered under an id wins, and later data with the same id is ignored.
    /// </summary>
    public static void AddSoldier(SoldierData data)
    {
        if (!soldiersData.ContainsKey(data.instanceId))
        {
            soldiersData.Add(data.instanceId, data);
        }
    }

    public static SoldierData GetSoldierData(int insId)
    {
        SoldierData data = null;
        if (!soldiersData.TryGetValue(insId, out data))
        {
            return null;
        }
        return data;
    }

    public static Soldier GetSoldier(int insId)
    {
        SoldierData data = null;
        if (!soldiersData.TryGetValue(insId, out data))
        {
            return null;
        }
        return data.GetSoldier();
    }

    /// <summary>
    /// The soldier type's int value indexes soldierUpgradeInstances, so that list must be in enum
    /// order. The data and the new Soldier component are linked both ways.
    /// </summary>
    public static Soldier SpawnSoldier(GameConfig.SoldierType soldierType) {

        var soldierData = GameMain.player.soldierUpgradeInstances[(int)soldierType].GetTemplate().GetSoldierData();

        UnityArmatureComponent soldierArm = SpawnActorModel(soldierData.roleModelId);

        Soldier SoldierRoleNode = soldierArm.gameObject.AddComponent<Soldier>();
        SoldierRoleNode.data = soldierData;

        SoldierRoleNode.model = soldierArm;

        soldierData.SetSoldier( SoldierRoleNode);
        return SoldierRoleNode;
    }
    public static GameObject SpawnSoldierModel(GameConfig.SoldierType soldierType)
    {
        return SpawnActorModel(GameMain.player.soldierUpgradeInstances[(int)soldierType].GetTemplate().GetSoldierData().roleModelId).gameObject;
    }
    /// <summary>
    /// Returns only the template's soldier data and builds no model.
    /// </summary>
    public static SoldierData SpawnSoldier_Drill(GameConfig.SoldierType soldierType)
    {
        return GameMain.player.soldierUpgradeInstances[(int)soldierType].GetTemplate().GetSoldierData();
    }
    /// <summary>
    /// The returned hero gets a random name, but no instanceId is assigned here.
    /// </summary>
    public static HeroData SpawnHero(int qualityMin, int[] weights)
    {

        RolePropertyTemplate roleTemplate = GetRandomRolePropertyTemplate(qualityMin, weights);

        int modelIndx = roleTemplate.modelIds[GetRandom(roleTemplate.modelIds.Length)];

        HeroData userHeroData = roleTemplate.GetRoleData();

        userHeroData.name = GameConfig.GetRandomName(userHeroData.sex);

        return userHeroData;
    }

    public static HeroData SpawnGuideHero(int tempId)
    {

        HeroData userHeroData = RolePropertyTemplateManager.GetRoleInfoTemplate(tempId).GetRoleData();

        userHeroData.name = GameConfig.GetRandomName(userHeroData.sex);

        return userHeroData;
    }

    /// <summary>
    /// The id is computed from the current hero list, so it stays the same until a hero is actually
    /// added with AddHero.
    /// </summary>
    public static HeroData SpawnGiftHero(int templateId)
    {
        HeroData userHeroData = RolePropertyTemplateManager.GetRoleInfoTemplate(templateId).GetRoleData();

        userHeroData.name = GameConfig.GetRandomName(userHeroData.sex);

		userHeroData.instanceId = GetHeroNewInstanceId();

		return userHeroData;
    }

    /// <summary>
    /// Returns null, after logging, when the body data has no armature matching the template's
    /// person type and class. Parts the template does not define are skipped. Passing heroInfo lets
    /// equipped weapons choose the weapon skins.
    /// </summary>
    public static UnityArmatureComponent SpawnActorModel(int roleModelId, bool isUGUI = false, HeroData heroInfo = null)
    {

        CharacterModelTemplate template = CharacterModelTemplateManager.GetTemplate(roleModelId);
        UnityArmatureComponent bodyArm = null;

        // A new factory is created for each model, so data loaded here serves only this build.
        UnityFactory factory = new UnityFactory();

        //获取身体的asset
        TextAsset bodyTextAsset = getCharacterAsset(PartType.Body, template.GetPartInfo(PartType.Body).name);
        LoadData(factory, bodyTextAsset, PartType.Body, isUGUI);
        // For example, personType 0 and clazz 1 give "body_rl_warrior".
        string armatureName = GetArmatureName(template.personType, template.clazz);

        bodyArm = factory.BuildArmatureComponent(armatureName,null,null,null,null,isUGUI);

        if (bodyArm == null)
        {
            Debug.Log("素体与种族或职业不匹配");
            return null;
        }
        //调整位置
        bodyArm.transform.position = Vector3.zero;

        // Starts at Hat because the body was already loaded as the base armature.
        for (int i = (int)PartType.Hat; i <= (int)PartType.Pants; i++)
        {

            PartType partType = (PartType)i;
            CharacterPart part = template.GetPartInfo(partType);
            if (part == null)
            {
                continue;
            }

            TextAsset partTextAsset = getCharacterAsset(partType, part.name);
            DragonBonesData bonesData = LoadData(factory, partTextAsset, partType, isUGUI);
            replacePart(factory, bodyArm, roleModelId, bonesData, partType, heroInfo);
        }

        return bodyArm;
    }

    /// <summary>
    /// For a part asset named "abc_ske" in the Hat folder, this loads bones from
    /// "CharacterParts/Hat/abc/abc_ske" at scale 0.01 and the atlas from
    /// "CharacterParts/Hat/abc/abc_tex".
    /// </summary>
    private static DragonBonesData LoadData(UnityFactory factory, TextAsset part, PartType partType, bool isUGUI = false)
    {
        string folder = "CharacterParts/" + partsFolder[partType] + "/";
		
		string dBonesName = part.name.Replace("_ske", "/");
		string texAtlasName = part.name.Replace("_ske", "_tex");

        string dbPath = folder + dBonesName + part.name;
		string atlasPath = folder + dBonesName + texAtlasName;
        DragonBonesData data = factory.LoadDragonBonesData(dbPath, "", 0.01f);
        factory.LoadTextureAtlasData(atlasPath, null, 1f, isUGUI);

        return data;
    }

    private static string GetArmatureName(int personType, int clazz)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(partsFolder[PartType.Body].ToLower()).Append("_");
        sb.Append(personTypesEn[personType]).Append("_");
        sb.Append(clazzesEn[clazz]);
        return sb.ToString();
    }

    /// <summary>
    /// For resource "abc_ske" it loads "Hat/abc/abc_ske". An empty name logs an error and also
    /// falls into the not-found log, returning null.
    /// </summary>
    private static TextAsset getCharacterAsset(PartType partType, string resource)
    {
        string folder = partsFolder[partType];
        string dbName = resource.Replace("_ske", "/");
        TextAsset asset = null;
        if (!resource.Equals(""))
        {
            asset = ResourcesManager.LoadCharacterAsset(folder + "/" + dbName + resource);
        }
        else
        {
            Debug.LogError("resource is null!!!");
        }
        if (asset == null)
        {
            Debug.LogError("can not find resource " + resource);
        }

        return asset;
    }

    /// <summary>
    /// Chooses which armature inside the part's data supplies the skin that replaces the body's.
    /// The int.MaxValue sentinel means no equipment override, so the template's part index is used.
    /// Weapon and WeaponR read equip slot 2. A missing item gives index 0.
    /// </summary>
    private static void replacePart(UnityFactory factory, UnityArmatureComponent bodyArm, int roleModelId, DragonBonesData bonesData, PartType partType, HeroData heroInfo = null)
    {

        int modelId = roleModelId;
        CharacterModelTemplate template = CharacterModelTemplateManager.GetTemplate(modelId);

        int pIndex =int.MaxValue;

        if (heroInfo != null)
        {

            GameItem gameItem = null;
            switch ((int)partType)
            {
                case 10:
                    gameItem = heroInfo.GetEquipByPos(2);
                    pIndex = GetTargetWeaponIndx(gameItem);
                    break;
                case 8:
                    // Classes 5 and 3 ("knight" and "shooter" in clazzesEn) take the left weapon
                    // from slot 2, and all others take it from slot 3.
                    if (template.clazz == 5 || template.clazz== 3)
                    {
                        gameItem = heroInfo.GetEquipByPos(2);
                    }else
                    {
                        gameItem = heroInfo.GetEquipByPos(3);
                    }


                    pIndex = GetTargetWeaponIndx(gameItem);
                    break;
                case 9:
                    gameItem = heroInfo.GetEquipByPos(2);
                    pIndex = GetTargetWeaponIndx(gameItem);
                    break;
            }
        }

        if (pIndex == int.MaxValue)
        {
            pIndex = template.GetPartInfo(partType).index;
        }


        var tempdb = bonesData.armatureNames.ToArray()[pIndex];
        SkinData sdata = factory.GetArmatureData(tempdb, "").defaultSkin;

        factory.ReplaceSkin(bodyArm.armature, sdata, false, null);
    }

    private static int GetTargetWeaponIndx(GameItem gameItem)
    {
        if (gameItem == null)
        {
            return 0;
        }
        else
        {      
            return gameItem.GetEquipTemplate().partIndex;
        }

    }

    /// <summary>
    /// At least one template must match person type, quality and class together, because the final
    /// indexing has no empty check. While the jiuguan refresh count is under 5, quality is capped
    /// at 4.
    /// </summary>
    private static RolePropertyTemplate GetRandomRolePropertyTemplate(int qualityMin,int [] weights)
    {

        int randomPT = GetRandomPersonType();
        int randomC = GetRandomClazz(randomPT);
        // Quality is the weighted index plus one: with weights {60, 30, 10}, it is 1, 2 or 3.
        int randomQ = GetRandomNum(weights) + 1;

        if (GameDataManager.GetJiuguan().jiuguanData.refreshCount < 5 && randomQ > 4)
        {
            randomQ = 4;
        }

        List<RolePropertyTemplate> tempList = new List<RolePropertyTemplate>();

        foreach (RolePropertyTemplate template in RolePropertyTemplateManager.roleinfos.Values)
        {
           if (template.quality == randomQ && template.personType == randomPT)
            {
                tempList.Add(template);
            }
        }
        List<RolePropertyTemplate> tempList2 = new List<RolePropertyTemplate>();

        foreach (RolePropertyTemplate value in tempList)
        {
            if (value.clazz == randomC)
            {
                tempList2.Add(value);
            }
        }

        int randomTemplate;
        if (tempList2.Count>1)
        {
            randomTemplate = GetRandom(tempList2.Count) ;
        }
        else
        {
            randomTemplate = 0;
        }

        return tempList2[randomTemplate];
    }

    /// <summary>
    /// Next excludes max, so the result lies in [0, max).
    /// </summary>
    private static int GetRandom(int max)
    {
        return new System.Random(GetRandomSeed()).Next(0, max);
    }

    private static int GetRandomPersonType()
    {
        return new System.Random(GetRandomSeed()).Next(0, TextConstant.personTypes.Length);
    }

    /// <summary>
    /// Person type 1 allows classes 0, 1 and 5, type 2 is always class 2, type 3 allows 3 and 4,
    /// and any other type allows all six.
    /// </summary>
    private static int GetRandomClazz(int personType)
    {
        int[] clazzIndex = new int[] { 0, 1, 2, 3, 4, 5 };
        if (personType == 1)
        {
            clazzIndex = new int[] { 0, 1, 5 };
        }
        else if (personType == 2)
        {
            return 2;
        }
        else if (personType == 3)
        {
            clazzIndex = new int[] { 3, 4 };
        }

        int index = new System.Random(GetRandomSeed()).Next(0, clazzIndex.Length);
        return clazzIndex[index];
    }

    /// <summary>
    /// Draws from [0, sum) and walks the running total. For example, with {50, 30, 20}, a draw of
    /// 65 passes 50 and stops at 80, giving index 1. With all weights 0, the draw is 0 and no
    /// bucket matches, so 0 is returned.
    /// </summary>
    public static int GetRandomNum(int[] weights)
    {

        int sum = 0;
        for (int i=0;i< weights.Length;i++)
        {
            sum += weights[i];
        }

        int result = new System.Random(GetRandomSeed()).Next(0, sum);
        int indx = 0;

        int tempsum = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            tempsum += weights[i];
            if (result < tempsum)
            {
                indx = i;
                return indx;
            }
        }

        return indx;

    }
    /// <summary>
    /// Turns four cryptographic bytes into an int seed, which may be negative. System.Random
    /// accepts a negative seed.
    /// </summary>
    static int GetRandomSeed()
    {
        byte[] bytes = new byte[4];
        System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
        rng.GetBytes(bytes);
        return BitConverter.ToInt32(bytes, 0);
    }

}
