using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Android;
using DG.Tweening;
using static ModelViewer;
using System;
using BelraDor;
using ZalreRen;
using CommFun;

public class ImportMaterialView : UIBase
{
    /// <summary>名称</summary>
    public InputField inputName;
    /// <summary>目录</summary>
    public InputField inputCatalogue;
    /// <summary>修改目录</summary>
    public Button btnAmendCatalogue;

    /// <summary>宽度</summary>
    public InputField inputWidth;

    /// <summary>高度</summary>
    public InputField inputHeight;

    /// <summary>确定按钮</summary>
    public Button btnConfirm;

    /// <summary>贴图加载</summary>
    public Button btnImage;

    /// <summary>贴图展示</summary>
    public RawImage imageTex;

    /// <summary>贴图提示加号</summary>
    public Image addImage;
    private AspectRatioFitter arf;
    private Texture2D texMaterial;

    #region 法线贴图

    /// <summary>法线贴图开关</summary>
    public Toggle togOpenNormal;

    /// <summary>环境贴图开关</summary>
    public Toggle togOpenPreview;

    /// <summary>法线rect</summary>
    public RectTransform rectNormal;

    public RectTransform rectInfo;

    public RectTransform rectPreview;

    /// <summary>预览图</summary>
    public RawImage rawImage;

    /// <summary>删除法线贴图</summary>
    public Button btnDeleteNor;

    /// <summary>法线强度</summary>
    public Slider sliderNor;

    /// <summary>法线强度</summary>
    public Text texNorStrength;

    /// <summary>法线反转</summary>
    public Toggle togNorReverse;

    /// <summary>生成法线贴图</summary>
    public Button btnGeneratingNormal;

    /// <summary>贴图加载</summary>
    public Button btnNor;

    /// <summary>贴图展示</summary>
    public RawImage imageNor;

    /// <summary>贴图提示加号</summary>
    public Image addImageNor;
    private AspectRatioFitter arfNor;
    private Texture2D texNor;

    #endregion

    private Config.Catalogue catalogue;
    private BasicComponent currBC;
    /// <summary>返回按钮</summary>
    public Button btnClose;
    private bool isAmend = false;

    /// <summary>翻转贴图按钮</summary> 
    public Button btnMirror;
    /// <summary>旋转贴图按钮</summary>
    public Button btnRotate;

    /// <summary>预览按钮</summary>
    public Button btnPreview;

    public Action CallBack;

    private int limitValue = 2048;

    public void Awake()
    {
        limitValue = App.Instance.textureMaxValue;
    }

    public override void OnOpen()
    {
#if UNITY_ANDROID&&!UNITY_EDITOR
        if (App.Instance.platform == ZalreRenPlatform.Android)
        {
            //使用相机权限
            if (!Permission.HasUserAuthorizedPermission("android.permission.CAMERA"))
            {
                PopupWindowManage.Instance.PermissionHintInfoWindow("182");
                Permission.RequestUserPermission("android.permission.CAMERA");
            }

            if (!Permission.HasUserAuthorizedPermission("android.permission.READ_EXTERNAL_STORAGE"))
            {
                PopupWindowManage.Instance.PermissionHintInfoWindow("183");
                Permission.RequestUserPermission("android.permission.READ_EXTERNAL_STORAGE");
            }

            if (!Permission.HasUserAuthorizedPermission("android.permission.WRITE_EXTERNAL_STORAGE"))
            {
                PopupWindowManage.Instance.PermissionHintInfoWindow("183");
                Permission.RequestUserPermission("android.permission.WRITE_EXTERNAL_STORAGE");
            }
        }
#endif
        btnConfirm.onClick.AddListener(Confirm);

        inputWidth.text = 1000.ToString();
        inputHeight.text = 1000.ToString();

        btnImage.onClick.AddListener(() =>
        {          
            OpenPhotos((tex) => 
            {
                SetTexture(tex);
            });
        });

        arf = imageTex.GetComponent<AspectRatioFitter>();

        #region 法线贴图设置
        /// 切换显示法线贴图ui
        togOpenNormal.onValueChanged.AddListener((ison) => 
        {
            rectNormal.gameObject.SetActive(ison);
            if (texNor == null)
            {
                GeneratingNormal();
            }
        });

        objInfoMask.gameObject.SetActive(true);
        /// 切换显示预览ui
        togOpenPreview.onValueChanged.AddListener((ison) =>
        {
            PreviewFun(ison);
        });
        /// 删除法线贴图
        btnDeleteNor.onClick.AddListener(() => 
        {
            isCreateNormal = null;
            SetNorTexture(null);
        });
        /// 调节法线强度
        Tween _norSliderTween = null;
        sliderNor.onValueChanged.AddListener((f) => 
        {

            texNorStrength.text = f.ToString();
            if (_norSliderTween != null)
            {
                _norSliderTween.Kill();
            }
            _norSliderTween = DOVirtual.DelayedCall(1, () => 
            {
                GeneratingNormal();
            });
        });
        /// 反转切换
        togNorReverse.onValueChanged.AddListener((ison) => 
        {
            GeneratingNormal();
        });
        /// 生成法线贴图
        btnGeneratingNormal.onClick.AddListener(GeneratingNormal);
        /// 加载法线图
        btnNor.onClick.AddListener(() =>
        {
            OpenPhotos((tex) =>
            {
                isCreateNormal = false;
                objInfoMask.gameObject.SetActive(true);
                SetNorTexture(tex);
            });
        });
        arfNor = imageNor.GetComponent<AspectRatioFitter>();
        SetTexture(null);
        SetNorTexture(null);

        #endregion

        inputWidth.onEndEdit.AddListener((str) =>
        {
            int value = CommFuns.InputValueRange(str, 10, 10000, 1000);
            inputWidth.text = value.ToString();
        });

        inputHeight.onEndEdit.AddListener((str) =>
        {
            int value = CommFuns.InputValueRange(str, 10, 10000, 1000);
            inputHeight.text = value.ToString();
        });

        btnRotate.onClick.AddListener(Rotate);
        btnMirror.onClick.AddListener(Mirror);
        btnPreview.onClick.AddListener(OnPreview);
        btnClose.onClick.AddListener(Close);

        btnAmendCatalogue.onClick.AddListener(() => {
            UIMgr.Instance.Open("CatalogueFrameView", false, (obj) =>
            {
                obj.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.textureCatalogue, catalogue, (_ca) =>
                {
                    Init(_ca, CallBack);
                });
            });
        });
    }
    #region 法线贴图逻辑
    private void GeneratingNormal()
    {
        if (texMaterial != null)
        {
            isCreateNormal = true;
            objInfoMask.gameObject.SetActive(false);
            //处理法线
            SetNorTexture(GetNormalMap.ToNormalMap(texMaterial, sliderNor.value / 10f, togNorReverse.isOn));
        }

    }
    private void PreviewFun(bool ison)
    {
        rectInfo.gameObject.SetActive(!ison);
        rectPreview.gameObject.SetActive(ison);
        if (ison)
        {
            OpenRT();
        }
        else
        {
            CloseRT();
        }
    }
    private RenderTexture GetRenderTexture()
    {
        int w = 1024;
        int y = 1024;
        RenderTextureFormat format = RenderTextureFormat.ARGB32;
        RenderTexture renderTexture = new RenderTexture(
            w, y, 0, format)
        {
            graphicsFormat = UnityEngine.Experimental.Rendering.GraphicsFormat.B10G11R11_UFloatPack32,
            useMipMap = true,
            autoGenerateMips = true,
        };
        return renderTexture;
    }
    private RenderTexture currRT;
    /// <summary>打开渲染图</summary>
    private void OpenRT()
    {
        #region 预览视口
        if (currRT == null)
        {
            //强制实例化一个渲染贴图
            currRT = GetRenderTexture();
            //设置好摄像机的渲染对象
            ActivateModelViewer.ModelCamera.targetTexture = currRT;
            ActivateModelViewer.ModelCamera.clearFlags = CameraClearFlags.Depth;
            ActivateModelViewer.bjCamera.targetTexture = currRT;
            currRT.Release();
            //我们的照片就可以显示在RawImage上了
            rawImage.texture = currRT;
        }
        #endregion
        UIMgr.Instance.Open("MaterialPreviewView", false, (obj) =>
        {
            mpv = obj.GetComponent<MaterialPreviewView>();
            mpv.Init(texMaterial, texNor, int.Parse(inputWidth.text), int.Parse(inputHeight.text), currRT);
        });
    }
    private MaterialPreviewView mpv;
    /// <summary>关闭渲染图</summary>
    private void CloseRT()
    {
        if (mpv != null)
        {
            mpv.Return();
            rawImage.texture = null;
            ActivateModelViewer.ModelCamera.targetTexture = null;
            ActivateModelViewer.bjCamera.targetTexture = null;
            if (currRT != null)
            {
                currRT.Release();
                UnityEngine.Object.Destroy(currRT);
            }
            currRT = null;
        }
    }
    #endregion
    #region 普通
    private void OnPreview()
    {
        UIMgr.Instance.HidePage("ImportMaterialView");
        UIMgr.Instance.Open("MaterialPreviewView", false, (obj) =>
        {
            obj.GetComponent<MaterialPreviewView>().Init(texMaterial, texNor, int.Parse(inputWidth.text), int.Parse(inputHeight.text), null);
        });
    }
    /// <summary>翻转贴图</summary>
    private void Mirror()
    {
        if (texMaterial != null)
        {
            TextureOperation.Mirror(texMaterial.GetPixels32(), texMaterial.width, texMaterial.height, texMaterial);
            SetTexture(texMaterial);
        }
        if (texNor != null)
        {
            TextureOperation.Mirror(texNor.GetPixels32(), texNor.width, texNor.height, texNor);
            SetNorTexture(texNor);
        }
    }
    /// <summary>旋转贴图</summary>
    private void Rotate()
    {
        if (texMaterial != null)
        {
            TextureOperation.RotationRight90(texMaterial.GetPixels32(), texMaterial.width, texMaterial.height, texMaterial);
            SetTexture(texMaterial);
        }
        if (texNor != null)
        {
            TextureOperation.RotationRight90(texNor.GetPixels32(), texNor.width, texNor.height, texNor);
            SetNorTexture(texNor);
        }
    }
    /// <summary>关闭</summary>
    private void Close()
    {
        CloseRT();
        imageTex.texture = null;
        texMaterial = null;
        UIMgr.Instance.Close("ImportMaterialView");
        UIMgr.Instance.ShowTopHide(true);
        CallBack?.Invoke();
    }

    /// <summary>初始化新建</summary>
    public void Init(Config.Catalogue _catalogue, Action _CallBack = null)
    {
        CallBack = _CallBack;
        catalogue = _catalogue;
        inputCatalogue.text = ConfigDataManger.Instance.GetCatalogueLevel(catalogue);
    }
    /// <summary>初始化编辑</summary>
    public void Init(BasicComponent _basicComponent, Action _CallBack = null)
    {
        if (_basicComponent == null)
            return;

        CallBack = _CallBack;
        currBC = _basicComponent;
        catalogue = ConfigDataManger.Instance.GetCatalogueForID(currBC.cid);

        inputCatalogue.text = ConfigDataManger.Instance.GetCatalogueLevel(catalogue);
        inputName.text = currBC.name;
        inputWidth.text = currBC.width.ToString();
        inputHeight.text = currBC.height.ToString();

        /// 加载文理图
        addImage.gameObject.SetActive(false);
        var ilv = imageTex.gameObject.AddMissingComponent<ImageLoadVisible>();
        if (!string.IsNullOrEmpty(currBC.storage_path))
        {
            ilv.Add(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(currBC)), CommFuns.GetUrlForFileName(currBC.storage_path), (tex) =>
            {
                if (tex == null)
                    return;

                texMaterial = tex;
                if (inputWidth.text == "0")
                {
                    inputWidth.text = texMaterial.width.ToString();
                }
                if (inputHeight.text == "0")
                {
                    inputHeight.text = texMaterial.height.ToString();
                }
            });
        }

        /// 加载法线图
        if (!string.IsNullOrEmpty(currBC.normal))
        {
            togOpenNormal.isOn = true;
            togOpenNormal.onValueChanged.Invoke(true);
            addImageNor.gameObject.SetActive(false);
            var norVisible = imageNor.gameObject.AddMissingComponent<ImageLoadVisible>();
            if (!string.IsNullOrEmpty(currBC.normal))
            {
                norVisible.Add(CommFuns.GetFileLoadOutPath(currBC.GetNormalPath()), CommFuns.GetUrlForFileName(currBC.normal), (tex) =>
                {
                    if (tex == null)
                        return;

                    isCreateNormal = false;
                    objInfoMask.gameObject.SetActive(true);
                    SetNorTexture(tex);
                });
            }
        }
    }
    public GameObject objInfoMask;
    #endregion
    /// <summary>设置法线贴图</summary>
    private void SetNorTexture(Texture2D tex)
    {
        if (tex == null)
        {
            btnDeleteNor.gameObject.SetActive(false);
            addImageNor.gameObject.SetActive(true);
            texNor = null;
            imageNor.texture = texNor;
            arfNor.aspectRatio = 1;
            if (mpv != null)
            {
                mpv.Refresh(texMaterial, null, int.Parse(inputWidth.text), int.Parse(inputHeight.text));
            }
            return;
        }

        btnDeleteNor.gameObject.SetActive(true);
        addImageNor.gameObject.SetActive(false);
        if (tex.width > limitValue / 2 || tex.height > limitValue / 2)
        {
            Vector2 newSize = Vector2.zero;
            Debug.Log("tex=" + tex.width + "  " + tex.height);
            if (tex.width > tex.height)
            {
                newSize = new Vector2(limitValue / 2, limitValue / 2 * 1f / tex.width * tex.height);
            }
            else
            {
                newSize = new Vector2(limitValue / 2 * 1f / tex.height * tex.width, limitValue / 2);

            }
            Debug.Log("tex=" + newSize.x + "  " + newSize.y);
            TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(newSize.x), Mathf.RoundToInt(newSize.y));
        }
        texNor = tex;
        imageNor.texture = texNor;
        arfNor.aspectRatio = tex.width / (float)tex.height;

        isAmend = true;

        if (mpv != null)
        {
            mpv.Refresh(texMaterial, texNor, int.Parse(inputWidth.text), int.Parse(inputHeight.text));
        }
    }
    private bool? isCreateNormal;

    private void SetTexture(Texture2D tex)
    {
        if (tex == null)
            return;

        addImage.gameObject.SetActive(false);
        if (tex.width > limitValue || tex.height > limitValue)
        {
            Vector2 newSize = Vector2.zero;
            Debug.Log("tex=" + tex.width + "  " + tex.height);
            if (tex.width > tex.height)
            {
                newSize = new Vector2(limitValue, ((float)limitValue / (float)tex.width) * (float)tex.height);
            }
            else
            {
                newSize = new Vector2(((float)limitValue / (float)tex.height) * (float)tex.width, limitValue);

            }
            Debug.Log("tex=" + newSize.x + "  " + newSize.y);
            TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(newSize.x), Mathf.RoundToInt(newSize.y));
        }
        texMaterial = tex;
        imageTex.texture = texMaterial;

        arf.aspectRatio = tex.width / (float)tex.height;

        inputWidth.text = tex.width.ToString();
        inputHeight.text = tex.height.ToString();
        if (string.IsNullOrEmpty(inputName.text))
        {
            inputName.text = CommFuns.GetStringToCharToNum(CommFuns.GetFileNameForUrl(SDKCall.fileURL, true), new char[] { '.' }, 0);
        }

        isAmend = true;

        if (isCreateNormal == true)
        {
            GeneratingNormal();
        }
        else
        {
            if (mpv != null)
            {
                mpv.Refresh(texMaterial, texNor, int.Parse(inputWidth.text), int.Parse(inputHeight.text));
            }
        }
    }

    /// <summary>打开图库</summary>
    private void OpenPhotos(Action<Texture2D> CallBack)
    {
        // tex 即为选择的图片 如果会null 说明取消选择
        SDKCall.instance.CallPhoto((tex) => 
        {           
            if (tex != null)
            {
                CallBack?.Invoke(tex);
            }
        });
    }

    /// <summary>确定</summary>
    private void Confirm()
    {
        if (string.IsNullOrEmpty(inputName.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("21"), null);
            });
            return;
        }

        if (texMaterial == null)
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("44"), null);
            });
            return;
        }

        long timestamp = DateTime.Now.GetTimeStampForDateTime();

        if (currBC != null)
        {
            if (inputName.text != currBC.name
                || catalogue.id != currBC.cid
                || inputWidth.text != currBC.width.ToString()
                || inputHeight.text != currBC.height.ToString()
                || isAmend)
            {
                UIMgr.Instance.Open("LoadingView", false);
                BasicComponent basic = currBC.DeepCopyJson();
                basic.name = inputName.text;
                basic.update_time = timestamp;
                basic.cid = catalogue.id;
                basic.width = int.Parse(inputWidth.text);
                basic.height = int.Parse(inputHeight.text);
                if (currBC.mode == -1)
                {
                    basic.mode = -1;
                }
                else
                {
                    basic.isNeedUp = true;
                }
                basic.thumbnail = "Component/" + basic.id + "_Thumbnail.png";
                basic.storage_path = "Component/" + basic.id + "_Path.png";

                TextureScale.BilinearScaleTextureToPower(ref texMaterial, limitValue, limitValue, true);
                byte[] bytes = texMaterial.EncodeToPNG();

                Vector2 size = ConvertSizeForRatio(new Vector2(texMaterial.width, texMaterial.height), 256);
                TextureScale.BilinearScaleTexture(ref texMaterial, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));//缩略图不需要这么大
                byte[] bytesThumbnail = texMaterial.EncodeToPNG();
                texMaterial.LoadImage(bytes);

                byte[] norByte = null;
                if (texNor != null)
                {
                    basic.normal = "Component/" + basic.id + "_Nor.png";
                    TextureScale.BilinearScaleTextureToPower(ref texNor, limitValue / 2, limitValue / 2, true);
                    norByte = texNor.EncodeToPNG();
                }
                else
                {
                    basic.normal = "";
                }

                // 上传
                ExUploadManager.instance.AddUploadTexture(basic, bytesThumbnail, bytes, norByte, (isOK, updateInfo) =>
                {
                    UIMgr.Instance.Close("LoadingView");
                    if (isOK)
                    {
                        //将缩略图本地化
                        string pathUrl = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(updateInfo));
                        string thumUrl = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(updateInfo));

                        if (norByte != null && !string.IsNullOrEmpty(updateInfo.GetNormalPath()))
                        {
                            CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(updateInfo.GetNormalPath()), norByte);
                        }
                        //替换原始文件
                        CommFuns.SaveFile(pathUrl, bytes);
                        CommFuns.SaveFile(thumUrl, bytesThumbnail);

                        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                        {
                            obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3);
                        });

                        ConfigDataManger.Instance.AddLocalComponent(updateInfo);

                        App.Instance.UnloadUnusedAssets();
                        Close();
                    }

                    bytes = null;
                    bytesThumbnail = null;

                });
            }
            else
            {
                // 无操作
                App.Instance.UnloadUnusedAssets();
                Close();
            }
        }
        else
        {
            // 新建的素材

            UIMgr.Instance.Open("LoadingView", false);

            BasicComponent basic = new BasicComponent();
            basic.id = -timestamp;
            basic.name = inputName.text;
            basic.update_time = timestamp;
            basic.add_time = timestamp;
            basic.mode = -1;
            basic.thumbnail = "Component/" + basic.id + "_Thumbnail.png";
            basic.storage_path = "Component/" + basic.id + "_Path.png";
            basic.cid = catalogue.id;
            basic.width = int.Parse(inputWidth.text);
            basic.height = int.Parse(inputHeight.text);

            TextureScale.BilinearScaleTextureToPower(ref texMaterial, limitValue, limitValue, true);
            byte[] bytesPath = texMaterial.EncodeToPNG();

            Vector2 size = ConvertSizeForRatio(new Vector2(texMaterial.width, texMaterial.height), 256);
            TextureScale.BilinearScaleTexture(ref texMaterial, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));//缩略图不需要这么大
            byte[] bytesThumbnail = texMaterial.EncodeToPNG();
            texMaterial.LoadImage(bytesPath);

            byte[] bytesNor = null;
            if (texNor != null)
            {
                basic.normal = "Component/" + basic.id + "_Nor.png";
                TextureScale.BilinearScaleTextureToPower(ref texNor, limitValue, limitValue, true);
                bytesNor = texNor.EncodeToPNG();
            }
            else
            {
                basic.normal = "";
            }

            // 上传
            ExUploadManager.instance.AddUploadTexture(basic, bytesThumbnail, bytesPath, bytesNor, (isOK, updateInfo) =>
            {
                UIMgr.Instance.Close("LoadingView");
                if (isOK)
                {
                    //将缩略图本地化
                    string pathUrl = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(updateInfo));
                    string thumUrl = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(updateInfo));

                    if (bytesNor != null && !string.IsNullOrEmpty(updateInfo.GetNormalPath()))
                    {
                        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(updateInfo.GetNormalPath()), bytesNor);
                    }
                    //替换原始文件
                    CommFuns.SaveFile(thumUrl, bytesThumbnail);
                    CommFuns.SaveFile(pathUrl, bytesPath);

                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3);
                    });

                    ConfigDataManger.Instance.AddLocalComponent(updateInfo);

                    App.Instance.UnloadUnusedAssets();
                    Close();
                }

                bytesPath = null;
                bytesThumbnail = null;

            });
        }

    }

    /// <summary>
    /// 比例转换大小
    /// </summary>
    /// <param name="_size"></param>
    /// <returns></returns>
    private Vector2 ConvertSizeForRatio(Vector2 _size, int maxValue)
    {
        Vector2 returnSize = _size;
        if (_size.x > maxValue || _size.y > maxValue)
        {
            if (_size.x > _size.y)
            {
                returnSize = new Vector2(maxValue, maxValue / _size.x * _size.y);
            }
            else
            {
                returnSize = new Vector2(maxValue / _size.y * _size.x, maxValue);
            }
        }
        return returnSize;
    }

    public override void OnClose()
    {

    }
}
