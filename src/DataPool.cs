/*
 * Caches loaded asset bundles by component id and downloads missing component files before use.
 * GetData handles one id: a cached bundle answers at once, an id already loading queues its
 * callback, and a new id gets a null placeholder and is loaded from its local file or downloaded
 * first. LoadData then answers every queued callback with the first asset. The CheckData overloads
 * work out which components still need files, ask the server for details of unknown ids, and pass
 * the rest to CheckDataDown, which queues every file on the shared downloader. Awake must run
 * first, because it sets Instance and creates the downloader.
 */
using BelraDor;
using ZalreRen;
using CommFun;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


/// <summary>
/// poolModel maps ids to loaded bundles, and a null value marks a load still in progress.
/// waitRequests holds the callbacks for each id until that load ends.
/// </summary>
public class DataPool : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    public static DataPool Instance;

    /// <summary>
    /// 物体资源池
    /// </summary>
    private Dictionary<long, AssetBundle> poolModel = new Dictionary<long, AssetBundle>();


    /// <summary>
    /// 等待加载的资源池
    /// </summary>
    private Dictionary<long, List<Action<object>>> waitRequests = new Dictionary<long, List<Action<object>>>();

    /// <summary>
    /// 下载器
    /// </summary>
    private DataDownTask dataDownTask;

    public void Awake()
    {
        GameObject objTask = new GameObject("DataPoolDownTask");
        // The downloader lives on its own child object under this one.
        objTask.transform.SetParent(transform);
        dataDownTask = UITools.AddMissingComponent<DataDownTask>(objTask);
        Instance = this;
    }

    /// <summary>
    /// 清理所有使用不到的中间数据，而不是已带回的资源丢弃
    /// </summary>
    public void Clear(List<long> currIDs)
    {
        // Keys are collected first because entries cannot be removed from a dictionary while it is
        // being enumerated. A null currIDs unloads every entry.
        List<long> removes = new List<long>();
        foreach (var item in poolModel)
        {
            if (currIDs == null || !currIDs.Contains(item.Key))
            {
                removes.Add(item.Key);
            }
        }
        foreach (var item in removes)
        {
            
            Debug.Log("卸载资源"+item);
            // Unload(false) frees the bundle but keeps assets already loaded from it; null
            // placeholders are simply removed. Callbacks queued in waitRequests stay queued.
            poolModel[item]?.Unload(false);
            poolModel.Remove(item);
        }
        App.Instance.UnloadUnusedAssets();
    }
    /// <summary>
    /// 完全清理缓存
    /// </summary>
    public void Clear()
    {
        Debug.Log("清理资源加载！！！！！！！");
        // Queued callbacks are dropped without being called, and UnloadAllAssetBundles(true) also
        // destroys assets loaded from the bundles.
        poolModel.Clear();
        waitRequests.Clear();
        AssetBundle.UnloadAllAssetBundles(true);
    }

    /// <summary>
    /// 开始获取资源（由于请求时由本地数据拿到加载路径，这里只做一个ｉｄ输入，不做加载路径输入）
    /// </summary>
    /// <param name="comID">组件id</param>
    /// <param name="call">回调方法</param>
    /// <param name="Save">加载后是否保存进内存</param>
    ///资源冲突是因为这个池子里面的资源还没有加载完成
    /// 
    public void GetData(long comID, Action<object> call, bool Save = true, bool isAsync = false)
    {
        // Handles three cases: a loaded bundle, a placeholder for a load in progress, or an id not
        // seen before.
        if (poolModel.ContainsKey(comID))
        {
            if (poolModel[comID] != null)
            {
                // LoadAllAssets runs on every request and only the first asset is passed on; an
                // empty bundle gives null.
                UnityEngine.Object[] objects = poolModel[comID].LoadAllAssets();
                if (objects.Length > 0)
                {
                    call.Invoke(objects[0]);
                }
                else
                {
                    call.Invoke(null);
                }

            }


            else
            {
                // A load is in progress, so the callback waits for LoadData to answer it.
                if (waitRequests.ContainsKey(comID))
                {
                    waitRequests[comID].Add(call);
                }
                else
                {
                    List<Action<object>> _calls = new List<Action<object>>();
                    _calls.Add(call);
                    waitRequests.Add(comID, _calls);

                }

            }



        }

        else
        {
            //初始化时这里会曝空值防止重读
            poolModel.Add(comID, null);
            // The placeholder goes in before the lookup, so requests for the same id made during
            // the download are queued instead of starting another.
            if (!waitRequests.ContainsKey(comID))
            {
                List<Action<object>> waitCalls = new List<Action<object>>();
                waitCalls.Add(call);
                waitRequests.Add(comID, waitCalls);

            }
            BasicComponent component = ConfigDataManger.Instance.GetLocalComponentDicForID(comID);
            if (component == null)
            {
                // When the component is unknown, the placeholder and queued entry are removed,
                // so a later request for this id looks it up again.
                poolModel.Remove(comID);
                waitRequests.Remove(comID);
                call.Invoke(null);
                return;
            }
            string saveFilePath = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(component));//加载时存储路径

            // A file already on disk is loaded right away; with isAsync false, the callback runs
            // before GetData returns.
            if (File.Exists(saveFilePath))
            {
                LoadData(comID, saveFilePath, Save, isAsync);
            }
            else
            {

                // A missing file is queued for download, and LoadData runs from Ac_Finish once the
                // download ends.
                DataTackClass dataTack = new DataTackClass(CommFuns.GetUrlForFileName(component.storage_path), saveFilePath, component.name, new ReComponent(comID), true);
                dataDownTask.AddTask(dataTack);
                dataTack.Ac_Finish = delegate ()
                {
                    LoadData(comID, saveFilePath, Save, isAsync);
                };

                dataDownTask.StartDownData();
            }
        }

    }


    public void CheckData(BasicComponent bc, bool containDepend, Action<bool> callBack)
    {
        Debug.Log("检查数据!");
        // With bc null, nothing happens and callBack is never called.
        if (bc == null)
        {
            return;
        }
        List<BasicComponent> bcs = new List<BasicComponent>();

        // The component joins the download list only when NeedDownload reports that its files are
        // needed.
        if (bc.NeedDownload())
        {
            bcs.Add(bc);
        }
        List<long> needs = new List<long>();
        
        // Dependencies known locally are checked the same way; unknown ids are gathered once each
        // for a single server request.
        if ( containDepend && bc.dependency != null)
        {

           
            BasicComponent dependBC = null;
            foreach (var item in bc.dependency)
            {
                dependBC = ConfigDataManger.Instance.GetLocalComponentDicForID(item);
                if (dependBC != null)
                {
                    if (dependBC.NeedDownload())
                    {
                        bcs.Add(dependBC);
                    }
                }
                else
                {
                    //获取下载列表
                    if (!needs.Contains(item))
                        needs.Add(item);

                }
            }

          
           
        }
        // Unknown ids go to the server in one request, with pagesize equal to their count. The
        // loading view opened here is closed in every reply path.
        if (needs.Count > 0)
        {
            UIMgr.Instance.Open("LoadingView");
            //不存在获取详情
            ReComponents reComponents = new ReComponents();
            reComponents.component_id = needs;
            reComponents.pagesize = needs.Count;

            Debug.Log("需要获取组件的数量：" + needs.Count);

            APIRequest.Instance.APIRequestForJson<ReComponents, List<BasicComponent>>("http://api.example/Material/GetSpecifiedComponents", reComponents, delegate (bool isOK, List<BasicComponent> list)
            {
                    // Reads the list count before the isOK check; a null list logs an empty count.
                    Debug.Log("isOK=" + isOK + list?.Count);
                    if (isOK)
                {


                    if (list != null && list.Count > 0)
                    {
                        Debug.Log("需要下载组件的数量：" + list.Count);

                        foreach (var item in list)
                        {
                            if (item != null)
                            {
                                // Each returned component is added to the component cache before
                                // the download check, so later lookups by id find it.
                                ConfigDataManger.Instance.AddCacheComponentDic(item);
                                if (item.NeedDownload())
                                {
                                    bcs.Add(item);
                                }
                            }
                        }
                        CheckDataDown(bcs, delegate (bool isOK1)
                        {
                            callBack(isOK1);
                            UIMgr.Instance.Close("LoadingView");
                        });
                    }
                    else
                    {

                        // The server returned nothing for the missing ids; components already
                        // collected are still downloaded.
                        PopupWindowManage.Instance.HintInfoWindow("179");
                        CheckDataDown(bcs, delegate (bool isOK1)
                        {
                            callBack(isOK1);
                            UIMgr.Instance.Close("LoadingView");
                        });
                    }



                }
                else
                {
                    // A failed request reports false and downloads nothing, not even components
                    // already found.
                    callBack(false);
                    UIMgr.Instance.Close("LoadingView");
                }



            },null,true);
        }
        else
        {
            // With no unknown ids this goes straight to CheckDataDown, which opens the loading
            // view only when something must be fetched.
            CheckDataDown(bcs, delegate (bool isOK)
            {
                callBack(isOK);
            });
        }

    }
    public void CheckDataDown(List<BasicComponent> bcs, Action<bool> callBack)
    {
        // With nothing to fetch, success is reported at once, without touching the downloader or
        // the loading view.
        if (bcs.Count == 0)
        {
            callBack(true);
            return;
        }
        //加载UI自动生成
        LoadingView loadingView = UIMgr.Instance.GetCacheUI("LoadingView")?.instance?.GetComponent<LoadingView>();
        // A cached LoadingView is reused. Otherwise the view is opened and the variable is filled
        // in by the open callback; the progress handlers read the variable when they run.
        if (loadingView == null)
        {

            UIMgr.Instance.Open("LoadingView", false, (obj) =>
            {
                loadingView = obj.GetComponent<LoadingView>();
            });
        }


        string saveFilePath = null;
        string saveNormalPath = null;

        foreach (var item in bcs)
        {
            if (item == null) continue;
            // Each component queues its main file and, when GetNormalPath is not empty, a second
            // file from item.normal.
            saveFilePath = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(item));//加载时存储路径

            DataTackClass dataTack = new DataTackClass(CommFuns.GetUrlForFileName(item.storage_path), saveFilePath, item.name, new ReComponent(item.id), true);
            dataTack.Ac_Finish = delegate ()
            {
                // Shows overall progress as a percentage, so AllProgress 0.456 gives 46%.
                loadingView?.Init("资源下载:" + Mathf.RoundToInt(dataDownTask.AllProgress * 100).ToString() + "%", true);
            };
            dataDownTask.AddTask(dataTack);
            if (!string.IsNullOrEmpty(item.GetNormalPath()))
            {
                saveNormalPath = CommFuns.GetFileLoadOutPath(item.GetNormalPath());

                DataTackClass dataTack2 = new DataTackClass(CommFuns.GetUrlForFileName(item.normal), saveNormalPath, item.name, new ReComponent(item.id), true);
                dataTack2.Ac_Finish = delegate ()
                {
                    loadingView?.Init("资源下载:" + Mathf.RoundToInt(dataDownTask.AllProgress * 100).ToString() + "%", true);
                };
                dataDownTask.AddTask(dataTack2);
            }

        }

        // Joins any earlier caller's finish handler on the shared downloader, so every caller
        // whose downloads are queued is notified when the queue ends.
        dataDownTask.TackFinishEvent += delegate ()
        {
            UIMgr.Instance.Close("LoadingView");
            callBack(true);
        };

        // callBack receives true when the queue ends; this handler never passes false.
        dataDownTask.StartDownData();
    }
    public void CheckData(List<long> _bcs, Action<bool> callBack)
    {
        Debug.Log("检查数据!");
        // A null or empty id list reports success at once.
        if (_bcs == null || _bcs.Count < 1)
        {
            callBack(true);

            return;
        }

        List<BasicComponent> bcs = new List<BasicComponent>();
        List<long> needs = new List<long>();

        BasicComponent item = null;
        if (_bcs.Count > 0)
        {

            foreach (var data in _bcs)
            {
                item = ConfigDataManger.Instance.GetLocalComponentDicForID(data);

                if (item != null)
                {
                    if (item.NeedDownload())
                    {
                        bcs.Add(item);
                    }
                }
                else
                {
                    //获取下载列表

                    if (!needs.Contains(data))
                        needs.Add(data);

                }

            }
        }

        if (needs.Count > 0)
        {
            UIMgr.Instance.Open("LoadingView");
            //不存在获取详情
            ReComponents reComponents = new ReComponents();
            reComponents.component_id = needs;
            reComponents.pagesize = needs.Count;


            APIRequest.Instance.APIRequestForJson<ReComponents, List<BasicComponent>>("http://api.example/Material/GetSpecifiedComponents", reComponents, delegate (bool isOK, List<BasicComponent> res)
            {
                // Closes the loading view as soon as the reply arrives, before any download;
                // CheckDataDown may open it again.
                UIMgr.Instance.Close("LoadingView");
                if (isOK)
                {

                    if (res != null && res.Count > 0)
                    {

                        foreach (var comp in res)
                        {
                            if (comp != null)
                            {
                                ConfigDataManger.Instance.AddCacheComponentDic(comp);

                                if (comp.NeedDownload())
                                {
                                    bcs.Add(comp);
                                }
                            }
                        }
                    }

                    // Unlike the single-component overload, an empty reply shows no hint here and
                    // still downloads what was already collected.
                    CheckDataDown(bcs, delegate (bool isOK1)
                    {
                        callBack(isOK1);
                    });
                }
                else
                {
                    callBack(false);
                }



            }, null, true);
        }
        else
        {
            CheckDataDown(bcs, delegate (bool isOK)
            {
                callBack(isOK);
            });
        }
    }
    public void CheckData(List<BasicComponent> _bcs, Action<bool> callBack)
    {
        List<BasicComponent> bcs = new List<BasicComponent>();
        // Null entries are skipped; the list itself must not be null.
        foreach (var item in _bcs)
        {
            if (item == null) continue;
            if (item.NeedDownload())
            {
                bcs.Add(item);
            }
        }
        CheckDataDown(bcs, delegate (bool isOK1)
        {
            callBack(isOK1);
        });
    }

    private void LoadData(long comID, string path, bool Save, bool isAsync = false)
    {
        // Both branches handle the bundle the same way. Only the load differs: a coroutine on this
        // component or a blocking call.
        if (isAsync)

            StartCoroutine(LoadAssetBundleDataAsunc(comID, path, delegate (long id, AssetBundle obj)
            {

                object re = null;
                if (obj != null)
                {
                    // With Save, the bundle replaces the placeholder; without it, the placeholder
                    // is removed below, so the next request for this id loads again.
                    if (Save)
                    {
                        AddData(id, obj);
                    }

                    UnityEngine.Object[] objects = obj.LoadAllAssets();
                    if (objects.Length > 0)
                    {

                        re = objects[0];
                    }
                }
                // Removing a placeholder left by a failed or unsaved load lets a later GetData
                // start over.
                if (poolModel.ContainsKey(id) && poolModel[id] == null) poolModel.Remove(id);
                if (waitRequests.ContainsKey(id))
                {
                    // Every queued callback receives the same first asset, or null when the load
                    // failed or the bundle was empty.
                    for (int i = 0; i < waitRequests[id].Count; i++)
                    {
                        waitRequests[id][i].Invoke(re);
                    }
                    waitRequests.Remove(id);
                }
            }));
        else
        {
            LoadAssetBundleData(comID, path, delegate (long id, AssetBundle obj)
            {
                object re = null;
                if (obj != null)
                {
                    if (Save)
                    {
                        AddData(id, obj);
                    }

                    UnityEngine.Object[] objects = obj.LoadAllAssets();
                    if (objects.Length > 0)
                    {

                        re = objects[0];
                    }
                }
                if (poolModel.ContainsKey(id) && poolModel[id] == null) poolModel.Remove(id);
                if (waitRequests.ContainsKey(id))
                {
                    for (int i = 0; i < waitRequests[id].Count; i++)
                    {
                        waitRequests[id][i].Invoke(re);
                    }
                    waitRequests.Remove(id);
                }
            });
        }


    }

    /// <summary>
    /// 加载组件资源（同步）
    /// </summary>
    /// <param name="url"></param>
    /// <param name="call"></param>
    private void LoadAssetBundleData(long comID, string url, Action<long, AssetBundle> call)
    {
        // LoadFromFile returns null when the bundle cannot be loaded, and the callback then
        // receives null.
        AssetBundle gameObject = AssetBundle.LoadFromFile(url);

        if (gameObject != null)
        {
            call(comID, gameObject);

        }
        else
        {
            call(comID, null);
           

        }
      
    }
    /// <summary>
    /// 添加缓存
    /// </summary>
    /// <param name="id"></param>
    /// <param name="obj"></param>
    public void AddData(long id, AssetBundle obj)
    {
        // Adds the id or replaces its entry, which may be the null placeholder.
        if (poolModel.ContainsKey(id))
        {
            poolModel[id] = obj;
        }
        else
        {
            poolModel.Add(id, obj);
        }
    }

    private System.Collections.IEnumerator LoadAssetBundleDataAsunc(long comID, string url, Action<long, AssetBundle> call)
    {

        AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(url);
        // Resumes once the bundle request has finished, when assetBundle holds the loaded bundle
        // or null.
        yield return bundleLoadRequest;
        AssetBundle myLoadedAssetBundle = bundleLoadRequest.assetBundle;

        if (myLoadedAssetBundle != null || call != null)
        {
            call(comID, myLoadedAssetBundle);

        }
        else
        {
            call(comID, null);
        }
    }

}
