/*
 * Caches the parent's MyCameraControl component and its camera type when the object starts.
 */
using UnityEngine;

public class CameraHitScr : MonoBehaviour 
{
    private MyCameraControl controlScr;

    private MyCameraControl.CameraType parentCameraType;

    void Start()
    {
        controlScr = transform.parent.GetComponent<MyCameraControl>();
        parentCameraType = controlScr.cameraType;
    }
}
