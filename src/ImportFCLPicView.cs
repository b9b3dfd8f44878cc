/*
 * Lets the user pick a picture, set width, height and depth, and hand the picture to
 * Images2CupboardCtrl for recognition. OnOpen wires the buttons and fields. A picture can come
 * from the platform photo picker, the camera view or PictureTransformView, and every route ends in
 * SetTexture, which keeps it in texMaterial. Rotate and Transform act on that texture. Confirm
 * checks the texture and sizeInfo, classifies the background as dark or light, and on a non-empty
 * result opens FCLDesignView and passes the sizes and data to FCLDesignCrl before closing.
 */
using System;
using CommFun;
using DG.Tweening;
using Newtonsoft.Json;
using VelviTra.CupboardRecognition;
using VelviTra.CupboardRecognition.PictureTransform;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using ZalreRen;
using UnityEngine.Serialization;

public class ImportFCLPicView : UIBase
{
    public Button btnClose;
    public Text texValue;
    public InputField inputWidth;
    public InputField inputHeight;
    public InputField inputDepth;
    public Button btnConfirm;
    public Button btnImage;
    public RawImage imageTex;

    public Image addImage;
    private AspectRatioFitter aspectRatioFitter;

    private Texture2D texMaterial;
    /// <summary>
    /// Holds width, height and depth as x, y and z. x and y start at zero, so Confirm rejects the
    /// input until both fields are edited; z is set to 550 in OnOpen.
    /// </summary>
    Vector3Int sizeInfo = Vector3Int.zero;
    public Button btnRotate;
    public Button btnTransform;

    public override void OnOpen()
    {
        btnClose.onClick.AddListener(() =>
        {
            Close();
            UIMgr.Instance.ShowTopHide(true); //返回需要恢复上部菜单
        });
        btnConfirm.onClick.AddListener(Confirm);
        btnImage.onClick.AddListener(OpenPhotos);
        inputWidth.onEndEdit.AddListener((str) =>
        {
            // The value returned by CommFuns.InputValueRange is written back to the field, so the
            // shown text matches what sizeInfo stores.
            int value = CommFuns.InputValueRange(str, 10, 10000, 1000, false);
            inputWidth.text = value.ToString();
            sizeInfo.x = value;
        });
        inputHeight.onEndEdit.AddListener((str) =>
        {
            int value = CommFuns.InputValueRange(str, 10, 10000, 1000, false);
            inputHeight.text = value.ToString();
            sizeInfo.y = value;
        });
        
        btnRotate.onClick.AddListener(Rotate);
        btnTransform.onClick.AddListener(Transform);
        inputDepth.text = 550.ToString();
        sizeInfo.z = 550;
        inputDepth.onEndEdit.AddListener((str) =>
        {
            int value = CommFuns.InputValueRange(str, 10, 10000, 1000, false);
            inputDepth.text = value.ToString();
            sizeInfo.z = value;
        });
        aspectRatioFitter = imageTex.GetComponent<AspectRatioFitter>();
        
    }

    void Transform()
    {
        if (texMaterial != null)
        {
            UIMgr.Instance.Open("PictureTransformView", false, (obj) =>
            {
                obj.GetComponent<PictureTransformView>().Init(texMaterial, (texture) =>
                {
                    SetTexture(texture);
                });
            });
        }
    }

    void Rotate()
    {
        if (texMaterial != null)
        {
            // The pixels are rotated into texMaterial itself; SetTexture then recomputes the size
            // label and aspect ratio from the texture's current width and height.
            TextureOperation.RotationRight90(texMaterial.GetPixels32(), texMaterial.width, texMaterial.height, texMaterial);
            SetTexture(texMaterial);
        }
    }

    public void SetTexture(Texture2D tex)
    {
        if(tex == null) return;
        addImage.gameObject.SetActive(false);
        texValue.text = tex.width.ToString() + "*" + tex.height.ToString();
        texMaterial = tex;
        imageTex.texture = texMaterial;
        // Example: a 400 by 300 picture gives an aspect ratio of about 1.333 for the preview.
        aspectRatioFitter.aspectRatio = (tex.width * 1.0f) / tex.height;
        inputWidth.text = "";
        inputHeight.text = "";
    }

    void OpenPhotos()
    {
        // Windows gets the picture from SDKCall and returns. Android and iOS fall through to
        // CameraPhotoView, and any other platform does nothing.
        switch (App.Instance.platform)
        {
            case ZalreRenPlatform.WindowsPlayer:
            {
                SDKCall.instance.CallPhoto((tex) =>
                {
                    SetTexture(tex);
                }, true);
                return;
            }
            case ZalreRenPlatform.Android:
            case ZalreRenPlatform.IOS:
                break;
            default:
                return;
        }

        UIMgr.Instance.Open("CameraPhotoView", false, (obj) =>
        {
            obj.GetComponent<CameraPhotoView>().Init((tex) =>
            {
                SetTexture(tex);
            });
        });
    }


    private void Close()
    {
        imageTex.texture = null;
        texMaterial = null;
        UIMgr.Instance.Close("ImportFCLPicView");
    }

    /// <summary>
    /// 统计是否为黑色背景
    /// </summary>
    /// <param name="texture"></param>
    /// <returns></returns>
    public bool IsBlackBackground(Texture2D texture)
    {
        if (texture == null) return false;
        
        int totalPixel = texture.width * texture.height;
        
        Color32[] pixel32 = texture.GetPixels32();
        int blackPixel = 0;
        foreach (var info in pixel32)
        {
            // Rec. 709 luminance on the 0 to 255 channel scale. A pixel of (50, 100, 20) gives
            // about 83.6 and counts as dark, while (200, 200, 200) gives 200 and does not.
            float  l = (0.2126f * info.r +  0.7152f * info.g + 0.0722f * info.b);
            if(l < 128) blackPixel++;
        }

        // More than 63% of the pixels must be dark: a 100 by 100 image needs over 6300 dark pixels
        // to return true.
        if (blackPixel > totalPixel * 0.63f)
        {
            return true;
        }
        return false;
    }
    
    void Confirm()
    {
        if (texMaterial == null)
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.gameObject.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance
                    .GetLanguageValueForID("44"), 3);
            });
            return;
        }


        // The 10 and 10000 passed to the hint text match the bounds given to InputValueRange in
        // OnOpen.
        if (sizeInfo.x <= 0 || sizeInfo.y <= 0 || sizeInfo.z <= 0 || sizeInfo.x > 10000 || sizeInfo.y > 10000 || sizeInfo.z > 10000)
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.gameObject.GetComponent<HintInfoView>().SetInit(
                    String.Format(MultilingualManage.Instance
                        .GetLanguageValueForID("157"),10,10000), 3);
            });
            return;
        }

        bool isBlackBG = IsBlackBackground(texMaterial);
        if (isBlackBG)
        {
            Debug.Log("识别图片为黑底！");
        }
        else
        {
            Debug.Log("识别图片为白底！");
        }
        // Only width and height go to recognition, together with the background flag; the depth is
        // used later by FCLDesignCrl.
        Images2CupboardCtrl.Init(texMaterial, new Vector2(sizeInfo.x, sizeInfo.y), (rect, datas) =>
        {
            // A result with a non-positive rect.z or rect.w, or with no data, counts as a failed
            // recognition, and the view stays open.
            if (rect.z <= 0 || rect.w <= 0 || datas.Count <= 0)
            {
                Debug.Log("识别数据为空！");
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.gameObject.GetComponent<HintInfoView>().SetInit(
                        MultilingualManage.Instance
                            .GetLanguageValueForID("159"), 3);
                });
                return;
            }
            Debug.Log("数据");
            // Pages are hidden and the design UI is initialised before FCLDesignView opens and
            // FCLDesignCrl receives sizeInfo, rect and datas. Unlike the close button, this path
            // closes without restoring the top menu.
            UIMgr.Instance.HideAllPage();
            UIDesignCtl.Instance.Init();
            UIMgr.Instance.Open("FCLDesignView", false, null);

            FCLDesignCrl.Instance.Init(sizeInfo, rect, datas);

            Close();
        },0,isBlackBG);
    }
}
