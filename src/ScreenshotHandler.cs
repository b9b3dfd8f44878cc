/*
 * Captures one frame from a camera into a Texture2D. TakeScreenshot points the camera at a
 * temporary render texture and arms a flag. On the next OnPostRender of this object's camera, the
 * pixels are read and handed to the callback, the render texture is released, and the camera is
 * left with no target texture.
 */
using System;
using UnityEngine;

public class ScreenshotHandler : MonoBehaviour
{
    private Camera myCamera;
    private bool takeScreenshotOnNextFrame;
    Action<Texture2D> Call;

    void OnPostRender()
    {
        if (takeScreenshotOnNextFrame)
        {
            // The flag is cleared first, so each TakeScreenshot call yields only one capture.
            takeScreenshotOnNextFrame = false;
            RenderTexture rt = myCamera.targetTexture;
            Texture2D renderResult = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
            Rect rect = new Rect(0, 0, rt.width, rt.height);
            renderResult.ReadPixels(rect, 0, 0);
            if (Call != null)
            {
                Call(renderResult);
            }

            RenderTexture.ReleaseTemporary(rt);
            myCamera.targetTexture = null;
            App.Instance.UnloadUnusedAssets();

        }
    }

    public void TakeScreenshot(Camera camera, int _width, int _height, Action<Texture2D> _Call)
    {
        Call = _Call;
        myCamera = camera;
        myCamera.targetTexture = RenderTexture.GetTemporary(_width, _height, 16, RenderTextureFormat.ARGB32);
        takeScreenshotOnNextFrame = true;
    }
}
