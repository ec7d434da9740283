/*
 * Bundles small checks: it resizes a hint's child frames, invokes a delegate once on start, and
 * packs three fields into one int as an 8-bit high, an 8-bit middle and a 16-bit low part.
 */
using UnityEngine;
using System;

public class TestInt : MonoBehaviour {
	public GameObject hint;
	/// <summary>
	/// Every child with a RectTransform gets the same size; a null hint does nothing.
	/// </summary>
	private void SetHintSize(GameObject hint,float width,float height){
		if(hint != null){
			//选中物体外框大小，四个子物体对应四个角
			for(int i = 0; i < hint.transform.childCount;i++){
				RectTransform rectTransform = hint.transform.GetChild(i).GetComponent<RectTransform>();
				if(rectTransform)
				{
					rectTransform.sizeDelta = new Vector2(width,height);
				}
			}
		}
	}
    private Action callbackAction1;
    private Action callbackAction2;

    public void TestAction()
    {
        Debug.Log("runaction");
    }

    // Use this for initialization
    void Start () {
        callbackAction1 = TestAction;
        if (callbackAction1 != null)
            callbackAction1();
        // callbackAction2 is never assigned here, so only TestAction runs.
        if (callbackAction2 != null)
            callbackAction2();
        callbackAction1 = null;
	}
	
	public static int GetInt(int high,int middle,int low){
		// Example: (1, 2, 3) gives 0x01020003; values wider than their field overlap neighbouring
		// bits.
		return ((high << 24) | (middle << 16) | (low));
	}
	public static int GetHigh8(int num){
		// Arithmetic shift, so a high part of 128 or more comes back negative.
		return num >> 24;
	}
	
	public static int GetMiddle8(int num){
		return (num & 0x00ff0000) >> 16;
	}
	
	public static int GetLow16(int num){
		return num & 0x0000ffff;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
