/*
 * Camera component that, in Start, caches its own transform and Camera and records the main
 * camera's orthographic size as the current zoom; Update does nothing.
 */
using UnityEngine;

public class MapEditor_Camera : MonoBehaviour
{

    private float ScrollSpeed = 3f;

    private float ScrollEdge = 0.01f;

    private float PanSpeed = 10f;
    //缩放速度
    private float ZoomZpeed = 1f;
    public Camera mCamera;

    private float CurrentZoom;

    public bool isRunEditor = false;

    public Transform mTransform;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        mTransform = transform;
        mCamera = GetComponent<Camera>();
        CurrentZoom = Camera.main.orthographicSize;

    }


    void Update()
    {

    }

}
