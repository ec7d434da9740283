/*
 * Links a scene soldier to its data record and DragonBones armature.
 */
using UnityEngine;
using DragonBones;

/// <summary>
/// 场景里的士兵节点，ActorsManager.SpawnSoldier 挂到士兵模型上。
/// </summary>
public class Soldier : MonoBehaviour
{
	public SoldierData data;

	public UnityArmatureComponent model;
}
