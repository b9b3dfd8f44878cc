/*
 * Keeps scene data for a one-floor house plan, builds the live house manager and models from it,
 * and maintains the 2D and 3D draw-object lists that selection and hit testing search. Loading
 * runs SetData (server house to house_client), then InitHouse (create or refresh mng, rebuild the
 * house draw objects), then InitOtherModel (reinstantiate the first FCL and rebuild model draw
 * objects in its callback). Edit notifications rebuild only the affected lists; Operation then
 * copies house_client back into data and records it in history. SetComponents must run first,
 * since InitHouse and Operation use controller or historyManager without null checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Config;
using CommFun;
using BelraDor;
using Data.House.Client;
using DrawObjs;
using ModelClass;
using static ModelViewer;
using DG.Tweening;
using RP_Effect;
using UnityEngine;

/// <summary>
/// Plan and perspective views share one camera23D. It is set through SetCamera in SetComponents and
/// used for 3D ray tests, screenshots and thumbnails.
/// </summary>
public class DrawObjCtrl : CameraBase
{
    /// <summary>
    /// Serialized, but SetComponents overwrites these three references, so the objects it receives
    /// are the ones the capture helpers toggle. Each is null-checked before use.
    /// </summary>
    [SerializeField]
    private GameObject uis;//主界面UI部分（截屏时需要关闭，截图完成后再打开）
    [SerializeField]
    private GameObject shuiyin;//该游戏截屏准备同于3dsmax渲染（截屏前需要打开水印，截完屏后再关闭水印）
    [SerializeField]
    private GameObject my_info_title;//默认标题
    /// <summary>
    /// Assigned only in SetComponents. InitHouse, InitHouseDrawObjs, the InitOtherModel load
    /// callback, FunOnActionModelChange3D and the thumbnail helpers call it without a null check.
    /// The getters below return empty results when it is missing.
    /// </summary>
    private SceneControllerMng controller;
    /// <summary>
    /// Server-side form of the scene: house plus the fcls model list. house_client is the editable
    /// client copy. UpdateDataHouseClient converts data.house into it and UpdateServerData converts
    /// it back, so edits to house_client reach data.house only when Operation runs.
    /// </summary>
    public SceneData data { get; private set; }
    public COneLayerHouse house_client { get; private set; }
    /// <summary>
    /// SaveScheme branches on its mode: null or 0 saves as new, -1 overwrites, and 1 overwrites
    /// after confirmation when owner is true. _SaveScheme replaces it with the newly written
    /// record.
    /// </summary>
    public BasicComponent fclConfig { get; private set; }//当前操作的方案

    /// <summary>
    /// Created on a new GameObject the first time InitHouse runs and kept across reloads and
    /// history steps. DestroyHouseMng calls its Destroy and sets it to null, so the next InitHouse
    /// builds a new one.
    /// </summary>
    public HouseOneLayerMng mng { get; private set; }
    /// <summary>
    /// Added as a component of this GameObject the first time SetComponents runs. Later calls reuse
    /// it, so undo history survives a reassignment of the other references.
    /// </summary>
    public HouseLayerInfoHistoryManager historyManager { get; private set; }

    #region 绘制物体
    //墙段节点绘制
    public List<WallSegmentPoint2D> wallpoints2D { get; private set; }//墙段的端点 注意这里存储的所有端点不是按墙存储的
    /// <summary>
    /// Each WallLine2D also gets start_walls and end_walls, the other wall lines touching its start
    /// or end point, filled in InitWallLinesDrawObjs. FindWallLine2D searches this list by WallInfo
    /// reference.
    /// </summary>
    public List<WallLine2D> walllines2D { get; private set; }//墙线
    /// <summary>
    /// Built from mng.walls, with one icon for each door or window whose info and data exist.
    /// CheckRayDW tests these before the curtain-box icons in pcs2D.
    /// </summary>
    public List<IconDW2D> dws2D { get; private set; }//门、窗、广告位
    public List<IconPC2D> pcs2D { get; private set; }//窗帘盒

    /// <summary>
    /// One RoomObj2D for each non-null RoomInfo. Rooms are tested last in CheckMousePosRayObj, so a
    /// room is picked only when nothing drawn inside it is hit.
    /// </summary>
    public List<RoomObj2D> rooms2D { get; private set; }//房间

    /// <summary>
    /// Filled in InitStraightPrismDrawObjs. CheckRayDrawObj2DBoundDraw merges it with modelobjs2d
    /// and sorts the union by area for hit testing.
    /// </summary>
    public List<StraightPrism2D> straight_prisms { get; private set; } //直棱柱体
    /// <summary>
    /// Line objects of every prism. CheckRayStraightPrismLine2D considers only lines whose manager
    /// belongs to the currently selected prism.
    /// </summary>
    public List<StraightPrismLine2D> straight_prisms_line { get; private set; }    //直棱柱体线条

    /// <summary>
    /// Keyed by the CustomMesh itself, one MeshObj3D per mesh, so FindDrawObj3D(CustomMesh) is a
    /// direct lookup. Rebuilt whenever custom meshes, doors or windows change.
    /// </summary>
    public Dictionary<CustomMesh, MeshObj3D> meshobjs3d { get; private set; }
    /// <summary>
    /// Scratch buffer for CheckRayDrawObj2DBoundDraw. Its contents mean something only during one
    /// call.
    /// </summary>
    private List<DrawObj2DBoundDraw> tempbs2;
    /// <summary>
    /// True while a 2K or 4K capture is running. It is set before the UI is hidden and cleared in
    /// the capture callback, so a request made during a capture is ignored and the UI toggles never
    /// nest.
    /// </summary>
    private bool b_temp_shorstate;

    /// <summary>
    /// One ModelObj3D for each positive groupID, plus one for each model whose groupID is zero or
    /// negative. Rebuilt from the scene in InitModelDrawObjs3D.
    /// </summary>
    public List<ModelObj3D> modelobjs3d { get; private set; } //Model模型
    public List<ModelObj2D> modelobjs2d { get; private set; } //Model模型

    /// <summary>
    /// Keyed by DoorWindowMng. Only managers whose GetModel returns a model get an entry;
    /// Dictionary.Add in InitModelDWObjs throws if one manager appears twice.
    /// </summary>
    public Dictionary<DoorWindowMng, ModelDWObj3D> modeldwobjs3d { get; private set; } //门、窗、广告位模型
    /// <summary>
    /// One entry per model of each curtain-box part. The two integers passed to ModelPCObj3D record
    /// which part list and which position a model came from (see InitModelPCObjs).
    /// </summary>
    public List<ModelPCObj3D> modelpcobjs3d { get; private set; } //窗帘盒

    #endregion
    /// <summary>
    /// Created in SetComponents from camera23D and both lights, and removed from EffectMng in
    /// DestroyAll.
    /// </summary>
    public RP_Effect.EffectData effectdata { get; private set; }

    /// <summary>
    /// Reports false until SetComponents has attached the history manager; after that the manager
    /// answers.
    /// </summary>
    public bool CheckCanChexiao()
    {
        if (historyManager == null) return false;
        return historyManager.CheckCanChexiao();
    }



    /// <summary>
    /// Same rule as CheckCanChexiao for the other history direction: no manager means false.
    /// </summary>
    public bool CheckCanHuanyuan()
    {
        if (historyManager == null) return false;
        return historyManager.CheckCanHuanyuan();
    }

    /// <summary>
    /// Does nothing when cfg, mng or mng.info is missing. Otherwise it applies cfg.storeyHeight to
    /// the layer, and FunActionChangeHouseData then rebuilds the house views and records the change
    /// in history.
    /// </summary>
    public void ChangeLayerHeight(SceneConfig cfg)
    {
        if (cfg == null)
        {
            return;
        }
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }
        mng.info.ChangeLayerHeight(cfg.storeyHeight);
        FunActionChangeHouseData();
    }
    /// <summary>
    /// Returns a new empty list rather than null when no controller is set, so callers can iterate
    /// the result directly.
    /// </summary>
    public List<ModelGroupCtl> GetCurentChooseModelGroupCtl3D()
    {
        if (controller == null) return new List<ModelGroupCtl>();
        return controller.GetCurentChooseModelGroupCtl3D();
    }
    /// <summary>
    /// Null without a controller; otherwise the controller's current mesh selection.
    /// </summary>
    public MeshObj3D GetCurentChooseMeshObj3D()
    {
        if (controller == null) return null;
        return controller.GetCurentChooseMeshObj3D();
    }


    /// <summary>
    /// Without a controller it returns null and leaves hitpos as it was, so callers should preset
    /// it. Otherwise the controller fills it.
    /// </summary>
    public DrawObjPerspective GetRayDrawObjPerspective(Vector2 v, ref Vector3? hitpos)
    {
        if (controller == null)
        {
            return null;
        }
        return controller.GetRayDrawObjPerspective(v, ref hitpos);
    }

    /// <summary>
    /// Null before InitHouse has created mng.
    /// </summary>
    public LayerInfo GetLayerInfo()
    {
        if (mng == null)
        {
            return null;
        }
        return mng.info;
    }

    public void SetComponents(Camera cam, GameObject uis, GameObject shuiyin, GameObject my_info_title, SceneControllerMng controller,Light _light2d,Light _light3dmy)
    {
        // SetCamera runs before EffectData is built from camera23D.
        SetCamera(cam);
        this.uis = uis;
        this.shuiyin = shuiyin;
        this.my_info_title = my_info_title;
        this.controller = controller;

        // The history component is added only once per GameObject, so calling SetComponents again
        // keeps the existing undo stack.
        if (historyManager == null)
        {
            historyManager = gameObject.AddComponent<HouseLayerInfoHistoryManager>();
        }

        //按请求创建场景需求--特效合并
        effectdata = new RP_Effect.EffectData(RP_Effect.EffectSceneType.house,camera23D,_light2d,_light3dmy);
    }

    #region FCL替换方案(InitOk)
    /// <summary>
    /// FCL替换方案 InitOk
    /// </summary>
    /// <param name="fclConfig">fclConfig</param>
    /// <param name="sceneData">sceneData</param>
    /// <param name="fcl">fcl</param>
    /// <param name="_pos">_pos</param>
    /// <param name="_rot">_rot</param>
    /// <param name="callback">回调</param>
    public void InitEditorOK(BasicComponent fclConfig, SceneData sceneData, FCL fcl, Vector3 _pos, Vector3 _rot, System.Action callback)
    {
        // Opens an existing scheme and adds one more FCL. The order is: store config and data,
        // restore history from the undo folder, build the house, load the base FCL, place fcl at
        // _pos/_rot. FunOnActionModelChange3D then rewrites data.fcls from the scene and records
        // an operation before callback runs.
        this.fclConfig = fclConfig;
        SetData(sceneData);

        // Undo files are handed over sorted by file name. DirectoryInfo.GetFiles throws
        // DirectoryNotFoundException if the undo folder does not exist.
        FileInfo[] infos = new DirectoryInfo(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.SceneUndoPath)).GetFiles().OrderBy(x => x.Name).ToArray();
        if (historyManager != null)
        {
            historyManager.OnBackupInitHistory(infos);
        }

        // The model load is nested in the house callback, so models are instantiated only after
        // mng and the house draw lists have been rebuilt.
        InitHouse(() =>
        {
            InitOtherModel(fcl, _pos, _rot, () =>
            {
                FunOnActionModelChange3D();
                callback?.Invoke();
            });
        }, true);
    }
    #endregion




    #region InitAll方案
    /// <summary>
    /// 常规加载
    /// </summary>
    public void Init(BasicComponent fclConfig, SceneData fcl, System.Action callback)
    {
        // Normal load: house, then models. The loaded state is then saved as the first undo
        // snapshot and Operation pushes it to history. The callback is invoked inside the
        // history-manager branch.
        this.fclConfig = fclConfig;
        SetData(fcl);
        InitHouse(()=> {
            InitOtherModel(() => {
                if (historyManager != null)
                {
                    historyManager.SaveSceneUndoSheme(this.fclConfig, null, null);
                    //生成方案
                    Operation();
                    callback?.Invoke();
                }
            });
        },true);
    }
    /// <summary>
    /// Restores history from backup files instead of creating a new snapshot, and does not call
    /// Operation, so loading a backup adds no history entry.
    /// </summary>
    public void InitBackup(BasicComponent fclConfig, SceneData fcl, FileInfo[] infos, System.Action callback)
    {
        this.fclConfig = fclConfig;
        SetData(fcl);
        if (historyManager != null)
        {
            historyManager.OnBackupInitHistory(infos);
        }
        InitHouse(() =>
        {
            InitOtherModel(() =>
            {
                callback?.Invoke();
            });
        },true);
    }
    #endregion

    public void FunOnHistory(SceneData temp)
    {
        // Applies a state that comes from history. No history call is made here, so stepping
        // through history records no new entries. Null callbacks are passed because nothing waits
        // for completion.
        SetData(temp);
        InitHouse(null,false);
        //其他模型
        InitOtherModel(null);
    }
    private void SetData(SceneData fcl)
    {
        // If fcl is null, data becomes null but house_client keeps its previous value, because
        // UpdateDataHouseClient returns early. CheckData later fills in an empty SceneData.
        data = fcl;
        UpdateDataHouseClient();
    }
    private void UpdateDataHouseClient()
    {
        if (data == null)
        {
            return;
        }
        // house_client is reassigned from data.house on every SetData. LayerInfo picks it up in
        // InitHouse, through its constructor or through ChangeData.
        house_client = DAL.Conversion.ToClient(data.house);
    }
    private void UpdateServerData()
    {
        if (data == null)
        {
            return;
        }
        // Inverse conversion. Operation runs it before handing data to history, so the snapshot
        // includes the current house edits.
        data.house = DAL.Conversion.ToServer(house_client);   
    }
    private void CheckData()
    {
        // Makes sure data, house_client and data.fcls are non-null before the house or models are
        // built. A house_client created here starts with the storey height from the system scene
        // config.
        if (data == null)
        {
            data = new SceneData();
        }
        if (house_client == null)
        {
            house_client = new COneLayerHouse();
            house_client.height = ConfigDataManger.Instance.systemConfig.sceneConfig.storeyHeight;
        }
        if (data.fcls==null)
        {
            data.fcls = new List<FCL>();
        }
    }
    #region HouseOneLayer
    private void InitHouse(System.Action callback,bool b_ie)
    {
        // CheckData comes first so LayerInfo never receives a null house_client.
        CheckData();
        if (mng == null)//mng不存在
        {
            mng = new GameObject().AddComponent<HouseOneLayerMng>();
        }
        // The first build creates LayerInfo from house_client and calls Init. Later builds call
        // ChangeData on the existing info, so mng and its info object are reused across loads and
        // history steps.
        if (mng.info == null)
        {
            LayerInfo info = new LayerInfo(house_client);
            info.Init();
            mng.SetData(info);
        }
        else
        {
            mng.info.ChangeData(house_client);
        }
        // mng.Init runs after the info is set. The draw lists are then rebuilt from the refreshed
        // managers, and finally the controller rechecks its selection against the new objects.
        mng.Init();
        InitHouseDrawObjs();
        controller.CheckChooseState();
        callback?.Invoke();
    }
    #endregion
    #region Model
    private void InitOtherModel(System.Action callback)
    {
        // Every model under the root is destroyed before reloading, so models never pile up across
        // reloads or history steps.
        DestroyOtherModelMng();
        CheckData();
        // Only the first FCL in data.fcls is loaded. With an empty list or a null first entry, the
        // callback runs at once and the model draw lists are left as they were.
        if(data.fcls.Count > 0)
        {
            FCL fcl = data.fcls[0];
            if (fcl!=null)
            {
                // The loading view stays open until the AddFCL callback closes it.
                UIMgr.Instance.Open("LoadingView");
                JsonConvertModel.Instance.AddFCL(fcl, null, null, true, (arg1, arg2, arg3) => {
                    ModelGroupCtl _root = SceneInterfaceFunHelper.Model.GetModelRoot();
                    if(_root != null)
                    {
                        // After loading, data.fcls[0] is replaced by an FCL converted back from
                        // the scene root, so data mirrors what was actually instantiated.
                        data.fcls[0] = ModelConvertJson.FCLConvert(_root);
                    }
                    InitModelDrawObjs3D();
                    InitModelDrawObjs2D();
                    controller.CheckChooseState();
                    UIMgr.Instance.Close("LoadingView");
                    callback?.Invoke();
                },true);
            }
            else
            {
                callback?.Invoke();
            }
        }
        else
        {
            callback?.Invoke();
        }
    }
    /// <summary>
    /// Overload used by InitEditorOK. Unlike the other overload, it opens no loading view and does
    /// not rewrite data.fcls[0]. When addfcl is given, the model draw lists are rebuilt after the
    /// extra FCL loads instead of after the base one.
    /// </summary>
    private void InitOtherModel(FCL addfcl, Vector3 _pos, Vector3 _rot, System.Action callback)
    {
        DestroyOtherModelMng();
        CheckData();
        if (data.fcls.Count > 0)
        {
            FCL fcl = data.fcls[0];
            if (fcl != null)
            {
                JsonConvertModel.Instance.AddFCL(fcl, null, null, true, (a1, a2, a3) =>
                {
                    if (addfcl != null)
                        {
                            LoadExtraFCL(addfcl, _pos, _rot, callback);
                            return;
                        }
                        InitModelDrawObjs3D();
                        InitModelDrawObjs2D();
                        callback?.Invoke();
                    }, true);
            }
            else
            {
                // With no base FCL, the extra one is still loaded; if addfcl is null too, callback
                // runs directly.
                LoadExtraFCL(addfcl, _pos, _rot, callback);
            }
        }
        else
        {
            LoadExtraFCL(addfcl, _pos, _rot, callback);
        }
    }
    private void LoadExtraFCL(FCL addfcl, Vector3 _pos, Vector3 _rot, System.Action callback)
    {
        // A null addfcl ends the chain at once, so callers may pass it unconditionally.
        if (addfcl == null)
        {
            callback?.Invoke();
            return;
        }
        //同一批次加载
        long _temp_time = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
        //加载另外方案
        JsonConvertModel.Instance.AddFCL(addfcl, null, _pos/1000, true, (oldRoot, root, lists) => {
            // lists holds what the extra load produced. The position is divided by 1000, the same
            // scale this class applies to mng.info.center: _pos (2500, 0, 1200) becomes (2.5, 0,
            // 1.2). If nothing loaded, no ModelObj3D is made and the draw lists are not rebuilt,
            // but callback still runs.
            if (lists.Count != 0)
            {
                ModelObj3D _group = new ModelObj3D(lists);
                // The new group is moved to the scaled position with a rotation built from _rot as
                // Euler degrees. This happens before the draw lists are rebuilt, so they see the
                // placed models.
                _group.Adsorption(_pos/1000, Vector3.zero, Quaternion.Euler(_rot.x, _rot.y, _rot.z));
                InitModelDrawObjs3D();
                InitModelDrawObjs2D();
            }
            callback?.Invoke();
        },false,_temp_time);
    }
    #endregion

    #region DestroyAll
    public void DestroyAll()
    {
        // Destroys the house first, then the scene models, then the effect registration.
        // Afterwards mng is null and the next InitHouse starts from scratch.
        DestroyHouseMng();
        DestroyOtherModelMng();
        EffectMng.Instance?.Remove(effectdata);
    }
    /// <summary>
    /// 销毁户型
    /// </summary>
    private void DestroyHouseMng()
    {
        // A second call sees mng null and returns.
        if (mng == null) return;
        mng.Destroy();
        mng = null;
    }
    /// <summary>
    /// 销毁OtherModel
    /// </summary>
    private void DestroyOtherModelMng()
    {
        // Destroys every ModelGroupCtl under the model root except the root itself.
        // DestroyImmediate removes them at once, so a GetAllModelGroupCtl later in the same frame
        // no longer finds them. Entries already gone because their parent was destroyed compare
        // equal to null under Unity's overloaded == and are skipped.
        ModelGroupCtl Root = SceneInterfaceFunHelper.Model.GetModelRoot();
        var list = Root.GetChildsComponent<ModelGroupCtl>();
        for (int i = 0; i < list.Count; i++)
        {
            ModelGroupCtl _fcl = list[i];
            if (_fcl == null || _fcl == Root || _fcl.gameObject == null) continue;
            UnityEngine.GameObject.DestroyImmediate(_fcl.gameObject);

        }
    }
    #endregion
    #region InitDrawObjs
    /// <summary>
    /// 初始化绘制对象
    /// </summary>
    private void InitDrawObjs_OnChangeCustomMesh()
    {
        // Custom-mesh edits change only meshobjs3d; the house and model lists stay as they are.
        InitMeshDrawObjs();
    }
    /// <summary>
    /// Door and window edits rebuild the door/window icons, curtain-box icons, the door/window and
    /// curtain-box model objects and the custom meshes. Wall points, wall lines and rooms are not
    /// rebuilt.
    /// </summary>
    private void InitDrawObjs_OnChangeDW()
    {
        InitDoorWindowDrawIcon();
        InitWindowPCDrawIcon();
        InitModelDWObjs();
        InitModelPCObjs();
        InitMeshDrawObjs();
    }
    /// <summary>
    /// Model edits rebuild both model lists from the scene. Callers update data.fcls first through
    /// RefreshData_OnChangeModel.
    /// </summary>
    private void InitDrawObjs_OnChangeModel()
    {
        InitModelDrawObjs3D();//优化:有方案添加，有删除
        InitModelDrawObjs2D();
    }
    /// <summary>
    /// Init All LayerInfo Draw Objs
    /// </summary>
    private void InitHouseDrawObjs()
    {
        // The controller is told first that data changed. InitVariable must run before the other
        // steps: it creates the lists on first use, and the Init* methods call Clear on them
        // without null checks.
        controller.OnChangeDataInit();
        InitVariable();
        InitDoorWindowDrawIcon();
        InitWindowPCDrawIcon();
        InitWallSegmentDrawPoints();
        InitWallLinesDrawObjs();
        InitRoomsDrawObjs();
        InitStraightPrismDrawObjs();
        InitStraightPrismLineDrawObjs();
        InitMeshDrawObjs();
        InitModelDWObjs();
        InitModelPCObjs();
    }
    /// <summary>
    /// 初始化变量
    /// </summary>
    private void InitVariable()
    {
        // Creates each list on first use and clears it later, so the list objects keep their
        // identity across rebuilds and references held elsewhere stay attached to the live lists.
        if (wallpoints2D == null)
        {
            wallpoints2D = new List<WallSegmentPoint2D>();
        }
        else
        {
            wallpoints2D.Clear();
        }
        if (walllines2D == null)
        {
            walllines2D = new List<WallLine2D>();
        }
        else
        {
            walllines2D.Clear();
        }
        if (dws2D == null)
        {
            dws2D = new List<IconDW2D>();
        }
        else
        {
            dws2D.Clear();
        }
        if (pcs2D == null)
        {
            pcs2D = new List<IconPC2D>();
        }
        else
        {
            pcs2D.Clear();
        }
        if (rooms2D == null)
        {
            rooms2D = new List<RoomObj2D>();
        }
        else
        {
            rooms2D.Clear();
        }
        if (straight_prisms == null)
        {
            straight_prisms = new List<StraightPrism2D>();
        }
        else
        {
            straight_prisms.Clear();
        }
        if (straight_prisms_line == null)
        {
            straight_prisms_line = new List<StraightPrismLine2D>();
        }
        else
        {
            straight_prisms_line.Clear();
        }
        if (meshobjs3d == null)
        {
            meshobjs3d = new Dictionary<CustomMesh, MeshObj3D>();
        }
        else
        {
            meshobjs3d.Clear();
        }
        if (modeldwobjs3d == null)
        {
            modeldwobjs3d = new Dictionary<DoorWindowMng, ModelDWObj3D>();
        }
        else
        {
            modeldwobjs3d.Clear();
        }
        if (modelpcobjs3d == null)
        {
            modelpcobjs3d = new List<ModelPCObj3D>();
        }
        else
        {
            modelpcobjs3d.Clear();
        }
    }
    /// <summary>
    /// 初始化门窗Icon绘制对象
    /// </summary>
    private void InitDoorWindowDrawIcon()
    {
        // Walks mng.walls (the WallMng side) because each icon needs the DoorWindowMng. Walls
        // without info or dws are skipped, and so are openings without info data.
        dws2D.Clear();
        if (mng == null)
        {
            return;
        }
        for (int i = 0; i < mng.walls.Count; i++)
        {
            WallMng wall = mng.walls[i];
            if (wall == null) continue;
            if (wall.info == null) continue;
            if (wall.dws == null) continue;
            for (int j = 0; j < wall.dws.Count; j++)
            {
                DoorWindowMng dw = wall.dws[j];
                if (dw == null) continue;
                if (dw.info == null) continue;
                if (dw.info.data == null) continue;
                IconDW2D iconDW2D = IconDW2D.Create(dw, dw.info.data, wall.info);
                dws2D.Add(iconDW2D);
            }
        }
    }
    /// <summary>
    /// 初始化窗帘Icon绘制对象
    /// </summary>
    private void InitWindowPCDrawIcon()
    {
        // Walks the data side (mng.info.walls). Only walls with a line get curtain-box icons, one
        // for each non-null WindowPCInfo.
        pcs2D.Clear();
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }
        for (int i = 0; i < mng.info.walls.Count; i++)
        {
            WallInfo wall = mng.info.walls[i];
            if (wall == null) continue;
            if (wall.data == null) continue;
            if (wall.data.line == null) continue;
            for (int j = 0; j < wall.pcs.Count; j++)
            {
                WindowPCInfo dw = wall.pcs[j];
                if (dw == null) continue;
                IconPC2D iconDW2D = IconPC2D.Create(dw.data, wall);
                pcs2D.Add(iconDW2D);
            }
        }
    }
    /// <summary>
    /// 初始化墙段两侧节点绘制对象
    /// </summary>
    private void InitWallSegmentDrawPoints()
    {
        // Both endpoints of every wall with a line go into maps through MapHelper.AddToMaps, keyed
        // by 2D position. Each key then becomes one WallSegmentPoint2D holding the walls listed
        // for it. For example, two walls that both report (3000, 0) as an end give one point
        // holding both walls.
        wallpoints2D.Clear();
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }
        Dictionary<Vector2, List<WallInfo>> maps = new Dictionary<Vector2, List<WallInfo>>();
        for (int i = 0; i < mng.info.walls.Count; i++)
        {
            WallInfo wall = mng.info.walls[i];
            if (wall == null)continue;
            var data = wall.data;
            if (data == null) continue;
            if (data.line == null) continue;
            MapHelper.AddToMaps(ref maps, data.line.start.ToVector2(), wall);
            MapHelper.AddToMaps(ref maps, data.line.end.ToVector2(), wall);
        }
        foreach (var item in maps)
        {
            WallSegmentPoint2D wsp2D = new WallSegmentPoint2D(item.Key, item.Value);
            wallpoints2D.Add(wsp2D);
        }
    }
    /// <summary>
    /// 初始化墙线绘制对象
    /// </summary>
    private void InitWallLinesDrawObjs()
    {
        // Works in two passes. The first creates one WallLine2D per non-null wall with empty
        // neighbour lists. The second compares every pair, so the neighbour lists can refer to
        // objects created in the first pass.
        walllines2D.Clear();
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }
        //初始化数据
        for (int i = 0; i < mng.info.walls.Count; i++)
        {
            WallInfo wall = mng.info.walls[i];
            if (wall == null) continue;
            List<WallLine2D> temp_start_walls = new List<WallLine2D>();
            List<WallLine2D> temp_end_walls = new List<WallLine2D>();
            WallLine2D item = new WallLine2D(wall, temp_start_walls, temp_end_walls);
            walllines2D.Add(item);
        }
        //判断是否有相交
        for (int i = 0; i < walllines2D.Count; i++)
        {
            // Every pair of walls is compared. A wall joins item.start_walls when either of its
            // ends equals item's start under GeometryHelper.CheckEqual, and joins end_walls
            // likewise. Example: A from (0,0) to (3000,0) and B from (3000,0) to (3000,2000) put B
            // in A.end_walls and A in B.start_walls. Walls without a line keep empty lists.
            WallLine2D item = walllines2D[i];
            if (item == null) continue;
            WallInfo wall = item.wall;
            if (wall == null)continue;
            var data = wall.data;
            if (data == null) continue;
            if (data.line == null)continue;
            for (int j = 0; j < walllines2D.Count; j++)
            {
                // The index check and the reference check both keep a wall from being listed as
                // its own neighbour.
                if (i == j) continue;
                WallLine2D _temp = walllines2D[j];
                if (_temp == null) continue;
                if (_temp == item) continue;
                WallInfo _tempwall = _temp.wall;
                if (_tempwall == null) continue;
                var _tempdata = _tempwall.data;
                if (_tempdata == null) continue;
                if (_tempdata.line == null) continue;
                if(GeometryHelper.CheckEqual(data.line.start.ToVector2(), _tempdata.line.start.ToVector2())
                    || GeometryHelper.CheckEqual(data.line.start.ToVector2(), _tempdata.line.end.ToVector2()))
                {
                    item.start_walls.Add(_temp);
                }
                if (GeometryHelper.CheckEqual(data.line.end.ToVector2(), _tempdata.line.start.ToVector2())
                    || GeometryHelper.CheckEqual(data.line.end.ToVector2(), _tempdata.line.end.ToVector2()))
                {
                    item.end_walls.Add(_temp);
                }
            }            
        }
    }
    /// <summary>
    /// 初始化区域绘制对象
    /// </summary>
    private void InitRoomsDrawObjs()
    {
        // The RoomMng from FindRoomMng is passed on as found, including null when mng has none for
        // that room.
        rooms2D.Clear();
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }
        for (int i = 0; i < mng.info.rooms.Count; i++)
        {
            RoomInfo item = mng.info.rooms[i];
            if (item == null) continue;
            RoomMng _mng = mng.FindRoomMng(item);
            RoomObj2D roomObj2D = new RoomObj2D(item, _mng);
            rooms2D.Add(roomObj2D);
        }
    }
    /// <summary>
    /// 初始化柱子墙招与暖气罩绘制对象
    /// </summary>
    private void InitStraightPrismDrawObjs()
    {
        // Types are appended in a fixed order. CheckRayDrawObj2DBoundDraw later sorts by area with
        // a stable sort, so this order only settles ties between equal areas.
        straight_prisms.Clear();
        if (mng == null)
        {
            return;
        }
        //柱子
        for (int i = 0; i < mng.zhuzis.Count; i++)
        {
            if (mng.zhuzis[i] == null) continue;
            Zhuzi2D item = new Zhuzi2D(mng.zhuzis[i]);
            straight_prisms.Add(item);
        }
        //包管
        for (int i = 0; i < mng.baoguans.Count; i++)
        {
            if (mng.baoguans[i] == null) continue;
            BaoGuan2D item = new BaoGuan2D(mng.baoguans[i]);
            straight_prisms.Add(item);
        }
        //烟道
        for (int i = 0; i < mng.yandaos.Count; i++)
        {
            if (mng.yandaos[i] == null) continue;
            YanDao2D item = new YanDao2D(mng.yandaos[i]);
            straight_prisms.Add(item);
        }
        //地台
        for (int i = 0; i < mng.ditais.Count; i++)
        {
            if (mng.ditais[i] == null) continue;
            DiTai2D item = new DiTai2D(mng.ditais[i]);
            straight_prisms.Add(item);
        }
        //横梁
        for (int i = 0; i < mng.hengliangs.Count; i++)
        {
            if (mng.hengliangs[i] == null) continue;
            HengLiang2D item = new HengLiang2D(mng.hengliangs[i]);
            straight_prisms.Add(item);
        }
        //半墙
        for (int i = 0; i < mng.halfwalls.Count; i++)
        {
            if (mng.halfwalls[i] == null) continue;
            HalfWall2D item = new HalfWall2D(mng.halfwalls[i]);
            straight_prisms.Add(item);
        }
    }
    /// <summary>
    /// 初始化直棱柱绘制对象
    /// </summary>
    private void InitStraightPrismLineDrawObjs()
    {
        // Collects the line objects of every prism type into straight_prisms_line through the
        // generic helpers below.
        straight_prisms_line.Clear();
        if (mng == null)
        {
            return;
        }
        //柱子
        InitStraightPrismLineDrawObjs(mng.zhuzis, straight_prisms_line);
        //包管
        InitStraightPrismLineDrawObjs(mng.baoguans, straight_prisms_line);
        //烟道
        InitStraightPrismLineDrawObjs(mng.yandaos, straight_prisms_line);
        //地台
        InitStraightPrismLineDrawObjs(mng.ditais, straight_prisms_line);
        //横梁
        InitStraightPrismLineDrawObjs(mng.hengliangs, straight_prisms_line);
        //半墙
        InitStraightPrismLineDrawObjs(mng.halfwalls, straight_prisms_line);
    }
    /// <summary>
    /// A null list or a null target collection ends quietly, and null items are skipped.
    /// </summary>
    private void InitStraightPrismLineDrawObjs<T>(List<T> list, List<StraightPrismLine2D> lines) where T : StraightPrismMng
    {
        if (list == null)
        {
            return;
        }
        if (lines == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            InitStraightPrismLineDrawObjs(list[i], lines);
        }
    }
    /// <summary>
    /// All lines of one prism share the temp list. It is passed to each constructor before it is
    /// filled, so once the loop ends every line of that prism refers to the same full list of its
    /// sibling lines, itself included.
    /// </summary>
    private void InitStraightPrismLineDrawObjs<T>(T target, List<StraightPrismLine2D> lines) where T : StraightPrismMng
    {
        if (target == null)
        {
            return;
        }
        if (lines == null)
        {
            return;
        }
        List<StraightPrismLine2D> temp = new List<StraightPrismLine2D>();
        for (int i = 0; i < target.lines.Count; i++)
        {
            StraightPrismLine2D _line = new StraightPrismLine2D(target.lines[i], temp);
            lines.Add(_line);
            temp.Add(_line);
        }
    }
    /// <summary>
    /// 初始化特殊构件墙面
    /// </summary>
    private void InitMeshDrawObjs()
    {
        // Includes inactive children (the true argument). RoundLightMesh objects and meshes that
        // CheckCareMesh rejects get no draw object; every other mesh gets its own MeshObj3D keyed
        // by itself.
        meshobjs3d.Clear();
        if (mng == null)
        {
            return;
        }
        CustomMesh[] ms = mng.gameObject.GetComponentsInChildren<CustomMesh>(true);
        for (int i = 0; i < ms.Length; i++)
        {
            CustomMesh mn = ms[i];
            if (mn == null) continue;
            if (mn is RoundLightMesh) continue;//隐藏灯光不用
            if (mn.transform.gameObject == null) continue;
            if (!CheckCareMesh(mn)) continue;
            MeshObj3D item = new MeshObj3D(new List<CustomMesh> { mn }, null);
            meshobjs3d.Add(mn, item);
        }
    }
    /// <summary>
    /// 初始化门窗广告位点绘制对象
    /// </summary>
    public void InitModelDWObjs()
    {
        // Only openings whose GetModel returns a model get an entry, keyed by their DoorWindowMng.
        modeldwobjs3d.Clear();
        if (mng == null)
        {
            return;
        }
        for (int i = 0; i < mng.walls.Count; i++)
        {
            WallMng wall = mng.walls[i];
            if (wall == null) continue;
            for (int j = 0; j < wall.dws.Count; j++)
            {
                DoorWindowMng dw = wall.dws[j];
                if (dw == null) continue;
                ModelGroupCtl model_c = dw.GetModel();
                if (model_c == null) continue;
                ModelDWObj3D item = new ModelDWObj3D(model_c,dw);
                modeldwobjs3d.Add(dw, item);
            }
        }
    }
    /// <summary>
    /// 初始化窗帘点绘制对象
    /// </summary>
    public void InitModelPCObjs()
    {
        // The third ModelPCObj3D argument records where a model sits: -1 for start_model, -2 for
        // end_model, the row index for man_model, and the row index plus 3 for repair_model. The
        // fourth is the position within that list. Example: repair_model[1][0] gets (4, 0) and
        // man_model[1][2] gets (1, 2).
        modelpcobjs3d.Clear();
        if (mng == null)
        {
            return;
        }
        for (int i = 0; i < mng.walls.Count; i++)
        {
            WallMng wall = mng.walls[i];
            if (wall == null) continue;
            for (int j = 0; j < wall.pcs.Count; j++)
            {
                WindowPCMng pc = wall.pcs[j];
                if (pc == null) continue;
                if(pc.start_model != null)
                {
                    for (int k1 = 0; k1 < pc.start_model.Count; k1++)
                    {
                        ModelGroupCtl model_c = pc.start_model[k1];
                        if (model_c == null) continue;
                        ModelPCObj3D item = new ModelPCObj3D(pc, model_c, -1, k1);
                        modelpcobjs3d.Add(item);
                    }
                }
                if (pc.end_model != null)
                {
                    for (int k2 = 0; k2 < pc.end_model.Count; k2++)
                    {
                        ModelGroupCtl model_c = pc.end_model[k2];
                        if (model_c == null) continue;
                        ModelPCObj3D item = new ModelPCObj3D(pc, model_c, -2, k2);
                        modelpcobjs3d.Add(item);
                    }
                }
                if(pc.man_model != null)
                {
                    for (int k3 = 0; k3 < pc.man_model.Count; k3++)
                    {
                        List<ModelGroupCtl> _man = pc.man_model[k3];
                        if (_man == null) continue;
                        for (int k4 = 0; k4 < _man.Count; k4++)
                        {
                            ModelGroupCtl model_c = pc.man_model[k3][k4];
                            ModelPCObj3D item = new ModelPCObj3D(pc, model_c, k3, k4);
                            modelpcobjs3d.Add(item);
                        }
                    }
                }
                if(pc.repair_model != null)
                {
                    for (int k5 = 0; k5 < pc.repair_model.Count; k5++)
                    {
                        List<ModelGroupCtl> _man = pc.repair_model[k5];
                        if (_man == null) continue;
                        for (int k6 = 0; k6 < _man.Count; k6++)
                        {
                            ModelGroupCtl model_c = pc.repair_model[k5][k6];
                            ModelPCObj3D item = new ModelPCObj3D(pc, model_c, k5 + 3, k6);
                            modelpcobjs3d.Add(item);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 是否是绘制关心的构件
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    private bool CheckCareMesh(HouseComBase m)
    {
        // Walks up the belong chain. It returns true on reaching an object with no parent and
        // false as soon as an ancestor is one of the two kit types; only ancestors are
        // type-checked, not the object itself. Example: mesh, then X, then
        // OtherPlaneMeshKitStraight gives false; mesh, then X with no parent, gives true.
        if (m == null) return false;
        HouseComBase _parent = m.belong;
        if (_parent == null) return true;
        if (_parent is OtherPlaneMeshKitUpDown) return false;
        if (_parent is OtherPlaneMeshKitStraight) return false;
        return CheckCareMesh(_parent);
    }
    /// <summary>
    /// 获取所有Model的GroupCtl
    /// </summary>
    /// <returns></returns>
    private List<ModelGroupCtl> GetAllModelGroupCtl()
    {
        // Lists the ModelGroupCtl components under the model root, which InitModelDrawObjs3D and
        // InitModelDrawObjs2D then group by groupID.
        return SceneInterfaceFunHelper.Model.GetModelRoot().GetChildsComponent<ModelGroupCtl>();
    }
    /// <summary>
    /// 判断单体是否分组发生强改
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    private bool CheckModelGroupChange(ModelObj3D m)
    {
        // True when members disagree on groupID: ids [5, 5, 7] give true and [5, 5] give false. An
        // empty list or a null first member gives false.
        if (m == null) return false;
        if (m.list.Count == 0|| m.list[0] == null)return false;
        long fir = m.list[0].groupID;
        for (int i = 1; i < m.list.Count; i++)
        {
            if (m.list[i].groupID != fir)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 判断单体是否分组发生强改
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    private bool CheckModelGroupChange(ModelObj2D m)
    {
        // 2D counterpart with the same rule; for example [3, 3, 0] gives true.
        if (m == null) return false;
        if (m.list.Count == 0 || m.list[0] == null) return false;
        long fir = m.list[0].groupID;
        for (int i = 1; i < m.list.Count; i++)
        {
            if (m.list[i].groupID != fir)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 检查模型是否删除
    /// </summary>
    /// <param name="m"></param>
    /// <param name="listall"></param>
    /// <returns></returns>
    private bool CheckModelDelete(ModelObj3D m, List<ModelGroupCtl> listall)
    {
        // True when the object has no members or when any member is missing from listall.
        // listall.Contains is a linear search, so the check costs members times models.
        if (m == null) return false;
        if (m.list.Count == 0) return true;
        for (int i = 0; i < m.list.Count; i++)
        {
            ModelGroupCtl model = m.list[i];
            if (listall.Contains(model) == false)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 检查模型是否删除
    /// </summary>
    /// <param name="m"></param>
    /// <param name="listall"></param>
    /// <returns></returns>
    private bool CheckModelDelete(ModelObj2D m, List<ModelGroupCtl> listall)
    {
        // 2D counterpart: members [a, b] with b gone from listall give true.
        if (m == null) return false;
        if (m.list.Count == 0) return true;
        for (int i = 0; i < m.list.Count; i++)
        {
            ModelGroupCtl model = m.list[i];
            if (listall.Contains(model) == false)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 检查模型是否新增
    /// </summary>
    /// <param name="m"></param>
    /// <param name="listall"></param>
    /// <returns></returns>
    private bool CheckModelAdd(ModelObj2D m, List<ModelGroupCtl> listall)
    {
        return false;
    }
    /// <summary>
    /// 检查模型是否新增
    /// </summary>
    /// <param name="m"></param>
    /// <param name="listall"></param>
    /// <returns></returns>
    private bool CheckModelAdd(ModelObj3D m, List<ModelGroupCtl> listall)
    {
        return false;
    }
    /// <summary>
    /// Cleat If exist ModelGroupCtl not exit,Then create it;
    /// Change ModelGroupCtl from ModelGroupCtl GroupID.
    /// </summary>
    public void InitModelDrawObjs3D()
    {
        // Regroups the scene models each call. Every model with groupID zero or below becomes its
        // own ModelObj3D, and models sharing a positive groupID become one object. Example: a(0),
        // b(-1), c(12), d(12) give {a}, {b} and {c, d}.
        if (modelobjs3d == null)
        {
            modelobjs3d = new List<ModelObj3D>();
        }
        modelobjs3d.Clear();
        /////////////////////////////////////
        //记录Model
        /////////////////////////////////////
        List<ModelGroupCtl> list_all = GetAllModelGroupCtl();

        for (int i = 0; i < modelobjs3d.Count; i++)
        {
            ModelObj3D item = modelobjs3d[i];
            if (item == null) continue;
            if (CheckModelGroupChange(item) ||
                CheckModelDelete(item, list_all) ||
                CheckModelAdd(item, list_all))
            {
                modelobjs3d.RemoveAt(i);
                i--;
                continue;
            }
            else
            {
                for (int j = 0; j < item.list.Count; j++)
                {
                    if (list_all.Contains(item.list[j]))
                    {
                        list_all.Remove(item.list[j]);
                    }
                }
                item.InitInfo();
            }
        }

        //整理新数据
        Dictionary<long, List<ModelGroupCtl>> dics = new Dictionary<long, List<ModelGroupCtl>>();
        // Destroyed models compare equal to null under Unity's ==, so they are dropped before
        // grouping.
        for (int i = 0; i < list_all.Count; i++)
        {
            ModelGroupCtl model = list_all[i];
            if (model == null) continue;
            if (model.transform == null) continue;
            long groupid = model.groupID;
            if (dics.ContainsKey(groupid))
            {
                dics[groupid].Add(model);
            }
            else 
            {
                dics.Add(groupid, new List<ModelGroupCtl>() { model });
            }
        }

        //生成Model 3DObj
        foreach (var item in dics)
        {
            long k = item.Key;
            List<ModelGroupCtl> v = item.Value;
            if (k <= 0)//single
            {
                for (int i = 0; i < v.Count; i++)
                {
                    if (v[i]==null) continue;
                    ModelObj3D temp = new ModelObj3D(new List<ModelGroupCtl>() { v[i] });
                    if (temp != null)
                    {
                        modelobjs3d.Add(temp);
                    }
                }
            }
            else
            {
                ModelObj3D temp = new ModelObj3D(v);
                if (temp != null)
                {
                    modelobjs3d.Add(temp);
                }
            }
        }
    }
    /// <summary>
    /// Builds a ModelObj3D for list, copying the three anchor values from the first old object that
    /// shares at least one ModelGroupCtl with list; with no overlap the anchors are 0. A null old
    /// list uses the constructor without anchors. Example: old {a, b} with anchors (1, 0, 2) and
    /// list {b, c} gives anchors (1, 0, 2).
    /// </summary>
    private ModelObj3D CreatePiPeiOldAnchor(List<ModelObj3D> old,List<ModelGroupCtl> list)
    {
        if (list == null)
        {
            return null;
        }
        if (old==null)
        {
            return new ModelObj3D(list);//没有就新创建
        }
        int anchor_left_right = 0;
        int anchor_up_down = 0;
        int anchor_forward_back = 0;
        for (int i = 0; i < old.Count; i++)
        {
            if (old[i]==null)continue;
            if (old[i].list == null) continue;
            bool same = false;
            for (int j = 0; j < old[i].list.Count; j++)
            {
                for (int k = 0; k < list.Count; k++)
                {
                    if (old[i].list[j] == list[k])
                    {
                        same = true;
                        break;
                    }
                }
                if(same)break;
            }
            if (same == true)
            {
                anchor_left_right = old[i].anchor_left_right;
                anchor_up_down = old[i].anchor_up_down;
                anchor_forward_back = old[i].anchor_forward_back;
                break;
            }
        }
        return new ModelObj3D(list, anchor_left_right, anchor_up_down, anchor_forward_back);//匹配旧的，找到之前对应关系
    }

    /// <summary>
    /// Cleat If exist ModelGroupCtl not exit,Then create it;
    /// Change ModelGroupCtl from ModelGroupCtl GroupID.
    /// </summary>
    public void InitModelDrawObjs2D()
    {

        // Same grouping as InitModelDrawObjs3D, producing the ModelObj2D objects used by the 2D
        // hit test.
        if (modelobjs2d == null)
        {
            modelobjs2d = new List<ModelObj2D>();
        }
        modelobjs2d.Clear();
        /////////////////////////////////////
        //记录Model
        /////////////////////////////////////
        List<ModelGroupCtl> list_all = GetAllModelGroupCtl();

        for (int i = 0; i < modelobjs2d.Count; i++)
        {
            ModelObj2D item = modelobjs2d[i];
            if (item == null) continue;
            if (CheckModelGroupChange(item) ||
                CheckModelDelete(item, list_all) ||
                CheckModelAdd(item, list_all))
            {
                modelobjs2d.RemoveAt(i);
                i--;
                continue;
            }
            else
            {
                for (int j = 0; j < item.list.Count; j++)
                {
                    if (list_all.Contains(item.list[j]))
                    {
                        list_all.Remove(item.list[j]);
                    }
                }
                item.InitInfo();
            }
        }

        //整理新数据
        Dictionary<long, List<ModelGroupCtl>> dics = new Dictionary<long, List<ModelGroupCtl>>();
        for (int i = 0; i < list_all.Count; i++)
        {
            ModelGroupCtl model = list_all[i];
            if (model == null) continue;
            if (model.transform == null) continue;
            long groupid = model.groupID;
            if (dics.ContainsKey(groupid))
            {
                dics[groupid].Add(model);
            }
            else
            {
                dics.Add(groupid, new List<ModelGroupCtl>() { model });
            }
        }

        //生成Model 2DObj
        foreach (var item in dics)
        {
            long k = item.Key;
            List<ModelGroupCtl> v = item.Value;
            if (k <= 0)//single
            {
                for (int i = 0; i < v.Count; i++)
                {
                    if (v[i] == null) continue;
                    ModelObj2D temp = new ModelObj2D(new List<ModelGroupCtl>() { v[i] });
                    modelobjs2d.Add(temp);
                }
            }
            else
            {
                ModelObj2D temp = new ModelObj2D(v);
                modelobjs2d.Add(temp);
            }
        }
    }


    /// <summary>
    /// Removes m itself if it is listed; otherwise it recurses into m.subs, so passing a composite
    /// removes whichever of its subs are in modelobjs3d. Only the 3D list is touched.
    /// </summary>
    public void RemoveModelDrawObjs(ModelObj3D m)
    {
        if (m == null)
        {
            return;
        }
        if (modelobjs3d == null)
        {
            return;
        }
        if (modelobjs3d.Contains(m))
        {
            modelobjs3d.Remove(m);
            return;
        }
        for (int i = 0; i < m.subs.Count; i++)
        {
            RemoveModelDrawObjs(m.subs[i]);
        }
    }
    /// <summary>
    /// Removes every 2D object that contains any of the given controls. The i-- after RemoveAt
    /// keeps the next object from being skipped. Only modelobjs2d changes.
    /// </summary>
    public void RemoveModelDrawObjs(List<ModelGroupCtl> list)
    {
        if (list == null)
        {
            return;
        }
        if (modelobjs2d == null)
        {
            return;
        }
        for (int i = 0; i < modelobjs2d.Count; i++)
        {
            if (modelobjs2d[i] == null) continue;
            bool b = false;
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j] == null) continue;
                if (modelobjs2d[i].list.Contains(list[j]))
                {
                    b = true;
                    break;
                }
            }

            if (b==true)
            {
                modelobjs2d.RemoveAt(i);
                i--;
                continue;
            }

        }
    }

    #endregion


    #region 历史操作

    public void ClearHistory()
    {
        // These history wrappers do nothing until SetComponents has created the manager.
        if (historyManager != null)
        {
            historyManager.ClearHistory();
        }
    }
    public void CheXiao()
    {
        if (historyManager != null)
        {
            historyManager.CheXiao();
        }
    }
    public void HuanYuan()
    {
        if (historyManager != null)
        {
            historyManager.HuanYuan();
        }
    }

    #endregion FCLConvert

    /// <summary>
    /// 户型和模型都变化
    /// </summary>
    public void FunActionChangeHouseDataAndModel()
    {
        // Rebuilds the house, then resyncs data.fcls from the scene. The history entry comes from
        // FunOnActionModelChange3D, which calls Operation only when a model root exists.
        InitHouse(null, false);
        FunOnActionModelChange3D();
    }
    public void FunActionChangeHouseData()
    {
        // House-only change: rebuild the house views, then record the current state.
        InitHouse(null,false);
        Operation();
    }
    public void FunOnActionModelChange3D()
    {
        // data.fcls is cleared and refilled with one FCL converted from the scene root. Without a
        // root it stays empty and no history entry is recorded, but the model draw lists are still
        // rebuilt.
        CheckData();
        data.fcls.Clear();
        ModelGroupCtl _root = SceneInterfaceFunHelper.Model.GetModelRoot();
        if (_root != null)
        {
            var fcs = ModelConvertJson.FCLConvert(_root);
            data.fcls.Add(fcs);
            Operation();
        }
        InitModelDrawObjs3D();//优化:有方案添加，有删除
        InitModelDrawObjs2D();
        controller.CheckChooseState();
    }

    /// <summary>
    /// 整理
    /// </summary>
    public void Operation()
    {
        // UpdateServerData must come first so the snapshot handed to history carries
        // house_client's edits in data.house. historyManager is used here without a null check, so
        // SetComponents must already have run.
        UpdateServerData();
        historyManager.Operation(data);
    }

    /// <summary>
    /// 刷新数据：模型gameobject变化时引发数据对象相应变化
    /// </summary>
    private void RefreshData_OnChangeModel()
    {
        // Resyncs data.fcls from the scene root as FunOnActionModelChange3D does, but without
        // rebuilding draw lists or recording history; callers do those afterwards.
        CheckData();
        data.fcls.Clear();
        ModelGroupCtl _root = SceneInterfaceFunHelper.Model.GetModelRoot();
        if (_root != null)
        {
            var fcs = ModelConvertJson.FCLConvert(_root);
            data.fcls.Add(fcs);
        }
    }
    public void FunActionOnDeleteModel()
    {
        // Data is resynced before Operation, so the recorded snapshot no longer contains the
        // deleted model.
        RefreshData_OnChangeModel();
        InitDrawObjs_OnChangeModel();
        Operation();
    }

    public void FunActionOnDeleteHQB()
    {
        // Custom-mesh change: only meshobjs3d is rebuilt before recording.
        InitDrawObjs_OnChangeCustomMesh();
        Operation();
    }


    public void FunActionOnRotateDWModelUV()
    {
        // Door/window change: the door/window icon, model and mesh groups are rebuilt before
        // recording.
        InitDrawObjs_OnChangeDW();  
        Operation();
    }
    public void FunActionOnRotateMeshUV()
    {
        InitDrawObjs_OnChangeCustomMesh();
        Operation();
    }
    public void FunActionOnClearPlaneCustom()
    {
        InitDrawObjs_OnChangeCustomMesh();
        Operation();
    }

    public void FunActionOnZoomCustomMeshUV()
    {
        InitDrawObjs_OnChangeCustomMesh();
        Operation();
    }
    public void FunActionOnZoomDWModelUV()
    {
        InitDrawObjs_OnChangeDW();
        Operation();
    }
    public void FunActionOnZoomModelUV()
    {
        // Model changes go through RefreshData_OnChangeModel first, because data.fcls is rebuilt
        // from the scene objects rather than updated in place.
        RefreshData_OnChangeModel();
        //Model位移--引发数据对象变化
        InitDrawObjs_OnChangeModel();
        Operation();
    }
    public void FunActionOnChangeJX_JieMian()
    {
        InitDrawObjs_OnChangeCustomMesh();
        Operation();
    }
    public void FunActionOnChangeDWOpenState()
    {
        // A change of an opening's open state is handled like any other door/window edit.
        InitDrawObjs_OnChangeDW();
        Operation();
    }
    public void FunActionOnChangeDWModel()
    {
        InitDrawObjs_OnChangeDW();
        Operation();
    }

    public void FunActionOnChangeCustomMeshTexture()
    {
        InitDrawObjs_OnChangeCustomMesh();
        Operation();
    }
    public void FunActionOnChangeDWModelTexture()
    {
        InitDrawObjs_OnChangeDW();
        Operation();
    }
    public void FunActionOnChangeModelTexture()
    {
        // Texture change on a plain model: data.fcls is regenerated from the scene before the
        // snapshot.
        RefreshData_OnChangeModel();
        InitDrawObjs_OnChangeModel();
        Operation();
    }

    public void FunActionOnChangeCustomMeshMaterail()
    {
        InitDrawObjs_OnChangeCustomMesh();
        Operation();
    }
    public void FunActionOnChangeDWModelMaterail()
    {
        InitDrawObjs_OnChangeDW();
        Operation();
    }
    public void FunActionOnChangeModelMaterail()
    {
        RefreshData_OnChangeModel();
        InitDrawObjs_OnChangeModel();
        Operation();
    }

    public void FunActionOnAddHQB()
    {
        InitDrawObjs_OnChangeCustomMesh();  
        Operation();
    }
    public void FunActionOnAddCustom()
    {
        InitDrawObjs_OnChangeCustomMesh();
        Operation();
    }
    public void FunActionOnAddModel()
    {
        // Same three steps as deletion: resync data, rebuild the model lists, record.
        RefreshData_OnChangeModel();
        InitDrawObjs_OnChangeModel();
        Operation();
    }

    public void FunActionOnAddCustomGuiZe()
    {
        InitDrawObjs_OnChangeCustomMesh();
        Operation();
    }

    public void FunActionOnChangeYJX()
    {
        InitDrawObjs_OnChangeCustomMesh();
        Operation();
    }
    public void FunActionOnChangeTJX()
    {
        InitDrawObjs_OnChangeCustomMesh();
        Operation();
    }

  



    #region 寻找相关对象（GizmoDrawer用到）
    /// <summary>
    /// Find WallLine2D
    /// </summary>
    /// <param name="wall"></param>
    public WallLine2D FindWallLine2D(WallInfo wall)
    {
        // Linear search by WallInfo reference. Returns null when wall is null or no line object
        // refers to it.
        if (wall == null)
        {
            return null;
        }
        for (int i = 0; i < walllines2D.Count; i++)
        {
            WallLine2D item = walllines2D[i];
            if (item == null) continue;
            if (item.wall == wall)
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// Find DrawObj3d
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public MeshObj3D FindDrawObj3D(CustomMesh m)
    {
        // Null for a null mesh, before the dictionary exists, or when the mesh has no draw object,
        // such as a RoundLightMesh or a kit-owned mesh filtered out in InitMeshDrawObjs.
        if (m == null)
        {
            return null;
        }
        if (meshobjs3d == null)
        {
            return null;
        }
        if (meshobjs3d.ContainsKey(m) == false)
        {
            return null;
        }
        return meshobjs3d[m];
    }


    /// <summary>
    /// ModelObj3D
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<ModelObj3D> FindSingeModelByComponentID(long id)
    {
        // Returns a new list, never null. Only objects whose CheckSinge is true are considered,
        // and they are matched on the componentId of their first member, so several placements of
        // the same component all come back.
        List<ModelObj3D> l = new List<ModelObj3D>();
        if (modelobjs3d == null)
        {
            return l;
        }
        for (int j = 0; j < modelobjs3d.Count; j++)
        {
            if (modelobjs3d[j] == null) continue;
            //单体
            if (modelobjs3d[j].CheckSinge() == false) continue;
            if (modelobjs3d[j].list == null) continue;
            if (modelobjs3d[j].list.Count == 0) continue;
            ModelGroupCtl model = modelobjs3d[j].list[0];
            if (model == null) continue;
            if (model.componentId == id)
            {
                l.Add(modelobjs3d[j]);
            }
        }
        return l;
    }

    /// <summary>
    /// Find DrawObjPerspective For ModelGroupCtl
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public DrawObjPerspective FindDrawObj3D(ModelGroupCtl m)
    {
        // Searches model groups, then door/window models, then curtain-box models, then custom
        // meshes. It returns the first object whose CheckSelfOrChild accepts m, so this order
        // decides the winner when several contain it.
        if (m == null)
        {
            return null;
        }
        //ModelObj3D
        if (modelobjs3d != null)
        {
            for (int i = 0; i < modelobjs3d.Count; i++)
            {
                ModelObj3D item = modelobjs3d[i];
                if (item == null) continue;
                if (item.CheckSelfOrChild(m))
                {
                    return item;
                }
            }
        }
        //ModelDWObj3D
        if (modeldwobjs3d != null)
        {
            foreach (var item in modeldwobjs3d)
            {
                ModelDWObj3D v = item.Value;
                if (v == null) continue;
                if (v.CheckSelfOrChild(m))
                {
                    return v;
                }
            }
        }
        //ModelPCObj3D
        if (modelpcobjs3d != null)
        {
            for (int i = 0; i < modelpcobjs3d.Count; i++)
            {
                ModelPCObj3D item = modelpcobjs3d[i];
                if (item == null) continue;
                if (item.CheckSelfOrChild(m))
                {
                    return item;
                }
            }
        }
        //MeshObj3D
        if (meshobjs3d != null)
        {
            foreach (var item in meshobjs3d)
            {
                MeshObj3D v = item.Value;
                if (v == null) continue;
                if (v.CheckSelfOrChild(m))
                {
                    return v;
                }
            }
        }
        return null;
    }

    #endregion


    /// <summary>
    /// 检测鼠标位置射线命中的3D控制对象
    /// </summary>
    /// <param name="curent_choose"></param>
    /// <returns></returns>
    public CtlObjPerspective CheckMousePosRayObjCtrl3D(DrawObjPerspective curent_choose)
    {
        if (curent_choose == null)
        {
            return null;
        }
        // The lowest level wins, and among equal levels the shorter hit distance wins. Example: A
        // at level 1 and distance 5, B at level 0 and distance 9, C at level 0 and distance 4
        // gives C. The starting values let any first hit win.
        float mindis = float.MaxValue;
        int minlevel = int.MaxValue;
        CtlObjPerspective hit = null;
        //模型门有特殊处理
        if (curent_choose is ModelDWObj3D && curent_choose is ModelDWObj3D && (curent_choose as ModelDWObj3D).subs != null && (curent_choose as ModelDWObj3D).subs.Count > 0)
        {
            // A door/window model with subs is tested only through its subs' controls, not its own
            // ray_control_3D.
            ModelDWObj3D item = curent_choose as ModelDWObj3D;
            for (int k = 0; k < item.subs.Count; k++)
            {
                if (item.subs[k] == null) continue;
                for (int l = 0; l < item.subs[k].ray_control_3D.Count; l++)
                {
                    CtlObjPerspective _temp = item.subs[k].ray_control_3D[l];
                    if (_temp == null) continue;
                    float _dis = float.MaxValue;
                    if (CheckRayHit3D(_temp, Input.mousePosition, ref _dis))
                    {
                        if (_temp.level < minlevel)
                        {
                            minlevel = _temp.level;
                            mindis = _dis;
                            hit = _temp;
                        }
                        else if (_temp.level == minlevel)
                        {
                            if (_dis < mindis)
                            {
                                minlevel = _temp.level;
                                mindis = _dis;
                                hit = _temp;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            for (int k = 0; k < curent_choose.ray_control_3D.Count; k++)
            {
                CtlObjPerspective _temp = curent_choose.ray_control_3D[k];
                if (_temp == null) continue;
                float _dis = float.MaxValue;
                if (CheckRayHit3D(_temp, Input.mousePosition, ref _dis))
                {
                    if (_temp.level < minlevel)
                    {
                        minlevel = _temp.level;
                        mindis = _dis;
                        hit = _temp;
                    }
                    else if (_temp.level == minlevel)
                    {
                        if (_dis < mindis)
                        {
                            minlevel = _temp.level;
                            mindis = _dis;
                            hit = _temp;
                        }
                    }
                }
            }
        }

        return hit;
    }


    private bool CheckRayHit3D(CtlObjPerspective item, Vector3 pos, ref float dis)
    {
        if (item == null)
        {
            return false;
        }
        // Orthographic case: the ray starts above the screen point on the plan and runs along the
        // camera's forward axis. Its height is the camera's y scaled by 1000, the same factor used
        // for the perspective origin.
        if (camera23D.orthographic)
        {
            Vector2 point_m = ScreenToWorldPoint_Orthographic(new Vector2(pos.x, pos.y),0);
            Vector3 origin = new Vector3(point_m.x, camera23D.transform.position.y* 1000f, point_m.y) ;
            Vector3 direction = camera23D.transform.forward;

            if (item.CheckRay(origin, direction.normalized, ref dis))
            {
                return true;
            }
        }
        else
        {
            // Perspective case: the ray starts at the camera position scaled by 1000 and passes
            // through the screen point unprojected at depth 1. dis carries meaning only when
            // CheckRay returns true.
            Vector3 origin = camera23D.transform.position * 1000f;
            var a = ScreenToWorldPoint_Perspective(new Vector3(pos.x, pos.y, 1));
            Vector3 direction = a - origin;
            if (item.CheckRay(origin, direction.normalized, ref dis))
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// CheckRayControlObj
    /// </summary>
    /// <param name="curent_choose"></param>
    /// <param name="w_point_mm"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public CtlObjOrthographic CheckMousePosRayObjCtrlPoint(DrawObj2D curent_choose, Vector2 w_point_mm, CameraBase camera)
    {
        if (curent_choose == null)
        {
            return null;
        }
        // Delegates to the object's own control test; null when nothing is selected.
        return curent_choose.CheckRayControl(w_point_mm, camera);
    }
    public OrthographicCtrlObj CheckMousePosRayObjCtrlPointNew(DrawObj2D curent_choose, Vector2 w_point_mm, CameraBase camera)
    {
        if (curent_choose == null)
        {
            return null;
        }
        // Only DrawObj2Dnew objects have ctrl_objs, so any other selection yields null. The first
        // control in list order that CheckRayNew accepts is returned, so list order is the
        // priority.
        DrawObj2Dnew d2d = curent_choose as DrawObj2Dnew;
        if (d2d == null)
        {
            return null;
        }
        for (int i = 0; i < d2d.ctrl_objs.Count; i++)
        {
            if (d2d.ctrl_objs[i] == null) continue;
            if (d2d.ctrl_objs[i].CheckRayNew(w_point_mm, camera))
            {
                return d2d.ctrl_objs[i];
            }          
        }
        return null;
    }
    /// <summary>
    /// 检测鼠标位置射线命中的2D对象
    /// </summary>
    /// <param name="cur"></param>
    /// <returns></returns>
    public DrawObj2D CheckMousePosRayObj(DrawObj2D cur,Vector2 w_point_mm, CameraBase camera)
    {
        // Fixed priority: wall end points, then door/window and curtain-box icons, wall lines,
        // lines of the selected prism, prisms and 2D models (smallest area first), and rooms last.
        // Each stage runs only while hit is still null. cur affects only the prism-line and
        // bounded-object stages.
        DrawObj2D hit = null;
        /////////////////////////////////////
        //检测节点
        /////////////////////////////////////
        if (hit == null)
        {
            hit = CheckRayWallPoint(w_point_mm, camera);
        }
        /////////////////////////////////////
        //检测门窗点
        /////////////////////////////////////
        if (hit == null)
        {
            hit = CheckRayDW(w_point_mm, camera);
        }
        /////////////////////////////////////
        //检测墙段
        /////////////////////////////////////
        if (hit == null)
        {
            hit = CheckRayWallLine(w_point_mm, camera);
        }
        /////////////////////////////////////
        //检测柱子
        /////////////////////////////////////
        if (hit == null)
        {
            hit = CheckRayStraightPrismLine2D(cur, w_point_mm, camera);
        }
        /////////////////////////////////////
        //检测直棱柱面-只进行最一定优先级的
        /////////////////////////////////////
        if (hit == null)
        {
            hit = CheckRayDrawObj2DBoundDraw(cur,w_point_mm, camera);
        }
        /////////////////////////////////////
        //检测房间
        /////////////////////////////////////
        if (hit == null)
        {
            hit = CheckRayRoom(w_point_mm, camera);
        }
        return hit;
    }
    /// <summary>
    /// 检测直棱柱线、例如：柱子线、半墙线
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="w_point_mm"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public StraightPrismLine2D CheckRayStraightPrismLine2D(DrawObj2D cur, Vector2 w_point_mm, CameraBase camera)
    {
        // Prism lines can be hit only for the prism selected in cur. With no prism selected, this
        // returns null at once.
        StraightPrismMng smd = null;
        if (cur != null)
        {
            StraightPrism2D d23 = cur as StraightPrism2D;
            if (d23 != null)
            {
                smd = d23.mngbase;
            }
        }
        if(smd == null)
        {
            return null;
        }     
        for (int i = 0; i < straight_prisms_line.Count; i++)
        {
            StraightPrismLine2D item = straight_prisms_line[i];
            if (item == null) continue;
            if (item.mng == null) continue;
            if (item.mng.belong_ == null) continue;
            if (item.mng.belong_ != smd) continue;
            if (item.CheckRayNew(w_point_mm, camera))
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 检测直棱柱面-只进行最一定优先级的
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="w_point_mm"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public DrawObj2DBoundDraw CheckRayDrawObj2DBoundDraw(DrawObj2D cur, Vector2 w_point_mm, CameraBase camera)
    {
        // Prisms and 2D models are merged and sorted by ascending area, so a small object inside a
        // larger one is found first: with areas 0.5 and 20 both under the cursor, the 0.5 one is
        // returned. The current selection is tested before the sorted pass, so it stays picked
        // while still under the cursor. Objects whose CheckCanRay is false are ignored, and the
        // stable OrderBy keeps the merge order for equal areas.
        if (tempbs2 == null)
        {
            tempbs2 = new List<DrawObj2DBoundDraw>();
        }
        tempbs2.Clear();
        if (straight_prisms != null)
        {
            tempbs2.AddRange(straight_prisms);
        }
        if (modelobjs2d != null)
        {
            tempbs2.AddRange(modelobjs2d);
        }
        tempbs2 = tempbs2.OrderBy(x => x.area).ToList();
        if (cur != null && tempbs2.Contains(cur))
        {
            DrawObj2DBoundDraw obj = cur as DrawObj2DBoundDraw;
            if (obj != null && obj.CheckCanRay())
            {
                if (obj.CheckRayNew(w_point_mm, camera))
                {
                    return obj;
                }
            }
        }
        for (int i = 0; i < tempbs2.Count; i++)
        {
            DrawObj2DBoundDraw obj = tempbs2[i];
            if (obj != null && obj.CheckCanRay())
            {
                if (obj.CheckRayNew(w_point_mm, camera))
                {
                    return obj;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 检测门窗icon
    /// </summary>
    /// <param name="w_point_mm"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public DrawObj2D CheckRayDW(Vector2 w_point_mm, CameraBase camera)
    {
        // Door/window icons are checked before curtain-box icons, and the first hit in list order
        // wins.
        for (int i = 0; i < dws2D.Count; i++)
        {
            IconDW2D ic = dws2D[i];
            if (ic == null) continue;
            if (ic.CheckRay(w_point_mm, camera))
            {
                return ic;
            }
        }
        for (int i = 0; i < pcs2D.Count; i++)
        {
            IconPC2D ic = pcs2D[i];
            if (ic == null) continue;
            if (ic.CheckRay(w_point_mm, camera))
            {
                return ic;
            }
        }
        return null;
    }
    /// <summary>
    /// 检测墙段Icon
    /// </summary>
    /// <param name="w_point_mm"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public DrawObj2D CheckRayWallPoint(Vector2 w_point_mm, CameraBase camera)
    {
        // Returns the first point in list order whose CheckRay succeeds.
        for (int i = 0; i < wallpoints2D.Count; i++)
        {
            WallSegmentPoint2D item = wallpoints2D[i];
            if (item.CheckRay(w_point_mm, camera))
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// 检测墙段
    /// </summary>
    /// <param name="w_point_mm"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public DrawObj2D CheckRayWallLine(Vector2 w_point_mm, CameraBase camera)
    {
        // Returns the first wall line in list order that accepts the point; it is reached only
        // after points and icons missed.
        for (int i = 0; i < walllines2D.Count; i++)
        {
            WallLine2D item = walllines2D[i];
            if (item.CheckRay(w_point_mm, camera))
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// 检测房间
    /// </summary>
    /// <param name="w_point_mm"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public DrawObj2D CheckRayRoom(Vector2 w_point_mm, CameraBase camera)
    {
        // Last stage of CheckMousePosRayObj: returns the first room in rooms2D order that accepts
        // the point.
        for (int i = 0; i < rooms2D.Count; i++)
        {
            RoomObj2D item = rooms2D[i];
            if (item.CheckRay( w_point_mm, camera))
            {
                return item;
            }
        }
        return null;
    }





    #region 截屏录屏

    private void TakeUIOnCaptureScreenBefore()
    {
        // Prepares the frame for an image capture. The main UI is turned off, the watermark is
        // turned on with its capture alpha, the title shows only when QualityManage's logo option
        // is on, and the controller enters screenshot mode.
        if (uis != null)
        {
            uis.SetActive(false);
        }
        if (shuiyin != null)
        {
            shuiyin.SetActive(true);
            ShotScreen.ShuiYinCanvasGroupAlpha.SetAlphaOnShot(shuiyin);
        }
        if (my_info_title != null)
        {
            my_info_title.SetActive(QualityManage.Instance.screenshotsShowLogo);
        }
        if (controller != null)
        {
            controller.SetControllerScreenShoting(true);
        }
    }
    private void TakeUIOnCaptureScreenAfter()
    {
        // Undoes the capture setup. The title is always reactivated, whatever its state before the
        // capture, and the watermark is hidden again.
        if (uis != null)
        {
            uis.SetActive(true);
        }
        if (shuiyin != null)
        {
            shuiyin.SetActive(false);
        }
        if (my_info_title != null)
        {
            my_info_title.SetActive(true);
        }
        if (controller != null)
        {
            controller.SetControllerScreenShoting(false);
        }
    }
    /// <summary>
    /// 截屏
    /// </summary>
    public void ScreenShot()
    {
        // The chosen path is stored in NativeManager.windowsSavePath before the empty check, so an
        // empty result also overwrites the stored path. K2 captures at 2K. K4 captures at 4K,
        // except in AR mode, which falls back to 2K. Any other quality value, or a missing
        // QualityManage, captures nothing.
        UnityEngine.Debug.Log("editor || windowsPlayer model");
        string filepath = SDKCall.instance.SavePNGWindows("jpg");
        ClientFrame.NativeManager.windowsSavePath = filepath;
        if (string.IsNullOrEmpty(filepath)) return;


        if (QualityManage.Instance != null)
        {
            switch (QualityManage.Instance.currentScreenshotsQuality)
            {
                case ScreenshotsQuality.K2:
                    ScreenShot2K();
                    break;
                case ScreenshotsQuality.K4:
                    if (ARManager.Instance.isAR)
                    {
                        ScreenShot2K();
                    }
                    else
                    {
                        ScreenShot4K();
                    }
                    break;
            }
        }




    }
    /// <summary>
    /// 2k截屏
    /// </summary>
    private void ScreenShot2K()
    {
        // Ignored while another capture runs. The flag and the UI are reset only in ShotScreen's
        // completion callback, so the UI stays hidden until that callback fires.
        if (b_temp_shorstate)
        {
            return;
        }
        b_temp_shorstate = true;
        TakeUIOnCaptureScreenBefore();
        ShotScreen.ShotScreen2KSave(this,camera23D,()=> 
        {
            TakeUIOnCaptureScreenAfter();
            b_temp_shorstate = false;
        });
    }

    /// <summary>
    /// 4K截屏
    /// </summary>
    private void ScreenShot4K()
    {
        // 4K twin of ScreenShot2K, with the same single-capture guard.
        if (b_temp_shorstate)
        {
            return;
        }
        b_temp_shorstate = true;
        TakeUIOnCaptureScreenBefore();
        ShotScreen.ShotScreen4KSave(this, camera23D, () => 
        {
            TakeUIOnCaptureScreenAfter();
            b_temp_shorstate = false;
        });
    }
    //截缩略图的前后处理
    private void TakeCameraOnSaveBefore()
    {
        // Thumbnail variant: it hides only the main UI, with no watermark or title changes, then
        // calls the controller's own TakeCameraOnSaveBefore.
        if (uis != null)
        {
            uis.SetActive(false);
        }
        if (controller != null)
        {
            controller.SetControllerScreenShoting(true);
        }
        controller.TakeCameraOnSaveBefore();
    }
    private void TakeCameraOnSaveAfter()
    {
        if (uis != null)
        {
            uis.SetActive(true);
        }

        if (controller != null)
        {
            controller.SetControllerScreenShoting(false);
        }
        controller.TakeCameraOnSaveAfter();
    }

    #endregion



    #region 保存相关
    /// <summary>
    /// 保存按钮
    /// </summary>
    public void SaveScheme()
    {
        // An empty house is refused with an alert. Otherwise, no config or mode 0 saves as new,
        // and mode -1 overwrites. Mode 1 overwrites after confirmation when owner is true and
        // saves as new when owner is false. Any other mode saves as new. Example: mode 1 with
        // owner false goes to SaveAsScheme.
        if (mng != null && mng.CheckIsEmpty())
        {
            SceneInterfaceFunHelper.UI.AlertText(151, 2f);
            return;
        }
        if (fclConfig == null)
        {
            SaveAsScheme();
            return;
        }
        if(fclConfig.mode == 0)
        {
            SaveAsScheme();
            return;
        }
        if (fclConfig.mode == -1)//编辑
        {
            _SaveScheme(fclConfig);
            return;
        }
        if (fclConfig.mode == 1)
        {
            if (fclConfig.owner == false)
            {
                SaveAsScheme();
                return;
            }
            UIMgr.Instance.Open("AffirmFrameView", (GameObject obj) =>
            {
                AffirmFrameView temp = obj.GetComponent<AffirmFrameView>();
                temp.SetInit(MultilingualManage.Instance.GetLanguageValueForID("79"), (bool isOK) => 
                {
                    if (isOK)
                    {
                        _SaveScheme(fclConfig);
                    }
                });
            });
            return;
        }
        SaveAsScheme();//未知的直接另存方案
    }
    /// <summary>
    /// 另存为按钮
    /// </summary>
    public void SaveAsScheme()
    {
        // Runs the same empty-house check, then opens the save-project dialog. Its confirm passes
        // the entered ProjectInfo to _SaveScheme with no config, which creates a new record.
        if (mng != null && mng.CheckIsEmpty())
        {
            SceneInterfaceFunHelper.UI.AlertText(151, 2f);
            return;
        }
        UIMgr.Instance.Open("SceneSaveProjectView", (GameObject obj) =>
        {
            Debug.Log("Open ok--SceneSaveProjectView");
            SceneSaveProjectView temp = obj.GetComponent<SceneSaveProjectView>();
            temp.InitView(null, ConfigDataManger.Instance.curHouseCatalogue, (info, ca) =>
            {
                _SaveScheme(null, info);
            });
        });
    }
    private void _SaveScheme(BasicComponent _fclConfig = null, ProjectInfo clientInfo = null)
    {
        //生成方案
        string h_temp = ZalreRen.JsonHelper.ConvertJson<SceneData>(data);

        // The scene JSON is produced before any metadata is built, so it reflects data as it
        // stands when saving starts.
        long timestamp_create;//创建时间
        long id;
        long update_time = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);//更新时间
        long cid = 0;//分类id
        string name = "";//名称
        // An overwrite keeps the existing id, creation time, category and name. A new record uses
        // the current timestamp as creation time and its negation as id. A timestamp of 123456
        // gives id -123456 and the files Component/-123456_Path.json and
        // Component/-123456_Thumbnail.png.
        if (_fclConfig != null)
        {
            timestamp_create = _fclConfig.add_time;
            id = _fclConfig.id;
            cid = _fclConfig.cid;
            name = _fclConfig.name;
        }
        else
        {
            timestamp_create = update_time;
            id = -update_time;
            cid = ConfigDataManger.Instance.curHouseCatalogue.id;
            name = clientInfo.projectName;
        }
        //生成信息
        BasicComponent _fclConfig_new = new BasicComponent();
        // Dependencies are the scene's component ids followed by its texture ids.
        _fclConfig_new.dependency = new List<long>();
        _fclConfig_new.dependency.AddRange(data.GetComponentID);
        _fclConfig_new.dependency.AddRange(data.GetTextureID);
        _fclConfig_new.owner = true;
        _fclConfig_new.id = id;
        _fclConfig_new.name = name;
        _fclConfig_new.update_time = update_time;
        _fclConfig_new.add_time = timestamp_create;
        _fclConfig_new.thumbnail = "Component/" + id.ToString() + "_Thumbnail.png";
        _fclConfig_new.storage_path = "Component/" + id.ToString() + "_Path.json";
        _fclConfig_new.cid = cid;
        // An overwrite keeps the previous mode, and mode 1 is flagged with isNeedUp. A new record
        // gets mode -1, which makes a later SaveScheme overwrite it directly.
        if (_fclConfig != null)
        {
            _fclConfig_new.mode = _fclConfig.mode;
            if (_fclConfig_new.mode == 1)
            {
                _fclConfig_new.isNeedUp = true;
            }
            _fclConfig_new.packet_id = fclConfig.packet_id;
        }
        else
        {
            _fclConfig_new.mode = -1;
        }

        // For a new record, the customer fields come from the dialog. When an existing config is
        // given, the next block copies its customer fields, so an overwrite keeps the stored ones.
        if (clientInfo != null)//绑定信息
        {
            _fclConfig_new.phone = clientInfo.customer.phone;
            _fclConfig_new.address = clientInfo.customer.address;
            _fclConfig_new.install_date = clientInfo.deliveryTime;//交付时间
            _fclConfig_new.customer_id = clientInfo.customer.id;
            _fclConfig_new.customer_name = clientInfo.customer.name;
            _fclConfig_new.remark = clientInfo.remark;
        }

        if (_fclConfig != null)//地址绑定消息
        {
            _fclConfig_new.customer_name = _fclConfig.customer_name;
            _fclConfig_new.customer_id = _fclConfig.customer_id;
            _fclConfig_new.phone = _fclConfig.phone;
            _fclConfig_new.address = _fclConfig.address;
            _fclConfig_new.install_date = _fclConfig.install_date;
            _fclConfig_new.remark = _fclConfig.remark;
        }




        // The record is registered locally and its JSON written before the thumbnail is captured.
        _fclConfig_new.owner = true;//本地修改的都是自己的
        ConfigDataManger.Instance.AddLocalComponent(_fclConfig_new);
        //保存方案信息
        CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath("Component/" + id.ToString() + "_Path.json"), h_temp);

        // fclConfig and curBC switch to the new record before the capture, so the thumbnail path
        // below is derived from it.
        fclConfig = _fclConfig_new;
        ConfigDataManger.Instance.curBC = fclConfig;

        TakeCameraOnSaveBefore();
        // The thumbnail is taken with the save-camera setup active, and that setup is undone only
        // after the PNG has been written.
        ShotScreen.CameraScreenShotThumbnail(camera23D, (Texture2D texture) => 
        {
            //保存缩略图
            byte[] imageBytes = texture.EncodeToPNG();
            string k = CommFun.CommFuns.GetComponentThumbnailPath(fclConfig);
            string filePath = CommFun.CommFuns.GetFileLoadOutPath(k);
            CommFun.CommFuns.SaveFile(filePath, imageBytes);
            TakeCameraOnSaveAfter();

            UIMgr.Instance.Open("AffirmFrameView", (GameObject obj) =>
            {
                AffirmFrameView temp = obj.GetComponent<AffirmFrameView>();
                temp.SetInit(MultilingualManage.Instance.GetLanguageValueForID("81"), (bool isOK) => {
                    if (isOK)//编辑->另存
                    {
                        // On a successful upload, fclConfig becomes the returned record; on
                        // failure the local one stays. Both branches then save an undo snapshot
                        // for the current fclConfig and show the same hint.
                        ExUploadManager.instance.UpdataComponent(fclConfig, (bool isOK1, BasicComponent updateInfo) =>
                        {
                            if (isOK1)
                                fclConfig = updateInfo;
                            Debug.Log("fclConfig=" + fclConfig.id);
                            historyManager.SaveSceneUndoSheme(fclConfig, null, null);//保存撤销恢复
                            UIMgr.Instance.Open("HintInfoView", (obj1) =>
                            {
                                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"));
                            });
                        });
                    }
                    else
                    {
                        historyManager.SaveSceneUndoSheme(fclConfig, null, null);//保存撤销恢复
                        UIMgr.Instance.Open("HintInfoView", (obj1) =>
                        {
                            obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"));
                        });
                    }
                });
            });
        },512);


    }
    #endregion




    #region 创建户型

    /// <summary>
    /// 户型清空
    /// </summary>
    public void CtrlClearHouse()
    {
        // Clears the house through mng and deletes all models. Neither Operation nor a draw-list
        // rebuild happens here.
        if (mng != null)
        {
            mng.CtrlClearHouse();
        }
        ActivateModelViewer.modelCtrl.DeleteAllModel();
    }
    /// <summary>
    /// 户型顺时针
    /// </summary>
    public void CtrlRotateHouse()
    {
        // The house rotates first. The models then turn -90 degrees about Y around the house
        // centre scaled by 1000, with plan y mapped to world z, so centre (4000, 3000) becomes
        // pivot (4, 0, 3). Without a house the pivot is the origin.
        if (mng != null)
        {
            mng.CtrlRotateHouse();
        }
        Vector3 temppos = Vector3.zero;
        if (mng != null && mng.info != null)
        {
            temppos = new Vector3(mng.info.center.x, 0, mng.info.center.y) / 1000;
        }
        FCLComm.RotateFun(temppos, new Vector3(0, -90, 0), null);
    }
    /// <summary>
    /// 户型左右对称
    /// </summary>
    public void CtrlMirrorHouse()
    {
        // Mirrors the house, then mirrors the models on X about the same centre pivot as
        // CtrlRotateHouse.
        if (mng != null)
        {
            mng.CtrlMirrorHouse();
        }
        Vector3 temppos = Vector3.zero;
        if (mng!=null&&mng.info != null)
        {
            temppos = new Vector3(mng.info.center.x, 0, mng.info.center.y) / 1000;
        }
        FCLComm.MirrorXFun(temppos, null);
    }

    /// <summary>
    ///户型前后对称
    ///  /// </summary>
    public void CtrlFanZhuanHouse()
    {
        // Counterpart of CtrlMirrorHouse that mirrors the models on Z instead.
        if (mng != null)
        {
            mng.CtrlFanZhuanHouse();
        }
        Vector3 temppos = Vector3.zero;
        if (mng != null && mng.info != null)
        {
            temppos = new Vector3(mng.info.center.x, 0, mng.info.center.y) / 1000;
        }
        FCLComm.MirrorZFun(temppos, null);
    }


    #endregion

	#region 从模型上面生成场景数据

	/// <summary>
	/// 从模型上面生成场景数据
	/// </summary>
	/// <param name="callback">生成成功：场景数据，是否生成成功。</param>
	/// <param name="model_com">模型上面数据</param>
	/// <param name="camera_pos">相机位置</param>
	/// <param name="camera_dir">相机方向角</param>
    public void InitFromModelCreateData(System.Action<SceneData> callback, BasicComponent model_com, Vector3 camera_pos, Vector3 camera_dir)
	{
		// Delegates entirely to the controller, which receives the callback, source component and
		// camera pose unchanged.
		controller.InitFromModelCreateData(callback, model_com, camera_pos, camera_dir);
	}
	#endregion
}
