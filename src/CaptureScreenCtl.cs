/*
 * Produces Texture2D snapshots: a panorama through I360Render, a tall stitched image of a vertical
 * ScrollRect, screen-region grabs, and renders from a temporary clone of a given camera. Every
 * capture is asynchronous. Results reach a caller-supplied callback through coroutines, DOTween
 * delayed calls or a one-frame wait, so the texture is never available when the method returns.
 * The camera path clones the camera from a prefab and may move a canvas onto the clone. It renders
 * into a RenderTexture and reads back a chosen rectangle. It then restores the canvas and destroys
 * the clone. Instance is set in Awake and serves as the shared entry point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;
using System;
using Simple360.Runtime.Rigs;


public class CaptureScreenCtl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake to the most recently awakened instance; no other code here sets it.
    /// </summary>
    public static CaptureScreenCtl Instance;



    public void Awake()
    {
        Instance = this;

    }

    /// <summary>
    /// The result arrives through I360Render's callback as encoded image bytes, which are decoded
    /// into a new texture. CallBack receives null when the capture returned nothing or the bytes
    /// could not be decoded.
    /// </summary>
    public void CapturePanorama(Camera cam, Action<Texture2D> CallBack)
    {
        Debug.Log("截全景图调用");
        I360Render.CaptureAsync(
        data =>
        {
            if (data == null || data.Length == 0)
            {
                CallBack?.Invoke(null);
                return;
            }

            // 2. 直接用 LoadImage 填充尺寸（无需提前指定）
            // 创建临时Texture2D（初始尺寸可以任意，LoadImage会自动覆盖）
            Texture2D tex = new Texture2D(2, 2); // 初始尺寸随便写，LoadImage会自动设置为图片本身尺寸
            // LoadImage returns false on data it cannot decode; the placeholder texture is then
            // not handed out.
            if (tex.LoadImage(data)) // 核心：用字节数组填充Texture2D数据
            {
                CallBack?.Invoke(tex);
            }
            else
            {
                CallBack?.Invoke(null);
            }
            data = null;


            // Runs after the callback, so flushing and asset unloading happen once the caller has
            // already received the texture.
            GL.Flush();
            Resources.UnloadUnusedAssets();
        },
        4096,
        true,
        cam,
        false
        );
    }


    /// <summary>
    /// Starts the coroutine for the caller; call may be null. Nothing is invoked when the coroutine
    /// exits early for a rect that is not purely vertical.
    /// </summary>
    public void CaptureScrollRect(ScrollRect scrollRect, int upHeight = 0, int downHeight = 0, Action<Texture2D> call = null)
    {
        StartCoroutine(SaveCaptureScrollRect(scrollRect, upHeight, downHeight, (Texture2D texture) =>
        {
            if (call != null)
            {
                call(texture);
            }
        }));
    }


    IEnumerator SaveCaptureScrollRect(ScrollRect scrollRect, int upHeight = 0, int downHeight = 0, Action<Texture2D> Call = null)
    {

        // The end-of-frame waits before and after the movementType change let the change settle
        // before the content is repositioned.
        yield return new WaitForEndOfFrame();
        //临时关闭scrollrect滑动设定
        var defType = scrollRect.movementType;
        // Unrestricted lets anchoredPosition be set past the content bounds without elastic or
        // clamped movement pulling it back between frames.
        scrollRect.movementType = ScrollRect.MovementType.Unrestricted;


        yield return new WaitForEndOfFrame();


        // Only vertical-only scrolling is supported; other setups restore the movement type and
        // end without calling Call.
        if (scrollRect.horizontal || !scrollRect.vertical)
        {
            scrollRect.movementType = defType;
            yield break;
        }


        //截图scrollrect内的UI
        Texture2D scrollShot;

        // Converts layout units to screen pixels using screen width over 1920; a 1280-wide screen
        // gives about 0.667.
        float scale = (Screen.width / (float)1920);



        Vector2 contentSize = scrollRect.content.rect.size;


        Vector2 viewSize = (scrollRect.transform as RectTransform).rect.size;
        Debug.Log("contentSize=" + contentSize + ":viewSize=" + viewSize);


        float screenHeight = scale * (contentSize.y + upHeight + downHeight);

        // The height is the scaled content plus both bands, but never less than the screen height.
        // For example, content 3000 with bands 100 and 200 at scale 0.5 gives 1650 rows.
        scrollShot = new Texture2D(Screen.width, Mathf.Max(Mathf.CeilToInt(screenHeight), Screen.height), TextureFormat.RGB24, false);


        scrollShot.anisoLevel = 9;


        // Number of viewport pages. Content 3000 over a 1000 view gives 3; content 2500 also gives
        // 3 through CeilToInt, with the last page partial.
        int num = Mathf.CeilToInt(contentSize.y * 1f / viewSize.y);
        Debug.Log("num=" + num.ToString());
        // Content that fits in under two pages is captured as a single full-screen read after
        // scrolling to the top.
        if (num < 2)
        {
            scrollRect.verticalNormalizedPosition = 1;
            yield return new WaitForEndOfFrame();
            var _viewrect = new Rect(0, 0, Screen.width, Screen.height);

            scrollShot.ReadPixels(_viewrect, 0, 0);
            scrollShot.Apply();

        }
        else
        {

            // The first anchored Y is the maximum scroll offset. Each full page lowers it by one
            // view height, so pages are read in order while posY fills the texture upward from row
            // 0.
            float contentPosY = contentSize.y - viewSize.y;

            // Destination row in scrollShot for the next strip; it grows by each strip's pixel
            // height.
            float posY = 0;
            //截取下边
            if (downHeight > 0)
            {

                // The bottom band is read once from the screen's lowest rows, which ReadPixels
                // counts from the bottom, before any scrolling.
                var _downrect = new Rect(0, 0, Screen.width, downHeight * scale);
                scrollShot.ReadPixels(_downrect, 0, 0);
                Debug.Log("rect=" + _downrect + " posY=" + posY);

                posY += downHeight * scale;
            }


            for (int i = 0; i < num; i++)
            {
                scrollRect.content.anchoredPosition = new Vector2(scrollRect.content.anchoredPosition.x, contentPosY);
                yield return new WaitForEndOfFrame();

                // A negative offset means the last page overshoots, and only viewSize.y +
                // contentPosY of it is new. With content 2500 and view 1000 the offsets are 1500,
                // 500 and then -500, so the final strip is 500 units high.
                if (contentPosY < 0)
                {
                    float _height = (viewSize.y + contentPosY) * scale;

                    // Trims the strip so it does not run past the top row of scrollShot.
                    if (_height + Mathf.FloorToInt(posY) >= scrollShot.height)
                    {
                        _height = scrollShot.height - Mathf.FloorToInt(posY);
                    }


                    // The source starts above the bottom band so that band is not repeated in
                    // every strip.
                    var _rect = new Rect(0, downHeight * scale, Screen.width, _height);
                    scrollShot.ReadPixels(_rect, 0, Mathf.FloorToInt(posY));
                    Debug.Log("rect=" + _rect + " posY=" + posY);
                    posY += (viewSize.y + contentPosY) * scale;
                }
                else
                {
                    //画面高度
                    float _height = (Screen.height - (downHeight + upHeight) * scale);

                    if (_height + Mathf.FloorToInt(posY) >= scrollShot.height)
                    {
                        _height = scrollShot.height - Mathf.FloorToInt(posY);
                    }

                    var _rect = new Rect(0, downHeight * scale, Screen.width, _height);
                    scrollShot.ReadPixels(_rect, 0, Mathf.FloorToInt(posY));
                    // The offset moves to the next page only after the read, so the first pass
                    // reads the initial offset.
                    contentPosY -= viewSize.y;
                    Debug.Log("rect=" + _rect + " posY=" + posY);
                    posY += Screen.height - (downHeight + upHeight) * scale;

                }

                Debug.Log("posY=" + posY);
            }
            //截图上部
            if (upHeight > 0)
            {
                float _height = upHeight * scale;
                // Trims the band to the rows left in scrollShot.
                if (_height + Mathf.FloorToInt(posY) >= scrollShot.height)
                {

                    _height = scrollShot.height - Mathf.FloorToInt(posY);

                }

                // The top band is read from the screen's highest rows while the last page is
                // positioned, and it is placed above all strips.
                var _rect = new Rect(0, Mathf.FloorToInt(Screen.height - upHeight * scale), Screen.width, _height);
                Debug.Log("rect=" + _rect + " posY=" + posY);
                scrollShot.ReadPixels(_rect, 0, Mathf.FloorToInt(posY));
            }
            scrollShot.Apply();

        }

        // Restores the saved movement type and scrolls back to the top before handing out the
        // texture.
        scrollRect.movementType = defType;
        scrollRect.verticalNormalizedPosition = 1;

        Call?.Invoke(scrollShot);
    }




    /// <summary>
    /// Sets the active model viewer's background to color, or to a fixed grey when none is given.
    /// It grabs rect from the screen, after an optional DOTween delay, and then restores the
    /// previous background. call runs only when size is given, and the result is bilinearly
    /// rescaled if it differs from size.
    /// </summary>
    public void CaptureScreen(Rect rect, Vector2? size = null, Action<Texture2D> call = null, float? delay = null, Color? color = null)
    {
        // Saved before any change so both paths can restore it inside the callback.
        Color backColor = ModelViewer.ActivateModelViewer.imageBJ.color;

        if (color != null)
        {
            ModelViewer.ActivateModelViewer.ChangeBackground((Color)color);
        }
        else
        {
            ModelViewer.ActivateModelViewer.ChangeBackground(new Color(0.49019608f, 0.49019608f, 0.49019608f, 1f));
        }

        if (delay != null)
        {
            DOVirtual.DelayedCall((float)delay, () =>
            {
                StartCoroutine(SaveScreenToImage(rect, (Texture2D texture) =>
                {
                    ModelViewer.ActivateModelViewer.ChangeBackground(backColor);
                    if (size != null)
                    {

                        // The delayed path tolerates up to 2 pixels of difference. A 1921x1080
                        // capture against 1920x1080 is kept, while 1900x1080 is rescaled; the
                        // immediate path below rescales on any difference.
                        if (Mathf.Abs(texture.width - ((Vector2)size).x) > 2 || Mathf.Abs(texture.height - ((Vector2)size).y) > 2)
                        {
                            TextureScale.BilinearScaleTexture(ref texture, Mathf.RoundToInt(((Vector2)size).x), Mathf.RoundToInt(((Vector2)size).y));
                        }
                        call(texture);
                    }
                }));
            });
        }
        else
        {
            StartCoroutine(SaveScreenToImage(rect, (Texture2D texture) =>
            {
                ModelViewer.ActivateModelViewer.ChangeBackground(backColor);
                if (size != null)
                {

                    if (texture.width != ((Vector2)size).x || texture.height != ((Vector2)size).y)
                    {
                        TextureScale.BilinearScaleTexture(ref texture, Mathf.RoundToInt(((Vector2)size).x), Mathf.RoundToInt(((Vector2)size).y));
                    }

                    call(texture);
                }
            }));
        }

    }

    /// <summary>
    /// HDRP delegates to ShotScreen. Other pipelines render at _size pixels high with the screen's
    /// aspect and then crop a centred square. For example, 512 on a 1920x1080 screen gives a
    /// 910x512 render and a 512x512 crop starting near x 199.
    /// </summary>
    public void CameraScreenShotThumbnail(Camera came, Action<Texture2D> Call = null, int? _size = 512)
    {
        if (App.Instance.renderingPipeline == ZalrerenRenderingPipeline.HDRP)
        {
            ShotScreen.CameraScreenShotThumbnail(came, Call, _size);
        }
        else
        {
            float size = (float)_size;
            var rect = new Rect(0, 0, Screen.width * size / Screen.height, size);

            var capRect = new Rect((rect.width - rect.height) / 2, 0, rect.height, rect.height);
            // Deferred one frame. No canvas is passed, so UI is not redirected, and the shot keeps
            // transparency.
            GameManager.Instance.WaitAFrame(() =>
            {
                CameraScreenShot(came, null, rect, capRect, (Texture2D tex) =>
                {
                    Call?.Invoke(tex);
                }, true);
            });
        }





    }

    /// <summary>
    /// Width is 1920 on Android devices reporting under 1500 MB of system memory and 3840
    /// otherwise, with height following the UI canvas aspect. A 1920x1080 canvas gives 3840x2160.
    /// The UI canvas is drawn into the shot, and the background is opaque.
    /// </summary>
    public void CameraScreenShotBigPicture(Camera came, Action<Texture2D> Call = null)
    {
        var rect = new Rect(0, 0, 0, 0);;
        var canvas = UIMgr.UICanvas;
        var canvasSize = (canvas.transform as RectTransform).rect.size;
        if (Application.platform == RuntimePlatform.Android && SystemInfo.systemMemorySize < 1500)
        {
            rect = new Rect(0, 0, 1920, 1920 * canvasSize.y / canvasSize.x);
        }
        else
        {
            rect = new Rect(0, 0, 1920 * 2, 1920 * 2 * canvasSize.y / canvasSize.x);
        }




        GameManager.Instance.WaitAFrame(() =>
        {
            CameraScreenShot(came, UIMgr.UICanvas, rect, null, (Texture2D tex) =>
            {
                Call?.Invoke(tex);
            }, false);
        });
    }

    /// <summary>
    /// 相机截图 
    /// </summary>
    /// <param name="came">渲染相机</param>
    /// <param name="rect">截图大小</param>
    /// <param name="Call">回调方法</param>
    /// <param name="isTransparent">相机背景不变化，透明的</param>
    private void CameraScreenShot(Camera came, Canvas cancas, Rect rect, Rect? capRect = null, Action<Texture2D> Call = null, bool isTransparent = true)
    {
        // A null camera reports null at once, before any clone is created.
        if (came == null)
        {
            Call?.Invoke(null);
            return;
        }


        // Clones the ShotCamera prefab under the source camera's parent and copies its pose, so
        // the shot matches the live view while the source camera's own settings stay untouched.
        Transform tranCamera = GameObject.Instantiate(UIMgr.LoadPrefab("ShotCamera"), came.transform.parent).transform;
        tranCamera.position = came.transform.position;
        tranCamera.localEulerAngles = came.transform.localEulerAngles;


        // Transparent shots switch to fast FXAA with keepAlpha so antialiasing keeps the alpha
        // channel; opaque shots use temporal antialiasing.
        if (isTransparent)
        {
            PostProcessLayer canp = tranCamera.GetComponent<PostProcessLayer>();

            if (canp != null && canp.enabled)
            {
                canp.antialiasingMode = PostProcessLayer.Antialiasing.FastApproximateAntialiasing;

                canp.fastApproximateAntialiasing.fastMode = true;
                canp.fastApproximateAntialiasing.keepAlpha = true;
            }
        }
        else
        {
            PostProcessLayer canp = tranCamera.GetComponent<PostProcessLayer>();
            if (canp != null && canp.enabled)
            {
                canp.antialiasingMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
            }
        }


        Camera cameraCaptureScreen = tranCamera.GetComponent<Camera>();

        cameraCaptureScreen.CopyFrom(came);
        if (cameraCaptureScreen == null)
        {
            Debug.LogError("Camera is NUll");
            Call?.Invoke(null);
        }
        // One above the source depth, so the clone draws after it.
        cameraCaptureScreen.depth = came.depth + 1;


        Camera oldCanvasCamera = null;
        RenderMode? oldCamvasRenderMode = null;

        // These defaults are only restored when a canvas was given; in that case they are replaced
        // by the canvas's own settings.
        float planeDistance = 100;
        Color backColor;
        // The background comes from skin colour index 2 and is applied only under BRP.
        backColor = SkinManage.Instance.GetSkinColor(2).Value;

        if (cancas != null)
        {
            oldCamvasRenderMode = cancas.renderMode;


            oldCanvasCamera = cancas.worldCamera;

            planeDistance = cancas.planeDistance;

            // ScreenSpaceCamera on the clone with planeDistance 1 makes the UI render into the
            // clone's output in front of the scene.
            cancas.renderMode = RenderMode.ScreenSpaceCamera;


            cancas.worldCamera = cameraCaptureScreen;

            cancas.planeDistance = 1;
        }

        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                cameraCaptureScreen.clearFlags = CameraClearFlags.SolidColor;
                // Alpha 0 for transparent shots leaves empty pixels clear so Detranslucency can
                // judge opacity per pixel.
                cameraCaptureScreen.backgroundColor = new Color(backColor.r, backColor.g, backColor.b, isTransparent ? 0 : 1);
                break;
            case ZalrerenRenderingPipeline.URP:
                break;

            case ZalrerenRenderingPipeline.HDRP:
                break;
        }
        // Waits half a second, ignoring time scale, so the new camera and canvas settings are in
        // place before rendering.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            StartCoroutine(SaveScreenToImage(cameraCaptureScreen, rect, (Texture2D texture) =>
            {
                // Canvas restore, the alpha pass and clone destruction happen only when a texture
                // came back.
                if (texture != null)
                {
                    if (cancas != null)
                    {
                        cancas.renderMode = (RenderMode)oldCamvasRenderMode;
                        cancas.worldCamera = oldCanvasCamera;
                        cancas.planeDistance = planeDistance;
                    }

                    if (isTransparent)
                    {
                        Detranslucency(ref texture);
                    }
                    GameObject.Destroy(tranCamera.gameObject);


                    Call?.Invoke(texture);
                }
            }, null, capRect));
        }, true);


    }
    /// <summary>
    /// 去半透明
    /// </summary>
    /// <param name="tex"></param>
    private void Detranslucency(ref Texture2D tex)
    {
        // A pixel with alpha above 10 becomes fully opaque, and pixels at 0 to 10 are left as they
        // are. An antialiased edge at alpha 128 becomes 255.
        var cs = tex.GetPixels32();
        for (int i = 0; i < cs.Length; ++i)
        {
            if (cs[i].a > 10)
            {
                cs[i].a = (byte)255;

            }
        }
        tex.SetPixels32(cs);
        tex.Apply();
        cs = null;
    }

    // 截取相机的画面
    IEnumerator SaveScreenToImage(Camera came, Rect r, Action<Texture2D> Call = null, List<Camera> uiCameras = null, Rect? capRect = null)
    {
        Debug.Log(" r=" + r);


        {
            // Sized to r with a 24-bit depth buffer. 8x MSAA is requested except on iOS.
            RenderTexture getScreenShot = new RenderTexture((int)r.width, (int)r.height, 24, RenderTextureFormat.ARGB32);

            getScreenShot.autoGenerateMips = true;
            getScreenShot.useDynamicScale = true;
            getScreenShot.anisoLevel = 9;
            if (App.Instance.platform != ZalreRenPlatform.IOS)
            {
                getScreenShot.antiAliasing = 8;
            }




            getScreenShot.Create();
            came.targetTexture = getScreenShot;
            came.Render();

            // UI cameras are pointed at the target after the explicit render, so they draw into it
            // during the frame waited below.
            if (uiCameras != null)
            {
                foreach (var c in uiCameras)
                {
                    if (c != null)
                        c.targetTexture = getScreenShot;
                }
            }


            yield return 0;


            RenderTexture.active = getScreenShot;
            Rect rect = r;
            // When given, capRect selects a sub-area of the render, as the square thumbnail crop
            // does.
            if (capRect != null)
            {
                rect = (Rect)capRect;
            }
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
            screenShot.ReadPixels(rect, 0, 0);
            screenShot.Apply();
            came.targetTexture = null;
            RenderTexture.active = null;


            if (uiCameras != null)
            {
                foreach (var c in uiCameras)
                {
                    if (c != null)
                        c.targetTexture = null;
                }
            }
            // The render target is released and the callback runs before unused assets are
            // unloaded and garbage is collected.
            GameObject.Destroy(getScreenShot);

            if (Call != null) Call(screenShot);
            screenShot = null;

            RefreshResource();
            App.Instance.UnloadUnusedAssets();
            GC.Collect();
        }
    }

    private static void RefreshResource()
    {
    }
    /// <summary>
    /// 截屏幕画面
    /// </summary>
    /// <param name="Call"></param>

    public void CaptureScreen(Action<Texture2D> Call)
    {
        // Captures the whole screen at the end of the current frame.
        StartCoroutine(SaveScreenToImage(new Rect(0, 0, Screen.width, Screen.height), Call));
    }
    IEnumerator SaveScreenToImage(Rect rect, Action<Texture2D> Call)
    {
        Texture2D screenShot;




        Debug.Log("开始截图！");



        screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);

        // ReadPixels needs the finished frame, hence the end-of-frame wait. RGB24 drops alpha.
        yield return new WaitForEndOfFrame();

        screenShot.anisoLevel = 9;
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();


        Debug.Log("截图完成！");
        if (Call != null) Call(screenShot);




        RefreshResource();
    }



    IEnumerator ShotScreen4KSave(Action<Texture2D> CallBack)
    {
        yield return new WaitForEndOfFrame();



        // Supersamples by 2 when the larger screen side is under 3000 pixels. 1920x1080 yields
        // 3840x2160, while 3840x2160 stays at 1x.
        float size = Mathf.Max(Screen.width, Screen.height);

        int superSize = 1;
        if (size < 3000)
        {
            superSize = 2;
        }


        Texture2D screenShot = ScreenCapture.CaptureScreenshotAsTexture(superSize);


        CallBack?.Invoke(screenShot);
    }
}
