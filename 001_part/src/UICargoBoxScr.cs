/*
 * Animates a stack of cargo icons above a moving car, then returns itself to the pool. Init places
 * it on the target and sets a state. Each LateUpdate follows the target and moves every icon: up
 * while unloading, down while shipping. Each state ends when the last icon reaches its limit. Loop
 * rises like Unload and then switches to Shipment. Any state other than None tells the car to
 * wait, and None recycles the object.
 */
using UnityEngine;
using DragonBones;

public class UICargoBoxScr : MonoBehaviour {
	/// <summary>
	/// Icons moving up stop at local y 1.5; icons moving down in Shipment stop at 0.5.
	/// </summary>
	private const float Cargo_Pos_Limit = 1.5f;
	private const float Cargo_Pos_Limit_Start = 0.5f;
	public enum CargoState
	{
		None,
		Shipment,
		Unload,
		Loop
	}
	private CargoState currCargoState;
	public Transform[] cargoTrans;
	public CanvasGroup[] cgroup;

	private CarPathFinding carScr;
	private Transform targetTrans;
	/// <summary>
	/// 初始化UI
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="state">State.</param>
	public void Init(Transform target,CargoState state,CarPathFinding carScr)
	{
		transform.localPosition = Vector3.zero;
		targetTrans = target;
		this.carScr = carScr;
		// Positions the UI before the first frame so it does not appear at the origin.
		WorldPosCHangeCameraPos(targetTrans.position);
		SetCargoState(state);
	}

	public void WorldPosCHangeCameraPos(Vector3 worldPos)
	{
		//UI 3Dpos
		this.transform.position = worldPos;
	}

	/// <summary>
	/// 更新货物状态
	/// </summary>
	public void updateCargo()
	{
		switch (currCargoState) 
		{
		//装载
		case CargoState.Shipment:
			WorldPosCHangeCameraPos(targetTrans.position);

			for(int i=0;i<cargoTrans.Length;i++)
			{
				// Shipment starts icons at 1.5, 1.9, 2.3… so the last icon travels furthest. For
				// three icons it needs 1.8 units, about 1.8 s at one unit per second. Only the
				// last icon can end the state.
				if(cargoTrans[i].localPosition.y>Cargo_Pos_Limit_Start)
				{
					cargoTrans[i].Translate(Vector3.down*Time.deltaTime,Space.Self);
					// Alpha drops by 1 per second, so an icon is fully faded after about one
					// second, before the longer moves finish.
					cgroup[i].alpha-=Time.deltaTime;
				}else
				{
					if(i==cargoTrans.Length-1)
						SetCargoState(CargoState.None);
				}
			}
			break;
		//卸货
		case CargoState.Unload:
			WorldPosCHangeCameraPos(targetTrans.position);
			for(int i=0;i<cargoTrans.Length;i++)
			{
				// Unload and Loop start icons at 0.5, 0.1, -0.3…, so the lowest, last icon reaches
				// 1.5 last and ends the state.
				if(cargoTrans[i].localPosition.y<Cargo_Pos_Limit)
				{
					cargoTrans[i].Translate(Vector3.up*Time.deltaTime,Space.Self);
					cgroup[i].alpha-=Time.deltaTime;
				}else
				{
					if(i==cargoTrans.Length-1)
						SetCargoState(CargoState.None);
				}
			}
			break;
			//来回
		case  CargoState.Loop:			
			WorldPosCHangeCameraPos(targetTrans.position);
			for(int i=0;i<cargoTrans.Length;i++)
			{

				if(cargoTrans[i].localPosition.y<Cargo_Pos_Limit)
				{					
					cargoTrans[i].Translate(Vector3.up*Time.deltaTime,Space.Self);
					cgroup[i].alpha-=Time.deltaTime;
				}else
				{
					// An icon that has arrived is hidden at once and stays hidden until Shipment
					// sets every alpha back to 1.
					cgroup[i].alpha = 0f;
					if(i==cargoTrans.Length-1)
						SetCargoState(CargoState.Shipment);
				}
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 设置货物状态
	/// </summary>
	/// <param name="state">State.</param>
	private void SetCargoState(CargoState state)
	{
		currCargoState = state;
		// The car waits during Shipment, Unload and Loop, and is released only when the state
		// becomes None.
		carScr.SetCargoisWati(state!=CargoState.None);
		switch (currCargoState) 
		{
		case CargoState.None:
			HideSelf();
			break;
		case CargoState.Shipment:
			for(int i=0;i<cargoTrans.Length;i++)
			{
				cgroup[i].alpha = 1;
				// Icons stack 0.4 apart on y and step 0.1 toward negative local z by index.
				cargoTrans[i].localPosition = new Vector3(0f,Cargo_Pos_Limit+0.4f*i, -0.1f * i);
			}	
			break;
		case CargoState.Unload:
			for(int i=0;i<cargoTrans.Length;i++)
			{
				cgroup[i].alpha = 1;
				cargoTrans[i].localPosition = new Vector3(0f,0.5f-0.4f*i, -0.1f * i);
			}
			break;
		case CargoState.Loop:
			for(int i=0;i<cargoTrans.Length;i++)
			{
				cgroup[i].alpha = 1;
				cargoTrans[i].localPosition = new Vector3(0f,0.5f-0.4f*i, -0.1f * i);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 隐藏自己并回收
	/// </summary>
	private void HideSelf()
	{
		// After recycling, the pool owns the object; Init must run again before it can be reused.
		InstanceManager.Instance.RecycleUIObj(this.gameObject);
	}


	// Update is called once per frame
	void LateUpdate () {
		// LateUpdate runs after every Update, so the target has already moved this frame when the
		// UI copies its position.
		updateCargo ();
	}
}
