/*
 * Moves battle cameras along x only. On Awake each instance adds itself to a shared static list,
 * so one call can point all of them at the same target. Horizontal position comes from a follow
 * target applied in LateUpdate, from one move coroutine that either lerps or previews, or from a
 * direct set, and each entry point clears the competing mode first. Shake changes only y around
 * the initial local y and runs on its own coroutine, so it can overlap a horizontal move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗镜头：左右分屏和中间镜头。只沿 x 移动：直接设置、插值移动、跟随目标、预览整个战场、震屏
/// </summary>
public class MyCameraControl : MonoBehaviour
{
    public enum CameraType
    {
        Center = 2,
    }

    /// <summary>
    /// Awake adds each camera and OnDestroy removes it.
    /// </summary>
    private static List<MyCameraControl> all = new List<MyCameraControl>();

    public CameraType cameraType = CameraType.Center;
    public float cameraHalfWidth;
    public float lerpTime = 0.5f;
    public float previewSpeed = 8f;

    private Camera cam;
    private Vector3 defaultPos;
    private Transform followTarget;
    private Coroutine moveCoroutine;
    private Coroutine shakeCoroutine;

    void Awake()
    {
        cam = GetComponent<Camera>();
        defaultPos = transform.localPosition;
        if (cam != null)
        {
            // Half the visible width of an orthographic camera, since orthographicSize is half the
            // height scaled by the aspect ratio. Size 5 on 1920×1080 gives about 8.89. Max(1, …)
            // avoids a division by zero.
            cameraHalfWidth = cam.orthographicSize * Screen.width / Mathf.Max(1, Screen.height);
            if (cameraType != CameraType.Center)
            {
                cameraHalfWidth *= 0.5f;
            }
        }
        all.Add(this);
    }

    void OnDestroy()
    {
        all.Remove(this);
    }

    void LateUpdate()
    {
        if (followTarget != null)
        {
            // Done in LateUpdate so the camera reads the target after it has moved this frame.
            SetPosX(followTarget.position.x);
        }
    }

    public float GetPosX()
    {
        return transform.position.x;
    }

    public void SetPosX(float x)
    {
        Vector3 p = transform.position;
        transform.position = new Vector3(x, p.y, p.z);
    }

    public void SetCameraEnable(bool enable)
    {
        if (cam != null)
        {
            cam.enabled = enable;
        }
    }

    public void SetHitColliderState(bool state)
    {
        CameraHitScr hit = GetComponentInChildren<CameraHitScr>(true);
        if (hit != null)
        {
            hit.gameObject.SetActive(state);
        }
    }

    void StopMove()
    {
        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
            moveCoroutine = null;
        }
    }

    public void SetPosXLerp(float x, Action onComplete = null)
    {
        followTarget = null;
        StopMove();
        // Starts from the current x and stops any running move first, so two coroutines never
        // write x at once.
        moveCoroutine = StartCoroutine(MoveX(GetPosX(), x, lerpTime, onComplete));
    }

    IEnumerator MoveX(float from, float to, float time, Action onComplete)
    {
        float t = 0;
        while (t < time)
        {
            t += Time.deltaTime;
            // Min caps the fraction at 1 when the last frame overshoots the duration.
            SetPosX(Mathf.Lerp(from, to, Mathf.Min(t / time, 1f)));
            yield return null;
        }
        // Lands exactly on the target even if the loop stopped short of it.
        SetPosX(to);
        moveCoroutine = null;
        onComplete?.Invoke();
    }

    /// <summary>
    /// 从左边界看到右边界，再回到中间，结束后回调
    /// </summary>
    public void Preview(float leftLimit, float rightLimit, Action action)
    {
        followTarget = null;
        StopMove();
        moveCoroutine = StartCoroutine(PreviewMove(leftLimit, rightLimit, action));
    }

    IEnumerator PreviewMove(float left, float right, Action action)
    {
        float speed = Mathf.Max(0.1f, previewSpeed);
        // Places the left edge of the view on the left limit, with the centre at left plus half
        // the width.
        SetPosX(left + cameraHalfWidth);
        // Duration is the field width divided by speed, so a width of 40 at speed 8 takes 5
        // seconds. Yielding the nested MoveX runs it to the end before the next step.
        yield return MoveX(left + cameraHalfWidth, right - cameraHalfWidth, Mathf.Abs(right - left) / speed, null);
        yield return MoveX(GetPosX(), (left + right) / 2, lerpTime, null);
        // The hit collider is turned on only after the pan has finished and the camera has
        // returned to the middle.
        SetHitColliderState(true);
        action?.Invoke();
    }

    public void ScreenShake(bool isShake)
    {
        if (shakeCoroutine != null)
        {
            // Stopping a running shake resets y, so a new shake starts from rest.
            StopCoroutine(shakeCoroutine);
            shakeCoroutine = null;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x, defaultPos.y, p.z);
        }
        if (isShake)
        {
            shakeCoroutine = StartCoroutine(Shake());
        }
    }

    IEnumerator Shake()
    {
        float t = 0;
        while (t < 0.3f)
        {
            t += Time.deltaTime;
            Vector3 p = transform.position;
            // Offsets y by up to ±0.1 each frame for 0.3 seconds.
            transform.position = new Vector3(p.x, defaultPos.y + UnityEngine.Random.Range(-0.1f, 0.1f), p.z);
            yield return null;
        }
        Vector3 end = transform.position;
        transform.position = new Vector3(end.x, defaultPos.y, end.z);
        shakeCoroutine = null;
    }

    public void SetFollowTarget(Transform target)
    {
        // Following cancels a lerp or preview, so the coroutine does not override the target
        // position.
        StopMove();
        followTarget = target;
    }

    /// <summary>
    /// 所有战斗镜头都跟随同一个目标
    /// </summary>
    public void SetAllCarmerFollow(Transform target)
    {
        // Iterates the static list, so calling this on any one camera changes all of them.
        foreach (MyCameraControl control in all)
        {
            control.SetFollowTarget(target);
        }
    }

    public void SetDefault()
    {
        followTarget = null;
        StopMove();
        ScreenShake(false);
        // Restores the local position saved in Awake.
        transform.localPosition = defaultPos;
    }
}
