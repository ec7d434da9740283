/*
 * Asks the device photo library or camera for a picture and hands the result to one stored
 * callback. Only the latest request's callback is kept. OnPhotoPicked clears it before invoking
 * it, so each callback runs at most once.
 */
using System;
using DeviceGallery;
using UnityEngine;

/// <summary>
/// 手机相册/相机的桥接：向设备要一张图片，拿到后回调
/// </summary>
public class GalleryManager : IGallery
{
    private static GalleryManager instance;

    public static GalleryManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GalleryManager();
                instance.Init();
            }
            return instance;
        }
    }

    //等待设备返回图片的回调
    private Action<Texture2D> onPhoto;

    public void Init()
    {
        onPhoto = null;
    }

    /// <summary>
    /// 要一张图片，设备返回后调用callback
    /// </summary>
    public void GetPhoto(GetPhotoType photoType, Action<Texture2D> callback, bool isCutPicture = false)
    {
        onPhoto = callback;
        GetPhoto(photoType, isCutPicture);
    }

    /// <summary>
    /// Called on its own, this overload leaves any earlier callback in place, so the picture goes
    /// to that callback or to nothing.
    /// </summary>
    public void GetPhoto(GetPhotoType photoType, bool isCutPicture = false)
    {
        PhotoLibrary.PickPhoto(photoType == GetPhotoType.Camera, isCutPicture, OnPhotoPicked);
    }

    void OnPhotoPicked(Texture2D texture)
    {
        Action<Texture2D> callback = onPhoto;
        onPhoto = null;
        if (callback != null)
        {
            callback(texture);
        }
    }
}
