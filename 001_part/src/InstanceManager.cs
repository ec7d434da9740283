/*
 * Pools and creates runtime objects by name: combat units go under SoliderNode, items under
 * ItemNode and damage UI under UINode. The soldier pool keeps every object it creates and hands
 * out the first inactive one, while the item and UI pools hold only returned objects and remove
 * them when they are reused. All three loaders share one prefab cache keyed by name. The node
 * transforms exist only after Start has run, and GetTransListByPos searches the active soldiers
 * and heroes under them by distance.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstanceManager : MonoBehaviour
{
	[HideInInspector]
	public Transform HeroNode;
	[HideInInspector]
	public Transform SoliderNode;
	[HideInInspector]
	public Transform ItemNode;
	[HideInInspector]
	public Transform UINode;

	/// <summary>
	/// pool keeps every soldier ever made, while itemPool and UIPool hold only inactive objects
	/// that were returned.
	/// </summary>
	Dictionary<string, List<GameObject>> pool=new Dictionary<string, List<GameObject>> ();
	Dictionary<string, List<GameObject>> itemPool=new Dictionary<string,List<GameObject>>();
	Dictionary<string, List<GameObject>> UIPool=new Dictionary<string, List<GameObject>>();
	/// <summary>
	/// Shared by soldiers, items and UI and keyed by name alone, so whichever loader first caches a
	/// name supplies that prefab for all three.
	/// </summary>
	private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	public static InstanceManager Instance;

	void Awake(){
		// Only the first instance becomes Instance; later ones stay alive but can't be reached
		// through it.
		if(Instance == null){
			Instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		GameObject.DontDestroyOnLoad (this.gameObject);
		HeroNode = new GameObject ("heroManager").transform;
		HeroNode.SetParent (transform);
		SoliderNode = new GameObject ("soliderManager").transform;
		SoliderNode.SetParent (transform);
		ItemNode = new GameObject ("itemManager").transform;
		ItemNode.SetParent (transform);
		// UI objects are parented to the child named Canvas.
		UINode = transform.Find ("Canvas");
	}

	/// <summary>
	/// 获取士兵
	/// </summary>
	/// <returns>The soldier object.</returns>
	public GameObject GetSoliderObj(string objName,float socal)
	{
		GameObject retObj = null;
		if (pool.ContainsKey (objName) && pool [objName].Count > 0)
		{
			// Scans linearly for an inactive pooled object; a new one is created only when every
			// pooled soldier of this name is active.
			for (int i = 0; i < pool[objName].Count; i++)
			{
				retObj = pool [objName] [i];
				if (!retObj.activeSelf)
				{
					retObj.SetActive(true);
					return retObj;
				}
			}
		}

		GameObject pre = null;
		if(prefabs.ContainsKey(objName))
		{
			pre = prefabs[objName];
		}
		else
		{
			pre= ResourcesManager.LoadCharactre(objName);
			prefabs.Add(objName, pre);
		}

		retObj = GameObject.Instantiate(pre);
		retObj.transform.SetParent (SoliderNode);
		// The scale multiplies the prefab's scale and applies only to newly created objects;
		// reused ones keep the scale they were created with.
		retObj.transform.localScale = retObj.transform.localScale * socal;
		retObj.AddComponent<SoliderScr> ();
		retObj.AddComponent<BoxCollider2D> ().isTrigger = true;
		// The name is the pool key that RecycleSoliderObj uses, so it must stay unchanged.
		retObj.name = objName;

		if (!pool.ContainsKey (objName)) {
			List<GameObject> firstGoList = new List<GameObject> ();
			pool.Add (objName, firstGoList);
		}

		pool [objName].Add (retObj);

		SetLayer(retObj.transform,GameConfig.Layer_Combat);
		return retObj;
	}

	/// <summary>
	/// 回收士兵
	/// </summary>
	/// <param name="Obj">Object.</param>
	public void RecycleSoliderObj(GameObject Obj)
	{	
		Obj.SetActive (false);
		if (pool.ContainsKey (Obj.name)) {
			// The Contains check is needed because created soldiers are already in the pool.
			if (!pool [Obj.name].Contains (Obj)) {
				pool [Obj.name].Add (Obj);
			}
		} else {
			pool.Add (Obj.name, new List<GameObject>{ Obj });
		}
	}

	public GameObject GetItemObj(string objName)
	{
		GameObject retObj = null;
		if (itemPool.ContainsKey (objName) && itemPool [objName].Count > 0) {
			// The first returned object is taken and removed, so the list never holds active
			// objects.
			retObj = itemPool[objName][0];
			retObj.SetActive (true);
			itemPool [objName].Remove (retObj);
			return retObj;
		}

		GameObject pre = null;
		if(prefabs.ContainsKey(objName))
		{
			pre = prefabs[objName];
		}
		else
		{
			pre = ResourcesManager.LoadBullet(objName);
			prefabs.Add(objName, pre);
		}

		// New items are not recorded in any pool until RecycleObj returns them.
		retObj = GameObject.Instantiate(pre, ItemNode);
		retObj.name = objName;
		SetLayer(retObj.transform,GameConfig.Layer_Combat);
		return retObj;
	}

	public  GameObject GetUIObj(string objName){
		GameObject retObj=null;
		if (UIPool.ContainsKey (objName) && UIPool [objName].Count > 0) {
			retObj = UIPool [objName] [0];
			retObj.SetActive (true);
			UIPool [objName].Remove (retObj);
			return retObj;
		}
		GameObject pre = null;
		if(prefabs.ContainsKey(objName))
		{
			pre = prefabs[objName];
		}
		else
		{
			pre = ResourcesManager.LoadDamageUI(objName);
			prefabs.Add(objName, pre);
		}

		retObj = GameObject.Instantiate(pre);
		retObj.transform.SetParent (UINode);
		retObj.name = objName;
		return retObj;
	}

	public void RecycleUIObj(GameObject Obj){
		Obj.SetActive (false);
		if (UIPool.ContainsKey (Obj.name)) {
			// Returned objects are keyed by their name, which was set to objName at creation.
			UIPool [Obj.name].Add (Obj);
		} else {
			UIPool.Add (Obj.name, new List<GameObject>{ Obj });
		}
	}
		
	public void RecycleObj(GameObject Obj)
	{
		Obj.SetActive (false);
		if (itemPool.ContainsKey (Obj.name)) {
			itemPool [Obj.name].Add (Obj);
		} else {
			itemPool.Add (Obj.name, new List<GameObject>{ Obj });
		}
	}
	public void RecleAllItemObj(){
		// The pool is cleared first; each child under ItemNode, active or not, is then re-added
		// once by RecycleObj unless its ItemPoolScr resets it instead.
		itemPool.Clear ();
		for (int i = 0; i < ItemNode.childCount; i++) {
			Transform obj = ItemNode.GetChild(i);
			ItemPoolScr itemPoolScr = obj.GetComponent<ItemPoolScr> ();
			if (itemPoolScr != null) {
				itemPoolScr.SetObjDefault ();
			} else {
				RecycleObj (obj.gameObject);
			}
		}
	}

	/// <summary>
	/// 设置LAyer
	/// </summary>
	/// <param name="tran"></param>
	/// <param name="layer"></param>
	public void SetLayer(Transform tran,int layer)
	{
		// Applies to the object and its direct children only, not to deeper descendants.
		tran.gameObject.layer = layer;
		for (int i = 0; i < tran.childCount; i++)
		{
			tran.GetChild(i).gameObject.layer = layer;
		}
	}

    /// <summary>
    /// 根据位置获取附近的英雄和士兵
    /// </summary>
    /// <returns></returns>
    public List<GameObject> GetTransListByPos(Vector3 pos, float limit)
    {
        List<GameObject> tempList = new List<GameObject>();

        //士兵
        for (int i = 0; i < SoliderNode.childCount; i++)
        {
            Transform childTransform = GameTools.GetChildTrans(SoliderNode, i);
            GameObject childObj = childTransform.gameObject;
            // Inactive objects are skipped, the limit is inclusive, and soldiers are listed before
            // heroes.
            if (childObj.activeInHierarchy)
            {
                if (Vector3.Distance(childTransform.position, pos) <= limit)
                {
                    tempList.Add(childObj);
                }
            }
        }
        //英雄
        for (int i = 0; i < HeroNode.childCount; i++)
        {
            Transform childTransform = GameTools.GetChildTrans(HeroNode, i);
            GameObject childObj = childTransform.gameObject;
            if (childObj.activeInHierarchy)
            {
                if (Vector3.Distance(childTransform.position, pos) <= limit)
                {
                    tempList.Add(childObj);
                }
            }
        }
        return tempList;
    }
}
