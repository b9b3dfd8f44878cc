// Stand-in for Simple360's 360-degree capture: nothing is rendered, the callback gets a blank equirectangular image of the asked width, as JPEG or PNG bytes.
using System;
using UnityEngine;

namespace Simple360.Runtime.Rigs
{
    public static partial class I360Render
    {
        public static void CaptureAsync(Action<byte[]> onCaptured, int width, bool encodeAsJPEG, Camera renderCam, bool faceCameraDirection)
        {
            var panorama = new Texture2D(width, width / 2);
            onCaptured?.Invoke(encodeAsJPEG ? panorama.EncodeToJPG() : panorama.EncodeToPNG());
        }
    }
}
