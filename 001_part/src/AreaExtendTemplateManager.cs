/*
 * Loads area-extension records from a packaged JSON text into a static table keyed by id, and
 * serves lookups from it. LoadAreaExtendData must run before lookups or the count see any entries.
 * Each stored record's Init parses its item cost once, so the item getters only work on loaded
 * records.
 */
using LitJson;
using System.Collections.Generic;

public class AreaExtendTemplateManager
{
    private const string areaExtendPath = "areaextend.json";
    public static Dictionary<int, AreaExtend> areaextends = new Dictionary<int, AreaExtend>();
    public static AreaExtend GetMapcopyLevelTemplate(int id)
    {
        AreaExtend mapcopy = null;
        if (areaextends.TryGetValue(id, out mapcopy))
        {
            return mapcopy;
        }
        else return null;
    }

    public static int GetAreaExtendCount()
    {
        return areaextends.Count;
    }

    public static void LoadAreaExtendData()
    {
        string areaextenddata = FileTools.LoadDataFromAB(areaExtendPath);
        JsonData jsonObject = JsonMapper.ToObject(areaextenddata);
        // The outer object maps arbitrary keys to strings, and each string holds one serialized
        // AreaExtend; the keys are ignored and the record's own id is used.
        Dictionary<string, string> areaextendKvs = JsonMapper.ToObject<Dictionary<string, string>>(jsonObject.ToJson());
        foreach (string key in areaextendKvs.Keys)
        {
            AreaExtend areaextend = JsonMapper.ToObject<AreaExtend>((areaextendKvs[key]).ToString());
            // A duplicate id keeps the first record. The table is static, so loading a second time
            // only adds new ids.
            if (!areaextends.ContainsKey(areaextend.id))
            {
                areaextends.Add(areaextend.id, areaextend);
                areaextend.Init();
            }
        }
    }
}

public class AreaExtend
{
    public int id;
    public string name;
    public int needCenterLevel;
    public int preAreaId;
    public int expendCoins;
    public string expendItems;
    public int[] GetItemIds()
    {
        return (int[])itemIds.Clone();
    }
    public int[] GetItemCount()
    {
        return (int[])itemCount.Clone();
    }
    int[] itemIds;
    int[] itemCount;
    public int[] Init()
    {
        if(itemIds==null)
        {
            // expendItems alternates item id and count: "101,2,205,1" gives itemIds [101,205] and
            // itemCount [2,1]. With an odd number of entries, the last int.Parse reads past the
            // array.
            string[] itemidAndCount = expendItems.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            itemIds = new int[itemidAndCount.Length / 2];
            itemCount = new int[itemidAndCount.Length / 2];
            for (int i = 0; i < itemidAndCount.Length; i += 2)
            {
                itemIds[i / 2] = int.Parse(itemidAndCount[i]);
                itemCount[i / 2] = int.Parse(itemidAndCount[i + 1]);
            }
        }
        return itemIds;
    }
}
