/*
 * Camera page that either scans QR codes live or captures a picture for another page. OnOpen
 * starts InitCamera, which requests camera permission, prefers a non-front-facing device on
 * Android and iOS, and plays a WebCamTexture into cameraTexture. Update then keeps the preview
 * oriented and, while IsScanning, decodes a frame every m_delayTime seconds. The toggles set
 * currType, which decides what ParseTexture does with a still from TakePhoto, Photos or a sample:
 * decode a QR code, open EditorView, or open ImportFCLPicView. A decoded QR text closes the page
 * and goes to PopupWindowManage.CheckOpenShare.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System;
using ZXing;
using DG.Tweening;
using ZalreRen;

public class QuickMarkView : UIBase
{
    public enum IdentificationType
    {
        None,
        QRCode,
        HuXing,
        GuiTi
    }
    /// <summary>
    /// Starts as None, and ParseTexture ignores a texture in that state.
    /// </summary>
    IdentificationType currType;
    public Button btnPhotos;
    public Button btnClose;
    public Button btnTakePhoto;

    public Toggle togQuickMark;
    public Button btnUseSample;
    public Toggle togShiBieHuXing;
    public Toggle togShiBieGuiTi;
    public Texture2D texHuXing;
    public Texture2D texGuiTi;

    public RectTransform rectLine;

    void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnPhotos.onClick.AddListener(Photos);
        btnTakePhoto.onClick.AddListener(TakePhoto);
        togQuickMark.onValueChanged.AddListener(QuickMark);
        togShiBieHuXing.onValueChanged.AddListener(ShiBieHuXing);
        togShiBieGuiTi.onValueChanged.AddListener(ShiBieGuiTi);
        btnUseSample.onClick.AddListener(UseSample);
    }

    /// <summary>
    /// Uses the sample for whichever recognition toggle is on, checking HuXing first. Nothing
    /// happens when neither is on or the texture is unassigned.
    /// </summary>
    private void UseSample()
    {
        if(togShiBieHuXing.isOn)
        {
            if(texHuXing != null)
                ParseTexture(texHuXing);
        }else if (togShiBieGuiTi.isOn)
        {
            if (texGuiTi != null)
                ParseTexture(texGuiTi);
        }
    }

    /// <summary>
    /// Turning the toggle off leaves currType unchanged but still hides the capture and sample
    /// buttons; ShiBieHuXing behaves the same way.
    /// </summary>
    private void ShiBieGuiTi(bool arg0)
    {
        if (arg0)
        {
            currType = IdentificationType.GuiTi;
        }
        btnTakePhoto.gameObject.SetActive(arg0);
        btnUseSample.gameObject.SetActive(arg0);
    }

    void ShiBieHuXing(bool arg0)
    {
        if (arg0)
        {
            currType = IdentificationType.HuXing;
        }
        btnTakePhoto.gameObject.SetActive(arg0);
        btnUseSample.gameObject.SetActive(arg0);
    }

    /// <summary>
    /// QR mode is the reverse of the picture modes: while it is on, live scanning runs and the
    /// capture and sample buttons are hidden.
    /// </summary>
    private void QuickMark(bool arg0)
    {
        if (arg0)
        {
            currType = IdentificationType.QRCode;
        }
        IsScanning = arg0;
        btnTakePhoto.gameObject.SetActive(!arg0);
        btnUseSample.gameObject.SetActive(!arg0);
    }

    void Photos()
    {
        // IsPhotos pauses live scanning and the auto-focus attempt while the picker is open. The
        // callback clears it whether or not a texture came back.
        IsPhotos = true;
        SDKCall.instance.CallPhoto((tex) =>
        {
            IsPhotos = false;
            if (tex != null)
            {
                ParseTexture(tex);
            }
        }, true);
    }

    private void ParseTexture(Texture2D tex)
    {
        if (tex != null)
        {
            {
                switch (currType)
                {
                    case IdentificationType.QRCode:
                        {
                            // The pixels go into the shared data field and are decoded once with a
                            // new BarcodeReader.
                            data = tex.GetPixels32();
                            RecognizeQRCodeTexture(data, tex.width, tex.height);
                            break;
                        }
                    case IdentificationType.HuXing:
                        {
                            UIMgr.Instance.Open("EditorView", false, (obj1) =>
                            {
                                var editorView = obj1.GetComponent<EditorView>();
                                if(editorView != null)
                                {
                                    editorView.ActionOnUIClose = () => { UIMgr.Instance.ShowTopHide(true); };
                                    editorView.InitScenePic(tex);
                                }
                            });
                            // The picture modes stop the camera and close the page directly,
                            // without the ShowAllHide that Close calls. EditorView instead
                            // restores the top bar on its own close.
                            if (m_webCameraTexture != null) m_webCameraTexture.Stop();
                            UIMgr.Instance.Close("QuickMarkView");
                            break;
                        }
                    case IdentificationType.GuiTi:
                        {
                            UIMgr.Instance.Open("ImportFCLPicView", false, (obj1) =>
                             {
                                 obj1.GetComponent<ImportFCLPicView>().SetTexture(tex);
                             });
                            if (m_webCameraTexture != null) m_webCameraTexture.Stop();
                            UIMgr.Instance.Close("QuickMarkView");
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// Copies the current camera frame, crops a centred square, rotates it 180 degrees in
    /// LandscapeRight, and parses it. It does nothing unless the camera is playing.
    /// </summary>
    void TakePhoto()
    {
        if (m_webCameraTexture == null || !m_webCameraTexture.isPlaying)
            return;
        data = m_webCameraTexture?.GetPixels32();
        if (data != null && data.Length > 0)
        {
            // Maps the preview's on-screen width to 800 units. A preview 1600 wide gives 0.5, so a
            // 1280-wide frame yields a crop side of 640.
            var imageScale = 800 / cameraTexture.rectTransform.rect.width;
            Debug.Log("Screen=" + Screen.width.ToString() + ":" + Screen.height.ToString());
            // Both sides use the camera width, so the crop is square.
            Vector2Int size = new Vector2Int(Mathf.RoundToInt(m_webCameraTexture.width * imageScale), Mathf.RoundToInt(m_webCameraTexture.width * imageScale));
            Debug.Log("m_webCameraTexture=" + m_webCameraTexture.width.ToString() + ":" + m_webCameraTexture.height.ToString());
            // The full frame is copied into a Texture2D first, because the region read below needs
            // one.
            Texture2D _texture = new Texture2D(m_webCameraTexture.width, m_webCameraTexture.height, TextureFormat.ARGB32, true);
            _texture.SetPixels32(data);
            _texture.Apply();

            var tex = new Texture2D(size.x, size.y, TextureFormat.ARGB32, true);
            Debug.Log("size=" + size + "m_webCameraTexture=" + m_webCameraTexture.texelSize);
            // Centres the crop. For a 1280x720 frame and side 640, the offsets are (1280-640)/2 =
            // 320 across and (720-640)/2 = 40 up.
            var d = _texture.GetPixels(Mathf.RoundToInt((m_webCameraTexture.width - size.x) / 2f), Mathf.RoundToInt((m_webCameraTexture.height - size.y) / 2f), size.x, size.y);
            tex.SetPixels(d);
            tex.Apply();
            Debug.Log("Screen.orientation" + Screen.orientation);
            if (Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                TextureOperation.Rotation180(tex.GetPixels32(), tex.width, tex.height, tex);
            }

            ParseTexture(tex);
            tex = null;


        }
    }

    /// <summary>
    /// One-shot decode of a still. On success it follows the same path as the live scan; on failure
    /// it only logs and the page stays open.
    /// </summary>
    void RecognizeQRCodeTexture(Color32[] data, int width, int height)
    {
        var result = new BarcodeReader().Decode(data, width, height);
        if (result != null)
        {
            Debug.Log(result.Text);
            IsScanning = false;
            Close();
            PopupWindowManage.Instance.CheckOpenShare(result.Text);
        }
        else
        {
            Debug.Log("result is null");
        }
    }

    #region 摄像头识别二维码

    //自定义的barcodeReader，可以理解为解码器
    private BarcodeReader m_barcodeRender = new BarcodeReader();
    //延时解码时间
    private float m_delayTime = 0.5f;
    //数据缓存时间
    float interval = 1f;

    private WebCamDevice[] devices;
    private WebCamTexture m_webCameraTexture;
    [Header("摄像机检测界面")]
    public RawImage cameraTexture;
    [HideInInspector]
    public AspectRatioFitter arf;
    /// <summary>
    /// Live scanning runs only while this is true and IsPhotos is false. QuickMark and OnOpen set
    /// it, and a successful decode clears it.
    /// </summary>
    bool IsScanning;
    bool IsPhotos;
    Color32[] data;
    /// <summary>
    /// InitCamera sets this true when webcam authorization is missing and false when granted. While
    /// true, Update skips scanning and on Android waits for permission to retry.
    /// </summary>
    bool isInit = false;

    /// <summary>
    /// Limits that permission-driven retry of InitCamera to one.
    /// </summary>
    bool isFirst = true;

    /// <summary>
    /// EnvelopeParent makes the preview fill its parent at the ratio set in AdjustmentRawimage. The
    /// camera starts in a coroutine over several frames; until the texture plays, ScanQRCode
    /// returns early.
    /// </summary>
    public override void OnOpen()
    {
        arf = cameraTexture.gameObject.AddMissingComponent<AspectRatioFitter>();
        arf.aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;
        StartCoroutine(InitCamera());
        m_barcodeRender = new BarcodeReader();
        //工作状态置为true
        IsScanning = true;

        // The scan line moves to local y -400 over 3 seconds with linear ease, restarting without
        // end.
        rectLine.DOLocalMoveY(-400, 3).SetLoops(-1).SetEase(Ease.Linear);
        // Reapplies the QR toggle's state, which overrides the IsScanning value set just above.
        QuickMark(togQuickMark.isOn);
    }
    /// <summary>
    /// With onlyQRCode the three mode toggles are hidden and QR mode is forced on.
    /// </summary>
    public void Init(bool onlyQRCode = false)
    {
        if (onlyQRCode)
        {
            togQuickMark.gameObject.SetActive(false);
            togShiBieHuXing.gameObject.SetActive(false);
            togShiBieGuiTi.gameObject.SetActive(false);
            QuickMark(true);
        }
        else
        {
            QuickMark(togQuickMark.isOn);
        }

    }

    /// <summary>
    /// Polls camera permission once a second and calls Call with true once it is granted.
    /// </summary>
    IEnumerator CheckPermission(string Permission , Action<bool> Call = null)
    {
        while (true)
        {
            if (UnityEngine.Android.Permission.HasUserAuthorizedPermission("android.permission.CAMERA"))
            {
                Call?.Invoke(true);
                break;
            }
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// Once EnableAutoFocus succeeds, Update stops trying.
    /// </summary>
    bool autoFocusSet = false;
    public IEnumerator InitCamera()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android without permission, a hint window is shown and the system request is
            // made. The Unity webcam request below is awaited either way.
            if (!UnityEngine.Android.Permission.HasUserAuthorizedPermission("android.permission.CAMERA"))
            {
                PopupWindowManage.Instance.PermissionHintInfoWindow("182");

                UnityEngine.Android.Permission.RequestUserPermission("android.permission.CAMERA");
            }
        }
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            isInit = false;
            devices = WebCamTexture.devices;
            Debug.Log("devices:" + devices.Length);
            // With no camera the coroutine ends with isInit false and no texture, so Update runs
            // but scans nothing.
            if (devices.Length <= 0)
            {
                yield break;
            }
            var devicesname = devices[0].name;

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                for (int i = 0; i < devices.Length; i++)
                {
                    if (devices[i].isFrontFacing == false)
                    {
                        devicesname = devices[i].name;
                        break;
                    }
                }
            }
            // Asks for screen-sized frames at 15 fps; the device may deliver another size, which
            // later code reads from the texture.
            m_webCameraTexture = new WebCamTexture(devicesname, Screen.width, Screen.height, 15);
            m_webCameraTexture.Play();
            cameraTexture.texture = m_webCameraTexture;
        }
        else
        {
            isInit = true;
        }
    }

    //调整Rawimage的方向
    void AdjustmentRawimage()
    {
        // Runs every frame. The aspect ratio comes from the texture, the image is flipped on Y if
        // mirrored, and it is rotated by the negated videoRotationAngle, so 90 becomes -90.
        if (m_webCameraTexture == null)
            return;
        //调试画面宽高
        float ratio = (float)m_webCameraTexture.width / (float)m_webCameraTexture.height;
        arf.aspectRatio = ratio;
        //旋转画面
        float scaley = m_webCameraTexture.videoVerticallyMirrored ? -1f : 1f;
        cameraTexture.rectTransform.localScale = new Vector3(1f, scaley, 1f);
        //修改画面的方向
        int orient = -m_webCameraTexture.videoRotationAngle;
        cameraTexture.rectTransform.localEulerAngles = new Vector3(0, 0, orient);
    }

    void ScanQRCode()
    {
        if (m_webCameraTexture == null || !m_webCameraTexture.isPlaying)
            return;
        data = m_webCameraTexture.GetPixels32();

        RecognizeQRCode(data, m_webCameraTexture.width, m_webCameraTexture.height);
    }

    void RecognizeQRCode(Color32[] data, int width, int height)
    {
        var result = m_barcodeRender.Decode(data, width, height);
        if (result != null)
        {
            Debug.Log(result.Text);
            IsScanning = false;
            Close();
            PopupWindowManage.Instance.CheckOpenShare(result.Text);
        }
    }

    private void Update()
    {
        AdjustmentRawimage();
        if (isInit)
        {
            // Retries camera setup at most once, after Android permission appears.
            if (App.Instance.platform == ZalreRenPlatform.Android)
            {
                if (UnityEngine.Android.Permission.HasUserAuthorizedPermission("android.permission.CAMERA") && isFirst)
                {
                    isFirst = false;
                    StartCoroutine(InitCamera());

                }
            }
            return;
        }
        // Auto focus is tried on each frame after the first second of play until it succeeds.
        if (IsPhotos == false && App.Instance.platform == ZalreRenPlatform.Android && Time.time > 1 && !autoFocusSet)
            autoFocusSet = EnableAutoFocus();

        if (IsScanning && IsPhotos == false)
        {
            // interval starts at 1, so the first scan happens on the first eligible frame, since 1
            // >= 0.5.
            interval += Time.deltaTime;
            if (interval >= m_delayTime)
            {
                interval = 0;
                ScanQRCode();
            }
        }
    }

    /// <summary>
    /// Uses Java interop to get the activity, obtain a camera from a helper class, and set
    /// continuous-picture focus. A null camera or any exception returns false, so Update tries
    /// again on the next frame.
    /// </summary>
    public static bool EnableAutoFocus()
    {
        try
        {
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.metaio.sdk.jni.IMetaioSDKAndroid");

            AndroidJavaObject cam = cls_UnityPlayer.CallStatic<AndroidJavaObject>("getCamera", currActivity);

            if (cam != null)
            {

                AndroidJavaObject ishalve = cam.Call<AndroidJavaObject>("getParameters");
                ishalve.Call("setFocusMode", ishalve.GetStatic<string>("FOCUS_MODE_CONTINUOUS_PICTURE"));
                cam.Call("setParameters", ishalve);
                return true;
            }
            else
                return false;
        }
        catch (Exception)
        {
            return false;
        }
    }
    #endregion
    public override void OnClose()
    {
    }

    /// <summary>
    /// Stops the camera if one exists, closes the page and calls ShowAllHide.
    /// </summary>
    void Close()
    {
        if (m_webCameraTexture != null)
        {
            m_webCameraTexture.Stop();
        }
        UIMgr.Instance.Close("QuickMarkView");
        UIMgr.Instance.ShowAllHide();
    }
}
