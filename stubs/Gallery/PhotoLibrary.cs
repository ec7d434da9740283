// Stand-in for the phone's photo gallery and camera (the native device side that the game's
// GalleryManager asks for a picture): written from the game's calls. There is no device here, so
// every request is answered at once with a blank texture.
using System;
using UnityEngine;

namespace DeviceGallery
{
    public static class PhotoLibrary
    {
        /// <summary>
        /// Asks the device for a picture from the camera or the gallery, optionally cropped by the
        /// user; the answer is a blank 1x1 texture.
        /// </summary>
        public static void PickPhoto(bool fromCamera, bool crop, Action<Texture2D> onPicked)
        {
            if (onPicked != null)
            {
                onPicked(new Texture2D());
            }
        }
    }
}
