/*
 * A contract with Init and GetPhoto, where isCutPicture is false when the caller leaves it out.
 */
using UnityEngine;

public interface IGallery
{
    void Init();
    void GetPhoto(GetPhotoType photoType, bool isCutPicture = false);
}
