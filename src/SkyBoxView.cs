/*
 * Shows a panorama in a skybox view: one of several Init overloads turns the given render records
 * into SkyBoxData, then funnels into the core Init. The core Init places the camera and skybox,
 * shows the passed thumbnail at once, and loads the full image through ImageLoadVisible. When the
 * image arrives it cross-fades the shared material from _MainTex to _MainTex1 and builds clickable
 * points for the other records. Picking a point re-enters Init with no thumbnail, so the previous
 * panorama stays visible until the new one fades in. Close destroys the textures and material this
 * view created and re-enables the effects that Awake turned off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RP_Effect;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using CommFun;
using ClientFrame;
using Render;

public class SkyBoxView : UIBase
{
    public Button btnClose;
    public MeshRenderer skybox;
    private Material _material;
    public Camera thisCamera;
    public Button btnDown;
    public Button btnShare;
    /// <summary>
    /// Record now on screen; Share, SetPoints and the core Init read it, so every Init overload
    /// sets it before calling the core Init.
    /// </summary>
    SkyBoxData currData;
    public Button btnShareMulti;
    public GameObject objPoints;
    public PointTemp pointTemp;
    private Material mat_instance;
    /// <summary>
    /// Readable copy of the loaded full image; Down saves it and Close destroys it.
    /// </summary>
    private Texture2D texture_old;
    private Texture2D texture_new;
    /// <summary>
    /// Preview texture passed in by the caller; Close never destroys it.
    /// </summary>
    private Texture2D thumbnail;
    private RenderTexture tempRT;
    /// <summary>
    /// Records shown as jump points; a null value means no points are built.
    /// </summary>
    List<SkyBoxData> allData = new List<SkyBoxData>();
    List<PointTemp> pointTemps = new List<PointTemp>();

    private Material material
    {
        get
        {
            // Lazily copies the renderer's material on first use, so shader changes stay on this
            // copy; both texture slots are cleared so nothing from an earlier panorama shows.
            if (_material == null)
            {
                // 创建材质的独立实例
                _material = new Material(skybox.material);

                // 确保实例化一个全新的材质名称
                _material.name = "Skybox_Instance_" + System.Guid.NewGuid().ToString();

                // 设置材质专用的着色器参数
                SetupSkyboxMaterial(_material);

                // 清空旧的纹理引用
                _material.SetTexture("_MainTex", null);
                _material.SetTexture("_MainTex1", null);
            }
            return _material;
        }
    }

    public void Awake()
    {
        btnClose.onClick.AddListener(Close);
        btnDown.onClick.AddListener(Down);
        btnShare.onClick.AddListener(Share);
        // Effects stay off while this view is open; Close turns them back on.
        EffectMng.Instance.SetEffectEnable(false);
    }

    private void Share()
    {
        // A record may carry rtData, rrscData or both, and each opens its own link view.
        if (currData != null)
        {
            if (currData.rtData != null)
            {
                string shareUrl = $"https://share.panoview.example/Panorama/index?id={currData.GetID}";
                // iOS gets a local cached thumbnail path, Android gets a CDN path, and other
                // platforms only show the link.
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        {
                            UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                            {
                                showUrlView.GetComponent<ShowUrlView>().SetInit(shareUrl);

                                // The SDK share call runs 0.3 seconds after the link view opens.
                                DOVirtual.DelayedCall(0.3f, () =>
                                {
                                    SDKCall.instance.ShareWebLinkIOS(ConfigDataManger.Instance.userInfoStatus.info.fullname, currData.GetName, shareUrl,
                                         CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(currData.GetThumbnail)));
                                });
                            });
                            break;
                        }
                    case RuntimePlatform.Android:
                        {
                            UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                            {
                                showUrlView.GetComponent<ShowUrlView>().SetInit(shareUrl);

                                DOVirtual.DelayedCall(0.3f, () =>
                                {
                                    SDKCall.instance.ShareWebLink(ConfigDataManger.Instance.userInfoStatus.info.fullname, currData.GetName, shareUrl,
                                         CommFuns.GetCdnPath(currData.GetThumbnail));
                                });
                            });
                            break;
                        }
                    default:
                        {
                            UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                            {
                                showUrlView.GetComponent<ShowUrlView>().SetInit(shareUrl);
                            });

                            break;
                        }
                }
            }

            if (currData.rrscData != null)
            {
                var url = $"https://mshare.panoview.example/panorama?render_id={currData.GetID}";

                UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                {
                    showUrlView.GetComponent<ShowUrlView>().SetInit(url);
                });
            }
        }
    }

    private void Down()
    {
        try
        {
            Debug.Log("editor || windowsPlayer model");
            // An empty path means the save dialog gave nothing back, so nothing is written.
            NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");

            if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
            {
                return;
            }
            Texture2D tex = texture_new == null ? texture_old : texture_old;
            // texture_new is used when it exists; otherwise the loaded texture_old is used.
            if (texture_new != null)
            {
                tex = texture_new;
            }
            if (tex != null)
            {
                // EncodeToJPG needs CPU-readable pixels, so a texture that is not readable is
                // first copied into a readable one.
                tex = MakeTextureReadable(tex);
                byte[] texDate = tex.EncodeToJPG(100);
                // The JPG is written at full quality 100. The SDK object name and callback name
                // let the native side report back.
                if (NativeManager.instance.SaveDataToGallery(texDate, SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
                    Debug.Log("✅ 出图成功");
                else
                    Debug.Log("❌ 出图失败");
            }
            else
            {
                Debug.LogError("❌ 无纹理可保存");
            }
        }
        catch (Exception e)
        {
            // Any failure in the dialog, encoding or saving is only logged, so the view stays
            // open.
            Debug.Log("error=" + e.ToString());
        }
    }

    private void Close()
    {


        EffectMng.Instance.SetEffectEnable(true);
        // 释放所有资源
        if (mat_instance != null)
        {
            Destroy(mat_instance);
            mat_instance = null;
        }

        if (texture_new != null)
        {
            Destroy(texture_new);
            texture_new = null;
        }

        if (texture_old != null)
        {
            Destroy(texture_old);
            texture_old = null;
        }

        if (tempRT != null)
        {
            // Textures from GetTemporary must be given back with ReleaseTemporary, not Destroy.
            RenderTexture.ReleaseTemporary(tempRT);
            tempRT = null;
        }

        if (_material != null)
        {
            Destroy(_material);
            _material = null;
        }

        // 清空天空盒材质，确保下次重新加载
        if (skybox != null)
        {
            var mat = skybox.sharedMaterial;
            if (mat != null)
            {
                // 清空所有纹理引用
                Texture oldTex = mat.GetTexture("_MainTex");
                // The thumbnail came from the caller through Init, so it is left alone here.
                if (oldTex != null && oldTex != thumbnail)
                {
                    Destroy(oldTex);
                }

                // With the renderer's material cleared, the next Init assigns a new instance.
                skybox.sharedMaterial = null;
            }
        }
        thumbnail = null;

        UIMgr.Instance.Close("SkyBoxView");
        UIMgr.Instance.ShowTopHide(true);
    }

    public void Init(List<SkyBoxData> _allData, SkyBoxData _currData, Texture2D texture2D)
    {
        currData = _currData;
        allData.Clear();
        // Items are copied one by one, so the view keeps its own list and is not affected if the
        // caller later changes theirs.
        foreach (var item in _allData)
        {
            allData.Add(item);
        }

        Init(texture2D, CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(currData.output)), CommFuns.GetUrlForFileName(currData.output), true);
    }
    public bool IsValidUrl(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
            return false;

        return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) &&
               (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }
    public void Init(List<ResultRenderSingleC> _allData, ResultRenderSingleC _currData, Texture2D texture2D)
    {
        currData = new SkyBoxData(_currData);
        allData.Clear();
        foreach (var item in _allData)
        {
            allData.Add(new SkyBoxData(item));
        }
        string path = currData.output;


        // An output that is already a web URL is loaded directly. Any other output is first
        // resolved to a URL by the API request below.
        if (IsValidUrl(path))
        {
           
                Init(texture2D, CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(path)), CommFuns.GetUrlForFileName(path), true);
            return;
        }

        RequestCommonGetFileURLC getFileURL = new RequestCommonGetFileURLC();
        getFileURL.file = path;
        APIRequestNew.Get().RequestCommonGetFileURL(getFileURL, (newUrl, isOK) =>
        {
            // If the request fails, nothing is loaded and only the thumbnail (if any) stays on
            // screen.
            if (isOK)
            {
                path = newUrl;
                Init(texture2D, CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(path)), CommFuns.GetUrlForFileName(path), true);
            }

        });
    }
    public void Init(List<RenderTask> _allRenderTask, RenderTask currentRenderTask, Texture2D texture2D)
    {
        allData.Clear();
        foreach (var item in _allRenderTask)
        {
            allData.Add(new SkyBoxData(item));
        }
        currData = new SkyBoxData(currentRenderTask);

        Init(texture2D, CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(currData.output)), CommFuns.GetUrlForFileName(currData.output), true);
    }

    public void Init(RenderTask currentRenderTask, Texture2D texture2D)
    {
        // A single task has no neighbours, so SetPoints creates no points.
        allData = null;
        currData = new SkyBoxData(currentRenderTask);
        Init(texture2D, CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(currentRenderTask.output_file)), CommFuns.GetUrlForFileName(currentRenderTask.output_file), true);
    }


    public void Init(Texture2D texture, string localPath, string networkPath, bool allowDown = false)
    {
        // The getter may create the material here; _Blend 0 shows only _MainTex until a cross-fade
        // starts.
        Material fromMat = material;
        fromMat.SetFloat("_Blend", 0f);
         thumbnail = texture;
        SettingsClass settingsClass = currData.GetSeting();
        if (settingsClass != null)
        {
            thisCamera.transform.position = new Vector3(settingsClass.cameraX, settingsClass.cameraY, settingsClass.cameraZ);
        }
        else
        {
            thisCamera.transform.position = Vector3.zero;
        }
        // The skybox follows the camera, so the camera always sits at the sphere's centre whatever
        // the saved position.
        skybox.transform.position = thisCamera.transform.position;

        skybox.sharedMaterial = fromMat;

        bool isInit = false;
        // With a null texture, as from OnPointSelected, _MainTex keeps the previous panorama, and
        // that image becomes the start of the fade.
        if (texture != null)
        {
            // 确保生成的纹理满足天空盒要求
            SetupTextureForSkybox(texture); // 新纹理
            fromMat.SetTexture("_MainTex", texture); // 旧纹理
            SetupSkyboxMaterial(fromMat);
        }

        btnDown.gameObject.SetActive(false);
        // Sharing needs a server ID, so records with ID 0 or less hide the share button.
        btnShare.gameObject.SetActive(currData != null && currData.GetID > 0);
        btnShareMulti.gameObject.SetActive(false);
        // Adds the loader component only if the GameObject lacks one, so repeated Init calls reuse
        // it.
        var imageLoadVisible = ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(base.gameObject);

        if (!string.IsNullOrEmpty(localPath))
        {
            imageLoadVisible.Add(localPath, networkPath, (tex) =>
           {
               Debug.Log("加载完成图片回调！");

               if (tex != null)
               {
                   // The loaded texture is kept in readable form so Down can encode it later.
                   texture_old = MakeTextureReadable(tex);
                   SetupTextureForSkybox(texture_old); // 旧纹理
                   SetupSkyboxMaterial(material);
                   if (isInit)
                   {
                       btnDown.gameObject.SetActive(allowDown);
                       fromMat.SetTexture("_MainTex", texture_old); // 旧纹理
                       SetPoints();
                   }
                   else
                   {
                       // The new image goes into the second slot and _Blend is tweened 0 to 1 over
                       // one second. At 0.5 the shader gets an even mix of old and new.
                       fromMat.SetTexture("_MainTex1", texture_old); // 2. 执行渐变

                       DOVirtual.Float(0f, 1f, 1f, (float data) =>
                       {
                           fromMat.SetFloat("_Blend", data); // 确保包含过渡信息
                           SetupSkyboxMaterial(fromMat);
                       }).OnComplete(() =>
                       {
                           // The finished image is moved into _MainTex and _Blend reset to 0, so
                           // the next switch fades from this image. Download and points are
                           // enabled only now, after the fade.
                           fromMat.SetTexture("_MainTex", texture_old); // 更新 _Tex0 旧纹理
                           fromMat.SetFloat("_Blend", 0f);
                           thisCamera.fieldOfView = 60f;
                           btnDown.gameObject.SetActive(allowDown);
                           SetPoints();
                       });
                   }
               }

           }, true, false, false);
        }
    }

    public override void OnOpen()
    {

    }

    public override void OnClose()
    {


    }
    private Texture2D MakeTextureReadable(Texture2D source)
    {
        // A null source gives null back, and a source that is already readable is returned as the
        // same object, not a copy.
        if (source == null) return null;

        // 如果已经是可读纹理，直接返回
        if (source.isReadable) return source;

        // 创建可读的临时RenderTexture
        RenderTexture tempRT = RenderTexture.GetTemporary(
            source.width,
            source.height,
            0,
            RenderTextureFormat.ARGB32
        );
        // ReadPixels reads from the active render target, so the blit target must be active before
        // reading.
        RenderTexture.active = tempRT;

        // 绘制纹理到RenderTexture
        Graphics.Blit(source, tempRT);

        // 从RenderTexture读取像素到新纹理
        Texture2D readableTexture = new Texture2D(source.width, source.height, TextureFormat.RGBA32, false);
        readableTexture.ReadPixels(new Rect(0, 0, source.width, source.height), 0, 0);
        readableTexture.Apply();

        // 清理
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(tempRT);

        return readableTexture;
    }

    // 新增修正天空盒纹理的方法
    private void SetupTextureForSkybox(Texture2D tex)
    {
        if (tex == null) return;

        // 关键修正：使用水平克制模式
        tex.wrapModeU = TextureWrapMode.Repeat;
        tex.wrapModeV = TextureWrapMode.Clamp; 

        // 其他兼容性设置
        tex.wrapMode = TextureWrapMode.Repeat;
        tex.filterMode = FilterMode.Trilinear;
        // Highest anisotropy and a negative mip bias keep detail sharp at the steep angles a
        // skybox is seen from.
        tex.anisoLevel = 16;
        tex.mipMapBias = -0.5f;

        // makeNoLongerReadable false keeps CPU pixels, which Down needs to encode the image.
        tex.Apply(updateMipmaps: true, makeNoLongerReadable: false);
    }


    private void SetupSkyboxMaterial(Material mat)
    {
        if (mat == null) return;

        // 重置所有关键参数
        mat.enableInstancing = false;
        // Both slots are reset to zero offset and unit scale, so the two images line up during a
        // cross-fade.
        mat.SetTextureOffset("_MainTex", Vector2.zero);
        mat.SetTextureScale("_MainTex", Vector2.one);
        mat.SetTextureOffset("_MainTex1", Vector2.zero); // 新增
        mat.SetTextureScale("_MainTex1", Vector2.one);    // 新增

        mat.SetFloat("_URepeat", 1f);
        mat.SetFloat("_VClamp", 1f);
        // Only shaders that declare _EdgeBlend get this value.
        if (mat.HasProperty("_EdgeBlend"))
            mat.SetFloat("_EdgeBlend", 0.05f);

        mat.enableInstancing = false;
    }


    public void SetPoints()
    {
        // Old markers are destroyed first, so repeated calls don't stack points.
        ZalreRen.UITools.DestroyList(ref pointTemps);
        if (allData == null) return;
        foreach (var d in allData)
        {
            // The record on screen gets no point. Every other record gets one marker cloned from
            // the pointTemp template under objPoints.
            if (d.GetID != currData.GetID)
            {
                PointTemp obj = Instantiate(pointTemp.transform, objPoints.transform).GetComponent<PointTemp>();
                obj.Init(d, thisCamera, OnPointSelected);
                pointTemps.Add(obj);
            }
        }
    }

    /// <summary>
    /// Passes a null thumbnail, so the core Init keeps the current image and fades to the picked
    /// one.
    /// </summary>
    private void OnPointSelected(SkyBoxData data)
    {
        // A copy, as Init clears allData before it fills it from the list given.
        Init(new List<SkyBoxData>(allData), data, null);
    }
}
