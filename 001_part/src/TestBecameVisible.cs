using UnityEngine;

public class TestBecameVisible : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Unity calls these when any camera, including the scene view, starts or stops rendering a
    /// Renderer on this object.
    /// </summary>
    void OnBecameVisible()
    {
        Debug.Log("OnBecameVisibleOnBecameVisibleOnBecameVisibleOnBecameVisible");
    }

    void OnBecameInvisible()
    {
        Debug.Log("=========================hdie");
    }
}
