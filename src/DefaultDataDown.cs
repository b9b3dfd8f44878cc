/*
 * Runs the startup data sync as one chain of callbacks, where each stage starts from the previous
 * request's callback. It loads the user config, asks for confirmation on iOS when no catalogue
 * exists, and queues a DXF template download if needed. It then fetches categories, basic
 * components and backpack components, and queues every missing thumbnail, model or normal-map file
 * into a DataDownTask on the same GameObject. When the downloads end or are skipped, OnFinish
 * prunes local components the server no longer lists and loads layout and enterprise settings
 * before reporting true. A failed request shows a hint and stops the chain without invoking the
 * callback. Init must be called first, because it creates the download queue.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CommFun;
using Config;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 默认数据下载
/// </summary>
public class DefaultDataDown : MonoBehaviour
{
    /// <summary>
    /// Set when a model or normal-map task first reveals the skip button. Thumbnail tasks read it
    /// but never set it.
    /// </summary>
    private bool isSkip = false;
    /// <summary>
    /// One-shot latch for OnFinish. OnFinish can be reached from Skip, from the queue's finish
    /// event and from the empty-queue branch.
    /// </summary>
    private bool isFinish = false;
    public Button btnSkip;
    public Text textProgress;
    public Text texCurrDown;
    public Slider currSliderProgress;
    public Slider allSliderProgress;
    /// <summary>
    /// Created in Init. Skip, Update and every queued task depend on it.
    /// </summary>
    DataDownTask dataDownTask;
    private List<Catalogue> _listCatalogues;
    /// <summary>
    /// Receives true after the enterprise rights request completes, or false when the iOS catalogue
    /// prompt is declined.
    /// </summary>
    private System.Action<bool> CallBack;


    private void Awake()
    {
        // The skip button stays hidden until a download task reports its start through
        // Ac_StartDown.
        btnSkip.onClick.AddListener(Skip);
        btnSkip.gameObject.SetActive(false);
    }
    /// <summary>
    /// 退出
    /// </summary>
    private void Skip()
    {
        // Drops the pending downloads and goes straight to the finish path. If the queue's finish
        // event still fires afterwards, isFinish makes that second OnFinish return at once.
        dataDownTask.DeleteTask();
        OnFinish();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(System.Action<bool> _CallBack)
    {
        CallBack = _CallBack;
        // Run again in CheckComponentUpdate after the category file is rewritten.
        ConfigDataManger.Instance.Init();
        allSliderProgress.onValueChanged.AddListener((value)=>
        {
           // The slider value runs from 0 to 1 and is shown as a whole percent. For example, 0.456
           // becomes 46.
           textProgress.text = Mathf.RoundToInt(value*100)+"";
        });
        dataDownTask = UITools.AddMissingComponent<DataDownTask>(gameObject);
        // Starts the chain: user config, then the update check, then the DXF check, then
        // components.
        GetUserConfig();
    }
    /// <summary>
    /// 获取用户配置
    /// </summary>
    void GetUserConfig()
    {
        if (texCurrDown != null)
        {
            texCurrDown.text = "正在获取用户配置!";
        }
        APIRequest.Instance.APIRequestForJson<System.DBNull, RetDefaultConfig>("http://v2.api.example/User/getConfig", null, (isOK, data) =>
        {
            // On failure only a hint is shown. The chain stops here and CallBack is never invoked.
            if (isOK == false)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("107"), 3);
                });
                return;
            }
            // A successful call with no data is treated as a first run, so a fresh default config
            // is used.
            if (data == null)
            {
                Debug.LogError("第一次打开或者数据丢失！");
                ConfigDataManger.Instance.defaultConfig = new RetDefaultConfig();
            }
            else
            {
                ConfigDataManger.Instance.defaultConfig = data.DeepCopyJson();
            }


            StartCheckUpdate();
        });
    }

    /// <summary>
    /// 开始检查更新(IOS先检查目录是否获取成功)
    /// </summary>
    void StartCheckUpdate()
    {
        if (App.Instance.platform == ZalreRenPlatform.IOS)
        {
            // A null or empty catalogue needs the user's consent before continuing. Accepting runs
            // the DXF check; declining reports false to the caller.
            if (ConfigDataManger.Instance.allCatalogue == null || ConfigDataManger.Instance.allCatalogue.Count == 0)
            {
                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                {
                    obj.gameObject.GetComponent<AffirmFrameView>().SetInit(string.Format(MultilingualManage.Instance.GetLanguageValueForID("68"), 98),
                        (isSucc) =>
                        {
                            if (isSucc)
                            {
                                CheckDXFTemplateUpdate();
                            }
                            else
                            {
                                CallBack?.Invoke(false);
                            }
                        }, 10);
                });
            }
            else
            {
                CheckDXFTemplateUpdate();
            }
        }
        else
        {
            CheckDXFTemplateUpdate();
        }
    }

    /// <summary>
    /// 检查是否更新DXF模板
    /// </summary>
    private void CheckDXFTemplateUpdate()
    {
        // The template is fetched again when no file name is recorded, when the recorded name
        // differs from the name in the current app config's template URL, or when the file is
        // missing on disk. For example, recorded "a.dxf" against a configured ".../b.dxf" triggers
        // a download.
        if (string.IsNullOrEmpty(ConfigDataManger.Instance.systemConfig.dxfTemplatePath)
            || ConfigDataManger.Instance.appConfig.dxf_template.GetFileNameForUrl(true) != ConfigDataManger.Instance.systemConfig.dxfTemplatePath
            || File.Exists(CommFuns.GetFileLoadOutPath("SystemConfig/DXFTemplate.dxf"))==false)
        {
            //删除旧dxf
            Debug.Log("更新CAD模板！");
            // The old file is removed before the task is queued, so the target path is empty for
            // the new download.
            CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath("SystemConfig/DXFTemplate.dxf"));
            DataTackClass itemTask = new DataTackClass(CommFuns.GetUrlForFileName(ConfigDataManger.Instance.appConfig.dxf_template), CommFuns.GetFileLoadOutPath("SystemConfig/DXFTemplate.dxf"), "DXF模板", null, true);
            dataDownTask.AddTask(itemTask);
            // The new file name is recorded and saved only once the download finishes. An
            // interrupted download therefore fails the check again on the next launch.
            itemTask.Ac_Finish = () =>
            {
                ConfigDataManger.Instance.systemConfig.dxfTemplatePath = ConfigDataManger.Instance.appConfig.dxf_template.GetFileNameForUrl(true);
                ConfigDataManger.Instance.SaveSystemConfig();
                allSliderProgress.value = dataDownTask.AllProgress;
            };
        }
        // Runs whether or not a template task was queued. Queued tasks only begin downloading
        // later, in StartDownData, together with the component files.
        CheckComponentUpdate();
    }


    /// <summary>
    /// 检查组件更新
    /// </summary>
    void CheckComponentUpdate()
    {
        ReCategory data = new ReCategory();
        data.cateid = 0;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            // In the editor, showall is set so the category request asks for every category.
            data.showall = true;
        }
        texCurrDown.text = "正在获取分类信息!";
        Debug.Log("正在获取分类信息!");
        APIRequest.Instance.GetCategoryList(data, (retureData) =>
        {
            // A null or empty category list counts as failure and stops the chain.
            if (retureData == null || retureData.Count == 0)
            {
                Debug.Log("返回目录数据出错，请联系官方客服！");
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("107")+"GetCategoryList", 3);
                });
                return;
            }
            _listCatalogues = retureData;
            Debug.Log(retureData.Count+":目录数量！");
            // The category list is written as JSON to the catalogue file before ConfigDataManger
            // is initialised again.
            string strData= JsonHelper.ConvertJson(_listCatalogues);
            CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(ConfigInfo.AllCatalogue), strData);
            ConfigDataManger.Instance.Init();
            //请求基础组件
            ReBasicComponent reBasic = new ReBasicComponent();
            reBasic.Fixed = 1;
            texCurrDown.text = "正在获取基础素材信息!";
            APIRequest.Instance.GetBasicComponents(reBasic, (bcs) =>
            {
                if (bcs == null || bcs.Count == 0)
                {
                    Debug.Log("返回基础素材出错，请联系官方客服！");
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("107") + "GetBasicComponents", 3);
                    });
                    return;
                }
                // Basic components are marked as non-deletable and seed serverComponentDic.
                // Backpack components are added to the same dictionary at the next stage, so the
                // later file check and the pruning in DeleteData both see the union of the two
                // lists.
                ConfigDataManger.Instance.SetNotDeleteComponent(bcs);
                ConfigDataManger.Instance.SetServerComponentDic(bcs);
                //请求背包组件
                ReCategory reCategory = new ReCategory();
                reCategory.cateid = 0;

                Debug.Log("基础组件(不可删除)的数量为：" + bcs.Count);
                texCurrDown.text = "正在获取背包素材信息!";
                APIRequest.Instance.GetBackpackComponents(reCategory, (backpackC) =>
                {
                    if (backpackC == null || backpackC.Count == 0)
                    {
                        Debug.Log("返回背包素材出错，请联系官方客服！");
                        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                        {
                            obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("107") + "GetBackpackComponents", 3);
                        });
                        return;
                    }
                    texCurrDown.text = "正在检查素材更新!";
                    Debug.Log("背包组件的数量为：" + backpackC.Count);

                    ConfigDataManger.Instance.AddServerComponentDic(backpackC);

                    // The coroutine spreads the per-component file checks over frames. Its
                    // callback runs once every needed task is queued.
                    StartCoroutine(AddComponentTask(ConfigDataManger.Instance.serverComponentDic, () =>
                    {
                        // The finish event is attached only after all tasks are queued. When
                        // nothing needs downloading, OnFinish is called directly instead.
                        dataDownTask.TackFinishEvent = () => { OnFinish(); };
                        if (dataDownTask.listDataTask.Count > 0)
                        {
                            // When the network check returns 1, a hint is shown first. The
                            // download starts in either case.
                            if (CommFuns.ExamineNetwork() == 1)
                            {
                                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                                {
                                    HintInfoView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("41"), 3);
                                });
                            }
                            dataDownTask.StartDownData();
                        }
                        else
                        {
                            OnFinish();
                        }
                    }));
                });
            });
        });
    }
    void OnFinish()
    {
        if (isFinish)
        {
            return;
        }
        isFinish = true;
        // Both sliders are forced to full, including when the user skipped.
        currSliderProgress.value = 1;
        allSliderProgress.value = 1;
        //下载完毕，删除脏数据
        DeleteData();
        //下载默认版式
        APIRequest.Instance.APIRequestForJsonNoValue<LayoutSetting>("http://v2.api.example/Layout/getLayoutSetting", (isok2, data2) =>
        {
            texCurrDown.text = "获取配置数据!";
            // A null layout response falls back to defaults. The success flag itself is not
            // checked here.
            if (data2 == null)
            {
                ConfigDataManger.Instance.layoutSetting = new LayoutSetting();
            }
            else
            {
                ConfigDataManger.Instance.layoutSetting = data2;
                ConfigDataManger.Instance.layoutSetting.Correction();
            }
            //获取用户配置权限
            APIRequest.Instance.APIRequestForJsonNoValue<JsonStrData>("http://v2.api.example/Enterprise/GetGlobalRights", (isok3, data3) =>
            {
                texCurrDown.text = "完成，正在进入软件!";
                // The enterprise config is replaced only on a successful, non-null reply. A null
                // result is replaced by a default, and Correction runs before CallBack(true).
                if (isok3==true && data3!=null)
                {
                    ConfigDataManger.Instance.enterpriseConfig=data3.GetData();
                }
                if(ConfigDataManger.Instance.enterpriseConfig==null)
                {
                    ConfigDataManger.Instance.enterpriseConfig = new EnterpriseConfig();
                }
                ConfigDataManger.Instance.enterpriseConfig.Correction();
                CallBack?.Invoke(true);
            });
        });
    }

    /// <summary>
    /// 删除脏数据
    /// </summary>
    private void DeleteData()
    {
        if (ConfigDataManger.Instance != null && ConfigDataManger.Instance.localComponents != null)
        {
            texCurrDown.text = "对比本地数据!";
            // Walking from the end keeps the remaining indices valid if DeleteLocalComponent
            // removes entries from localComponents.
            for (int i = ConfigDataManger.Instance.localComponents.Count - 1; i >= 0; i--)
            {
                BasicComponent basic = ConfigDataManger.Instance.localComponents[i];
                // A local component is removed when the server dictionary lacks its id. Entries
                // with mode -1 are kept.
                if (ConfigDataManger.Instance.serverComponentDic.ContainsKey(basic.id) == false && basic.mode != -1)
                {
                    Debug.Log("服务器资源删除，同步删除本地资源！" + basic.id);
                    ConfigDataManger.Instance.DeleteLocalComponent(basic);
                }
            }
        }
    }
    List<BasicComponent> _listBasicComponents = new List<BasicComponent>();
    //检查内部组件
    IEnumerator AddComponentTask(Dictionary<long, BasicComponent> listComponent, System.Action callBack)
    {
        // Collects server entries whose local records must be rewritten through
        // AmendLocalComponent.
        List<BasicComponent> needAmends = new List<BasicComponent>();

        string filePath = "";
        string filePreViewPath = "";
        string fileNormalPath = "";

        int num = 0;
        int all = listComponent.Count;

        foreach (var itemV in listComponent)
        {
            num++;
            texCurrDown.text = "对比本地数据:" + num + "/" + all;
            // Yields one frame at items 1, 201, 401 and so on. For 450 components that is three
            // pauses, each refreshing the "对比本地数据" counter.
            if (num % 200 == 1)
            {
                yield return new WaitForEndOfFrame();
            }

            // One request object is shared by the up to three file tasks of this component.
            ReComponent POST_DATA = new ReComponent(itemV.Value.id);

            BasicComponent localBasic = ConfigDataManger.Instance.GetLocalComponentDicForID(itemV.Value.id);

            filePreViewPath = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(itemV.Value, true));
            if (!File.Exists(filePreViewPath))
            {
                DataTackClass itemTask = new DataTackClass(CommFuns.GetUrlForFileName(itemV.Value.thumbnail), filePreViewPath, itemV.Value.name, POST_DATA, itemV.Value.basic);
                // pathID marks the file kind: 1 for the thumbnail, 0 for the model, 2 for the
                // normal map.
                itemTask.pathID = 1;
                dataDownTask.AddTask(itemTask);
                itemTask.Ac_StartDown = (isNeed) =>
                {
                    texCurrDown.text = itemTask.ShowInfo;
                    // When a task starts with isNeed false, the skip button is shown. This
                    // thumbnail handler leaves isSkip unset.
                    if (isSkip == false && isNeed == false)
                    {
                        btnSkip.gameObject.SetActive(true);
                    }
                };
                itemTask.Ac_Finish = () =>
                {
                    allSliderProgress.value = dataDownTask.AllProgress;
                };
            }

            filePath = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(itemV.Value, true));
            if (!File.Exists(filePath))
            {
                DataTackClass itemTask = new DataTackClass(CommFuns.GetUrlForFileName(itemV.Value.storage_path), filePath, itemV.Value.name, POST_DATA, itemV.Value.basic);
                itemTask.Ac_StartDown = (isNeed) =>
               {
                   texCurrDown.text = itemTask.ShowInfo;
                   if (isSkip == false && isNeed == false)
                   {
                       btnSkip.gameObject.SetActive(true);
                       isSkip = true;
                   }
               };
                itemTask.Ac_Finish = () =>
                {
                    allSliderProgress.value = dataDownTask.AllProgress;
                };
                itemTask.pathID = 0;
                dataDownTask.AddTask(itemTask);
            }

            fileNormalPath = CommFuns.GetFileLoadOutPath(itemV.Value.GetNormalPath(true));
            // The normal-map file is queued only if its resolved path is non-empty and nothing
            // exists there yet.
            if (!string.IsNullOrEmpty(fileNormalPath) && !File.Exists(fileNormalPath))
            {
                DataTackClass itemTask = new DataTackClass(CommFuns.GetUrlForFileName(itemV.Value.normal), fileNormalPath, itemV.Value.name, POST_DATA, itemV.Value.basic);
                itemTask.Ac_StartDown = (isNeed) =>
                {
                    texCurrDown.text = itemTask.ShowInfo;
                    if (isSkip == false && isNeed == false)
                    {
                        btnSkip.gameObject.SetActive(true);
                        isSkip = true;
                    }
                };
                itemTask.Ac_Finish = () =>
                {
                    allSliderProgress.value = dataDownTask.AllProgress;
                };
                itemTask.pathID = 2;
                dataDownTask.AddTask(itemTask);
            }

            //兼容老素材版,强制刷新检查商品
            if (localBasic != null && localBasic.isNeedUp && localBasic.update_time >= itemV.Value.update_time)
            {
                // A local record flagged isNeedUp and not older than the server copy is amended
                // only when its model or thumbnail file is missing. Every other case is amended,
                // including no local record or an older one. For example, local update_time 100
                // against server 120 is amended.
                if (!File.Exists(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(localBasic, true))) ||
                    !File.Exists(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(localBasic, true))))
                {
                    needAmends.Add(itemV.Value);
                }
            }
            else
            {
                needAmends.Add(itemV.Value);
            }
        }
        //需要修正文件数据
        if (needAmends.Count > 0)
        {
            ConfigDataManger.Instance.AmendLocalComponent(needAmends);
        }
        // Called once the loop ends, with every task queued and the amendments applied.
        callBack();
    }
    public void Update()
    {
        if (dataDownTask != null && currSliderProgress != null)
        {
            // Polled every frame for the current file's progress. Overall progress is pushed only
            // from the tasks' Ac_Finish handlers.
            currSliderProgress.value = dataDownTask.CurrProgress;
        }
    }
}
