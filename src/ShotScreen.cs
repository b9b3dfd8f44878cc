/*
 * Captures images from a given camera for callers and either returns the texture or encodes it as
 * a JPG and hands it to the native gallery saver. Each public entry rejects a null camera (and,
 * where it takes one, a null MonoBehaviour) by invoking its callback with no image. Otherwise it
 * toggles the camera off and on, may run an EffectMng before-hook, and starts a coroutine. Most
 * coroutines temporarily point UIMgr.UICanvas and the background canvas at the capture camera (and
 * in BRP change its clear flags and background) and then put them back, so these shared objects
 * are in a modified state between the yields. Two capture paths appear: rendering into an
 * offscreen RenderTexture sized from the canvas, or reading or capturing the finished screen after
 * end-of-frame waits.
 */
using ZalreRen;
using LeTai.TrueShadow;
using RP_Effect;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public static class ShotScreen
{
    /// <summary>
    /// The callback gets null, with no effect hooks run, when be or camera23 is null; otherwise it
    /// gets the capture, possibly rescaled, after JieTuPanoramaAfterDo has run.
    /// </summary>
    public static void ShotScreenTex(MonoBehaviour be, Camera camera23, System.Action<Texture2D> CallBack) //传入的相机必须是当前正在渲染场景的相机
    {
        if (be == null || camera23 == null)
        {
            CallBack?.Invoke(null);
            return;
        }

        //相机重新渲染
        camera23.enabled = false;
        camera23.enabled = true;

        // --- 拍照前(全景拍照) --- //
        EffectMng.Instance.JieTuPanoramaBeforeDo();

        // The coroutine runs on the caller's MonoBehaviour, so if that component's object is
        // destroyed or deactivated mid-capture, neither the canvas restore, the after-hook nor the
        // callback runs.
        be.StartCoroutine(ShotScreenTex(camera23, (tex) =>
        {
            if (tex != null)
            {
                int currWidth = tex.width;
                int currHeight = tex.height;

                // Rescaling is attempted only when AIMng.CheckBL accepts the current size and
                // CheckSize rejects it; in every other case tex passes through unchanged.
                if (AIMng.instance != null || currWidth < 100 || currHeight < 100)
                {
                    //没传3D功能拍照就不需要处理
                    if (AIMng.instance.CheckBL(currWidth, currHeight) && !AIMng.instance.CheckSize(currWidth, currHeight)) //这个是3D功能拍照特别处理的情况
                    {
                        // newScale is a multiplier on the longer side, stepped by 0.1 from 1, e.g.
                        // 3840 * 1.1 = 4224 on the first growth step or 3840 * 0.9 = 3456 on the
                        // first shrink step.
                        float newScale = 1;
                        int expectWidth = 0;
                        int expectHeight = 0;
                        int currMaxSize = Mathf.Max(currWidth, currHeight);


                        // Growth branch: the scale goes 1.1, 1.2, … and stops as soon as
                        // CheckSizeMin passes, or after a step where CheckSizeMax fails, leaving
                        // the last candidate in expectWidth/expectHeight.
                        if (!AIMng.instance.CheckSizeMin(currWidth, currHeight)) //小于最小的，需要往上调大
                        {
                            //往大调节
                            do
                            {
                                newScale += 0.1f;

                                // GetSizeForRatio is given the original size and the scaled long
                                // side, and its result is rounded to whole pixels for the
                                // candidate size.
                                Vector2 vec = CommFun.CommFuns.GetSizeForRatio(new Vector2(tex.width, tex.height), Mathf.RoundToInt(currMaxSize * newScale));
                                expectWidth = Mathf.RoundToInt(vec.x);
                                expectHeight = Mathf.RoundToInt(vec.y);

                                if (AIMng.instance.CheckSizeMin(expectWidth, expectHeight))
                                {
                                    //找到符合大小
                                    break;
                                }
                            }
                            while (AIMng.instance.CheckSizeMax(expectWidth, expectHeight));
                        }
                        else //大于最小大小的，需要进行缩小调整
                        {
                            //往小调节
                            do
                            {
                                // Shrink branch: the scale goes 0.9, 0.8, … and repeats while the
                                // candidate is still over the maximum and still meets the minimum,
                                // so it stops at the first size within the maximum or the first
                                // size that drops below the minimum.
                                newScale -= 0.1f;

                                Vector2 vec = CommFun.CommFuns.GetSizeForRatio(new Vector2(tex.width, tex.height), Mathf.RoundToInt(currMaxSize * newScale));
                                expectWidth = Mathf.RoundToInt(vec.x);
                                expectHeight = Mathf.RoundToInt(vec.y);
                            }
                            while (!AIMng.instance.CheckSizeMax(expectWidth, expectHeight) && AIMng.instance.CheckSizeMin(expectWidth, expectHeight));

                        }

                        //保证一定在大小格式内才处理
                        if (AIMng.instance.CheckSize(expectWidth, expectHeight))
                        {
                            // Only a candidate that CheckSize accepts is applied; if the loop
                            // ended outside the allowed range, the original capture is returned at
                            // its original size.
                            Texture2D scaletex = tex;

                            //---缩放---//
                            TextureScale.BilinearScaleTexture(ref scaletex, expectWidth, expectHeight);


                            // The texture captured before scaling is destroyed and tex is
                            // repointed to scaletex, the reference BilinearScaleTexture left in
                            // place through ref.
                            GameObject.Destroy(tex);
                            tex = null;
                            tex = scaletex;
                        }
                    }
                }

            }

            // The after-hook runs on every non-null-input path, whether or not the capture
            // succeeded or was rescaled, and always before the caller's callback.
            EffectMng.Instance.JieTuPanoramaAfterDo();

            CallBack?.Invoke(tex);
        }));
    }

    /// <summary>
    /// Renders the camera once into an offscreen RenderTexture sized to the UI canvas aspect,
    /// copies it into a new Texture2D, restores the canvas and camera state it changed, then passes
    /// the texture to callBack, which then owns it.
    /// </summary>
    private static IEnumerator ShotScreenTex(Camera camera23, System.Action<Texture2D> callBack)
    {
        if (camera23 == null)
        {
            callBack?.Invoke(null);
            yield break;
        }

        Color old_color = Color.white;
        // The previous background colour is saved here so that it can be restored after the
        // render; the clear flags are not saved.
        old_color = camera23.backgroundColor;
        camera23.clearFlags = CameraClearFlags.SolidColor;
        // The RGB comes from the third colour entry of the current skin style; only alpha is
        // forced to zero.
        Color color = SkinManage.Instance.StringToColor(SkinManage.Instance.dicSkinStyle[SkinManage.Instance.currentSkinValue].Colors[2].color);
        camera23.backgroundColor = new Color(color.r, color.g, color.b, 0f);//必须为alpha = 0
        ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = camera23;
        // During the capture the UI canvas is switched to overlay mode with this camera as its
        // world camera, and the background canvas is both pointed at the camera and hidden.
        UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        UIMgr.UICanvas.worldCamera = camera23;
        UIMgr.UICanvas.planeDistance = 0.1f;
        ModelViewer.ActivateModelViewer.bjCanvas.gameObject.SetActive(false);

        // Fifteen end-of-frame waits pass after the canvas and camera changes before anything is
        // rendered.
        for (int i = 15; i > 0; --i)
        {
            yield return new WaitForEndOfFrame();
        }

        Rect rect = new Rect(0, 0, 0, 0);
        Vector2 vUI = (UIMgr.UICanvas.transform as RectTransform).rect.size;

        // iPhones reporting under 2048 MB of memory get a 1920-wide image and everything else gets
        // 3840 wide, with the height following the canvas aspect; e.g. a 1920x1080 canvas gives
        // 3840x2160.
        if (Application.platform == RuntimePlatform.IPhonePlayer && SystemInfo.systemMemorySize < 2048)
        {
            rect = new Rect(0, 0, 1920f, 1920f * vUI.y / vUI.x);
        }
        else
        {
            rect = new Rect(0, 0, 3840f, 3840f * vUI.y / vUI.x);
        }

        // A 24-bit depth buffer is requested; width and height are rounded here but truncated with
        // (int) for the Texture2D below, so a fractional height can differ by one pixel between
        // them.
        RenderTexture rt = new RenderTexture(Mathf.RoundToInt(rect.width), Mathf.RoundToInt(rect.height), 24, RenderTextureFormat.ARGB32);
        rt.autoGenerateMips = true;
        rt.useDynamicScale = true;
        rt.anisoLevel = 9;
        //限制IOS抗锯齿不大于2，否则渲染有问题
        if (App.Instance.platform != ZalreRenPlatform.IOS)
        {
            // Eight-sample anti-aliasing is requested on every platform except iOS, which keeps
            // the RenderTexture default.
            rt.antiAliasing = 8;
        }
        rt.Create();
        camera23.targetTexture = rt;
        // Render() draws this camera into rt immediately instead of waiting for the normal render
        // loop.
        camera23.Render();

        yield return null;

        // ReadPixels copies from RenderTexture.active, so rt must be made active before the read;
        // the final true makes the Texture2D linear.
        RenderTexture.active = rt;
        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false, true);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();

        // The target and active texture are cleared before rt is destroyed so that neither the
        // camera nor the active slot still refers to it.
        camera23.targetTexture = null;
        RenderTexture.active = null;
        Object.DestroyImmediate(rt);

        // Only the background colour is restored from the saved value; the clear flags become
        // Depth and the UI canvas returns to ScreenSpaceCamera on UICamera at plane distance 100,
        // whatever they were before.
        camera23.backgroundColor = old_color;
        camera23.clearFlags = CameraClearFlags.Depth;
        ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.bjCamera;
        UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
        UIMgr.UICanvas.worldCamera = UIMgr.UICamera;
        UIMgr.UICanvas.planeDistance = 100f;
        ModelViewer.ActivateModelViewer.bjCanvas.gameObject.SetActive(true);

        // The texture is handed to callBack before UnloadUnusedAssets is started.
        callBack?.Invoke(tex);
        App.Instance.UnloadUnusedAssets(); //释放AB资源
    }

    /// <summary>
    /// The public 2K save entry starts ShotScreen2KSave_, which reads the screen at native size; a
    /// null be or camera only invokes CallBack.
    /// </summary>
    public static void ShotScreen2KSave(MonoBehaviour be, Camera camera23, System.Action CallBack)
    {
        if (be == null || camera23 == null)
        {
            if (CallBack != null)
            {
                CallBack();
            }
            return;
        }

        //相机重新渲染
        camera23.enabled = false;
        camera23.enabled = true;

        be.StartCoroutine(ShotScreen2KSave_(camera23, CallBack));
    }
    /// <summary>
    /// Captures the screen with ScreenCapture after fifteen end-of-frame waits, encodes it as JPG
    /// and sends it to the native gallery saver, leaving the canvases untouched.
    /// </summary>
    static IEnumerator ShotScreen2KSave(Camera camera23, System.Action callBack)
    {
        if (camera23 == null)
        {
            callBack?.Invoke();
            yield break;
        }

        for (int i = 15; i > 0; --i)
        {
            yield return new WaitForEndOfFrame();
        }
        int SuperSize = 1; //默认为1，已经是原本大小
        // If the longer screen side is under 1900 the capture is supersampled by 2; e.g. 1280x720
        // becomes 2560x1440, while 1920x1080 stays at 1x.
        float maxSize = Mathf.Max(Screen.width, Screen.height);
        if (maxSize < 1900f)
        {
            //要加大的倍数
            SuperSize = 2;
        }

        Texture2D tex = ScreenCapture.CaptureScreenshotAsTexture(SuperSize);

        // The JPG is encoded at quality 100; the SDKCall object's name and the method name are
        // passed along with the bytes, so the native side can report back to that object.
        ClientFrame.NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg");
        Object.DestroyImmediate(tex);
        tex = null;

        callBack?.Invoke();
        App.Instance.UnloadUnusedAssets(); //释放AB资源
    }

    /// <summary>
    /// Redirects the canvases to the capture camera, waits fifteen frames, reads the whole screen
    /// at native resolution into an RGB24 texture (no alpha), saves it as JPG and then restores the
    /// canvases.
    /// </summary>
    private static IEnumerator ShotScreen2KSave_(Camera camera23, System.Action callBack)
    {
        if (camera23 == null)
        {
            callBack?.Invoke();
            yield break;
        }

        Color old_color = Color.white;

        // Only BRP changes the camera's clear flags and background; URP and HDRP only redirect
        // both canvases to the capture camera. Any other pipeline value leaves everything
        // unchanged.
        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                old_color = camera23.backgroundColor;
                camera23.clearFlags = CameraClearFlags.SolidColor;
                Color color = SkinManage.Instance.StringToColor(SkinManage.Instance.dicSkinStyle[SkinManage.Instance.currentSkinValue].Colors[2].color);
                camera23.backgroundColor = new Color(color.r, color.g, color.b, 0f);//必须为alpha = 0
                ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = camera23;
                UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                UIMgr.UICanvas.worldCamera = camera23;
                UIMgr.UICanvas.planeDistance = 0.1f;
                break;
            case ZalrerenRenderingPipeline.URP:
                {
                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = camera23;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                    UIMgr.UICanvas.worldCamera = camera23;
                    UIMgr.UICanvas.planeDistance = 0.1f;
                }
                break;
            case ZalrerenRenderingPipeline.HDRP:
                {
                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = camera23;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                    UIMgr.UICanvas.worldCamera = camera23;
                    UIMgr.UICanvas.planeDistance = 0.1f;
                }
                break;
        }

        for (int i = 15; i > 0; --i)
        {
            yield return new WaitForEndOfFrame();
        }

        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        tex.anisoLevel = 9;
        // With no RenderTexture active, ReadPixels reads from the screen's back buffer, which the
        // preceding WaitForEndOfFrame leaves fully drawn.
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();

        ClientFrame.NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg");
        Object.DestroyImmediate(tex);
        tex = null;

        // The restore differs by pipeline: BRP puts the UI canvas back in ScreenSpaceCamera, while
        // URP and HDRP put it in ScreenSpaceOverlay, whatever the mode was before the capture.
        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                camera23.backgroundColor = old_color;
                camera23.clearFlags = CameraClearFlags.Depth;
                ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.bjCamera;
                UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                UIMgr.UICanvas.worldCamera = UIMgr.UICamera;
                UIMgr.UICanvas.planeDistance = 100f;
                break;
            case ZalrerenRenderingPipeline.URP:
                {
                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.bjCamera;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                    UIMgr.UICanvas.worldCamera = UIMgr.UICamera;
                    UIMgr.UICanvas.planeDistance = 100f;
                }
                break;
            case ZalrerenRenderingPipeline.HDRP:
                {
                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.bjCamera;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                    UIMgr.UICanvas.worldCamera = UIMgr.UICamera;
                    UIMgr.UICanvas.planeDistance = 100f;
                }
                break;
        }

        // Unlike the other save paths, this one does not call UnloadUnusedAssets after the
        // callback.
        callBack?.Invoke();
    }

    /// <summary>
    /// Returns a native-resolution screen capture with the background object hidden; the two UI
    /// actions wrap the capture, and JieTuAfterDo runs before CallBack gets the texture.
    /// </summary>
    public static void ShotScreen2KChuTu(MonoBehaviour be, Camera camera23, System.Action UICaptureScreenBefore, System.Action UICaptureScreenAfter, System.Action<Texture2D> CallBack)
    {
        if (be == null || camera23 == null)
        {
            CallBack?.Invoke(null);
            return;
        }

        //相机重新渲染
        camera23.enabled = false;
        camera23.enabled = true;

        // --- 拍照前(矩形标志) --- //
        EffectMng.Instance.JieTuBeforeDo();

        be.StartCoroutine(ShotScreen2KChuTu(camera23, UICaptureScreenBefore, UICaptureScreenAfter, (tex) =>
        {
            // --- 拍照后(矩形标志) --- //
            EffectMng.Instance.JieTuAfterDo();

            CallBack?.Invoke(tex);

        }));
    }
    /// <summary>
    /// Steps in order: two frames, the caller's before-action, one more frame, canvas redirection,
    /// hiding bjTran, a one-second wait, then the screen read and restore, and finally the
    /// after-action and callback.
    /// </summary>
    private static IEnumerator ShotScreen2KChuTu(Camera camera23, System.Action UICaptureScreenBefore, System.Action UICaptureScreenAfter, System.Action<Texture2D> callBack)
    {
        if (camera23 == null)
        {
            callBack?.Invoke(null);
            yield break;
        }

        //相机重新渲染
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (UICaptureScreenBefore != null)
        {
            UICaptureScreenBefore();
        }

        yield return new WaitForEndOfFrame();

        Color old_color = Color.white;


        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                old_color = camera23.backgroundColor;
                camera23.clearFlags = CameraClearFlags.SolidColor;
                ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = camera23;
                UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                UIMgr.UICanvas.worldCamera = camera23;
                UIMgr.UICanvas.planeDistance = 0.1f;
                // In BRP the cleared background here is white with zero alpha rather than the skin
                // colour used elsewhere.
                camera23.backgroundColor = new Color(1f, 1f, 1f, 0f);//必须为alpha = 0
                break;
            case ZalrerenRenderingPipeline.URP:
                {
                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = camera23;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                    UIMgr.UICanvas.worldCamera = camera23;
                    UIMgr.UICanvas.planeDistance = 0.1f;
                }
                break;
            case ZalrerenRenderingPipeline.HDRP:
                {
                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = camera23;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                    UIMgr.UICanvas.worldCamera = camera23;
                    UIMgr.UICanvas.planeDistance = 0.1f;
                }
                break;
        }

        ModelViewer.ActivateModelViewer.bjTran.gameObject.SetActive(false);
        // WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the capture here until
        // time resumes.
        yield return new WaitForSeconds(1);


        // The texture is allocated first, but ReadPixels only runs after the next end of frame, so
        // it reads a completed frame.
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        yield return new WaitForEndOfFrame();
        tex.anisoLevel = 9;
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();

        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                camera23.backgroundColor = old_color;
                camera23.clearFlags = CameraClearFlags.Depth;
                ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.bjCamera;
                UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                UIMgr.UICanvas.worldCamera = UIMgr.UICamera;
                UIMgr.UICanvas.planeDistance = 100f;
                break;
            case ZalrerenRenderingPipeline.URP:
                {

                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.bjCamera;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                    UIMgr.UICanvas.worldCamera = UIMgr.UICamera;
                    UIMgr.UICanvas.planeDistance = 100f;
                }
                break;
            case ZalrerenRenderingPipeline.HDRP:
                {
                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.bjCamera;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                    UIMgr.UICanvas.worldCamera = UIMgr.UICamera;
                    UIMgr.UICanvas.planeDistance = 100f;
                }
                break;
        }

        // bjTran is shown again and the caller's after-action runs before callBack receives the
        // texture, whose ownership passes to the callback.
        ModelViewer.ActivateModelViewer.bjTran.gameObject.SetActive(true);

        if (UICaptureScreenAfter != null)
        {
            UICaptureScreenAfter();
        }

        callBack?.Invoke(tex);
    }



    /// <summary>
    /// The public 4K save entry starts ShotScreen4KSave_, the offscreen-render path; a null be or
    /// camera only invokes CallBack.
    /// </summary>
    public static void ShotScreen4KSave(MonoBehaviour be, Camera camera23, System.Action CallBack)
    {

        if (be == null || camera23 == null)
        {
            if (CallBack != null)
            {
                CallBack();
            }
            return;
        }

        //相机重新渲染
        camera23.enabled = false;
        camera23.enabled = true;

        be.StartCoroutine(ShotScreen4KSave_(camera23, CallBack));
    }
    /// <summary>
    /// Same flow as the 2K ScreenCapture variant with a 3000-pixel threshold: e.g. 2560x1440 is
    /// doubled to 5120x2880, while 3840x2160 is captured at 1x.
    /// </summary>
    static IEnumerator ShotScreen4KSave(Camera camera23, System.Action callBack)
    {
        if (camera23 == null)
        {
            callBack?.Invoke();
            yield break;
        }

        for (int i = 15; i > 0; --i)
        {
            yield return new WaitForEndOfFrame();
        }

        int SuperSize = 1; //默认为1，已经是原本大小
        float maxSize = Mathf.Max(Screen.width, Screen.height);
        if (maxSize < 3000f)
        {
            //要加大的倍数
            SuperSize = 2;
        }

        Texture2D tex = ScreenCapture.CaptureScreenshotAsTexture(SuperSize);

        ClientFrame.NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg");
        Object.DestroyImmediate(tex);
        tex = null;

        callBack?.Invoke();
        App.Instance.UnloadUnusedAssets(); //释放AB资源
    }

    /// <summary>
    /// Combines the pipeline-specific canvas setup of the 2K save with the offscreen 3840 or
    /// 1920-wide render of ShotScreenTex, then encodes the result as JPG for the gallery and
    /// destroys it, so nothing is returned.
    /// </summary>
    private static IEnumerator ShotScreen4KSave_(Camera camera23, System.Action callBack)
    {
        if (camera23 == null)
        {
            callBack?.Invoke();
            yield break;
        }

        Color old_color = Color.white;


        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                old_color = camera23.backgroundColor;
                camera23.clearFlags = CameraClearFlags.SolidColor;
                Color color = SkinManage.Instance.StringToColor(SkinManage.Instance.dicSkinStyle[SkinManage.Instance.currentSkinValue].Colors[2].color);
                camera23.backgroundColor = new Color(color.r, color.g, color.b, 0f);//必须为alpha = 0
                ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = camera23;
                UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                UIMgr.UICanvas.worldCamera = camera23;
                UIMgr.UICanvas.planeDistance = 0.1f;
                break;
            case ZalrerenRenderingPipeline.URP:
                {
                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = camera23;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                    UIMgr.UICanvas.worldCamera = camera23;
                    UIMgr.UICanvas.planeDistance = 0.1f;
                }
                break;
            case ZalrerenRenderingPipeline.HDRP:
                {
                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = camera23;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                    UIMgr.UICanvas.worldCamera = camera23;
                    UIMgr.UICanvas.planeDistance = 0.1f;
                }
                break;
        }

        for (int i = 15; i > 0; --i)
        {
            yield return new WaitForEndOfFrame();
        }


        Rect rect = new Rect(0, 0, 0, 0);
        Vector2 vUI = (UIMgr.UICanvas.transform as RectTransform).rect.size;

        if (Application.platform == RuntimePlatform.IPhonePlayer && SystemInfo.systemMemorySize < 2048)
        {
            rect = new Rect(0, 0, 1920f, 1920f * vUI.y / vUI.x);
        }
        else
        {
            rect = new Rect(0, 0, 3840f, 3840f * vUI.y / vUI.x);
        }

        RenderTexture rt = new RenderTexture(Mathf.RoundToInt(rect.width), Mathf.RoundToInt(rect.height), 24, RenderTextureFormat.ARGB32);
        rt.autoGenerateMips = true;
        rt.useDynamicScale = true;
        rt.anisoLevel = 9;
        //限制IOS抗锯齿不大于2，否则渲染有问题
        if (App.Instance.platform != ZalreRenPlatform.IOS)
        {
            rt.antiAliasing = 8;
        }
        rt.Create();
        camera23.targetTexture = rt;
        camera23.Render();

        yield return null;

        RenderTexture.active = rt;
        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false, true);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();

        camera23.targetTexture = null;
        RenderTexture.active = null;
        Object.DestroyImmediate(rt);


        // The ARGB32 texture is encoded as JPG, so its alpha channel is lost; the texture is
        // destroyed right after encoding.
        ClientFrame.NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg");
        Object.DestroyImmediate(tex);
        tex = null;

        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                camera23.backgroundColor = old_color;
                camera23.clearFlags = CameraClearFlags.Depth;
                ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.bjCamera;
                UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                UIMgr.UICanvas.worldCamera = UIMgr.UICamera;
                UIMgr.UICanvas.planeDistance = 100f;
                break;
            case ZalrerenRenderingPipeline.URP:
                {
                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.bjCamera;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                    UIMgr.UICanvas.worldCamera = UIMgr.UICamera;
                    UIMgr.UICanvas.planeDistance = 100f;
                }
                break;
            case ZalrerenRenderingPipeline.HDRP:
                {
                    ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.bjCamera;
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                    UIMgr.UICanvas.worldCamera = UIMgr.UICamera;
                    UIMgr.UICanvas.planeDistance = 100f;
                }
                break;
        }

        callBack?.Invoke();
        App.Instance.UnloadUnusedAssets(); //释放AB资源
    }


    /// <summary>
    /// In BRP the capture is delegated to CaptureScreenCtl and no effect hooks run here; other
    /// pipelines run JieTuBeforeDo and the coroutine on EffectMng.Instance rather than on a
    /// caller-supplied component.
    /// </summary>
    public static void CameraScreenShotThumbnail(Camera camera23, System.Action<Texture2D> CallBack, int? _size = 512)
    {
        if (camera23 == null)
        {
            CallBack?.Invoke(null);
            return;
        }

        //相机重新渲染
        camera23.enabled = false;
        camera23.enabled = true;

        if (App.Instance.renderingPipeline == ZalrerenRenderingPipeline.BRP)
        {
            CaptureScreenCtl.Instance.CameraScreenShotThumbnail(camera23, CallBack, _size);
            return;
        }

        if (camera23 == null)
        {
            CallBack?.Invoke(null);
            return;
        }

        // --- 拍照前 --- //
        EffectMng.Instance.JieTuBeforeDo();

        EffectMng.Instance.StartCoroutine(CameraScreenShotThumbnail_(camera23, (tex) =>
        {
            // --- 拍照后 --- //
            EffectMng.Instance.JieTuAfterDo();

            CallBack?.Invoke(tex);

        }, _size));
    }

    /// <summary>
    /// Renders the camera into a RenderTexture whose shorter side is _size and keeps the screen
    /// aspect, then copies the centred square of side _size into a new texture for the callback; an
    /// explicit null _size makes .Value throw.
    /// </summary>
    static IEnumerator CameraScreenShotThumbnail_(Camera camera23, System.Action<Texture2D> callBack, int? _size = 512)
    {
        if (camera23 == null)
        {
            callBack?.Invoke(null);
            yield break;
        }


        Color old_color = Color.white;

        var skinColor = SkinManage.Instance.GetSkinColor(2).Value;
        // BRP and HDRP hide both canvases for the render, and only BRP also swaps in the
        // skin-coloured transparent background; URP changes neither.
        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                ModelViewer.ActivateModelViewer.bjCanvas.enabled = false;
                UIMgr.UICanvas.enabled = false;
                old_color = camera23.backgroundColor;
                camera23.clearFlags = CameraClearFlags.SolidColor;
                camera23.backgroundColor = new Color(skinColor.r, skinColor.g, skinColor.b, 0f);//必须为alpha = 0
                break;
            case ZalrerenRenderingPipeline.HDRP:
                ModelViewer.ActivateModelViewer.bjCanvas.enabled = false;
                UIMgr.UICanvas.enabled = false;
                break;
        }

        yield return new WaitForSeconds(1);

        var size = _size.Value;

        float w = size, h = size;
        // Only the longer side is scaled to keep the screen aspect; e.g. a 1920x1080 screen with
        // size 512 gives w = 910.2 and h = 512.
        if (Screen.width >= Screen.height)
        {
            w = Screen.width * 1.0f / Screen.height * size;
        }
        else
        {
            h = Screen.height * 1.0f / Screen.width * size;
        }

        RenderTexture rt = new RenderTexture((int)Mathf.RoundToInt(w), Mathf.RoundToInt(h), 24, RenderTextureFormat.ARGB32);
        rt.autoGenerateMips = true;
        rt.useDynamicScale = true;
        rt.anisoLevel = 9;
        //限制IOS抗锯齿不大于2，否则渲染有问题
        if (App.Instance.platform != ZalreRenPlatform.IOS)
        {
            // Sixteen-sample anti-aliasing is requested except on iOS.
            rt.antiAliasing = 16;
        }
        rt.Create();
        camera23.targetTexture = rt;
        camera23.Render();

        // The crop is a square centred on the long axis; with w = 910.2 and h = 512 it starts at x
        // = 199.1 with width 512.
        Rect rect = new Rect(0, 0, 0, 0);
        if (w >= h)
        {
            rect = new Rect((w - h) * 0.5f, 0, h, h);
        }
        else
        {
            rect = new Rect(0, (h - w) * 0.5f, w, w);
        }

        RenderTexture.active = rt;
        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false, true);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();

        camera23.targetTexture = null;
        RenderTexture.active = null;
        // Destroy defers releasing rt to the end of the frame, unlike the DestroyImmediate calls
        // in the other paths.
        GameObject.Destroy(rt);
        rt = null;

        //相机正常渲染
        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                ModelViewer.ActivateModelViewer.bjCanvas.enabled = true;
                UIMgr.UICanvas.enabled = true;
                camera23.backgroundColor = old_color;
                camera23.clearFlags = CameraClearFlags.Depth;
                break;
            case ZalrerenRenderingPipeline.HDRP:
                ModelViewer.ActivateModelViewer.bjCanvas.enabled = true;
                UIMgr.UICanvas.enabled = true;
                break;
        }

        callBack?.Invoke(tex);
    }


    /// <summary>
    /// Sets the CanvasGroup alpha to 0.2 on the given object, which fades its UI graphics and those
    /// of its children; a null object, or a null result from AddMissingComponent, leaves everything
    /// unchanged.
    /// </summary>
    public static class ShuiYinCanvasGroupAlpha
    {
        /// <summary>
        /// 水印 透明度修改为20%
        /// </summary>
        /// <param name="g"></param>
        public static void SetAlphaOnShot(GameObject g)
        {
            if (g == null)
            {
                return;
            }
            //alpha 0.2

            CanvasGroup canvasGroup = g.AddMissingComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                return;
            }

            canvasGroup.alpha = 0.2f;
        }
    }


}
