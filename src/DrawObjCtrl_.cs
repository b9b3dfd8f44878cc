/*
 * Holds one storey's floor-plan scene. It converts the injected SceneData into a client house
 * model and builds a HouseOneLayerMng from it. It keeps flat lists of 2D and 3D draw objects for
 * walls, wall endpoints, door/window and PC icons, rooms, straight prisms, meshes and placed
 * models. SetComponents supplies the camera, UI objects, controller and lights before Init
 * converts the data, builds the house and loads the first stored FCL as models. Edits return
 * through ChangeLayerHeight, FunActionChangeHouseData and FunOnActionModelChange3D, which rebuild
 * the house lists or reconcile the model lists, while mouse picking walks the same lists in a
 * fixed priority and ScreenShot hides UI around a 2K or 4K capture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientFrame;
using CommFun;
using DAL;
using BelraDor;
using DrawObjs;
using ModelClass;
using RP_Effect;
using Scheme;
using UnityEngine;

/// <summary>
/// 平面图2d显示类(模型，绘制的东西remove在这里操作)
/// </summary>
public class DrawObjCtrl_:CameraBase {
    /// <summary>
    /// 屏幕截屏图片 模式用于模型
    /// </summary>
    /// 
    [SerializeField]
    private GameObject uis;
    /// <summary>
    /// Switched on only while a capture runs; TakeUIOnCaptureScreenBefore also sets its alpha
    /// through ShuiYinCanvasGroupAlpha before the shot.
    /// </summary>
    [SerializeField]
    private GameObject shuiyin;
    /// <summary>
    /// During a capture its visibility follows QualityManage.Instance.screenshotsShowLogo; after
    /// the capture it is always switched back on, whatever its state was before.
    /// </summary>
    [SerializeField]
    private GameObject my_info_title;
    /// <summary>
    /// Assigned only in SetComponents. InitHouseDrawObjs calls it without a null check, so
    /// SetComponents has to run before Init or any house rebuild, while the public getters below
    /// return empty results when it is null.
    /// </summary>
    private SceneControllerMng_ controller;

    /// <summary>
    /// 一定要注入
    /// 原始json
    /// </summary>
    public ModelClass.SceneData data {
        get;
        private set;
    }

    /// <summary>
    /// 墙体信息
    /// </summary>
    public Data.House.Client.COneLayerHouse house_client {
        get;
        private set;
    }
    /// <summary>
    /// 项目配置信息
    /// </summary>
    public BasicComponent fclConfig {
        get;
        private set;
    }
    /// <summary>
    /// 由墙体管理系统产生的一层2d3d显示mng
    /// </summary>
    public HouseOneLayerMng mng {
        get;
        private set;
    }
    /// <summary>
    /// One entry per distinct wall endpoint, each carrying the walls that start or end there;
    /// rebuilt by InitWallSegmentDrawPoints.
    /// </summary>
    public List<WallSegmentPoint2D> wallpoints2D {
        get;
        private set;
    }
    /// <summary>
    /// Follows the order of mng.info.walls, and each entry is linked to the other entries whose
    /// start or end meets its own.
    /// </summary>
    public List<WallLine2D> walllines2D {
        get;
        private set;
    }
    //全部DW的绘制数据
    public List<IconDW2D> dws2D {
        get;
        private set;
    }
    //全部窗台板绘制数据
    public List<IconPC2D> pcs2D {
        get;
        private set;
    }
    //房间
    public List<RoomObj2D> rooms2D {
        get;
        private set;
    }
    /// <summary>
    /// Mixed list of Zhuzi2D, BaoGuan2D, YanDao2D, DiTai2D, HengLiang2D and HalfWall2D objects,
    /// filled in that order; picking merges it with modelobjs2d and re-sorts by area.
    /// </summary>
    public List<StraightPrism2D> straight_prisms {
        get;
        private set;
    }
    //材质线绘制数据
    public List<StraightPrismLine2D> straight_prisms_line {
        get;
        private set;
    }
    /// <summary>
    /// Keyed by the CustomMesh component, so each qualifying mesh under mng has one MeshObj3D that
    /// wraps just that mesh.
    /// </summary>
    public Dictionary<CustomMesh, MeshObj3D> meshobjs3d {
        get;
        private set;
    }
    //模型数据
    public List<ModelObj3D> modelobjs3d {
        get;
        private set;
    }

    //模型数据
    public List<ModelObj2D> modelobjs2d {
        get;
        private set;
    }

    /// <summary>
    /// Keyed by DoorWindowMng, with entries only for managers that returned a model; FindDrawObj3D
    /// scans these values to map a clicked model back to its wrapper.
    /// </summary>
    public Dictionary<DoorWindowMng, ModelDWObj3D> modeldwobjs3d {
        get;
        private set;
    }

    /// <summary>
    /// One wrapper per model attached to a PC manager; the third constructor argument encodes which
    /// model collection the entry came from, as set in InitModelPCObjs.
    /// </summary>
    public List<ModelPCObj3D> modelpcobjs3d {
        get;
        private set;
    }

    /// <summary>
    /// Created in SetComponents for the house effect scene and handed to EffectMng.Remove in
    /// DestroyAll.
    /// </summary>
    public EffectData effectdata { get; private set; }

    /// <summary>
    /// 重新确定层高可以刷新数据
    /// </summary>
    /// <param name="cfg"></param>
    public void ChangeLayerHeight(SceneConfig cfg) {
        // A missing config, manager or layer info makes the call a no-op, so nothing is rebuilt
        // before InitHouse has created mng.info.
        if(cfg == null) {
            return;
        }
        if(mng == null) {
            return;
        }
        if(mng.info == null) {
            return;
        }
        mng.info.ChangeLayerHeight(cfg.storeyHeight);
        // The height goes into the live layer info first; the full house rebuild then refreshes
        // every wall, room and icon list from it.
        FunActionChangeHouseData();
    }

    /// <summary>
    /// 获取当前选中的模型对象 手动创建
    /// </summary>
    /// <returns></returns>
    public List<ModelGroupCtl> GetCurentChooseModelGroupCtl3D() {
            // Returns a new empty list rather than null when no controller is set, so callers can
            // iterate the result directly.
            if(controller == null) {
                    return new List<ModelGroupCtl>();
            }
            return controller.GetCurentChooseModelGroupCtl3D();
    }
    public MeshObj3D GetCurentChooseMeshObj3D() {
            // Unlike the list getter above, this returns null when no controller is assigned.
            if(controller == null) {
                    return null;
            }
            return controller.GetCurentChooseMeshObj3D();
    }
    /// <summary>
    /// 获取当前鼠标位置上的物体
    /// </summary>
    /// <returns></returns>
    public DrawObjPerspective GetRayDrawObjPerspective(Vector2 v) {
        // Delegates the pick at screen position v to the controller; null without one.
        if(controller == null) {
            return null;
        }
        return controller.GetRayDrawObjPerspective(v);
    }

    /// <summary>
    /// 获取create3dRoom指向的layerinfo
    /// </summary>
    /// <returns></returns>
    public LayerInfo GetLayerInfo() {
        // mng.info is the LayerInfo built from house_client in InitHouse; the result is null
        // before the first Init and after DestroyAll clears mng.
        if(mng == null) {
            return null;
        }
        return mng.info;
    }

    #region 方形截图
    /// <summary>
    /// Set when a 2K or 4K capture starts and cleared only inside that capture's completion
    /// callback, so a second request while one is pending returns early instead of hiding the UI
    /// again.
    /// </summary>
    private bool b_temp_shorstate = false;
    /// <summary>
    /// 截图保存
    /// </summary>
    private void TakeUIOnCaptureScreenBefore() {
        // Each object is null-checked because SetComponents accepts whatever it is given; the
        // capture proceeds with the objects that are present.
        if(uis!=null) {
            uis.SetActive(false);
        }
        if(shuiyin != null) {
            shuiyin.SetActive(true);
            ShotScreen.ShuiYinCanvasGroupAlpha.SetAlphaOnShot(shuiyin);
        }
        if(my_info_title != null) {
            my_info_title.SetActive(QualityManage.Instance.screenshotsShowLogo);
        }
        if(controller!=null) {
            controller.SetControllerScreenShoting(true);
        }
    }
    /// <summary>
    /// Reverses TakeUIOnCaptureScreenBefore once the capture callback fires: UI back on, shuiyin
    /// off, controller out of screenshot mode.
    /// </summary>
    private void TakeUIOnCaptureScreenAfter() {
        if(uis != null) {
            uis.SetActive(true);
        }
        if(shuiyin != null) {
            shuiyin.SetActive(false);
        }
        if(my_info_title != null) {
            my_info_title.SetActive(true);
        }
        if(controller != null) {
            controller.SetControllerScreenShoting(false);
        }
    }
    public void ScreenShot() {
        Debug.Log("editor || windowsPlayer model");
        //获取地址
        NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
        // The save path is requested and stored first; an empty result stops here before any UI is
        // changed.
        if(string.IsNullOrEmpty(NativeManager.windowsSavePath)) {
            return;
        }
        // Only K2 and K4 are handled; any other quality value, or a missing QualityManage, takes
        // no screenshot even though the path was already stored.
        if(QualityManage.Instance != null) {
            switch(QualityManage.Instance.currentScreenshotsQuality) {
            case ScreenshotsQuality.K2: {
                    ScreenShot2K();
                }
                break;
            case ScreenshotsQuality.K4: {
                    // In AR mode a 4K request falls back to the 2K capture.
                    if(ARManager.Instance.isAR) {
                        ScreenShot2K();
                        return;
                    }
                    ScreenShot4K();
                }
                break;
            }
        }
    }
    /// <summary>
    /// Guard flag, hide UI, capture from camera23D through ShotScreen2KSave, then restore UI and
    /// clear the flag in the callback; ScreenShot4K follows the same steps with the 4K saver.
    /// </summary>
    private void ScreenShot2K() {
        if(b_temp_shorstate)
            return;
        b_temp_shorstate = true;
        TakeUIOnCaptureScreenBefore();
        ShotScreen.ShotScreen2KSave(this, camera23D, () => {
            TakeUIOnCaptureScreenAfter();
            b_temp_shorstate = false;
        });
        
    }
    private void ScreenShot4K() {
        if(b_temp_shorstate)
            return;
        b_temp_shorstate = true;
        TakeUIOnCaptureScreenBefore();
        ShotScreen.ShotScreen4KSave(this, camera23D, () => {
            TakeUIOnCaptureScreenAfter();
            b_temp_shorstate = false;
        });
    }

    #endregion
    /// <summary>
    /// 相机和 界面公用ui  model的层次是不一样的
    /// </summary>
    /// <param name="cam"></param>
    /// <param name="uis"></param>
    //公用的gameobject
    public void SetComponents(Camera cam, GameObject uis, GameObject shuiyin, GameObject my_info_title, SceneControllerMng_ controller,Light _light2d,Light _light3dmy) {
        // Wires the shared scene pieces. EffectData is built last, from camera23D and the two
        // lights with EffectSceneType.house, and that same instance is the one DestroyAll later
        // removes.
        this.SetCamera(cam);
        this.uis = uis;
        this.shuiyin = shuiyin;
        this.my_info_title = my_info_title;
        this.controller = controller;
        effectdata = new EffectData(EffectSceneType.house, camera23D, _light2d, _light3dmy, null);
    }

    /// <summary>
    /// 初始化
    /// 配置
    /// 数据
    /// </summary>
    /// <param name="fcl"></param>
    public void Init(BasicComponent fclConfig,SceneData fcl) {
        //配置文件
        this.fclConfig = fclConfig;
        //房屋户型数据
        SetData(fcl);
        //初始化房间
        InitHouse();
        //模型摆设
        InitOtherModel();
    }
    /// <summary>
    /// 设置转化数据
    /// </summary>
    /// <param name="fcl"></param>
    private void SetData(SceneData fcl) {
            // Init stores fclConfig and then calls SetData, InitHouse and InitOtherModel in that
            // order. SetData keeps the json object itself and derives house_client from
            // data.house, so later changes to house_client reach data only through
            // UpdateServerData.
            data = fcl;
            UpdateDataHouseClient();
    }
    /// <summary>
    /// 转化
    /// </summary>
    private void UpdateDataHouseClient() {
        // A null data leaves house_client as it was; CheckData later supplies defaults for both.
        if(data == null) {
            return;
        }
        house_client = Conversion.ToClient(data.house);
    }
    /// <summary>
    /// 转回去
    /// </summary>
    private void UpdateServerData() {
        // Inverse of UpdateDataHouseClient: replaces data.house with a server-form object
        // converted from house_client.
        if(data == null) {
            return;
        }
        data.house = Conversion.ToServer(house_client);
    }
    /// <summary>
    /// 校验数据主要是为了初始化默认数据
    /// </summary>
    private void CheckData() {
        // Fills defaults so the builders can rely on non-null data, house_client and data.fcls; a
        // newly made house takes its height from the system scene config's storeyHeight.
        if(data == null) {
            data = new SceneData();
        }
        if(house_client == null) {
            house_client = new Data.House.Client.COneLayerHouse();
            house_client.height = ConfigDataManger.Instance.systemConfig.sceneConfig.storeyHeight;
        }
        if(data.fcls == null) {
            data.fcls = new List<FCL>();
        }
    }
    /// <summary>
    /// 房间初始化
    /// 同时初始化房间的drawobj数据类
    /// </summary>
    private void InitHouse() {
        // On first use a bare GameObject is created to host HouseOneLayerMng. If mng already has
        // layer info, ChangeData puts the new house_client into that same LayerInfo so the
        // parent-child hierarchy stays; otherwise a LayerInfo is built, initialized and attached
        // before mng.Init.
        CheckData();
        if(mng == null) {
            mng = new GameObject().AddComponent<HouseOneLayerMng>();
        }
        if(mng.info == null) {
            LayerInfo info = new LayerInfo(house_client);
            info.Init();
            mng.SetData(info);

            mng.Init();
        }else {
            mng.info.ChangeData(house_client);	//数据维护，不重新创建实例父子层次不会变化
            mng.Init();
        }
        //处理2d3d数据
        InitHouseDrawObjs();
    }
    /// <summary>
    /// 模型摆设
    /// </summary>
    private void InitOtherModel() {
        // Every existing model under the model root is destroyed first, then only data.fcls[0] is
        // loaded; an empty list or a null first entry skips rebuilding the model draw lists.
        DestroyOtherModelMng();
        CheckData();
        if(data.fcls.Count > 0) {
            FCL fcl = data.fcls[0];
            if(fcl != null) {
                JsonConvertModel.Instance.AddFCL(fcl);
                InitModelDrawObjs3D();
                InitModelDrawObjs2D();
            }
        }
    }
    /// <summary>
    /// Also places addfcl: positions are divided by 1000 before use, so _pos (2000, 0, 1500)
    /// becomes (2, 0, 1.5), and the rotation is built from _rot as Euler angles. The draw lists are
    /// rebuilt only when b was set, by a present stored FCL or by the AddFCL callback receiving at
    /// least one control.
    /// </summary>
    private void InitOtherModel(FCL addfcl,Vector3 _pos,Vector3 _rot) {
        DestroyOtherModelMng();
        CheckData();
        bool b = false;
        if(data.fcls.Count > 0) {
            FCL fcl = data.fcls[0];
            if(fcl != null) {
                JsonConvertModel.Instance.AddFCL(fcl);
                b = true;
            }
        }
        if(addfcl != null) {
            long time = CommFuns.GetTimeStampForDateTime(DateTime.Now);
            JsonConvertModel.Instance.AddFCL(addfcl,null,_pos / 1000, true, (oldRoot, root, lists) => {
                if(lists.Count > 0) {
                    ModelObj3D model3DObj = new ModelObj3D(lists);
                    model3DObj.Adsorption(_pos / 1000, Vector3.zero, Quaternion.Euler(_rot.x,_rot.y,_rot.z));
                    b = true;
                }
            }, false, time);
        }
        if(b) {
            InitModelDrawObjs3D();
            InitModelDrawObjs2D();
        }
    }

    /// <summary>
    /// 主制作场景关闭
    /// </summary>
    public void DestroyAll() {
        // House objects go first, then every model under the root, then the effect registration;
        // EffectMng.Instance may be absent, hence the null-conditional call.
        DestroyHouseMng();
        DestroyOtherModelMng();
        EffectMng.Instance?.Remove(effectdata);
    }
    /// <summary>
    /// 销毁所有墙体
    /// </summary>
    private void DestroyHouseMng() {
        // Clearing mng afterwards makes the next InitHouse create a new manager and LayerInfo
        // instead of reaching for destroyed ones.
        if(mng == null) {
            return;
        }
        //同时也会销毁数据对象
        mng.Destroy();
        mng = null;
    }
    /// <summary>
    /// 销毁模型根节点下面的所有字节点
    /// </summary>
    private void DestroyOtherModelMng() {
        // The root itself is skipped so only its descendants go; DestroyImmediate removes them at
        // once, so a GetAllModelGroupCtl call right after no longer returns them.
        ModelGroupCtl root = SceneInterfaceFunHelper.Model.GetModelRoot();
        //销毁模型根节点下面的所有字节点
        List<ModelGroupCtl> childscom = root.GetChildsComponent<ModelGroupCtl>(false, true);
        for(int i = 0;i < childscom.Count;i++) {
            ModelGroupCtl c = childscom[i];
            if(c == null || c == root || c.gameObject == null) {
                continue;
            }
            GameObject.DestroyImmediate(c.gameObject);
        }
    }
    /// <summary>
    /// 房间初始化
    /// 同时初始化房间的drawobj数据类
    /// </summary>
    private void InitHouseDrawObjs() {
        // The controller is notified and every list reset before any builder runs, so each builder
        // starts from empty output.
        controller.OnChangeDataInit();
        InitVariable();
        //先初始化门窗
        //大理石靠的是门窗初始化的数据
        // 穿过门窗的地板需要门窗信息
        InitDoorWindowDrawIcon();
        InitWindowPCDrawIcon();
        //墙体线段的半体
        InitWallSegmentDrawPoints();
        //墙体
        InitWallLinesDrawObjs();
        //房间
        InitRoomsDrawObjs();
        //顶角线装饰 地脚线装饰 天花板装饰 柱子 包管 梯台 梁
        //其中横梁是一种立体结构
        InitStraightPrismDrawObjs();
        //顶角线装饰 地脚线装饰 天花板装饰 柱子 包管 梯台 梁的选择线
        InitStraightPrismLineDrawObjs();
        //mesh对应3d对象的初始化
        InitMeshDrawObjs();
        //模型 门窗
        InitModelDWObjs();
        //模型 窗台板
        InitModelPCObjs();
    }
    /// <summary>
    /// Once created, lists are cleared rather than replaced, so list references handed out through
    /// the public getters stay valid across rebuilds.
    /// </summary>
    private void InitVariable() {
        if(wallpoints2D == null) {
            wallpoints2D = new List<WallSegmentPoint2D>();
        }else {
            wallpoints2D.Clear();
        }
        //墙体 绘制数据
        if(walllines2D == null) {
            walllines2D = new List<WallLine2D>();
        }else {
            walllines2D.Clear();
        }
        if(dws2D == null) {
            dws2D = new List<IconDW2D>();
        }else {
            dws2D.Clear();
        }
        if(pcs2D == null) {
            pcs2D = new List<IconPC2D>();
        }else {
            pcs2D.Clear();
        }
        if(rooms2D == null) {
            rooms2D = new List<RoomObj2D>();
        }else {
            rooms2D.Clear();
        }
        if(straight_prisms == null) {
            straight_prisms = new List<StraightPrism2D>();
        }else {
            straight_prisms.Clear();
        }
        if(straight_prisms_line == null) {
            straight_prisms_line = new List<StraightPrismLine2D>();
        }else {
            straight_prisms_line.Clear();
        }
        if(meshobjs3d == null) {
            meshobjs3d = new Dictionary<CustomMesh, MeshObj3D>();
        }else {
            meshobjs3d.Clear();
        }
        if(modeldwobjs3d == null) {
            modeldwobjs3d = new Dictionary<DoorWindowMng, ModelDWObj3D>();
        }else {
            modeldwobjs3d.Clear();
        }
        if(modelpcobjs3d == null) {
            modelpcobjs3d = new List<ModelPCObj3D>();
        }else {
            modelpcobjs3d.Clear();
        }
    }
    /// <summary>
    /// Walks mng.walls and their dws, skipping walls without info or dws and entries without info
    /// data; each icon is created with its wall's info.
    /// </summary>
    private void InitDoorWindowDrawIcon() {
        dws2D.Clear();
        if(mng == null) {
            return;
        }
        for(int i = 0;i < mng.walls.Count;i++) {
            WallMng w = mng.walls[i];
            if(w == null) {
                continue;
            }
            if(w.info == null) {
                continue;
            }
            if(w.dws == null) {
                continue;
            }
            for(int j = 0;j < w.dws.Count;j++) {
                DoorWindowMng dw = w.dws[j];
                if(dw == null) {
                    continue;
                }
                if(dw.info == null) {
                    continue;
                }
                if(dw.info.data == null) {
                    continue;
                }
                IconDW2D icon = IconDW2D.Create(dw, dw.info.data,w.info);
                dws2D.Add(icon);
            }
        }
    }
    /// <summary>
    /// Works from layer info rather than mng.walls; walls without a centre line are skipped, and
    /// every non-null PC info on a wall becomes its own icon.
    /// </summary>
    private void InitWindowPCDrawIcon() {
        pcs2D.Clear();
        if(mng == null) {
            return;
        }
        if(mng.info == null) {
            return;
        }
        for(int i = 0;i < mng.info.walls.Count;i++) {
            WallInfo w = mng.info.walls[i];
            if(w == null) {
                continue;
            }
            if(w.data == null) {
                continue;
            }
            if(w.data.line == null) {
                continue;
            }
            //左右独立
            for(int j = 0;j < w.pcs.Count;j++) {
                WindowPCInfo pc = w.pcs[j];
                if(pc == null) {
                    continue;
                }
                IconPC2D icon = IconPC2D.Create(pc.data, w);
                pcs2D.Add(icon);
            }
        }
    }
    private void InitWallSegmentDrawPoints() {
        wallpoints2D.Clear();
        if(mng == null) {
            return;
        }
        if(mng.info == null) {
            return;
        }
        //如果已经存在点坐标相同的 ，并且开启了同步修改的功能
        Dictionary<Vector2,List<WallInfo>> _tempwall =
            new Dictionary<Vector2,List<WallInfo>>();
        // Each wall is filed under its start point and its end point, keyed by Vector2 equality,
        // and one WallSegmentPoint2D is made per key with the walls filed there. Walls A
        // (0,0)-(1000,0) and B (1000,0)-(1000,800) give three keys, and (1000,0) carries both A
        // and B.
        for(int i = 0;i < mng.info.walls.Count;i++) {
            WallInfo w = mng.info.walls[i];
            if(w == null) {
                continue;
            }
            Data.House.Client.CCenterLine data = w.data;
            if(data == null) {
                continue;
            }
            if(data.line == null) {
                continue;
            }
            MapHelper.AddToMaps(ref _tempwall,data.line.start.ToVector2(),w);
            MapHelper.AddToMaps(ref _tempwall,data.line.end.ToVector2(),w);
        }
        foreach(var item in _tempwall) {
            Vector2 key = item.Key;
            List<WallInfo> wis = item.Value; 
            WallSegmentPoint2D wsd = new WallSegmentPoint2D(key, wis);
            wallpoints2D.Add(wsd);
        }
    }
    /// <summary>
    /// 这里需要寻找端点相交的关联
    /// </summary>
    private void InitWallLinesDrawObjs() {
        walllines2D.Clear();
        if(mng == null) {
            return;
        }
        if(mng.info == null) {
            return;
        }
        //顺序收集
        for(int i = 0;i < mng.info.walls.Count;i++) {
            WallInfo w = mng.info.walls[i];
            if(w == null) {
                continue;
            }
            List<WallLine2D> start_walls = new List<WallLine2D>();
            List<WallLine2D> end_walls = new List<WallLine2D>();
            WallLine2D data = new WallLine2D(w, start_walls, end_walls);
            walllines2D.Add(data);
        }
        // Second pass compares every ordered pair, so n walls cost n*(n-1) checks through
        // GeometryHelper.CheckEqual. A neighbour joins start_walls when either of its ends meets
        // this wall's start, and end_walls when either end meets this wall's end; with A
        // (0,0)-(1000,0) and B (1000,0)-(1000,800), A.end_walls gets B and B.start_walls gets A.
        for(int i = 0;i < walllines2D.Count;i++) {
            WallLine2D data = walllines2D[i];
            if(data == null) {
                continue;
            }
            WallInfo w = data.wall;
            if(w == null) {
                continue;
            }
            Data.House.Client.CCenterLine w_data = w.data;
            if(w_data == null) {
                continue;
            }
            if(w_data.line == null) {
                continue;
            }
            for(int j = 0;j < walllines2D.Count;j++) {
                if(i == j) {
                    continue;
                }
                WallLine2D data_ = walllines2D[j];
                if(data_ == null || data_ == data) {
                    continue;
                }
                WallInfo w_ = data_.wall;
                if(w_ == null) {
                    continue;
                }
                Data.House.Client.CCenterLine w_data_ = w_.data;
                if(w_data_ == null) {
                    continue;
                }
                if(w_data_.line == null) {
                    continue;
                }
                if(GeometryHelper.CheckEqual(w_data.line.start.ToVector2(), w_data_.line.start.ToVector2())
                    || GeometryHelper.CheckEqual(w_data.line.start.ToVector2(), w_data_.line.end.ToVector2())) {
                    data.start_walls.Add(data_);
                }
                if(GeometryHelper.CheckEqual(w_data.line.end.ToVector2(), w_data_.line.start.ToVector2())
                  || GeometryHelper.CheckEqual(w_data.line.end.ToVector2(), w_data_.line.end.ToVector2())) {
                    data.end_walls.Add(data_);
                }
            }
        }
    }
    /// <summary>
    /// Each non-null RoomInfo is paired with whatever mng.FindRoomMng returns for it, and the pair
    /// is stored as one RoomObj2D.
    /// </summary>
    private void InitRoomsDrawObjs() {
        rooms2D.Clear();
        if(mng == null) {
            return;
        }
        if(mng.info == null) {
            return;
        }
        //没有价值的数据可能需要删除，层次间分离
        for(int i = 0;i < mng.info.rooms.Count;i++) {
            RoomInfo r = mng.info.rooms[i];
            if(r == null) {
                continue;
            }
            RoomMng r_mng = mng.FindRoomMng(r);
            RoomObj2D data = new RoomObj2D(r, r_mng);
            rooms2D.Add(data);
        }
    }
    /// <summary>
    /// The order of the six loops sets the order of straight_prisms; CheckRayDrawObj2DBoundDraw
    /// re-sorts a copy by area for picking.
    /// </summary>
    private void InitStraightPrismDrawObjs() {
        straight_prisms.Clear();
        if(mng == null) {
            return;
        }
        for(int i = 0;i < mng.zhuzis.Count;i++) {
            if(mng.zhuzis[i] == null) {
                continue;
            }
            Zhuzi2D d = new Zhuzi2D(mng.zhuzis[i]);
            straight_prisms.Add(d);
        }
        for(int i = 0;i < mng.baoguans.Count;i++) {
            if(mng.baoguans[i] == null) {
                continue;
            }
            BaoGuan2D d = new BaoGuan2D(mng.baoguans[i]);
            straight_prisms.Add(d);
        }
        for(int i = 0;i < mng.yandaos.Count;i++) {
            if(mng.yandaos[i] == null) {
                continue;
            }
            YanDao2D d = new YanDao2D(mng.yandaos[i]);
            straight_prisms.Add(d);
        }
        for(int i = 0;i < mng.ditais.Count;i++) {
            if(mng.ditais[i] == null) {
                continue;
            }
            DiTai2D d = new DiTai2D(mng.ditais[i]);
            straight_prisms.Add(d);
        }
        for(int i = 0;i < mng.hengliangs.Count;i++) {
            if(mng.hengliangs[i] == null) {
                continue;
            }
            HengLiang2D d = new HengLiang2D(mng.hengliangs[i]);
            straight_prisms.Add(d);
        }
        for(int i = 0;i < mng.halfwalls.Count;i++) {
            if(mng.halfwalls[i] == null) {
                continue;
            }
            HalfWall2D d = new HalfWall2D(mng.halfwalls[i]);
            straight_prisms.Add(d);
        }
    }
    private void InitStraightPrismLineDrawObjs() {
        straight_prisms_line.Clear();
        if(mng == null) {
            return;
        }
        // Lines are gathered per manager kind in the same order as InitStraightPrismDrawObjs.
        InitStraightPrismLineDrawObjs(mng.zhuzis, straight_prisms_line);
        InitStraightPrismLineDrawObjs(mng.baoguans, straight_prisms_line);
        InitStraightPrismLineDrawObjs(mng.yandaos, straight_prisms_line);
        InitStraightPrismLineDrawObjs(mng.ditais, straight_prisms_line);
        InitStraightPrismLineDrawObjs(mng.hengliangs, straight_prisms_line);
        InitStraightPrismLineDrawObjs(mng.halfwalls, straight_prisms_line);
    }
    /// <summary>
    /// Null lists and null managers are skipped; each manager goes to the single-target overload.
    /// </summary>
    private void InitStraightPrismLineDrawObjs<T>(List<T> list,List<StraightPrismLine2D> lines) where T : StraightPrismMng {
        if(list == null) {
            return;
        }
        if(lines == null) {
            return;
        }
        for(int i = 0;i < list.Count;i++) {
            if(list[i] == null) {
                continue;
            }
            InitStraightPrismLineDrawObjs<T>(list[i], lines);
        }
    }
    private void InitStraightPrismLineDrawObjs<T>(T target,List<StraightPrismLine2D> lines) where T : StraightPrismMng {
        if(target == null) {
            return;
        }
        if(lines == null) {
            return;
        }
        // Every line of one manager is constructed with the same _sames list, which after the loop
        // holds every line of that manager, so lines of one prism can be related to each other.
        List<StraightPrismLine2D> _sames = new List<StraightPrismLine2D>();
        for(int i = 0;i < target.lines.Count;i++) {
            StraightPrismLine2D d = new StraightPrismLine2D(target.lines[i], _sames);
            lines.Add(d);
            _sames.Add(d);
        }
    }

    private void InitMeshDrawObjs() {
        meshobjs3d.Clear();
        if(mng == null) {
            return;
        }
        // Inactive children are included. Round light meshes and meshes owned, directly or further
        // up, by an OtherPlaneMeshKitUpDown or OtherPlaneMeshKitStraight are left out.
        CustomMesh[] targets = mng.gameObject.GetComponentsInChildren<CustomMesh>(true);
        foreach(var item in targets) {
            if(item == null) {
                continue;
            }
            if(item is RoundLightMesh) {
                continue;
            }
            if(item.transform?.gameObject == null) {
                continue;
            }
            if(CheckCareMesh(item) == false) {
                continue;
            }
            MeshObj3D data = new MeshObj3D(new List<CustomMesh>() { item }, null);
            meshobjs3d.Add(item, data);
        }

    }

  
    /// <summary>
    /// Only door/window managers whose GetModel returns a model get an entry, one wrapper per
    /// DoorWindowMng.
    /// </summary>
    public void InitModelDWObjs() {
        modeldwobjs3d.Clear();
        if(mng == null) {
            return;
        }
        for(int i = 0;i < mng.walls.Count;i++) {
            WallMng wall = mng.walls[i];
            if(wall == null) {
                continue;
            }
            for(int j = 0;j < wall.dws.Count;j++) {
                DoorWindowMng dw = wall.dws[j];
                if(dw == null) {
                    continue;
                }
                ModelGroupCtl model = dw.GetModel();
                if(model == null) {
                    continue;
                }
                ModelDWObj3D data = new ModelDWObj3D(model, dw, null);
                modeldwobjs3d.Add(dw, data);
            }
        }
    }

    /// <summary>
    /// The third argument records the source: -1 for start_model, -2 for end_model, the row index
    /// for man_model and the row index plus 3 for repair_model; the fourth is the position inside
    /// that collection. For example, repair_model[1][2] becomes (4, 2) and end_model[0] becomes
    /// (-2, 0).
    /// </summary>
    public void InitModelPCObjs() {
        modelpcobjs3d.Clear();
        if(mng == null) {
            return;
        }
        for(int i = 0;i < mng.walls.Count;i++) {
            WallMng wall = mng.walls[i];
            if(wall == null) {
                continue;
            }
            for(int j = 0;j < wall.pcs.Count;j++) {
                WindowPCMng pc = wall.pcs[j];
                if(pc == null) {
                    continue;
                }
                if(pc.start_model != null) {
                    for(int _i = 0;_i < pc.start_model.Count;_i++) {
                        if(pc.start_model[_i] == null) {
                            continue;
                        }
                        ModelPCObj3D data = new ModelPCObj3D(pc, pc.start_model[_i], -1, _i, null);
                        modelpcobjs3d.Add(data);
                    }
                }
                if(pc.end_model != null) {
                    for(int _i = 0;_i < pc.end_model.Count;_i++) {
                        if(pc.end_model[_i] == null) {
                            continue;
                        }
                        ModelPCObj3D data = new ModelPCObj3D(pc, pc.end_model[_i], -2, _i, null);
                        modelpcobjs3d.Add(data);
                    }
                }
                if(pc.man_model != null) {
                    for(int _i = 0;_i < pc.man_model.Count;_i++) {
                        if(pc.man_model[_i] == null) {
                            continue;
                        }
                        for(int _j = 0;_j < pc.man_model[_i].Count;_j++) {
                            ModelPCObj3D data = new ModelPCObj3D(pc, pc.man_model[_i][_j], _i, _j, null);
                            modelpcobjs3d.Add(data);
                        }
                    }
                }
                if(pc.repair_model != null) {
                    for(int _i = 0;_i < pc.repair_model.Count;_i++) {
                        if(pc.repair_model[_i] == null) {
                            continue;
                        }
                        for(int _j = 0;_j < pc.repair_model[_i].Count;_j++) {
                            ModelPCObj3D data = new ModelPCObj3D(pc, pc.repair_model[_i][_j], _i + 3, _j, null);
                            modelpcobjs3d.Add(data);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 是否特别需要关注的mesh
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    private bool CheckCareMesh(HouseComBase m) {
        // Walks up the belong chain recursively: reaching a component with no owner means the mesh
        // counts, and the first owner of either plane mesh kit type excludes it. Mesh, plain
        // owner, OtherPlaneMeshKitStraight gives false; mesh, plain owner, no owner gives true.
        if(m == null) {
            return false;
        }
        HouseComBase p = m.belong;
        if(p == null) {
            return true;
        }
        if(p is OtherPlaneMeshKitUpDown) {
            return false;
        }
        if(p is OtherPlaneMeshKitStraight) {
            return false;
        }
        return CheckCareMesh(p);
    }
    //模型的删除或者组变了的处理
    /// <summary>
    /// 获取所有model2d组
    /// </summary>
    /// <returns></returns>
    private List<ModelGroupCtl> GetAllModelGroupCtl() {
        // Every ModelGroupCtl under the model root as it is now in the scene; both the deletion
        // check and the regrouping start from this list.
        ModelGroupCtl root = SceneInterfaceFunHelper.Model.GetModelRoot();
        List<ModelGroupCtl> listall = root.GetChildsComponent<ModelGroupCtl>(false, true);
        return listall;
    }
    /// <summary>
    /// True when the wrapped controls no longer share one groupID, for example IDs 5, 5, 8; an
    /// empty list or a null first entry counts as unchanged.
    /// </summary>
    private bool CheckModelGroupChange(ModelObj3D m) {
        if(m == null) {
            return false;
        }
        if(m.list.Count == 0 || m.list[0] == null) {
            return false;
        }
        long groud_id = m.list[0].groupID;
        for(int i = 1;i < m.list.Count;i++) {
            if(m.list[i].groupID != groud_id) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same rule as the ModelObj3D overload, applied to a 2D wrapper.
    /// </summary>
    private bool CheckModelGroupChange(ModelObj2D m) {
        if(m == null) {
            return false;
        }
        if(m.list.Count == 0 || m.list[0] == null) {
            return false;
        }
       
        long groud_id = m.list[0].groupID;
        for(int i = 1;i < m.list.Count;i++) {
            if(m.list[i].groupID != groud_id) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// An empty wrapper counts as deleted; otherwise it is deleted as soon as one of its controls
    /// is missing from listall. Contains is a linear search, so cost grows with wrapper size times
    /// the number of scene controls.
    /// </summary>
    private bool CheckModelDelete(ModelObj3D m,List<ModelGroupCtl> listall) {
        if(m == null) {
            return false;
        }
        if(m.list.Count == 0) {
            return true;
        }
        for(int i = 0;i < m.list.Count;i++) {
            ModelGroupCtl item = m.list[i];
            if(listall.Contains(item) == false) {
                return true;
            }
        }
        return false;
    }
    private bool CheckModelDelete(ModelObj2D m, List<ModelGroupCtl> listall) {
        if(m == null) {
            return false;
        }
        if(m.list.Count == 0) {
            return true;
        }
        for(int i = 0;i < m.list.Count;i++) {
            ModelGroupCtl item = m.list[i];
            if(listall.Contains(item) == false) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Reconciles modelobjs3d with the scene rather than rebuilding it: wrappers that survive stay
    /// the same objects and only get InitInfo.
    /// </summary>
    public void InitModelDrawObjs3D() {
        if(modelobjs3d == null) {
            modelobjs3d = new List<ModelObj3D>();
        }
        List<ModelGroupCtl> list_2d = GetAllModelGroupCtl();
       
        for(int i = 0;i < modelobjs3d.Count;i++) {
            ModelObj3D item = modelobjs3d[i];
            if(item == null) {
                continue;
            }
            //情况1
            if(CheckModelGroupChange(item)) {
                // RemoveAt followed by i-- keeps the loop on the element that shifted into slot i.
                modelobjs3d.RemoveAt(i);
                i--;
                continue;
            }
            //情况2
            if(CheckModelDelete(item, list_2d)) {
                modelobjs3d.RemoveAt(i);
                i--;
                continue;
            }
            // Controls of a surviving wrapper are taken out of list_2d, so what remains afterwards
            // are controls no wrapper covers yet.
            for(int j = 0;j < item.list.Count;j++) {
                if(list_2d.Contains(item.list[j])) {
                    list_2d.Remove(item.list[j]);
                }
            }
            item.InitInfo();
        }
        //构建modelobj 节点转组数据维护到2d对象层次
        Dictionary<long, List<ModelGroupCtl>> _tempc = new Dictionary<long, List<ModelGroupCtl>>();
        //根据mode的groudid 分类
        for(int i = 0;i < list_2d.Count;i++) {
            ModelGroupCtl c = list_2d[i];
            if(c == null || c.transform == null) {
                continue;
            }
            long b_id = c.groupID;
            if(_tempc.ContainsKey(b_id)) {
                _tempc[b_id].Add(c);
            }else {
                _tempc.Add(b_id, new List<ModelGroupCtl> { c });
            }
        }
        //没有连接的模型组也要进行单个模型组数据
        foreach(var item in _tempc) {
            long key = item.Key;
            List<ModelGroupCtl> b = item.Value;
            // Leftover controls are grouped by groupID: zero or below means ungrouped, so each
            // such control gets its own wrapper, while a positive ID puts all its controls into
            // one. IDs 0, 0, 7, 7 give three new wrappers, two singles and one pair.
            if(key <= 0) {
                for(int i = 0;i < b.Count;i++) {
                    if(b[i] == null) {
                        continue;
                    }
                    ModelObj3D m = new ModelObj3D(new List<ModelGroupCtl>() { b[i] });
                    modelobjs3d.Add(m);
                }
            }else {
                ModelObj3D m = new ModelObj3D(b);
                modelobjs3d.Add(m);
            }

        }
    }
    /// <summary>
    /// Same reconciliation as InitModelDrawObjs3D, run separately on modelobjs2d with its own fresh
    /// control list; both lists stay in step only when both methods are called.
    /// </summary>
    public void InitModelDrawObjs2D() {
        if(modelobjs2d == null) {
            modelobjs2d = new List<ModelObj2D>();
        }
        List<ModelGroupCtl> list_2d = GetAllModelGroupCtl();

        for(int i = 0;i < modelobjs2d.Count;i++) {
            ModelObj2D item = modelobjs2d[i];
            if(item == null) {
                continue;
            }
            //情况1
            if(CheckModelGroupChange(item)) {
                modelobjs2d.RemoveAt(i);
                i--;
                continue;
            }
            //情况2
            if(CheckModelDelete(item, list_2d)) {
                modelobjs2d.RemoveAt(i);
                i--;
                continue;
            }
            for(int j = 0;j < item.list.Count;j++) {
                if(list_2d.Contains(item.list[j])) {
                    list_2d.Remove(item.list[j]);
                }
            }
            item.InitInfo();
        }
        //构建modelobj 节点转组数据维护到2d对象层次
        Dictionary<long, List<ModelGroupCtl>> _tempc = new Dictionary<long, List<ModelGroupCtl>>();
        //根据mode的groudid 分类
        for(int i = 0;i < list_2d.Count;i++) {
            ModelGroupCtl c = list_2d[i];
            if(c == null || c.transform == null) {
                continue;
            }
            long b_id = c.groupID;
            if(_tempc.ContainsKey(b_id)) {
                _tempc[b_id].Add(c);
            }else {
                _tempc.Add(b_id, new List<ModelGroupCtl> { c });
            }
        }
        //没有连接的模型组也要进行单个模型组数据
        foreach(var item in _tempc) {
            long key = item.Key;
            List<ModelGroupCtl> b = item.Value;
            if(key <= 0) {
                for(int i = 0;i < b.Count;i++) {
                    if(b[i] == null) {
                        continue;
                    }
                    ModelObj2D m = new ModelObj2D(new List<ModelGroupCtl>() { b[i] });
                    modelobjs2d.Add(m);
                }
            }else {
                ModelObj2D m = new ModelObj2D(b);
                modelobjs2d.Add(m);
            }

        }
    }
    /// <summary>
    /// A wrapper found directly in the list is removed and its subs are not visited; otherwise each
    /// of its subs is removed recursively, which covers grouped models that are stored as separate
    /// entries.
    /// </summary>
    public void RemoveModelDrawObjs(ModelObj3D m) {
        if(m == null) {
            return;
        }
        if(modelobjs3d == null) {
            return;
        }
        if(modelobjs3d.Contains(m)) {
            modelobjs3d.Remove(m);
            return;
        }
        //空间不连续，但是组成组了
        for(int i = 0;i < m.subs.Count;i++) {
            RemoveModelDrawObjs(m.subs[i]);
        }
    }


    /// <summary>
    /// 清楚操作历史
    /// </summary>
    public void ClearHistory() {
    }

    //撤销
    public void CheXiao() {
    }
    //还原
    public void HuanYuan() {

    }
    //形状变了门窗，墙体间，imagegroup，yundisgroup，全部模型
    public void FunActionChangeHouseData() {
        //指针的灵活性使得只需要调整数据，不需要将旧的删除再重建
        InitHouse();
        //操作记录
        Operation();
    }

    //模型数据
    public void FunOnActionModelChange3D() {
        //重新确定新的json数据
        CheckData();
        // data.fcls is rebuilt from the live scene: the whole tree under the model root becomes
        // one FCL replacing whatever was stored, and a missing root leaves the list empty.
        data.fcls.Clear();
        ModelGroupCtl bro = SceneInterfaceFunHelper.Model.GetModelRoot();
        if(bro != null) {
            FCL fcl = ModelConvertJson.FCLConvert(bro, null, true);
            data.fcls.Add(fcl);
            //操作记录
            Operation();
        }
        // The model draw lists are reconciled whether or not a root was found.
        InitModelDrawObjs3D();
        InitModelDrawObjs2D();
    }


    //操作记录
    private void Operation() {

    }



    /// <summary>
    /// Matches by reference against walllines2D; null when no line object wraps that wall.
    /// </summary>
    public WallLine2D FindWallLine2D(WallInfo wall) {
        if(wall == null) {
            return null;
        }
        for(int i = 0;i < walllines2D.Count;i++) {
            WallLine2D data = walllines2D[i];
            if(data == null) {
                continue;
            }
            if(data.wall == wall) {
                return data;
            }
        }
        return null;
    }


    /// <summary>
    /// 找寻meshs3d的drawobj数据
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public MeshObj3D FindDrawObj3D(CustomMesh m) {
        return null;
    }
    /// <summary>
    /// Returns the first door/window wrapper whose model is m or contains m, as decided by
    /// CheckSelfOrChild; a model outside every door/window wrapper yields null.
    /// </summary>
    public DrawObjPerspective FindDrawObj3D(ModelGroupCtl m) {
        if(m == null) {
            return null;
        }
        //检测门窗受到墙体影响
        if(modeldwobjs3d != null) {
            foreach(var item in modeldwobjs3d) {
                ModelDWObj3D v = item.Value;
                if(v == null) {
                    continue;
                }
                if(v.CheckSelfOrChild(m)) {
                    return v;
                }
            }
        }
        return null;
    }


    /// <summary>
    /// 检测2d对象的control_3d对象
    /// </summary>
    /// <param name="curent_choose"></param>
    /// <returns></returns>
    public CtlObjPerspective CheckMousePosRayObjCtrl3D(DrawObjPerspective curent_choose) {
        // Picks among the selection's 3D control handles under the mouse. A lower level always
        // wins, and within the same level the nearer hit wins: handle A at level 1 hit at 5 and
        // handle B at level 0 hit at 9 gives B.
        if(curent_choose != null) {
            float min_f = float.MaxValue;
            int min_level = int.MaxValue;
            CtlObjPerspective hit_ctl_model = null;
            //门窗和模型组需要特别对待
            // mode的选择针对的是整体的，而op的选择需要在门窗内进行
            if((curent_choose) is ModelDWObj3D && (curent_choose) is ModelDWObj3D
                && (curent_choose as ModelDWObj3D).subs != null  && (curent_choose as ModelDWObj3D).subs.Count > 0) {
                // For a door/window wrapper with subs, each sub's handles are searched instead of
                // the wrapper's own list.
                ModelDWObj3D mdw = (curent_choose as ModelDWObj3D);
                for(int j = 0;j < mdw.subs.Count;j++) {
                    if(mdw.subs[j] != null) {
                        for(int i = 0;i < mdw.subs[j].ray_control_3D.Count;i++) {
                            CtlObjPerspective item = mdw.subs[j].ray_control_3D[i];
                            if(item == null) {
                                continue;
                            }
                            float ts_ = float.MaxValue;
                            if(CheckRayHit3D(item, Input.mousePosition, ref ts_)) {
                                //排序同一射线上同时发生射线相交的情况
                                if(item.level < min_level) {
                                    min_level = item.level;
                                    min_f = ts_;
                                    hit_ctl_model = item;
                                }else if(item.level == min_level && ts_ < min_f) {
                                    min_level = item.level;
                                    min_f = ts_;
                                    hit_ctl_model = item;
                                }
                            }
                        }
                    }
                }
              
            }else {
                // Other selections search their own ray_control_3D list with the same
                // level-then-distance rule.
                for(int i = 0;i < curent_choose.ray_control_3D.Count;i++) {
                    CtlObjPerspective item = curent_choose.ray_control_3D[i];
                    if(item == null) {
                        continue;
                    }
                    float ts_ = float.MaxValue;
                    if(CheckRayHit3D(item, Input.mousePosition, ref ts_)) {
                        //排序同一射线上同时发生射线相交的情况
                        if(item.level < min_level) {
                            min_level = item.level;
                            min_f = ts_;
                            hit_ctl_model = item;
                        }else if(item.level == min_level && ts_ < min_f) {
                            min_level = item.level;
                            min_f = ts_;
                            hit_ctl_model = item;
                        }
                    }
                }
            }
            // min_level and min_f start at their maximums, so the first hit is always taken; null
            // when nothing was hit.
            return hit_ctl_model;
        }
        return null;
    }
    /// <summary>
    /// 判断该射线是否命中
    /// </summary>
    private bool CheckRayHit3D(CtlObjPerspective item,Vector3 pos,ref float dis) {
        // Builds the ray in the scaled space the handles use: camera positions are multiplied by
        // 1000, so a camera at height 3 casts from 3000. CheckRay writes the hit distance into
        // dis, which the caller sorts by.
        if(item == null) {
            return false;
        }
        Vector3 _ori = Vector3.zero;
        Vector3 _dir = Vector3.zero;
       
        if(camera23D.orthographic == false) {
            _ori = camera23D.transform.position * 1000f;
            // Perspective: the ray runs from the scaled camera position towards the screen point
            // taken at depth 1.
            _dir = ScreenToWorldPoint_Perspective(new Vector3(pos.x, pos.y, 1)) - _ori;
            if(item.CheckRay(_ori, _dir.normalized, ref dis)) {
                return true;
            }
        }else {
            //正交相机只是相反
            Vector2 _temp = ScreenToWorldPoint_Orthographic(new Vector2(pos.x, pos.y), 0);
             // Orthographic: the 2D point from ScreenToWorldPoint_Orthographic becomes x and z,
             // the origin sits at the scaled camera height, and every ray runs along the camera's
             // forward axis.
             _ori = new Vector3(_temp.x,
                camera23D.transform.position.y * 1000f, _temp.y);
            _dir = camera23D.transform.forward;
            if(item.CheckRay(_ori, _dir.normalized, ref dis)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 检测2d对象的control_3d对象
    /// 如果鼠标没有选中子对象，那么会看看有没有选中父类，这样保证关联的灵活性
    /// </summary>
    /// <param name="curent_choose"></param>
    /// <returns></returns>
    public CtlObjOrthographic CheckMousePosRayObjCtrlPoint(
        DrawObj2D curent_choose,Vector2 w_point_mm, CameraBase camera) {
        // Handle picking is left to the selected 2D object; null without a selection.
        if(curent_choose == null) {
            return null;
        }
        return curent_choose.CheckRayControl(w_point_mm, camera);
    }


    /// <summary>
    /// 检测2d对象的control_3d对象
    /// 如果鼠标没有选中子对象，那么会看看有没有选中父类，这样保证关联的灵活性
    /// </summary>
    /// <param name="curent_choose"></param>
    /// <returns></returns>
    public OrthographicCtrlObj CheckMousePosRayObjCtrlPointNew(
        DrawObj2D curent_choose, Vector2 w_point_mm, CameraBase camera) {
        // Only DrawObj2Dnew selections have ctrl_objs; the first handle in list order that reports
        // a hit is returned, so earlier handles win overlaps.
        if(curent_choose == null) {
            return null;
        }
        DrawObj2Dnew new_dw = curent_choose as DrawObj2Dnew;
        if(new_dw == null) {
            return null;
        }
        for(int i = 0; i < new_dw.ctrl_objs.Count; i++) {
            if(new_dw.ctrl_objs[i] == null) {
                continue;
            }
            if(new_dw.ctrl_objs[i].CheckRayNew(w_point_mm, camera)) {
                return new_dw.ctrl_objs[i];
            }
        }
        return null;
    }


    /// <summary>
    /// 检测射线命中对象
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="w_point_mm"></param>
    /// <returns></returns>
    public DrawObj2D CheckMousePosRayObj(DrawObj2D cur,Vector2 w_point_mm, CameraBase camera) {
        // Tries pick categories in fixed priority and stops at the first hit: lines of the
        // selected prism, area-sorted prisms and models, wall endpoints, door/window and PC icons,
        // wall lines, then rooms. Where several would hit, a wall end beats the wall line and any
        // icon beats the room beneath it.
        DrawObj2D d = null;
        //材质线的特别对待
        if(d == null) {
            d = CheckRayStraightPrismLine2D(cur, w_point_mm,camera);
        }
          //材质的特别对待
          if (d == null) {
              d = CheckRayDrawObj2DBoundDraw(cur, w_point_mm,camera);
          }
        //门
        if(d == null) {
            d = CheckRayWallPoint(w_point_mm, camera);
        }
        if(d == null) {
            d = CheckRayDW(w_point_mm, camera);
        }
        //墙
        if(d == null) {
            d = CheckRayWallLine(w_point_mm, camera);
        }
        //房间
        if(d == null) {
            d = CheckRayRoom(w_point_mm, camera);
        }
        return d;
    }
    /// <summary>
    /// Only active while a StraightPrism2D is selected; then just the lines owned by that prism's
    /// manager are tested, in list order.
    /// </summary>
    public StraightPrismLine2D CheckRayStraightPrismLine2D(DrawObj2D cur, Vector2 w_point_mm,CameraBase camera) {
        StraightPrismMng cur_mng = null;
        if(cur != null) {
            StraightPrism2D _temp = cur as StraightPrism2D;
            if(_temp != null) {
                cur_mng = _temp.mngbase;
            }
        }
        if(cur_mng == null) {
            return null;
        }
        for(int i = 0;i < straight_prisms_line.Count;i++) {
            StraightPrismLine2D item = straight_prisms_line[i];
            if(item == null) {
                continue;
            }
            if(item.mng == null) {
                continue;
            }
            if(item.mng.belong_ == null) {
                continue;
            }
            if(item.mng.belong_ != cur_mng) {
                continue;
            }
            if(item.CheckRayNew(w_point_mm, camera)) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Scratch list for CheckRayDrawObj2DBoundDraw, refilled on every call.
    /// </summary>
    private List<DrawObj2DBoundDraw> tempbs2;
    public DrawObj2DBoundDraw CheckRayDrawObj2DBoundDraw(DrawObj2D cur,
        Vector2 w_point_mm, CameraBase camera) {
        if(tempbs2 == null) {
            tempbs2 = new List<DrawObj2DBoundDraw>();
        }
        tempbs2.Clear();
        if(straight_prisms != null) {
            tempbs2.AddRange(straight_prisms);
        }
        if(modelobjs2d!=null) {
            tempbs2.AddRange(modelobjs2d);
        }
        // Ascending area lets a small object lying on a larger one be picked first: a model of
        // area 1e6 on a prism of area 4e6 wins a click in the overlap.
        tempbs2 = tempbs2.OrderBy(x => x.area).ToList();
        //优先制作
        if(cur != null && tempbs2.Contains<DrawObj2D>(cur)) {
            // Reached when the current selection is among the candidates; testing it before the
            // sorted pass keeps it selected for any click still inside it, even over a smaller
            // object.
            DrawObj2DBoundDraw bound = cur as DrawObj2DBoundDraw;
            if(bound != null && bound.CheckRayNew(w_point_mm, camera)) {
                return bound;
            }
        }
        for(int i = 0;i < tempbs2.Count;i++) {
            DrawObj2DBoundDraw item = tempbs2[i];
            if(item.CheckRayNew(w_point_mm, camera)) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Door/window icons are tested before PC icons, so a point over both returns the door/window
    /// icon.
    /// </summary>
    public DrawObj2D CheckRayDW(Vector2 w_point_mm, CameraBase camera) {
        for(int i = 0;i < dws2D.Count;i++) {
            IconDW2D item = dws2D[i];
            if(item == null) {
                continue;
            }
            if(item.CheckRay(w_point_mm, camera)) {
                return item;
            }
        }
        for(int i = 0;i < pcs2D.Count;i++) {
            IconPC2D item = pcs2D[i];
            if(item == null) {
                continue;
            }
            if(item.CheckRay(w_point_mm, camera)) {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// First endpoint in list order whose CheckRay reports a hit.
    /// </summary>
    public DrawObj2D CheckRayWallPoint(Vector2 w_point_mm, CameraBase camera) {
        for(int i = 0;i < wallpoints2D.Count;i++) {
            WallSegmentPoint2D item = wallpoints2D[i];
            if(item.CheckRay(w_point_mm, camera)) {
                return item;
            }
        }
      
        return null;
    }
    public DrawObj2D CheckRayWallLine(Vector2 w_point_mm, CameraBase camera) {
        for(int i = 0;i < walllines2D.Count;i++) {
            WallLine2D item = walllines2D[i];
            if(item.CheckRay(w_point_mm, camera)) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Rooms are the last fallback of CheckMousePosRayObj; overlapping rooms resolve by list order,
    /// which follows mng.info.rooms.
    /// </summary>
    public DrawObj2D CheckRayRoom(Vector2 w_point_mm, CameraBase camera) {
        for(int i = 0;i < rooms2D.Count;i++) {
            RoomObj2D item = rooms2D[i];
            if(item.CheckRay(w_point_mm, camera)) {
                return item;
            }
        }
        return null;
    }
}
