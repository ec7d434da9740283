/*
 * Picks where a photo comes from: Camera is 0, and Gallery follows as 1.
 */
using UnityEngine;

public enum GetPhotoType
{
    Camera = 0,
    Gallery,
}
