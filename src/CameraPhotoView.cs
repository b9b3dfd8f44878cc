/*
 * Shows a live camera preview in a RawImage and hands one Texture2D to the callback given to Init.
 * The texture is either a square crop of the current camera frame or an image returned by
 * SDKCall's photo picker. OnOpen starts the InitCamera coroutine and a looping scan-line tween.
 * Update matches the preview's aspect, mirroring and rotation to the camera every frame, retries
 * camera setup once Android permission arrives, and tries to switch on continuous focus. Both
 * capture paths end in Close, which stops the camera and closes the view through UIMgr.
 */
using ZalreRen;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;
using ZXing;
/// <summary>
/// 摄像头照片显示界面
/// </summary>
public class CameraPhotoView : UIBase
{

    /// <summary>
    /// Added at runtime in OnOpen, not set in the Inspector; AdjustmentRawimage writes the camera's
    /// aspect ratio into it every frame.
    /// </summary>
    [HideInInspector]
    public AspectRatioFitter arf;
    public Button btnPhotos;
    public Button btnClose;
    public Button btnTakePhoto;
    public RectTransform rectLine;

    /// <summary>
    /// Null until InitCamera has been authorized and has found a device, so each reader of it
    /// null-checks or returns early.
    /// </summary>
    private WebCamTexture m_webCameraTexture;
    [Header("摄像机检测界面")]
    public RawImage cameraTexture;

    /// <summary>
    /// Set while the photo picker is open so Update stops trying to enable autofocus; it is cleared
    /// only when the picker returns no texture.
    /// </summary>
    private bool IsPhotos;
    private Action<Texture2D> CallBack;
    private Color32[] data;

    private void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnPhotos.onClick.AddListener(Photos);
        btnTakePhoto.onClick.AddListener(TakePhoto);
    }

    private void TakePhoto()
    {
        // The frame is read as the camera delivers it; the preview's mirroring and rotation only
        // change the RawImage transform, not these pixels.
        data = m_webCameraTexture?.GetPixels32();
        if (data != null && data.Length != 0)
        {
            // Scale maps the on-screen preview width to 800 output pixels, and both crop sides use
            // the camera width, so the crop is a centred square. Example: preview 1600 wide,
            // camera 1280x720: Scale 0.5, side 640, origin ((1280-640)/2, (720-640)/2) = (320,
            // 40). GetPixels needs the whole square inside the frame, so the side must not exceed
            // the camera's width or height.
            float Scale =  800 / cameraTexture.rectTransform.rect.width;
            Debug.Log("Screen=" + Screen.width + ":" + Screen.height);
            Vector2Int cameraPhotoSize = new Vector2Int(Mathf.RoundToInt(m_webCameraTexture.width * Scale), Mathf.RoundToInt(m_webCameraTexture.width * Scale));
            Debug.Log("m_webCameraTexture=" + m_webCameraTexture.width + ":" + m_webCameraTexture.height);
            // The full frame is copied into a readable Texture2D so the centred block can be cut
            // from it with GetPixels.
            Texture2D original = new Texture2D(m_webCameraTexture.width, m_webCameraTexture.height, TextureFormat.ARGB32, true);
            original.SetPixels32(data);
            original.Apply();
         
            Texture2D cutTex = new Texture2D(cameraPhotoSize.x, cameraPhotoSize.y, TextureFormat.ARGB32, true);
            Debug.Log($"size={cameraPhotoSize.ToString()}m_webCameraTexture={m_webCameraTexture.texelSize.ToString()}");
            Color[] scErr = original.GetPixels(Mathf.RoundToInt((m_webCameraTexture.width - cameraPhotoSize.x) / 2f), Mathf.RoundToInt((m_webCameraTexture.height - cameraPhotoSize.y) / 2f), cameraPhotoSize.x, cameraPhotoSize.y);
            cutTex.SetPixels(scErr);
            cutTex.Apply();         
            Debug.Log("Screen.orientation" + Screen.orientation);
            // In LandscapeRight the crop's pixels are passed to TextureOperation.Rotation180, with
            // cutTex as the target, before the callback receives it.
            if (Screen.orientation == ScreenOrientation.LandscapeRight)
            { 
                TextureOperation.Rotation180(cutTex.GetPixels32(), cutTex.width, cutTex.height, cutTex);
            }
            if (CallBack != null)
            {
                CallBack(cutTex);
            }
            Close();

        }
    }

    private void Photos()
    {
        IsPhotos = true;
        // A picked image skips cropping and goes to the callback as it is. A null texture means
        // nothing was picked, so the view stays open and autofocus attempts resume.
        SDKCall.instance.CallPhoto((tex) =>
        {
            if (tex == null)
            {
                IsPhotos = false;
                return;
            }
            if (CallBack != null)
            {
                CallBack(tex);
            }
            Close();
        });
    }

    /// <summary>
    /// Without this call both capture paths skip the callback but still close the view.
    /// </summary>
    public void Init(Action<Texture2D> _call)
    {
        this.CallBack = _call;
    }

    public override void OnOpen()
    {
        arf = cameraTexture.gameObject.AddMissingComponent<AspectRatioFitter>();
        // EnvelopeParent makes the preview cover its parent completely, so parts of the frame that
        // fall outside the parent are cut off on screen.
        arf.aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;
        StartCoroutine(InitCamera());
        // The scan line moves to local Y -400 over 3 seconds at constant speed and repeats
        // endlessly.
        rectLine.DOLocalMoveY(-400, 3).SetLoops(-1).SetEase(Ease.Linear);
    }

 
    /// <summary>
    /// Set when webcam authorization fails. Update then waits for the Android camera permission and
    /// reruns InitCamera, once only because of isFirst.
    /// </summary>
    bool isInit;
    // 相机初始化
    public IEnumerator InitCamera()
    {
        if (Application.platform == RuntimePlatform.Android)//请求权限测试
        {
            // The hint popup is shown before the system request. The request does not wait for the
            // user's answer, so authorization below can still fail on first run, and that failure
            // sets isInit.
            if (!Permission.HasUserAuthorizedPermission("android.permission.CAMERA"))
            {
                //如果是Android平台,就请求相机权限
                PopupWindowManage.Instance.PermissionHintInfoWindow("182");
                Permission.RequestUserPermission("android.permission.CAMERA");
            }//请求权限测试
        }

        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            Debug.Log("devices:" + devices.Length);
            if (devices.Length == 0)
            { 
            }
            else
            { 
                var deviceObj = devices[0].name;
                // On mobile the first camera that is not front-facing is chosen; if every camera
                // faces front, or on other platforms, the first device is kept.
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    for (var i = 0; i < devices.Length; i++)
                    {
                        if (!devices[i].isFrontFacing)
                        {
                            deviceObj = devices[i].name;
                            break;
                        }
                    }
                }
                // Screen size is only the requested resolution and 15 the requested frame rate.
                // The device may deliver another size, which is why TakePhoto and
                // AdjustmentRawimage read width and height back from the texture.
                m_webCameraTexture = new WebCamTexture(deviceObj, Screen.width, Screen.height, 15);
                m_webCameraTexture.Play();
                cameraTexture.texture = m_webCameraTexture;
        
            }
        }
        else
        {
            isInit = true;
        }
    }

    bool isFirst = true;
    public override void OnClose()
    {
    }

    void Close()
    {
        if (m_webCameraTexture != null)
        {
            m_webCameraTexture.Stop();
        }
        UIMgr.Instance.Close("CameraPhotoView");
        UIMgr.Instance.ShowTopHide(true);
    }

    void AdjustmentRawimage()
    {

        if (m_webCameraTexture == null)
            return;
        // Example: a 1280x720 feed gives a ratio of 1.78. The RawImage is then turned by the
        // negative of videoRotationAngle, so a feed reported at 90 degrees appears upright.
        var ratio = m_webCameraTexture.width / (float)m_webCameraTexture.height;
        arf.aspectRatio = ratio;
        // 纹理的竖直镜像已于Unity2018.3.3修复：http://issuetracker.unity3d.com/issues/webcamtexture-dot-videovertical-mirrored-is-always-true
        // 系统相机的Texture会发生竖直镜像，所以要根据该属性进行翻转（通常是iOS的设备会发生）
        float scaleY = m_webCameraTexture.videoVerticallyMirrored ? -1f : 1f;
        cameraTexture.rectTransform.localScale = new Vector3(1f, scaleY, 1f);
        int orient = -m_webCameraTexture.videoRotationAngle;
        cameraTexture.rectTransform.localEulerAngles = new Vector3(0, 0, orient);
    }

    private void Update()
    {

        AdjustmentRawimage();

        // While isInit is set, the autofocus branch below is never reached.
        if (isInit)
        {
            if (App.Instance.platform == ZalreRenPlatform.Android)
            {
                if (Permission.HasUserAuthorizedPermission("android.permission.CAMERA"))
                {
                    if (isFirst)
                    {
                        isFirst = false;
                        StartCoroutine(InitCamera());
                    }
                }
            }
           
        }
        else
        {
            if (!IsPhotos)
            {
                if (App.Instance.platform == ZalreRenPlatform.Android)
                {
                    // Autofocus is tried only after the first second of play time, then once per
                    // frame until EnableAutoFocus reports success.
                    if (Time.time > 1f)
                    {
                        if (!autoFocusSet)
                            autoFocusSet = EnableAutoFocus();
                    }
                }
            }
        }
    
    }

    bool autoFocusSet = false;
    // 启用连续聚焦
    public static bool EnableAutoFocus()
    {
        // Any Java-side failure, such as a missing class or method, is caught and returned as
        // false, so Update tries again next frame.
        try
        {
            AndroidJavaObject unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                .GetStatic<AndroidJavaObject>("currentActivity");
          
            AndroidJavaClass sdk = new AndroidJavaClass("com.metaio.sdk.jni.IMetaioSDKAndroid");
            AndroidJavaObject cam = sdk.CallStatic<AndroidJavaObject>("getCamera", unityActivity);
            if (cam != null)
            {
                // The parameter object is read, its focus mode is changed, and it is written back;
                // the change only takes effect through setParameters.
                AndroidJavaObject campara = cam.Call<AndroidJavaObject>("getParameters");
                campara.Call("setFocusMode",
                    campara.GetStatic<string>("FOCUS_MODE_CONTINUOUS_PICTURE"));
                cam.Call("setParameters", campara);
                return true;
            }
            else
            {
                return false;
            }
        }
        catch (Exception)
        {
            return false;
        }
    }
}
