/*
 * Shows a floating damage number. InitHp picks the normal or critical text object, writes the
 * value and starts a tween that rises 1 unit in 0.7 s. When the tween ends, FixedUpdate fades the
 * text and recycles the object, then restores full alpha for reuse.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DragonBones;

public class UIDamageHpScr : MonoBehaviour {
	/// <summary>
	/// 攻击类型
	/// </summary>
	private enum AttackType
	{
		Type_Normal = 0,			//普通攻击
		Type_CriticalStrike = 1,	// 暴击
	}
	private const int State_None = 0;
	private const int State_Alph = 1;
	private int state = 0;

	private float speed = 5f;

	public GameObject NormalObj;
	public GameObject CriticalStrikeObj;
	Text selectText;
	/// <summary>
	/// 初始化血条伤害
	/// </summary>
	/// <param name="TypeId">Type id.</param>
	/// <param name="Num">Num.</param>
	/// <param name="Pos">Position.</param>
	public void InitHp(int TypeId,float Num,Vector3 Pos)
	{
		// Any TypeId other than 0 shows the critical strike text.
		if (TypeId == (int)AttackType.Type_Normal) 
		{
			NormalObj.SetActive (true);
			CriticalStrikeObj.SetActive (false);
			selectText = NormalObj.GetComponent<Text> ();
		} 
		else
		{
			NormalObj.SetActive (false);
			CriticalStrikeObj.SetActive (true);
			selectText = CriticalStrikeObj.GetComponent<Text> ();
		}
		selectText.text = Num.ToString () + "\t";
		// Resetting the state keeps a reused object from fading before its new rise has finished.
		state = State_None;
		SetTextMove (Pos);
	}


	public void SetTextMove(Vector3 pos)
	{
		transform.position = pos;
		transform.DOMoveY (pos.y + 1f, 0.7f).SetEase (Ease.OutQuad).onComplete = delegate(){
			state = State_Alph;
		};
	}

	void FixedUpdate()
	{
		if (state == State_Alph) 
		{
			float tmpValue = selectText.color.a;
			// Inside FixedUpdate, deltaTime is the fixed step; at speed 5, alpha goes from 1 to 0
			// in about 0.2 s.
			tmpValue -= speed * Time.deltaTime;
			// The colour is forced to white, so any tint on the text is lost while it fades.
			selectText.color = new Color (1f, 1f, 1f, tmpValue);
			if (tmpValue <= 0) 
			{
				state = 0;
				InstanceManager.Instance.RecycleUIObj(this.gameObject);
				// Restores full alpha after recycling, so the next InitHp starts with visible
				// text.
				selectText.color = new Color (1f, 1f, 1f, 1f);
			}
		}
	}
}
