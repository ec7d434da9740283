using UnityEngine;

/// <summary>
/// 快速使用FingerGestures库示例
/// </summary>
public class FingerEvent : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
