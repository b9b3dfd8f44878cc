/*
 * Pulls render tasks from the render service and turns each one into a scene to render. ReqRender
 * asks for the next task for this device and degree, saves it as JSON under saveTaskPath and hands
 * it to OpenRender, or retries after waitTime. OpenRender downloads the project, fetches its
 * component and texture dependencies and lets DataPool check them. It then builds the house and
 * FCL and applies the camera and light, or shows an FCL-only project in FCLShowView. UploadRender
 * sends the finished PNG and a small thumbnail, reports status 2 and removes the local files; a
 * dependency failure reports status 3 instead. UploadRender reads curRenderTask, so a task must
 * have arrived first.
 */
using DG.Tweening;
using ZalreRen;
using Newtonsoft.Json;
using Render;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 远程渲染控制
/// </summary>
public class OctaneZalrerenCtl : MonoBehaviour
{
    //外部参数
    public RenderDevice renderDevice;
    public BelraDor.RenderDegree renderDegree;
    public Camera renderCamera;//渲染器使用的照相机
    public Light directional_light;
    public bool requestRender = true;
    public static OctaneZalrerenCtl Instance { get; private set; }
    /// <summary>
    /// Seconds ReqRender waits before asking again when no task is returned.
    /// </summary>
    private float waitTime = 15;//等待请求时间

    private BelraDor.RenderTask curTask;
    /// <summary>
    /// Setting a task also copies its id into curRenderID, which keeps the two in step; the getter
    /// returns the stored task or null.
    /// </summary>
    public BelraDor.RenderTask curRenderTask
    {
        set
        {
            curTask = value;
            curRenderID = curTask.id;
        }
        get
        {
            if (curTask != null)
            {
                return curTask;
            }
            return null;
        }
    }

    public long curRenderID;//当前渲染ID

    public const string saveTaskPath = "CurRender/CurRenderTask.json";//之所以放这 保证渲染渲染崩掉还可用
    /// <summary>
    /// Folder under the output path from which UploadRender reads the finished image, named by the
    /// task id with a .png extension.
    /// </summary>
    public const string savePath = "CurRender/";//之所以放这 保证渲染渲染崩掉还可用
    private Project curPro;
    private int curPercent = 0;//渲染进度/10

    /// <summary>
    /// House manager created by InitHouse for the scene being rendered.
    /// </summary>
    private NewHouseOneLayerMng mng;

    private void Awake()
    {
        // The last component to wake becomes Instance.
        Instance = this;
    }
    #region 渲染流程
    /// <summary>
    /// 渲染开始
    /// </summary>
    public void Init()
    {
        ReqRender();
    }

    /// <summary>
    /// 请求渲染
    /// </summary>
    public void ReqRender()
    {
        // Open UI is closed before every request, including each delayed retry.
        UIMgr.Instance.CloseAll();
        if (JudgeCheck())
        {
            BelraDor.ReqRenderTask reqRender = new BelraDor.ReqRenderTask();
            reqRender.device_name = renderDevice.ToString();
            // Sent as the enum's integer value, since GetHashCode on an enum returns its
            // underlying value.
            reqRender.degree = renderDegree.GetHashCode();
            APIRequest.Instance.APIRequestForJson<BelraDor.ReqRenderTask, BelraDor.RenderTask>(BelraDor.APIConfig.GetFullURL(BelraDor.APIConfig.TaskGetNextRenderTaskItem), reqRender, (isOK, data) =>
            {
                if (isOK && data != null)
                {
                    UIMgr.Instance.CloseAll();
                    curRenderTask = data;
                    //保存任务本地 防止崩溃继续渲染
                    byte[] fileData = new UTF8Encoding(true).GetBytes(ZalreRen.JsonHelper.ConvertJson<BelraDor.RenderTask>(curRenderTask));
                    // The task is written to disk before the scene is opened, so a copy exists for
                    // the whole render.
                    CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(saveTaskPath), fileData);
                    OpenRender(data);
                }
                else//休息一段时间继续拉任务
                {
                    // A failed request or an empty reply waits waitTime (15 seconds) and asks
                    // again; this repeats until a task arrives.
                    DOVirtual.DelayedCall(waitTime, () =>
                    {
                        ReqRender();
                    });
                }
            });
        }
    }

    /// <summary>
    /// 可渲染检验
    /// </summary>
    /// <returns></returns>
    private bool JudgeCheck()
    {
        return true;
    }

    /// <summary>
    /// 打开当前渲染项目
    /// </summary>
    /// <param name="renderTask"></param>
    public void OpenRender(BelraDor.RenderTask renderTask)
    {
        // AddMissingComponent reuses an existing DataDownTask on this object instead of adding
        // another one.
        DataDownTask dataDown = UITools.AddMissingComponent<DataDownTask>(gameObject);
        string url = CommFun.CommFuns.GetUrlForFileName(renderTask.project);
        dataDown.AddDownItem(url, null, (request) =>
        {
            // A null request ends here: no task status is sent back and no retry is scheduled.
            if (request != null)
            {
                curPro = JsonHelper.ConvertClass<Project>(request.downloadHandler.text);
                // A project that fails to parse only logs an error; no status is sent back and the
                // saved task file is kept.
                if (curPro == null)
                {
                    Debug.LogError("渲染数据出错！");
                    return;
                }
                Debug.Log("curPro:" + request.downloadHandler.text);
                BelraDor.ReqComs depId = new BelraDor.ReqComs();
                // Component ids and texture ids go into one dependency list, with components
                // first.
                depId.dependency.AddRange(curPro.GetComponentID);
                depId.dependency.AddRange(curPro.GetTextureID);
                Debug.Log(curPro.GetComponentID.Count.ToString() + ":" + curPro.GetTextureID.Count.ToString());
                APIRequest.Instance.APIRequestForJson<BelraDor.ReqComs, List<BelraDor.BasicComponent>>("http://v2.api.render-service.example/Task/GetDependencyComponents", depId, (isOK, datas) =>
                {
                    if (isOK)
                    {
                        //先下载组件 这一步必须是完全成功话才进入 
                        ConfigDataManger.Instance.InitComponent(datas);
                        // Components are registered in the config data before materials are
                        // initialised and before DataPool checks them.
                        MaterialManager.Instance.Init(true);

                        DataPool.Instance.CheckData(datas, (isOK1) =>
                        {
                            //下载纹理 资源等 开始搭建场景

                            if (isOK1 && curPro != null)
                            {
                                Debug.Log("背景ID=" + curPro.render.bgid);
                                // A project with a scene is built and rendered; otherwise a
                                // project with an FCL is shown. If isOK1 is false, or the project
                                // has neither, nothing further happens.
                                if (curPro.scene != null)
                                {
                                    UIMgr.Instance.Open("LoadingView", false, (obj) =>
                                    {
                                        obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true, false);
                                    });
                                    //渲染搭建场景顺序严格根据real 中的顺序
                                    ModelClass.SceneData sceneData = curPro.scene;
                                    // The house and its first FCL are placed before the camera and
                                    // light are applied with the task's render_type. After that
                                    // the loading view closes and the render scheme starts.
                                    InitHouse(sceneData);
                                    curPro.render.camera.Apply(renderCamera, renderTask.render_type);
                                    curPro.render.light.Apply(directional_light);
                                    UIMgr.Instance.Close("LoadingView");
                                    StartRenderScheme();
                                }
                                else if (curPro.fcl != null)
                                {
                                    UIMgr.Instance.HideAllPage();
                                    ModelClass.FCL fcl = curPro.fcl;
                                    UIDesignCtl.Instance.Init();
                                    UIMgr.Instance.Open("FCLShowView", false, (obj) =>
                                    {
                                        obj.GetComponent<FCLShowView>().AddFCL(null, fcl, null);
                                    });
                                }
                            }
                            
                        });

                    }
                    else//组件下在失败回退到任务
                    {
                        //设置渲染失败 归还任务
                        renderTask.status = 3;
                        // Status 3 is posted back with the task; then the saved task file is
                        // removed and RenderCompleteRestart runs, whatever the result of the post.
                        APIRequest.Instance.APIRequestForJsonNotReturn<BelraDor.RenderTask>("http://v2.api.render-service.example/Task/UpdateRenderTaskItem", renderTask, (isOK1) =>
                        {
                            CommFun.CommFuns.DeleteFile(CommFun.CommFuns.GetFileLoadOutPath(saveTaskPath));
                            RenderCompleteRestart();
                        }, null);
                    }
                }, null, true);
            }
        }, null);
    }

    void InitHouse(ModelClass.SceneData data)
    {
        // Null scene data builds nothing and leaves mng unchanged.
        if(data==null) return;
        Data.House.Client.COneLayerHouse cData = DAL.Conversion.ToClient(data.house);
        mng = NewMngBase.CreateAddComponent<NewHouseOneLayerMng>();
        // If conversion yields null, an empty house is used so that the manager always has data
        // before Init.
        if (cData == null) cData = new Data.House.Client.COneLayerHouse();
        mng.SetDataRef(cData);
        mng.Init();
        if (data.fcls.Count > 0)
        {
            // Only the first FCL in the scene is added.
            ModelClass.FCL fcl = data.fcls[0];
            if (fcl != null)
            {
                JsonConvertModel.Instance.AddFCL(fcl, null, null, true, null, true, null, false, null, null);
            }
        }
    }
    /// <summary>
    /// Shrinks a size so its longer side equals maxValue while keeping the aspect ratio; sizes
    /// within maxValue are returned unchanged. Example: 1920×1080 with 256 gives 256×144; 512×512
    /// takes the else branch and gives 256×256.
    /// </summary>
    private Vector2 ConvertSizeForRatio(Vector2 _size, int maxValue)
    {
        Vector2 newSize = _size;
        if (_size.x > maxValue || _size.y > maxValue)
        {
            if (_size.x > _size.y)
            {
                newSize = new Vector2(maxValue, ((float)maxValue / (float)_size.x) * _size.y);
            }
            else
            {
                newSize = new Vector2((float)maxValue / (float)_size.y * _size.x, maxValue);
            }
        }
        return newSize;
    }
    public void StartRenderScheme()
    {

    }

    public void RenderRepair() { }
    public void RenderComplete() { }
    /// <summary>
    /// 渲染图上传
    /// </summary>
    public void UploadRender()
    {
        // The new task object carries only the id, status 2 and the two URLs set below, not the
        // other fields of curRenderTask.
        BelraDor.RenderTask renderTask = new  BelraDor.RenderTask();
        renderTask.id = curRenderTask.id;
        renderTask.status = 2;
        string path = CommFun.CommFuns.GetFileLoadOutPath(savePath + curRenderTask.id.ToString() + ".png");
        byte[] bytesData = File.ReadAllBytes(path);
        List<UnityEngine.Networking.IMultipartFormSection> formData = new List<UnityEngine.Networking.IMultipartFormSection>();
        formData.Add(new UnityEngine.Networking.MultipartFormFileSection("file", bytesData, "xx" + System.IO.Path.GetExtension(path), "image/png"));
        APIRequest.Instance.FileUpload(formData, (request) =>
        {
            if (request == null)
            {
                // A failed upload shows a confirm dialog with language text 87; confirming
                // restarts UploadRender from the full-size image.
                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                {
                    obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("87"), (isOK) =>
                    {
                        if (isOK) UploadRender();
                    }, 10, false);
                });
                return;
            }
            else
            {
                renderTask.output_file = request.url;

                // The 2×2 size is a placeholder; LoadImage resizes the texture to the size of the
                // decoded image.
                Texture2D TempTex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                TempTex.LoadImage(bytesData);
                // The thumbnail keeps the aspect ratio with its longer side at most 256, so a
                // 3840×2160 render becomes 256×144.
                Vector2 size = ConvertSizeForRatio(new Vector2(TempTex.width, TempTex.height), 256);
                TextureScale.BilinearScaleTexture(ref TempTex, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
                byte[] dataNew = TempTex.EncodeToPNG();

                List<UnityEngine.Networking.IMultipartFormSection> formData1 = new List<UnityEngine.Networking.IMultipartFormSection>();
                formData1.Add(new UnityEngine.Networking.MultipartFormFileSection("file", dataNew, "192X192.png", "image/png"));
                APIRequest.Instance.FileUpload(formData1, (request1) =>
                {
                    if (request1 == null)
                    {
                        // A failed thumbnail upload also offers a retry, and that retry uploads
                        // both images again.
                        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                        {
                            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("87"), (isOK) =>
                            {
                                if (isOK) UploadRender();
                            }, 10, false);
                        });
                    }
                    else
                    {
                        renderTask.thumbnail = request1.url;
                        APIRequest.Instance.APIRequestForJsonNotReturn<BelraDor.RenderTask>("http://v2.api.render-service.example/Task/UpdateRenderTaskItem", renderTask, (isOK) =>
                        {
                            // The rendered PNG is deleted only when resolution is below 1; the
                            // saved task file is deleted in every case before restarting.
                            if (curRenderTask.resolution < 1)
                            {
                                //只有4k时清除缓存图 防止挤爆内存
                                CommFun.CommFuns.DeleteFile(path);
                            }


                            CommFun.CommFuns.DeleteFile(CommFun.CommFuns.GetFileLoadOutPath(saveTaskPath));
                            //重新初始化 拉取新任务
                            RenderCompleteRestart();
                        }, null);
                    }
                });
            }
        });
    }

    public void RenderCompleteRestart()
    {
       
    }
    #endregion

}
