/*
 * Presents a panorama roaming screen. The current render result is drawn on a skybox mesh around a
 * camera placed at its capture position, and every other result becomes a clickable marker at its
 * own capture point. Clicking a marker re-runs Init with that result, which moves the camera and
 * brings the new panorama in by tweening the material's _Blend value, then rebuilds the markers.
 * The view can also share a link for the current result and save its texture as a JPG.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalreRen;
using UnityEngine.UI;
using DG.Tweening;
using CommFun;
using BelraDor;
using System;

/// <summary>
/// Marker for one other panorama. Init places it from that result's camera settings, and Update
/// re-projects it every frame so it follows the rotating camera.
/// </summary>
public class PointTemp : MonoBehaviour
{
    public  Image imageIcon;
    public Text nameText;
    public  Button btnOnClick;
    public SkyBoxData renderTask;
    [HideInInspector]
    public Camera cameraCurr;
    Render.SettingsClass setCurr;
    RectTransform rect;
    RectTransform parentRect;
     Action<SkyBoxData> CallClick;
    public CanvasGroup canvasGroup;
    Vector3 point = Vector3.zero;
    DG.Tweening.Tween tween;
    public void Awake()
    {
        btnOnClick = this.gameObject.GetComponent<Button>();
        btnOnClick.onClick.AddListener(OnClick);
        // An endless yoyo tween pulses the icon's scale between 1 and 0.8, taking one second per
        // half cycle.
        tween= DOVirtual.Float(1, 0.8f, 1f, (x) => {
            if (imageIcon != null)
            {
                imageIcon.transform.localScale = Vector3.one * x;
            }
        }).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuad);
    }
    void OnClick()
    {
        if(renderTask!=null&&CallClick!=null)
        {
            CallClick(renderTask);
        }
    }
    public void Init(SkyBoxData _renderTask, Camera _camera, Action<SkyBoxData> _CallClick)
    {
        this.CallClick = _CallClick;
        this.rect =this.transform as RectTransform;
        nameText.text = _renderTask.GetName;
        parentRect = this.transform.parent.GetComponent<RectTransform>();
        this.renderTask = _renderTask;
        this.cameraCurr = _camera;
        setCurr = renderTask.GetSeting();
        // The marker sits at floor height (y = 0) under the other result's camera, not at that
        // camera's own height.
        this.point = new Vector3(setCurr.cameraX, 0, setCurr.cameraZ);
        Debug.Log("point=" + point.ToString());
        this.Refresh();
        this.gameObject.SetActive(true);
    }
    public void Refresh()
    {
        if (cameraCurr != null&&renderTask!=null)
        {
            
            Vector3 screenPoint = cameraCurr.WorldToViewportPoint(point);
            Vector2 ScreenPosition = Vector2.zero;
            // Viewport coordinates run 0 to 1, so subtracting 0.5 and scaling by the parent size
            // gives an offset from the parent's centre: viewport x 0.75 in an 800-wide parent
            // yields 200. This matches anchoredPosition only when the marker is anchored at the
            // parent's centre.
            ScreenPosition.x = (screenPoint.x - 0.5f) * parentRect.rect.width;
            ScreenPosition.y = (screenPoint.y - 0.5f) * parentRect.rect.height;
            rect.anchoredPosition = ScreenPosition;
            // A negative viewport z means the point is behind the camera, where the projection
            // would mirror onto the screen. In that case the marker is made invisible and
            // unclickable.
            if (screenPoint.z < 0)
            {
                canvasGroup.alpha = 0;
                canvasGroup.interactable = false;
            }
            else
            {
                canvasGroup.alpha = 1;
                canvasGroup.interactable = true;
            }
        }
    }
    void Update()
    {
        if(renderTask!=null)
        {
            this.Refresh();
        }
    }
}
public class SkyBoxRoamingView : UIBase
{
    public Button btnClose;
    public MeshRenderer skybox;
    public Camera thisCamera;
    public Button btnDown,btnShare;
    SkyBoxData renderTask;
    List<SkyBoxData> allRenderTask = new List<SkyBoxData>();
    Material material;
    public GameObject objPoints;
    public PointTemp pointTemp;

    List<PointTemp> pointTemps = new List<PointTemp>();
    public void Awake()
    {
        pointTemp.gameObject.SetActive(false);
        btnClose.onClick.AddListener(Close);
        btnDown.onClick.AddListener(Down);
        btnShare.onClick.AddListener(Share);
    }

    /// <summary>
    /// Builds a share link from the current result's id, using a different link form for each
    /// source type. The two source checks are independent of each other.
    /// </summary>
    void Share()
    {
        if(renderTask!=null)
        {
            if (renderTask.rtData != null)
            {
                string shareUrl = "https://share.sample-maker.example/Panorama/index?id=" + renderTask.GetID;
                // On Android and iOS the link view opens first and the native share follows 0.3 s
                // later. Android passes the thumbnail's CDN path, while iOS passes the path of the
                // locally cached thumbnail file. Other platforms only show the link and QR code.
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                        {
                            showUrlView.GetComponent<ShowUrlView>().SetInit(shareUrl);

                            DOVirtual.DelayedCall(0.3f, () =>
                            {
                                SDKCall.instance.ShareWebLink(ConfigDataManger.Instance.userInfoStatus.info.fullname, renderTask.GetName, shareUrl, CommFuns.GetCdnPath(renderTask.GetThumbnail));
                            });
                        });
                    break;
                case RuntimePlatform.IPhonePlayer:
                        UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                        {
                            showUrlView.GetComponent<ShowUrlView>().SetInit(shareUrl);

                            DOVirtual.DelayedCall(0.3f, () =>
                            {
                                SDKCall.instance.ShareWebLinkIOS(ConfigDataManger.Instance.userInfoStatus.info.fullname, renderTask.GetName, shareUrl, CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(renderTask.GetThumbnail)));
                            });
                        });
                        break;
                    default:
                        UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                        {
                            showUrlView.GetComponent<ShowUrlView>().SetInit(shareUrl);
                        });
                        break;
                }
            }
            if(renderTask.rrscData!=null)
            {
                string str = "https://mshare.sample-maker.example/panorama?render_id=";
                string shareUrl =str  + renderTask.GetID;
                UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                {
                    showUrlView.GetComponent<ShowUrlView>().SetInit(shareUrl);
                });
            }
           
        }
        

    }
    void Down()
    {
        try
        {
            {
                Debug.Log("editor || windowsPlayer model");
                // The save path comes from a file dialog call, and an empty path ends the method
                // without saving.
                ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
                if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
                    return;
                // Encodes the skybox's current main texture as JPG at quality 100 and passes it
                // with the SDK object's name and a callback method name. Any exception, such as
                // the texture not being a Texture2D, is logged rather than rethrown.
                if (ClientFrame.NativeManager.instance.SaveDataToGallery(((Texture2D)skybox.material.GetTexture("_MainTex")).EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery",".jpg"))
                {
                    Debug.Log("￥￥￥￥￥出图成功");
                }
                else
                {
                    Debug.Log("￥￥￥￥￥出图失败");
                }

            }
        }
        catch (Exception e)
        {
            Debug.Log("error=" + e.ToString());
        }     
    }
    void Close()
    {
        UIMgr.Instance.Close("SkyBoxRoamingView");
        UIMgr.Instance.ShowTopHide(true);
    }

    /// <summary>
    /// 获取全景拍摄点坐标和姿态
    /// </summary>
    /// <returns></returns>
    public List<Vector3> GetPoints(List<RenderTask> allRenderTask, RenderTask currentRenderTask)
    {
        // Returns each other result's camera position relative to the current camera, skipping the
        // current one by id.
        List<Vector3> points = new List<Vector3>();
        Render.SettingsClass render_config = currentRenderTask.GetSeting();
        foreach (var rt in allRenderTask)        
        {
            if (rt.id != currentRenderTask.id)
            {
                Render.SettingsClass p = rt.GetSeting();
                Vector3 pos = new Vector3(p.cameraX, p.cameraY, p.cameraZ) - new Vector3(render_config.cameraX, render_config.cameraY, render_config.cameraZ);
                
                points.Add(pos);
            }
        }

        return points;
    }

    public List<Vector2> GetLatitudeAndLongitude(List<RenderTask> allRenderTask, RenderTask currentRenderTask)
    {
        List<Vector2> points = new List<Vector2>();
        Render.SettingsClass render_config = currentRenderTask.GetSeting();
        foreach (var rt in allRenderTask)
        {
            if (rt.id != currentRenderTask.id)
            {
                Render.SettingsClass p = rt.GetSeting();
                // The other camera is taken at y = 0 while the current camera keeps its height, so
                // pos.y equals minus the current camera's height. Longitude is the angle in
                // degrees, in (0, 360], from +Z to the horizontal direction about the up axis.
                Vector3 pos = new Vector3(p.cameraX, 0, p.cameraZ) - new Vector3(render_config.cameraX, render_config.cameraY, render_config.cameraZ);
                Debug.Log("pointTemp" + pos.ToString());
               
                //X - Z坐标面向量与- Z向量的夹角*****经线
                float _a_ = SignedAngleBetween(new Vector3(0, 0, 1), new Vector3(pos.x, 0, pos.z).normalized, Vector3.up);
                //求纬线
                float _b_ = Mathf.Acos(pos.y / pos.magnitude);
                // Acos of y over length gives the angle from straight up in radians, 0 to π. It is
                // negated when the direction points downward.
                if (pos.y < 0)
                    _b_ = -_b_;// 下方的向量纬线为*-1

                // Only the longitude is converted with Deg2Rad, since Mathf.Acos already returns
                // radians.
                Vector2 _lnglat_ = new Vector2(_a_ * Mathf.Deg2Rad, _b_);
                points.Add(_lnglat_);
                Debug.Log("经度:" + _lnglat_.x.ToString()+ " 维度="+ _lnglat_.y.ToString());
            }
        }

        return points;
    }
    /// <summary>
    /// Vector3.Angle is unsigned (0 to 180), and the sign of the cross product along n gives the
    /// turning direction. Non-positive results are shifted by 360, so the range is (0, 360]. With a
    /// = +Z and n = up: b = +X gives 90, b = -X gives -90 then 270, and b = +Z gives 0 then 360,
    /// because Mathf.Sign(0) is 1.
    /// </summary>
    public static float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
    {
        // 求angle to, a到b的夹角
        float angle = Vector3.Angle(a, b); // 求angle，相对于a，b的夹角
        float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));

        float signed_angle = angle * sign;
        if (signed_angle <= 0) // 右负左正
            signed_angle += 360; // 顺时针，后变成正的

        return signed_angle;
    }
    /// <summary>
    /// The incoming list is copied element by element because the marker callback passes a copy of
    /// allRenderTask; passing the field itself would empty it at Clear before the loop. The cached
    /// file path and the network URL are both derived from the result's output.
    /// </summary>
    public void Init(List<SkyBoxData> _allRenderTask, SkyBoxData currentRenderTask, Texture2D texture2D)
    {
        allRenderTask.Clear();
        foreach (SkyBoxData d in _allRenderTask)
        {
            allRenderTask.Add(d);
        }
        renderTask = currentRenderTask;
        Init(texture2D, CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(currentRenderTask.output)), CommFun.CommFuns.GetUrlForFileName(currentRenderTask.output), true);
    }
    /// <summary>
    /// Same as the SkyBoxData overload, but wraps each RenderTask so the rest of the view works
    /// with one type.
    /// </summary>
    public void Init(List<RenderTask> _allRenderTask, RenderTask currentRenderTask, Texture2D texture2D)
    {
        allRenderTask.Clear();
        foreach (RenderTask d in _allRenderTask)
        {
            allRenderTask.Add(new SkyBoxData(d));
        }
        renderTask = new SkyBoxData(currentRenderTask);
        Init(texture2D, CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(currentRenderTask.output_file)), CommFun.CommFuns.GetUrlForFileName(currentRenderTask.output_file),true);
    }
    public void SetPoints()
    {
        // Old markers go through UITools.DestroyList first. Then one marker is cloned from the
        // hidden template for each result whose id differs from the current one; PointTemp.Init
        // activates the clone.
        UITools.DestroyList(ref pointTemps);
        foreach (var d in allRenderTask)
        {
            if (d.GetID != renderTask.GetID)
            {
                PointTemp obj = Instantiate(pointTemp.transform, objPoints.transform).GetComponent<PointTemp>();
                // Clicking passes a null texture, so the current image stays on _MainTex while the
                // chosen result's file loads.
                obj.Init(d, thisCamera, (data) => {
                    Init(new List<SkyBoxData>(allRenderTask), data,null);
                });
                pointTemps.Add(obj);
            }
        }
    }

    public void Init(Texture2D texture, string localPath, string networkPath, bool allowDown = false)
    {
        if (texture != null)
        {
            texture.wrapMode = TextureWrapMode.Clamp;
        }

        Render.SettingsClass o = renderTask.GetSeting();
        // The skybox mesh is centred on the camera, so the panorama surrounds it from every
        // direction.
        thisCamera.transform.position = new Vector3(o.cameraX, o.cameraY, o.cameraZ);
        skybox.transform.position = thisCamera.transform.position;
        btnShare.gameObject.SetActive(renderTask != null);

        // isInit is true only when no material exists yet; the loaded texture is then applied
        // directly instead of blended. OnOpen copies the skybox's material, so when that material
        // exists, even the first load goes through the blend.
        bool isInit = false;

        if (material == null)
        {
            isInit = true;
            material = new Material(Shader.Find("Skybox/SwitchPanoramic"));
            material.SetFloat("_Blend", 0);
        }

        if (texture != null)
        {
            material.SetTexture("_MainTex", texture);
        }


        skybox.material = material;
        // Saving stays unavailable until the loaded texture is in place, and its button then
        // follows allowDown.
        btnDown.gameObject.SetActive(false);
        ImageLoadVisible imageLoadVisible = UITools.AddMissingComponent<ImageLoadVisible>(this.gameObject);

        if (string.IsNullOrEmpty(localPath) == false)
        {
            // The loader is given the cached local path and the network URL. Nothing is requested
            // when localPath is empty, and a null texture in the callback leaves the view
            // unchanged.
            imageLoadVisible.Add(localPath, networkPath, (tex) =>
            {
                if (tex != null)
                {
                    if (isInit)
                    {
                        //解决漏边问题
                        tex.anisoLevel = 0;
                        tex.mipMapBias = 0;
                        tex.wrapMode = TextureWrapMode.Clamp;
                        tex.Apply();
                        btnDown.gameObject.SetActive(allowDown);
                        skybox.material.SetTexture("_MainTex", tex);
                        SetPoints();
                        return;
                    }
                    // The new image goes into _MainTex1 and _Blend tweens from 0 to 1 over one
                    // second. On completion the image is moved into _MainTex and _Blend is reset
                    // to 0, so the next switch starts from the same state; FOV also returns to 60.
                    skybox.material.SetTexture("_MainTex1", tex);
                    DOVirtual.Float(0, 1, 1f, data => {

                        material.SetFloat("_Blend", data);
                    }).OnComplete(() => {
                        //解决漏边问题
                        tex.anisoLevel = 0;
                        tex.mipMapBias = 0;
                        tex.wrapMode = TextureWrapMode.Clamp;
                        tex.Apply();
                        
                        skybox.material.SetTexture("_MainTex", tex);
                        material.SetFloat("_Blend", 0);
                        btnDown.gameObject.SetActive(allowDown);
                        thisCamera.fieldOfView = 60;
                        SetPoints();
                    });

                }
            });
        }

    }
    public override void OnOpen()
    {
        // Takes whatever material the skybox mesh already has, which decides whether Init creates
        // a new SwitchPanoramic material.
        material = skybox.material;
    }

    public override void OnClose()
    {
        
    }
}
