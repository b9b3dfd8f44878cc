/*
 * Shows a model in the active ModelViewer and lets the user save it as a named scheme or view it
 * over an AR session or a chosen photo. Init must run first: it stores the model folder and
 * catalogue that a save later uses, then places the model and aims the camera. A save goes from
 * SaveModel (opens the name window) to SaveAffirm (checks the name) to _SaveScheme. _SaveScheme
 * builds the scheme record, zips the folder, and only after a successful zip takes a thumbnail,
 * writes it as PNG, shows a hint and closes. OnOpen and OnClose enter and leave model-show mode,
 * and OnClose also leaves AR if the toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;
using CommFun;
using BelraDor;
using UnityEngine.EventSystems;
using static ModelViewer;

/// <summary>
/// 自定义模型展示
/// </summary>
public class CustomModelShowView : UIBase
{
    public Button btnClose;
    public Toggle ARTog;
    public Button btnScreenShot;
    public Button btnUnset;
    public Button btnSaveModel;
    Transform thisTran;

    #region

    public RectTransform rectSaveWindow;
    //列表名称
    public InputField inputColumnArkName;
    public Button btnSaveAffirm;
    public Button btnCloseSave;

    public  Config.Catalogue currCatalogue;
    public BasicComponent currBasicComponent;
    #endregion
    /// <summary>
    /// Model folder given to Init. _SaveScheme zips it, so a save before Init has no folder to
    /// pack.
    /// </summary>
    private string dicPath;

    // Start is called before the first frame update
    void Start()
    {
        thisTran = transform;
        btnClose.onClick.AddListener(Close);
        ARTog.onValueChanged.AddListener(ARMode);
        btnSaveModel.onClick.AddListener(SaveModel);
        btnUnset.onClick.AddListener(UnSet);
        btnSaveAffirm.onClick.AddListener(SaveAffirm);
        btnCloseSave.onClick.AddListener(CloseSave);
        rectSaveWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// 导出
    /// </summary>
    /// <param name="columnArkConfig">方案配置(专辑手动创建)</param>
    private void _SaveScheme(string name = null, BasicComponent columnArkConfig = null)
    {
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected(true);
        var mgCtl = ModelViewer.ActivateModelViewer.modelParent.GetComponentInChildren<ModelGroupCtl>();
        //==3D
        currBasicComponent = ModelConvertJson.CustomModelConvert(name, currCatalogue, columnArkConfig);
        string[] filePath = new string[] { dicPath };
        Debug.Log("columnArkConfig=" + JsonUtility.ToJson(currBasicComponent));
        // 打包的压缩包名称  模板名称
        string fileName = CommFun.CommFuns.GetFileLoadOutPath(currBasicComponent.storage_path);
        //压缩
        ZalreRen.SingletonMono<CustomModelManager>.Instance.ZipFile(filePath, fileName, (bool isOK, string path1) =>
        {
            // A failed zip ends the save here: there is no thumbnail, hint or close, and the UI is
            // left visible.
            if (!isOK)
            {
                return;
            }
            // Both UI layers are hidden while the model camera is captured and are shown again
            // inside the capture callback.
            UIMgr.Instance.SetCanvasGroup(0);
            UIDesignCtl.Instance.SetShow(false);
            CaptureScreenCtl.Instance.CameraScreenShotThumbnail(ModelViewer.ActivateModelViewer.ModelCamera, (texture) =>
            {
                byte[] bytes = texture.EncodeToPNG();
                CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(currBasicComponent.thumbnail), bytes);
                UIMgr.Instance.SetCanvasGroup(1);
                UIDesignCtl.Instance.SetShow(true);
                UIMgr.Instance.Open("HintFrameView", false, obj =>
                {
                    HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), null);
                });
                // Close runs only after the thumbnail file is written, at the end of the nested
                // callbacks.
                Close();
            }, 512);
        });

    }
    private void SaveAffirm()
    {
        // An empty name shows a hint and leaves the save window open so the user can type one.
        if (string.IsNullOrEmpty(inputColumnArkName.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, obj =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("11"), null);
            });
        }
        else
        {
            _SaveScheme(inputColumnArkName.text);
            // The save window is cleared and hidden at once, before the zip and capture callbacks
            // finish; the name has already been passed to _SaveScheme.
            CloseSave();
        }
    }

    public void CloseSave()
    {
        inputColumnArkName.text = "";
        rectSaveWindow.gameObject.SetActive(false);
    }


    public override void OnOpen()
    {
        App.Instance.EnterModelShow(true);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="path">模型文件夹</param>
    /// <param name="obj">模型</param>
    public void Init(string path, GameObject obj,Config.Catalogue _currCatalogue)
    {
        dicPath = path;
        currCatalogue = _currCatalogue;
        ActivateModelViewer.AddModel(obj, ActivateModelViewer.modelParent,true, true);
        ModelGroupCtl mgCtl = obj.GetComponent<ModelGroupCtl>();
        // Raises the model by zoomHigh divided by 2000; e.g. a zoomHigh of 400 moves it up 0.2
        // units.
        mgCtl.SetLocalPosition(Vector3.up * mgCtl.zoomHigh / 2000);
        // The camera is aimed at the model only when the AR toggle is off.
        if (!ARTog.isOn)
        {
            ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Smooth, LookDirection.TargetReverseDirection, ActivateModelViewer.modelParent.gameObject);
        }
    }

    private void UnSet()
    {
        // Re-aims the camera the same way Init does; ARMode disables this button while AR is on.
        ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Smooth, LookDirection.TargetReverseDirection, ActivateModelViewer.modelParent.gameObject);
    }

    private void SaveModel()
    {
        rectSaveWindow.gameObject.SetActive(true);
    }

    private void Close()
    {
        UIMgr.Instance.Close("CustomModelShowView");
        UIMgr.Instance.ShowAllHide();
    }

    public override void OnClose()
    {
        if (ARTog.isOn)
        {
            ARManager.Instance.ExitAR();
            // Setting isOn to false fires the toggle's listener, so ARMode(false) also runs and
            // restores the background and field of view.
            ARTog.isOn = false;
        }
        App.Instance.ExitModelShow();
    }

    void ARMode(bool isAR)
    {
        btnUnset.interactable = !isAR;
        // Mobile platforms first ask whether to use AR or a local photo; all other platforms go
        // straight to picking a photo.
        switch (App.Instance.platform)
        {
            case ZalreRenPlatform.Android:
            case ZalreRenPlatform.iPhone: 
                if (isAR)
                {
                    UIMgr.Instance.Open("AffirmFrameView", false, (obj1) =>
                    {
                        AffirmFrameView affirmFrameView = obj1.GetComponent<AffirmFrameView>();
                        affirmFrameView.SetInit(MultilingualManage.Instance.GetLanguageValueForID("94"), "使用AR", "连接本地", (bool iSSucc) =>
                        {
                            if (iSSucc)
                            {
                                // A confirmed choice starts AR and hides the background transform.
                                ARManager.Instance.EnterAR(true);
                                ActivateModelViewer.bjTran.gameObject.SetActive(false);
                            }
                            else
                            {
                                // Declining AR falls back to a photo backdrop with the field of
                                // view narrowed to 30.
                                ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = 30;
                                // 选取照片
                                SDKCall.instance.CallPhoto((Texture2D tex) =>
                                {
                                    if (tex == null)
                                    {
                                        // A cancelled pick returns a null texture, and turning the
                                        // toggle off runs ARMode(false) to undo the narrowed view.
                                        ARTog.isOn = false;
                                    }
                                    else
                                    {
                                        ActivateModelViewer.bjTran.gameObject.SetActive(true);
                                        ActivateModelViewer.ChangeDT(tex, UnityEngine.UI.AspectRatioFitter.AspectMode.FitInParent);
                                    }
                                }, true);
                            }
                        });
                    });
                }
                else
                {
                    ARManager.Instance.ExitAR();
                    ActivateModelViewer.bjTran.gameObject.SetActive(true);
                    // Turning AR off on mobile exits AR, shows the background again, clears the
                    // photo and restores the field of view from quality settings.
                    ActivateModelViewer?.ChangeDT(null);
                    ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = QualityManage.Instance.currentViewFOV;
                }
                break;
            default:
                // Without the dialog there is no AR session, and the background transform is not
                // toggled; only the photo and field of view change.
                if (isAR)
                {
                    ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = 30;
                    // 选取照片
                    SDKCall.instance.CallPhoto((Texture2D tex) =>
                    {
                        if (tex == null)
                        {
                            ARTog.isOn = false;
                        }
                        else
                        {
                            // 修改 天空盒地贴图
                            ActivateModelViewer.ChangeDT(tex, UnityEngine.UI.AspectRatioFitter.AspectMode.FitInParent);
                        }
                    }, true);
                }
                else
                {
                    ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = QualityManage.Instance.currentViewFOV;
                    ActivateModelViewer.ChangeDT(null);
                }
                break;
        }



    }


}
