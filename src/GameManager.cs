/*
 * Routes a component the user picks, or a shared scheme, to the page that edits or displays it. A
 * component id is looked up in the local config first and fetched from the API only if it is not
 * found there. OpenBasicComponent(BasicComponent) records the component as current, maps its
 * catalogue to a classify type and calls the matching OnClick or Open method. Most of those paths
 * show LoadingView, wait 0.1 s, have DataPool make sure the component's file is local, read that
 * JSON into a data class, hide all pages and open EditorView or FCLDesignView. Shared schemes are
 * downloaded by a DataDownTask and dispatched on a type field in the JSON. SceneToFCLCallBack is
 * the only shared state: the six-argument OpenFCLForScene sets it, the three-argument overload
 * clears it, and OpenSceneForFCL reads it.
 */
using System;
using System.Collections;
using Data.SpellPlate;
using ZalreRen;
using System.Collections.Generic;
using CommFun;
using CustomCombination;
using static CustomCombination.Data;
using DG.Tweening;
using Data.Common;
using BelraDor;
using ModelClass;
using Scheme;
using UIClass;
using UnityEngine;
using UnityEngine.Networking;
#pragma warning disable CS0109 // The member does not hide an accessible member. The new keyword is not required.
/// <summary>
/// Reached through the static Instance, so a GameManager must sit on an active GameObject before
/// any caller uses GameManager.Instance. Coroutines and DataDownTask components created here belong
/// to that GameObject.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake, and only while still null, so with several GameManagers the first one to
    /// wake stays the instance and the later ones are left running.
    /// </summary>
    public static GameManager Instance;
    
    /// <summary>
    /// Receives the scene data, the edited cabinet, its position and rotation, and the model
    /// groups, in the same order OpenSceneForFCL passes them.
    /// </summary>
    private Action<SceneData, FCL, Vector3, Vector3, List<ModelGroupCtl>> SceneToFCLCallBack;

    /// <summary>
    /// The first GameManager to wake claims Instance. Any later one neither replaces it nor
    /// destroys itself.
    /// </summary>
    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }


    #region 组件加载
    /// <summary>
    /// Resolves an id to a component and opens it. The local config dictionary is tried first. A
    /// miss sends a ReComponent request, and a null reply shows HintInfoView with language entry
    /// "121", formatted with the id and passed 3 as its second argument.
    /// </summary>
    public void OpenBasicComponent(Int64 id)
    {
        // A null here only means the id is not cached locally, and it leads to the API fallback
        // below.
        BasicComponent temp = ConfigDataManger.Instance.GetLocalComponentDicForID(id);
        if (temp != null)
        {
            OpenBasicComponent(temp);
        }
        else
        {
           
            ReComponent re = new ReComponent(id);
            APIRequest.Instance.GetComponentItem(re, (basic) =>
            {
                if (basic != null)
                {
                    OpenBasicComponent(basic);
                }
                else
                {
                    // HintInfoView is the only feedback on this path when the server has no
                    // component for the id.
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(string.Format(MultilingualManage.Instance.GetLanguageValueForID("121"),id),3);
                    });
                }
            });
        }
    }
    /// <summary>
    /// Dispatches on the classify type that ConfigDataManger derives from the component's
    /// catalogue. A null component does nothing. For every other input curBC is set before the
    /// switch, so even types that open nothing (None, 材质) still become the current component.
    /// </summary>
    public void OpenBasicComponent(BasicComponent temp)
    {
        if (temp != null)
        {
            
            ConfigDataManger.Instance.curBC = temp;
            Config.Catalogue cg = ConfigDataManger.Instance.GetCatalogueForID(temp.cid);
            ModelClass.ClassifyType type = ConfigDataManger.Instance.GetClassifyTypeForCatalogue(cg);
            switch (type)
            {
                // 场景 reads the component's JSON as SceneData and opens it in EditorView.
                case ModelClass.ClassifyType.场景:
                    OnClickScene(temp);
                    break;
                // None and 材质 open nothing and leave any LoadingView as it is.
                case ModelClass.ClassifyType.None:
                case ModelClass.ClassifyType.材质:
                    break;
                // 异形拼板 reads the JSON as CSpellPlateSave and opens the spell-plate editor.
                case ModelClass.ClassifyType.异形拼板:
                    OnClickSpellPlate(temp);
                    break;
                case ModelClass.ClassifyType.纹理:
                    // 纹理 skips DataPool. FullScreenView gets the local output path of the
                    // component file and the remote URL built from storage_path.
                    UIMgr.Instance.Open("FullScreenView", false, (fullScreenViewObj) =>
                    {
                        fullScreenViewObj.GetComponent<FullScreenView>().Init(null,
                            CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(temp)),
                            CommFun.CommFuns.GetUrlForFileName(temp.storage_path));
                    });
                    break;
                // 模型, 列柜 and 移门DIY share one viewer. The type is passed on so ModelShowView can
                // tell them apart.
                case ModelClass.ClassifyType.模型:
                case ModelClass.ClassifyType.列柜:
                case ModelClass.ClassifyType.移门DIY:
                    UIMgr.Instance.HideAllPage();
                    UIMgr.Instance.Open("ModelShowView", false, (obj1) =>
                    {
                        obj1.GetComponent<ModelShowView>().Init(temp, type);
                    });
                    break;
                // 整柜 goes through OnClickFCL, which opens the cabinet in FCLDesignView without a
                // size, so the scale stays at one.
                case ModelClass.ClassifyType.整柜:
                    OnClickFCL(temp);
                    break;
                // 造型 goes to EditorCustom, which opens the plane editor for the component's saved
                // plane.
                case ModelClass.ClassifyType.造型:
                    EditorCustom(temp);
                    break;
                // Listed types and any type not named above close LoadingView and log an error, so
                // the user is not left on the loading screen.
                case ModelClass.ClassifyType.配色包:
                case ModelClass.ClassifyType.规则:
                case ModelClass.ClassifyType.风格包:
                default:
                    UIMgr.Instance.Close("LoadingView");
                    Debug.LogError("未处理当前数据类型");
                    break;
            }
        }
    }
    
    
    /// <summary>
    /// Opens the 造型 editor. A null component starts a new layout: CustomSizeView first, then
    /// CustomWallView initialised with 4000 and 2800. Otherwise DataPool checks the component's
    /// file, and it is read as CustomCombinationPlaneData and opened with InitPlane.
    /// </summary>
    private void EditorCustom(BasicComponent com)
    {
        if (com == null)
        {
            UIMgr.Instance.Open("CustomSizeView", false, (obj1) =>
            {
                // HideAllPage runs inside the size view's open callback, so pages are hidden only
                // after CustomSizeView exists, and before CustomWallView is opened.
                UIMgr.Instance.HideAllPage();
                //尺寸设置完成直接打开默认吨位
                UIMgr.Instance.Open("CustomWallView", false, (obj2) =>
                {
                    // LoadingView is closed only once the wall view has opened, which keeps the
                    // loading screen up between the two opens.
                    UIMgr.Instance.Close("LoadingView");
                    obj2.GetComponent<CustomWallView>().Init(4000, 2800);
                });
            });

        }
        else
        {
            // The second argument true is passed on every DataPool.CheckData call in this class.
            // The callback gets whether the component's file is ready.
            DataPool.Instance.CheckData(com, true, (isOk) =>
            {
                // LoadingView is closed before the result is looked at, so a failed check or the
                // early return below also clears it.
                UIMgr.Instance.Close("LoadingView");
                if (isOk)
                {
                    CustomCombinationPlaneData invokeData =
                     CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(com))).ConvertClass<CustomCombinationPlaneData>();

                    // A plane file without plane or pol data returns quietly: LoadingView is
                    // already closed and no page has been hidden yet, so the user stays where they
                    // were.
                    if (invokeData == null || invokeData.plane == null || invokeData.pol == null)
                    {
                        return;
                    }
                    
                    // Pages are hidden only after the data proved usable. ActionOnUIClose below
                    // brings them back with ShowAllHide when the editor closes.
                    UIMgr.Instance.HideAllPage();
                  UIMgr.Instance.Open("EditorView", false, (obj1) =>
                   {
                       EditorView view = obj1.GetComponent<EditorView>();
                       if (view != null)
                       {
                           // Every EditorView opened here gets a close action that restores the
                           // pages hidden before it. Without it, closing the editor would leave
                           // the hidden pages hidden.
                           view.ActionOnUIClose = () =>
                           {

                               UIMgr.Instance.ShowAllHide();
                           };
                           // FPoint2.Conversion turns the stored pol data into the form InitPlane
                           // expects. belong_type is stored as a number and cast to
                           // CustomCombinationBelongType.
                           view.InitPlane(invokeData.plane, FPoint2.Conversion(invokeData.pol), com,
                               (CustomCombinationBelongType)invokeData.belong_type);
                       }
                   });
                }

            });
        }


    }
    #endregion

    #region 组件打开界面

    /// <summary>
    /// Opens a loaded scene in EditorView. The component's catalogue becomes curHouseCatalogue
    /// before the view opens.
    /// </summary>
    void OpenSceneDesign(BasicComponent temp, SceneData fcl, bool useTrue = true)
    {
        ConfigDataManger.Instance.curHouseCatalogue = ConfigDataManger.Instance.GetCatalogueForID(temp.cid);

        Debug.Log("打开场景方案:" + temp.name);
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("EditorView", false, (obj1) =>
        {
            EditorView view = obj1.GetComponent<EditorView>();
            if (view != null)
            {
                view.ActionOnUIClose = () =>
                {

                    UIMgr.Instance.ShowAllHide();
                };
                // InitScene gets both the scene data and its component. OpenSchemeForJson calls it
                // with a null component for scenes that arrive as raw JSON.
                view.InitScene(fcl,temp);
            }
        });
    }
   
    /// <summary>
    /// Same flow as OpenSceneDesign, but for a custom plane: curHouseCatalogue is set, pages are
    /// hidden, and EditorView is opened with InitPlane.
    /// </summary>
    void OpenCustomPlaneDesign(BasicComponent temp,CustomCombinationPlaneData data, bool useTrue = true)
    {
        ConfigDataManger.Instance.curHouseCatalogue = ConfigDataManger.Instance.GetCatalogueForID(temp.cid);

        Debug.Log("打开场景方案:" + temp.name);
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("EditorView", false, (obj1) =>
        {
            EditorView view = obj1.GetComponent<EditorView>();
            if (view != null)
            {
                view.ActionOnUIClose = () =>
                {

                    UIMgr.Instance.ShowAllHide();
                };
                view.InitPlane(data.plane, FPoint2.Conversion(data.pol),temp, (CustomCombinationBelongType)data.belong_type);
            }
        });
    }
    #endregion

    #region 点击打开组件

    /// <summary>
    /// Runs the callback after a DOTween delayed call of time seconds, one second by default. The
    /// callback is invoked without a null check.
    /// </summary>
    public void WaitTime(Action CallBack,float time = 1f)
    {
       DOVirtual.DelayedCall(time, () =>
        {
            CallBack();
        });
    }

    /// <summary>
    /// Runs the callback at the end of the current frame. The coroutine belongs to this component,
    /// so destroying or deactivating its GameObject first stops it and the callback never runs.
    /// </summary>
    public void WaitAFrame(Action CallBack)
    {
        StartCoroutine(_WaitAFrame(CallBack));
    }

    IEnumerator _WaitAFrame(Action CallBack)
    {
        yield return new WaitForEndOfFrame();
        CallBack();
    }
    /// <summary>
    /// Opens a scene component. LoadingView is opened with language entry "140". A DOTween delay of
    /// 0.1 s then defers the DataPool check and the JSON read, so the loading view is requested
    /// before that work starts.
    /// </summary>
    public void OnClickScene(BasicComponent temp, SceneData _data = null)
    {
        if (temp == null)
        {
            Debug.Log("数据为空");
            return;
        }
        UIMgr.Instance.Open("LoadingView", false, obj =>
        {
            obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
        });
       DOVirtual.DelayedCall(0.1f,()=>
        {
            DataPool.Instance.CheckData(temp, true, (isOk) =>
            {
                if (isOk)
                {
                    // ReadJson reads the local file that DataPool just checked, and ConvertClass
                    // turns the text into SceneData.
                    SceneData scene =
                        CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(temp))).ConvertClass<SceneData>();
                    OpenSceneDesign(temp, scene);
                }
                // Unlike OnClickCustomPlane and OnClickFCL, LoadingView is closed after the open
                // is started, and on both outcomes of the check.
                UIMgr.Instance.Close("LoadingView");
            });
        });
    }
    /// <summary>
    /// Same load sequence as OnClickScene, for spell-plate data. A null CSpellPlateSave is ignored
    /// inside OpenSpellPlateDesign.
    /// </summary>
    public void OnClickSpellPlate(BasicComponent temp)
    {
        if (temp == null)
        {
            Debug.Log("数据为空");
            return;
        }
        UIMgr.Instance.Open("LoadingView", false, obj =>
        {
            obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
        });
        DOVirtual.DelayedCall(0.1f,()=>
        {
            DataPool.Instance.CheckData(temp, true, (isOk) =>
            {
                if (isOk)
                {
                    CSpellPlateSave fcl =
                        CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(temp))).ConvertClass<CSpellPlateSave>();
                    OpenSpellPlateDesign(temp, fcl);
                }
                UIMgr.Instance.Close("LoadingView");
            });
        });
    }

    /// <summary>
    /// Same load sequence for a custom plane, except that LoadingView is closed as soon as the
    /// check returns and a null parse returns without opening anything.
    /// </summary>
    public void OnClickCustomPlane(BasicComponent temp, CustomCombinationPlaneData _data = null)
    {
        if (temp == null)
        {
            Debug.Log("数据为空");
            return;
        }


        UIMgr.Instance.Open("LoadingView", false, obj =>
        {
            obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
        });
        DOVirtual.DelayedCall(0.1f, () =>
        {
            DataPool.Instance.CheckData(temp, true, (isOK) =>
            {
                UIMgr.Instance.Close("LoadingView");
                if (isOK)
                {
                    CustomCombinationPlaneData scene =
                        CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(temp))).ConvertClass<CustomCombinationPlaneData>();
                    // Only a null result stops here. A plane parsed without its plane or pol data
                    // still reaches OpenCustomPlaneDesign.
                    if (scene == null)
                    {
                        return;
                    }

                    OpenCustomPlaneDesign(temp, scene);
                }
            });
        });
    }
    #endregion

    #region 分享

    /// <summary>
    /// Builds a new locally owned component. Its id is the negated current timestamp, and it names
    /// the asset paths. For example, a timestamp of 1000 gives id -1000, thumbnail
    /// "Component/-1000_Thumbnail.png" and storage path "Component/-1000_Path.png". Two calls in
    /// the same timestamp unit produce the same id.
    /// </summary>
    public BelraDor.BasicComponent GetNewBasicComponent(string _name, Int64 cid, ProjectInfo info = null)
    {
        Int64 timeValue = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);
        BasicComponent temp = new BasicComponent();
        temp.id = -timeValue;
        temp.name = _name;
        temp.add_time = timeValue;
        temp.update_time = timeValue;
        temp.cid = cid;
        // mode -1 and owner true are written into every component this method creates.
        temp.mode = -1;
        temp.owner = true;
        temp.thumbnail = "Component/" + temp.id + "_Thumbnail.png";
        temp.storage_path = "Component/" + temp.id + "_Path.png";

        // Delivery time and customer details are copied from the project only when it is given,
        // and info.customer is then read without a null check.
        if (info != null)
        {
            temp.install_date = info.deliveryTime;
            temp.customer_id = info.customer.id;
            temp.customer_name = info.customer.name;
            temp.phone = info.customer.phone;
            temp.address = info.customer.address;
        }
        return temp;
    }

    /// <summary>
    /// Starts Unity's unload of unused assets without waiting on the returned AsyncOperation, then
    /// forces a garbage collection and waits for pending finalizers.
    /// </summary>
    void ReleaseUnusedMemory()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
    /// <summary>
    /// Shares a list of components. PopupWindowManage collects the share data, and it is posted as
    /// a ShareBatchReq. On success the shared URL is shown, and on Android and iOS it is also
    /// handed to the native share SDK, titled with the user's full name and the first component's
    /// name.
    /// </summary>
    public void Share(List<BasicComponent> bcs)
    {
        // Memory is released even when the list turns out to be null or empty.
        ReleaseUnusedMemory();
        if (bcs == null || bcs.Count == 0)
        {
            return ;
        }

        PopupWindowManage.Instance.GetShareInfo(bcs, (shareData) =>
        {
            if (shareData == null)
            {
                Debug.Log("分享数据为空！");
                return; 
            }
            
            APIRequest.Instance.APIRequestForJson<ShareBatchData,ShareBatchReq>("http://v2.api.sharedesign.example/share/createMultiShareRequest",
                shareData,
                (isOK, data) =>
            {

                // On failure only an error is logged; no view opens.
                if (!isOK)
                {
                    Debug.LogError("返回数据为空！");
                    return;
                }

                switch (Application.platform)
                {
                    // Android passes the remote URL of the thumbnail the server returned.
                    case RuntimePlatform.Android:
                    {
                        UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                        {
                            showUrlView.GetComponent<ShowUrlView>().SetInit(data.shared_url);
                            // The native share call waits 0.3 s after ShowUrlView has opened, so
                            // the URL view is in place first.
                            DOVirtual.DelayedCall(0.3f, () =>
                            {
                                SDKCall.instance.ShareWebLink(
                                    ConfigDataManger.Instance.userInfoStatus.info.fullname,
                                    bcs[0].name, 
                                    data.shared_url,
                                    CommFun.CommFuns.GetUrlForFileName(data.thumbnail));

                            });
                        });
                    }
                        break;
                    // iOS passes the local thumbnail path of the first component, not the server's
                    // thumbnail.
                    case RuntimePlatform.IPhonePlayer:
                    {
                        UIMgr.Instance.Open("ShowUrlView", false, (showUrlView) =>
                        {
                            showUrlView.GetComponent<ShowUrlView>().SetInit(data.shared_url);
                            DOVirtual.DelayedCall(0.3f, () =>
                            {
                                SDKCall.instance.ShareWebLinkIOS(ConfigDataManger.Instance.userInfoStatus.info.fullname, bcs[0].name, data.shared_url,
                                    CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(bcs[0])));
                            });
                        });
                    }
                        break;
                    // Other platforms only show the URL.
                    default:
                        UIMgr.Instance.Open("ShowUrlView", false,
                            (showUrlView) => { showUrlView.GetComponent<ShowUrlView>().SetInit(data.shared_url);});
                        break;
                }
            },null,true);
        });
    }

    /// <summary>
    /// Opens a shared scheme by id. The web scheme info is requested. A user who is not logged in
    /// is given the scheme's components and materials locally and then gets the preview path. A
    /// logged-in user gets the normal editing path. A missing reply or missing data closes
    /// LoadingView.
    /// </summary>
    public void OpenShared(Int64 id)
    {

        
        Dictionary<string, string> temp = new Dictionary<string, string>();
        temp.Add("id",id.ToString());

        APIRequest.Instance.GetWebSchemeInfo(temp,  (_schemeInfo) =>
        {
            if (_schemeInfo != null && _schemeInfo.data != null)
            {
                // components is read without a null check, so a reply without a component list
                // throws here.
                if (!ConfigDataManger.Instance.isAlreadyLogin)
                {
                    List<BasicComponent> _allBC = new List<BasicComponent>();
                    if (_schemeInfo.components.Count > 0)
                    {
                        _allBC.AddRange(_schemeInfo.components);
                    }
                    // InitComponent and MaterialManager.Init(true) prepare the components and
                    // materials before the scheme's own data is checked.
                    ConfigDataManger.Instance.InitComponent(_allBC);
                    MaterialManager.Instance.Init(true);
                    // OpenSharedForLogin runs once the check completes, whatever isOK is.
                    DataPool.Instance.CheckData(_schemeInfo.data, true, (isOK) =>
                    {
                        OpenSharedForLogin(_schemeInfo);
                    });
                }
                else
                {
                    OpenShared(_schemeInfo);
                }

            }
            else
            {
                UIMgr.Instance.Close("LoadingView");
            }
        });
    }

    /// <summary>
    /// 打开查看方案
    /// </summary>
    /// <param name="jsonData"></param>
    public void OpenSchemeForJson(string jsonData)
    {
        // Parses the JSON twice: once as SchemeDataType to read the type, then as the target
        // class. Type -1 or 0 opens a cabinet in FCLShowView. Type 1 opens a scene in EditorView
        // with no component. Any other type does nothing.
        SchemeDataType temp = jsonData.ConvertClass<SchemeDataType>();
        switch (temp.type)                                                                 
        {
            case -1:
            case 0:
                UIMgr.Instance.HideAllPage();
                var fcl = jsonData.ConvertClass<ModelClass.FCL>();
                // UIDesignCtl.Init runs before FCLShowView opens, as it does before each cabinet
                // view opens in this class.
                UIDesignCtl.Instance.Init();
                UIMgr.Instance.Open("FCLShowView", false, (obj) =>
                {
                    obj.GetComponent<FCLShowView>().AddFCL(null,fcl);
                });
                break;
            case 1:
                var sceneData = jsonData.ConvertClass<SceneData>();
                UIMgr.Instance.HideAllPage();
                UIMgr.Instance.Open("EditorView", false, (obj1) =>
                {
                    EditorView view = obj1.GetComponent<EditorView>();
                    if (view != null)
                    {
                        view.ActionOnUIClose = () =>
                        {

                            UIMgr.Instance.ShowAllHide();
                        };
                        view.InitScene(sceneData,null);
                    }
                });
                break;
        }
    }
    
    /// <summary>
    /// Preview path for viewers who are not logged in. The scheme's JSON is downloaded from the URL
    /// built from storage_path and opened with the LiuLan initialisers, which take the scheme info
    /// instead of a component. A null or empty storage path logs and returns.
    /// </summary>
    public void OpenSharedForLogin(ResWebSchemeInfo  info)
    {
        if (string.IsNullOrEmpty(info.data.storage_path))
        {
            Debug.Log("路径有误！");
            return;
        }
        // AddMissingComponent reuses a DataDownTask already on this GameObject and adds one only
        // if none exists.
        DataDownTask dd = UITools.AddMissingComponent<DataDownTask>(gameObject);
        string jsonFilePath = CommFun.CommFuns.GetUrlForFileName(info.data.storage_path);
        dd.AddDownItem(jsonFilePath, null,
            (request) =>
            {
                // A null request means the download failed; the else branch only logs the URL.
                if (request!=null)
                {
                    // The text is tried as plane data first. A non-null plane decides the plane
                    // editor before the type field is read.
                    CustomCombinationPlaneData planeDatas = request.downloadHandler.text.ConvertClass<CustomCombinationPlaneData>();
                    if (planeDatas != null && planeDatas.plane != null)
                    {
                        UIMgr.Instance.Open("LoadingView", false, obj =>
                        {
                            obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
                        });
                        // The same text is parsed again into a second object, and that second
                        // object is what the editor receives.
                        CustomCombinationPlaneData custom = request.downloadHandler.text.ConvertClass<CustomCombinationPlaneData>();
                        
                        DOVirtual.DelayedCall(0.1f, () =>
                        {
                            UIMgr.Instance.HideAllPage();
                            UIMgr.Instance.Open("EditorView", false, (obj1) =>
                            {
                                EditorView view = obj1.GetComponent<EditorView>();
                                if (view != null)
                                {
                                    view.ActionOnUIClose = () =>
                                    {

                                        UIMgr.Instance.ShowAllHide();
                                    };
                                    view.InitPlaneLiuLan(custom.plane, FPoint2.Conversion(custom.pol)
                                        , info, (CustomCombinationBelongType)custom.belong_type);
                                }
                            });
                            UIMgr.Instance.Close("LoadingView");
                        });
                        
                    }
                    else
                    {
                        // Reached when the text has no plane, so the type field picks the view: -1
                        // or 0 cabinet, 1 scene, 2 plane, 7 model group. Other values open
                        // nothing.
                        SchemeDataType schemeType = request.downloadHandler.text.ConvertClass<SchemeDataType>();
                        switch (schemeType.type)
                        {
                            case -1:
                            case 0:
                                UIMgr.Instance.HideAllPage();
                                var fcl = request.downloadHandler.text.ConvertClass<ModelClass.FCL>();
                                UIDesignCtl.Instance.Init();
                                UIMgr.Instance.Open("FCLShowView", false, (obj) =>
                                {
                                    obj.GetComponent<FCLShowView>().AddFCL(info,fcl);
                                });
                                break;
                            case 1:
                                // Types 1, 2 and 7 show LoadingView and defer the page switch by
                                // 0.1 s, then close LoadingView after requesting the new view.
                                UIMgr.Instance.Open("LoadingView", false, obj =>
                                {
                                    obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
                                });
                                var sceneData = request.downloadHandler.text.ConvertClass<SceneData>();
                                DOVirtual.DelayedCall(0.1f, () =>
                                {
                                    UIMgr.Instance.HideAllPage();
                                    UIMgr.Instance.Open("EditorView", false, (obj1) =>
                                    {
                                        EditorView view = obj1.GetComponent<EditorView>();
                                        if (view != null)
                                        {
                                            view.ActionOnUIClose = () =>
                                            {

                                                UIMgr.Instance.ShowAllHide();
                                            };
                                            view.InitSceneLiuLan(sceneData, info);
                                        }
                                    });
                                    
                                    UIMgr.Instance.Close("LoadingView");
                                });
                                
                                break;
                            case 2:
                                UIMgr.Instance.Open("LoadingView", false, obj =>
                                {
                                    obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
                                });
                                var planeData = request.downloadHandler.text.ConvertClass<CustomCombinationPlaneData>();
                                DOVirtual.DelayedCall(0.1f,()=>
                                {
                                    UIMgr.Instance.HideAllPage();
                                    UIMgr.Instance.Open("EditorView", false, (obj1) =>
                                    {
                                        EditorView view = obj1.GetComponent<EditorView>();
                                        if (view != null)
                                        {
                                            view.ActionOnUIClose = () =>
                                            {

                                                UIMgr.Instance.ShowAllHide();
                                            };
                                            view.InitPlaneLiuLan(planeData.plane, FPoint2.Conversion(planeData.pol) 
                                                , info, (CustomCombinationBelongType)planeData.belong_type);
                                        }
                                    });
                                    UIMgr.Instance.Close("LoadingView");
                                });
                                break;
                            // Type 7 opens ModelShowView with the scheme info as 模型, with false as
                            // its last argument.
                            case 7:
                                UIMgr.Instance.Open("LoadingView", false, obj =>
                                {
                                    obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
                                });
                                var modelEditData = request.downloadHandler.text.ConvertClass<ModelClass.ModelEdit>();
                                DOVirtual.DelayedCall(0.1f,()=>
                                {
                                    UIMgr.Instance.HideAllPage();
                                    UIMgr.Instance.Open("ModelShowView", false, (obj1) =>
                                    {
                                        obj1.GetComponent<ModelShowView>().Init(info, ClassifyType.模型,false);
                                    });
                                    UIMgr.Instance.Close("LoadingView");
                                });
                                break;
                        }

                    }
                }
                else
                {
                    Debug.Log("制定路径资源无法加载:" + jsonFilePath);
                }
            });
        
    }
    /// <summary>
    /// Logged-in path for a shared scheme. The JSON is downloaded as in OpenSharedForLogin, but
    /// instead of opening preview views it hands info.data to the OnClick methods. Those run their
    /// own DataPool check and read the component's local file.
    /// </summary>
    public void OpenShared(ResWebSchemeInfo info)
    {
        if (string.IsNullOrEmpty(info.data.storage_path))
        {
            Debug.Log("路径有误！");
            return;
        }
        DataDownTask dd = UITools.AddMissingComponent<DataDownTask>(gameObject);
        string jsonFilePath = CommFun.CommFuns.GetUrlForFileName(info.data.storage_path);
          dd.AddDownItem(jsonFilePath, null,
              (request) =>
              {
                  if (request!=null)
                  {
                      CustomCombinationPlaneData planeData = request.downloadHandler.text.ConvertClass<CustomCombinationPlaneData>();
                      // Same test as the preview path: any plane data goes to the custom plane
                      // editor, and only the remaining text is dispatched on its type.
                      if (planeData != null && planeData.plane != null)
                      {
                          OnClickCustomPlane(info.data,planeData);
                      }
                      else
                      {
                          SchemeDataType schemeType = request.downloadHandler.text.ConvertClass<SchemeDataType>();
                        switch (schemeType.type)
                        {
                            case -1:
                            case 0:
                                var fcl = request.downloadHandler.text.ConvertClass<ModelClass.FCL>();
                                // The parsed cabinet is passed as _fcl, and the size is null so
                                // OpenFCLDesign keeps a scale of one.
                                OnClickFCL(info.data, null,fcl);
                                break;
                            case 1:
                                var sceneData = request.downloadHandler.text.ConvertClass<SceneData>();
                                OnClickScene(info.data,sceneData);
                                break;
                            case 2:
                                var planeDatas = request.downloadHandler.text.ConvertClass<CustomCombinationPlaneData>();
                                OnClickCustomPlane(info.data,planeDatas);
                                break;
                            // Type 7 is the only case handled here without an OnClick method; it
                            // opens ModelShowView directly and closes LoadingView.
                            case 7:
                                Debug.Log("分享模型组");
                                var modelEditData =  request.downloadHandler.text.ConvertClass<ModelClass.ModelEdit>();
                                UIMgr.Instance.HideAllPage();
                                UIMgr.Instance.Open("ModelShowView", false,(obj1) =>
                                {
                                    obj1.GetComponent<ModelShowView>().Init(info,ClassifyType.模型, false);
                                });
                                UIMgr.Instance.Close("LoadingView");
                                break;
                        }
                      }
                  
                  }
                  else
                  {
                      Debug.Log("制定路径资源无法加载:" + jsonFilePath);
                  }
              });
        
    }

    /// <summary>
    /// Opens a cabinet component. Unlike the other OnClick methods there is no 0.1 s delay and no
    /// loading text. LoadingView closes as soon as the check returns, and a null parse opens
    /// nothing. size is forwarded to OpenFCLDesign to scale the cabinet.
    /// </summary>
    public void OnClickFCL(BasicComponent temp, Vector3? size = null,FCL _fcl = null)
    {
        if (temp == null)
        {
            Debug.Log("数据为空");
            return;
        }
        UIMgr.Instance.Open("LoadingView", false);
        DataPool.Instance.CheckData(temp, true, (isOK) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (isOK)
            {
                FCL data =CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(temp)))
                    .ConvertClass<FCL>();
                if (data != null)
                {
                    OpenFCLDesign(temp, data, size);
                }
            }
        });
    }


    /// <summary>
    /// 兼容旧底柜 把各个侧面的frame 结合在一起
    /// </summary>
    /// <param name="fcl"></param>
   public void ComplementFCLNew(ref ModelClass.FCL fcl)
    {
        // Brings a version 1 cabinet into the side layout. It fills in a missing frame depth
        // offset and adds a Left, Right, Back or Down side built from the frame's size whenever
        // that direction is missing. A null cabinet is left alone.
        if (fcl == null)
            return;

        // A localP_z of 0 is taken as unset and becomes half the width minus the thickness. For
        // example, width 600 and thickness 18 give 282, and the room box shell is moved by the
        // same 282 along z. roomBox.shellComponent is used without a null check.
        if (fcl.frames != null && fcl.frames.localP_z == 0)
        {
            fcl.frames.localP_z = fcl.frames.zoomWidth / 2 - fcl.frames.zoomThick;
            if (fcl.roomBox != null)
            {
                fcl.roomBox.shellComponent.localP_z += fcl.frames.localP_z;
            }
        }
        
        if (fcl.fCLSides != null)
        {
            // Maps each parsed direction to its frame. A direction given twice makes
            // Dictionary.Add throw.
            Dictionary<SchemeDirection, ComponentModel> forDic = new Dictionary<SchemeDirection, ComponentModel>();

            foreach (var itemSide in fcl.fCLSides)
            {
                SchemeDirection temp = SchemeDirection.None;

                // Enum.TryParse is case-sensitive here, so a direction string whose case differs
                // from the enum name counts as None and is skipped. The side is then generated
                // again below.
                if (!Enum.TryParse(itemSide.direction, out temp))
                {
                    temp = SchemeDirection.None; 
                }
            
                if(temp != SchemeDirection.None)
                    forDic.Add(temp,itemSide.frames);
            }

            #region 为空的边，生成构造
            // A new Left side spans (localP_z + thickness) * 2 and the frame height, rotated -90°
            // about Y. With 282 and 18 that is 600, the frame width. The component width rounds
            // before doubling while the UI size does not: 282.5 + 18 = 300.5 gives a UI width of
            // 601 but a component width of 600, since Mathf.RoundToInt takes the even 300.
            if (!forDic.ContainsKey(SchemeDirection.Left)) 
            {
                ModelClass.FCLSide tmp = new FCLSide();
                tmp.direction = SchemeDirection.Left.ToString();
                UIDesignBase tmpUI = new UIDesignBase();
                    
                ComponentModel cpTmp = new ComponentModel();
                tmpUI.RectTransfromData = new RectTransfromData();
                tmpUI.RectTransfromData.SetPos(new Vector3(0, 0, 0));
                tmpUI.RectTransfromData.SetRotation(new Vector3(0, -90, 0));
                Vector2 size  = new Vector2((fcl.frames.localP_z + fcl.frames.zoomThick) * 2, fcl.frames.zoomHigh);
                tmpUI.RectTransfromData.SetSize(size); 
                tmp.uiRoot = tmpUI;
    
                cpTmp.zoomWidth = Mathf.RoundToInt(fcl.frames.localP_z + fcl.frames.zoomThick) * 2;
                cpTmp.zoomHigh = fcl.frames.zoomHigh;
                cpTmp.zoomThick = fcl.frames.zoomThick;
                cpTmp.localR_y = -90;
                tmp.frames = cpTmp;
                    
                fcl.fCLSides.Add(tmp);
            }
    
            // The Right side mirrors the Left side with a +90° Y rotation and the same size and
            // rounding.
            if (!forDic.ContainsKey(SchemeDirection.Right))
            {
                ModelClass.FCLSide tmp = new FCLSide();
                tmp.direction = SchemeDirection.Right.ToString();
                UIDesignBase tmpUI = new UIDesignBase();
                    
                ComponentModel cpTmp = new ComponentModel();
                tmpUI.RectTransfromData = new RectTransfromData();
                tmpUI.RectTransfromData.SetPos(new Vector3(0, 0, 0));
                tmpUI.RectTransfromData.SetRotation(new Vector3(0, 90, 0));
                               
                 Vector2 size  = new Vector2((fcl.frames.localP_z + fcl.frames.zoomThick) * 2, fcl.frames.zoomHigh);
                tmpUI.RectTransfromData.SetSize(size); 
                tmp.uiRoot = tmpUI;
   
                cpTmp.zoomWidth = Mathf.RoundToInt(fcl.frames.localP_z + fcl.frames.zoomThick) * 2;
                cpTmp.zoomHigh = fcl.frames.zoomHigh;
                cpTmp.zoomThick = fcl.frames.zoomThick;
                cpTmp.localR_y = 90;
                tmp.frames = cpTmp;
                    
                fcl.fCLSides.Add(tmp);
            }
    
            // The Back side takes the full frame width and height, rotated 180° about Y.
            if (!forDic.ContainsKey(SchemeDirection.Back))
            {
                ModelClass.FCLSide tmp = new FCLSide();
                tmp.direction = SchemeDirection.Back.ToString();
                UIDesignBase tmpUI = new UIDesignBase();
                    
                ComponentModel cpTmp = new ComponentModel();
                
                Vector2 size  = new Vector2(fcl.frames.zoomWidth, fcl.frames.zoomHigh);
                tmpUI.RectTransfromData = new RectTransfromData();
                tmpUI.RectTransfromData.SetPos(new Vector3(0, 0, 0));
                tmpUI.RectTransfromData.SetRotation(new Vector3(0, 180, 0));
                tmpUI.RectTransfromData.SetSize(size);
                tmp.uiRoot = tmpUI;
    
                cpTmp.zoomWidth = fcl.frames.zoomWidth;
                cpTmp.zoomHigh = fcl.frames.zoomHigh;
                cpTmp.zoomThick = fcl.frames.zoomThick;
                cpTmp.localR_y = 180;
                tmp.frames = cpTmp;
                    
                fcl.fCLSides.Add(tmp);
            }
            // The Down side is a square zoomWidth by zoomWidth panel with a fixed thickness of
            // 450. It sits at y 450 and z -zoomWidth/2, rotated 90° about X. Its zoomHigh stores
            // the width, which OpenFCLDesign later reads as the depth.
            if (!forDic.ContainsKey(SchemeDirection.Down))
            {
                ModelClass.FCLSide tmp = new FCLSide();
                tmp.direction = SchemeDirection.Down.ToString();
                UIDesignBase tmpUI = new UIDesignBase();
                    
                ComponentModel cpTmp = new ComponentModel();
                tmpUI.RectTransfromData = new RectTransfromData();
                tmpUI.RectTransfromData.SetPos(new Vector3(0,450 ,-fcl.frames.zoomWidth/ 2f));
                tmpUI.RectTransfromData.SetRotation(new Vector3(90, 0, 0));
                Vector2 size  = new Vector2(fcl.frames.zoomWidth, fcl.frames.zoomWidth);
                tmpUI.RectTransfromData.SetSize(size);
                tmp.uiRoot = tmpUI;
    
                cpTmp.zoomWidth = fcl.frames.zoomWidth;
                cpTmp.zoomHigh = fcl.frames.zoomWidth;
                cpTmp.zoomThick = 450;
                cpTmp.localR_x = 90;
                cpTmp.localP_z = -fcl.frames.zoomWidth/ 2;
                cpTmp.localP_y = 450;
                tmp.frames = cpTmp;
                    
                fcl.fCLSides.Add(tmp);
            }

            #endregion
        }
    }

   
    /// <summary>
    /// Opens a cabinet in FCLDesignView. The catalogue is recorded first, then an optional target
    /// size is turned into a per-axis scale. After that, version 1 data is completed, the view is
    /// opened, the cabinet is added through FCLDesignCrl.Instance, and an undo snapshot is saved.
    /// </summary>
    void OpenFCLDesign(BelraDor.BasicComponent temp, ModelClass.FCL fcl, Vector3? size = null, bool useTrue = true)
    {
        ConfigDataManger.Instance.curFCLCatalogue = ConfigDataManger.Instance.GetCatalogueForID(temp.cid);
        UIMgr.Instance.HideAllPage();
        {
            Vector3 scale = Vector3.one;
            if (size!=null)
            {
                // The component's width, height and depth are the reference size unless the
                // cabinet data supplies a better one below.
                Vector3 fclVector3 = new Vector3(temp.width, temp.height, temp.depth);
                // A target depth uses the Down side's width, the frame height and the Down side's
                // zoomHigh as depth. Without a Down side the component's size stays. Without a
                // target depth, the frame's width, height and thickness are used.
                if (size.Value.z > 0)
                {
                    foreach (var side in fcl.fCLSides)
                    {
                        if (side.direction == SchemeDirection.Down.ToString())
                        {
                            fclVector3 = new Vector3(side.frames.zoomWidth, fcl.frames.zoomHigh, side.frames.zoomHigh);
                            break;
                        }
                    }
                }
                else
                {
                    fclVector3 = new Vector3(fcl.frames.zoomWidth, fcl.frames.zoomHigh, fcl.frames.zoomThick);
                }
                Debug.Log("size=" +size +" fclSize="+ fclVector3);
                        // Each axis is scaled only when both the reference and the target are
                        // positive, otherwise it stays 1. For example, target (1200, 2400, 600)
                        // against reference (600, 2400, 600) gives (2, 1, 1).
                        scale = new Vector3(
                            fclVector3.x > 0 && size.Value.x > 0 ? size.Value.x * 1f / fclVector3.x : 1,
                            fclVector3.y > 0 && size.Value.y > 0 ? size.Value.y * 1f / fclVector3.y : 1,
                            fclVector3.z > 0 && size.Value.z > 0 ? size.Value.z * 1f / fclVector3.z : 1);
            }
            // The scale above is worked out before ComplementFCLNew adds sides, so a version 1
            // cabinet without a Down side is scaled against the component's size.
            switch (fcl.version)
            {
                case 1:
                    ComplementFCLNew(ref fcl);
                    break;
                case 2:
                    break;
            }

            UIDesignCtl.Instance.Init();
            // The open is requested with no callback, and AddFCL goes straight to
            // FCLDesignCrl.Instance right after the request.
            UIMgr.Instance.Open("FCLDesignView", false, null);
            FCLDesignCrl.Instance.AddFCL(temp, fcl, scale, useTrue);
            // The undo snapshot is taken after the cabinet is added, with the component and no
            // scene.
            ModelConvertJson.SaveUndoInfo(temp, null);
        }
    }
    
    
    /// <summary>
    /// 打开底柜进入场景
    /// </summary>
    /// <param name="fcl"></param>
    /// <param name="sceneData"></param>
    /// <param name="sceneConfig"></param>
    /// <param name="CallBack"></param>
   public void OpenFCLForScene(ModelClass.FCL fcl, SceneData sceneData,BasicComponent sceneConfig, Action<SceneData,ModelClass.FCL,Vector3,Vector3,List<ModelGroupCtl>> CallBack,CameraData cameraData = null,List<ModelGroupCtl> fclMGCs = null)
   {
       // When the ark space can be measured, the frame is resized to the total size before the
       // view uses its position and rotation.
       if (fcl!=null)
       {
            SpaceInfo info = fcl.GetAllArkSpace();
            if (info != null)
            {
                Debug.Log($"{fcl.frames.GetSize.ToString()}柜子总尺寸={info.Size.ToString()}");
               
                fcl.frames.SetSize(info.Size);
            }
       }
       // The callback is stored so that OpenSceneForFCL returns the edited cabinet to the scene
       // that opened it. It stays set until the three-argument overload clears it.
       SceneToFCLCallBack = CallBack;
      
       UIDesignCtl.Instance.Init();
       UIMgr.Instance.Open("FCLDesignView", false, (obj) =>
       {
           _OpenFCLForScene(obj, fcl,sceneData,sceneConfig,cameraData,fclMGCs);
       });
   }

   /// <summary>
   /// Starts the opened FCLDesignView with the scene and the frame's position and rotation. It then
   /// adds the cabinet at unit scale with the scene's camera data and model groups. The frame's
   /// position and rotation are stored in a DZGInfo and saved with the scene in the undo snapshot.
   /// </summary>
   private void _OpenFCLForScene(GameObject obj, ModelClass.FCL fcl, SceneData sceneData, BasicComponent sceneConfig, CameraData cameraData = null,List<ModelGroupCtl> fclMGCs = null)
   {
       obj.GetComponent<FCLDesignView>().Init(sceneData, sceneConfig, fcl.frames.GetPos,fcl.frames.GetRot);
       obj.GetComponent<FCLDesignCrl>().AddFCL(null, fcl,Vector3.one,true,0,cameraData,fclMGCs);
       
       Config.DZGInfo dz = new Config.DZGInfo();
       dz.SetPos(fcl.frames.GetPos);
       dz.SetRot(fcl.frames.GetRot);
      
       ModelConvertJson.SaveUndoInfo(null,null,sceneConfig,sceneData,dz);
   }

   /// <summary>
    /// 从场景进入底柜
    /// </summary>
    /// <param name="fcl"></param>
    /// <param name="sceneData"></param>
    /// <param name="fclConfig"></param>
    public void OpenFCLForScene(ModelClass.FCL fcl, SceneData sceneData, BasicComponent fclConfig)
    {
        // A null fcl opens nothing. This overload clears SceneToFCLCallBack, so OpenSceneForFCL
        // opens a new scene editor instead of returning to an earlier scene.
        if (fcl!=null)
        {
            SceneToFCLCallBack = null;
            SpaceInfo info = fcl.GetAllArkSpace();
            if (info!=null)
            {
                Debug.Log($"柜子总尺寸={info.Size.ToString()}");
               
                 fcl.frames.SetSize(info.Size);
            }
            // Unlike the six-argument overload, no camera data or model groups are passed, so the
            // view starts from its own defaults.
            UIDesignCtl.Instance.Init();
            UIMgr.Instance.Open("FCLDesignView", false, (obj) =>
            {
                obj.GetComponent<FCLDesignView>().Init(sceneData, fclConfig, fcl.frames.GetPos,fcl.frames.GetRot);
                obj.GetComponent<FCLDesignCrl>().AddFCL(null, fcl,Vector3.one,true,0);
                
                Config.DZGInfo dz = new Config.DZGInfo();
                dz.SetPos(fcl.frames.GetPos);
                dz.SetRot(fcl.frames.GetRot);
               
                ModelConvertJson.SaveUndoInfo(null,null,fclConfig,sceneData,dz);
            });
        }
    }

    /// <summary>
    /// 保存场景中的底柜并返回场景对象
    /// </summary>
    /// <param name="sceneData"></param>
    /// <param name="fcl"></param>
    /// <param name="fclConfig"></param>
    public void OpenSceneForFCL(SceneData sceneData,ModelClass.FCL fcl, BasicComponent fclConfig,Vector3 _pos,Vector3 _rot,List<ModelGroupCtl> mgcs)
    {
        // Returns the edited cabinet to the stored scene callback when there is one.
        // SceneToFCLCallBack is not cleared here, so repeated calls go back to the same scene.
        if (SceneToFCLCallBack!=null)
        {
            SceneToFCLCallBack.Invoke(sceneData,fcl,_pos,_rot,mgcs);
        }
        else
        {
            // Without a stored callback, a new EditorView rebuilds the scene through
            // InitSceneEditorOK from the scene, the cabinet, its position and rotation, and the
            // model groups. No pages are hidden first.
            UIMgr.Instance.Open("EditorView", false,
                (obj1) =>
                {
                    EditorView view = obj1.GetComponent<EditorView>();
                    if (view != null)
                    {
                        view.ActionOnUIClose = () =>
                        {
                            // This close action calls ShowTopHide(true) instead of the ShowAllHide
                            // used by the other editor opens here.
                            UIMgr.Instance.ShowTopHide(true);
                        };
                        view.InitSceneEditorOK(sceneData, fclConfig, fcl,_pos,_rot,mgcs);
                    }
                });
        }
        

    }

    #endregion



    /// <summary>
    /// Opens saved spell-plate data in EditorView at root level. Null data returns before the
    /// catalogue or the pages are touched.
    /// </summary>
    void OpenSpellPlateDesign(BasicComponent temp, CSpellPlateSave fcl, bool useTrue = true)
    {
        if (fcl == null)
            return;
        
        ConfigDataManger.Instance.curHouseCatalogue = ConfigDataManger.Instance.GetCatalogueForID(temp.cid);
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("EditorView", false, (obj1) =>
        {
            EditorView view = obj1.GetComponent<EditorView>();
            if (view != null)
            {
                view.ActionOnUIClose = () =>
                {

                    UIMgr.Instance.ShowAllHide();
                };
                // The callback passed to InitSpellPlate is empty, so whatever the editor reports
                // back through it is dropped.
                view.InitSpellPlate(fcl.data, temp, d =>{}, EditorWhereInType.e_root);
            }
        });
    }
}
#pragma warning restore CS0109 // The member does not hide an accessible member. The new keyword is not required.
