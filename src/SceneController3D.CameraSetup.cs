/*
 * Positions the 3D view's camera as an orbit around rotate_center. The orbit is stored as a
 * pitch/yaw pair plus three signed offsets along the camera's own forward, right and up axes, and
 * CheckCamera turns that state into a transform while InitDiss recovers it from one. OnFuWei,
 * IntoView and IntoViewCloseUp first work out a target camera_pos/camera_dir, then pass it to
 * DoCamera3D with a completion action that re-reads the real pose (and, in OnFuWei and
 * IntoViewCloseUp, turns the controller back on). InitCameraInfo restores a pose saved with
 * view_type 3, or falls back to defaults taken from the house bounds, which are stored in
 * millimetres and divided by 1000. The file also builds a one-room SceneData around a single
 * component, and brackets saving with a temporary camera pose kept in old_pos/old_eulerAngles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using System.IO;
using Newtonsoft.Json;
using NPOI.HSSF.Record.AutoFilter;
using System.Collections.Generic;

public partial class SceneController3D : SceneControllerBase
{
    #region 3D相关



    private int prve_plane = -1;

    private Vector3 mouse_down_ray_pos = Vector3.zero;
    private Vector3 mouse_down_target_position = Vector3.zero;
    #endregion

    #region 正交和透视摄像机一样属性

    private DrawObjs.MeshObj3D temp_choose_mesh = new DrawObjs.MeshObj3D();
    private DrawObjs.ModelObj3D temp_choose_model = new DrawObjs.ModelObj3D();
    private DrawObjs.ModelDWObj3D temp_choose_model_dw = new DrawObjs.ModelDWObj3D();
    private DrawObjs.ModelPCObj3D temp_choose_model_pc = new DrawObjs.ModelPCObj3D();

    Vector3 save_capture_camera_euler = Vector3.zero;
    Vector3 save_capture_camera_pos = Vector3.zero;
    #endregion

    #region 摄像机
    #region  缩放

    /// <summary>
    /// CheckCamera clamps each of the three orbit offsets to this range. Because the offsets are
    /// signed, a negative value puts the camera on the far side of rotate_center along that axis.
    /// </summary>
    float min_dis = -100;
    float max_dis = 100;
    #endregion

    #region 新摄像机/全屏

    #region 缩放
    float move_speed = 0.3f;
    float ScrollWheel_speed = 4f;
    #endregion
    #endregion

    #region 全屏摄像机

    #region 设置摄像机矩阵 预审核完成

    /// <summary>
    /// Turns the orbit state into the camera transform. Each offset is clamped first, so a
    /// cur_dis_forward of 150 becomes 100 and -130 becomes -100. Returns without touching anything
    /// when there is no camera.
    /// </summary>
    private void CheckCamera()
    {
        if (camera23D==null)
        {
            return;
        }
        if (cur_dis_forward < min_dis)
        {
            cur_dis_forward = min_dis;
        }
        if (cur_dis_forward > max_dis)
        {
            cur_dis_forward = max_dis;
        }

        if (cur_dis_right < min_dis)
        {
            cur_dis_right = min_dis;
        }
        if (cur_dis_right > max_dis)
        {
            cur_dis_right = max_dis;
        }

        if (cur_dis_up < min_dis)
        {
            cur_dis_up = min_dis;
        }
        if (cur_dis_up > max_dis)
        {
            cur_dis_up = max_dis;
        }

        // The rotation has to be applied before the position, because the next line reads the
        // camera's new forward, right and up axes.
        camera23D.transform.eulerAngles = new Vector3(cur_xRotation, cur_yRotation, 0f);
        // Worked example: with rotation (0,0,0) forward is +z, so cur_dis_forward 5 and zero
        // sideways offsets place the camera 5 units in front of rotate_center along -z, looking
        // straight at it.
        camera23D.transform.position = rotate_center - (camera23D.transform.forward * cur_dis_forward) - (camera23D.transform.right * cur_dis_right) - (camera23D.transform.up * cur_dis_up);
        // Keeps the cached camera_pos/camera_dir in step with the transform just written.
        ExtractCameraInfoLocal();
    }
    #endregion

    #region 复位 预审核完成

    /// <summary>
    /// Resets the camera to the default view taken from the house bounds and animates it there. The
    /// optional callback runs after the controller has been re-enabled; b_immediately is passed
    /// straight to DoCamera3D.
    /// </summary>
    public void OnFuWei(Action call = null, bool b_immediately = false)
    {
        // The world position is captured and re-applied around the detach so the camera stays
        // where it is in world space once it no longer has a parent.
        var pos = camera23D.transform.position;
        camera23D.transform.parent = null;
        camera23D.transform.position = pos;
        // Only computes the target camera_pos/camera_dir and the orbit state; the camera itself is
        // moved by DoCamera3D below.
        InitDefaultCameraInfo();
        // User control stays off for the whole transition and is switched back on only inside the
        // completion action.
        SetControllerActive(false);
        Action action = () =>
        {
            ExtractCameraInfoLocal();
            SetControllerActive(true);
            call?.Invoke();
        };


        // The house centre is in millimetres and its 2D y becomes world z. The look point sits at
        // the fixed height 1.6.
        var center = info.center/1000f;
        Vector3 look_pos = new Vector3(center.x, 1.6f, center.y);

        DoCamera3D(SceneControllerBase.fieldOfView, camera_pos, camera_dir, look_pos, action, b_immediately);
    }

    #endregion

    #region 初始化位移矩阵 预审核完成

    /// <summary>
    /// Inverse of CheckCamera: it measures the current transform against rotate_center to recover
    /// the three signed offsets. Each distance is negated when rotate_center lies more than 90°
    /// away from that axis, matching CheckCamera's convention. Example: a camera at (0,0,-5) facing
    /// +z with the centre at the origin gives forward 5, and CheckCamera then puts it back at
    /// (0,0,-5).
    /// </summary>
    private void InitDiss()
    {
        cur_dis_forward = GeometryHelper.GetPlaneToPointDestance(camera23D.transform.forward, camera23D.transform.position, rotate_center);
        if (GeometryHelper.Angle((rotate_center - camera23D.transform.position).normalized, camera23D.transform.forward) > 90)
        {
            cur_dis_forward *= -1;
        }


        cur_dis_right = GeometryHelper.GetPlaneToPointDestance(camera23D.transform.right, camera23D.transform.position, rotate_center);
        if (GeometryHelper.Angle((rotate_center - camera23D.transform.position).normalized, camera23D.transform.right) > 90)
        {
            cur_dis_right *= -1;
        }

        cur_dis_up = GeometryHelper.GetPlaneToPointDestance(camera23D.transform.up, camera23D.transform.position, rotate_center);
        if (GeometryHelper.Angle((rotate_center - camera23D.transform.position).normalized, camera23D.transform.up) > 90)
        {
            cur_dis_up *= -1;
        }
    }
    #endregion

    #region 设置旋转中心距离 预审核完成

    private void SetRotateCenterDis()
    {
    }
    #endregion
    #endregion


    /// <summary>
    /// Writes the live camera pose into the persisted scene data. It returns silently if the
    /// camera, doctrl or its data is missing, and creates the camera info on first use.
    /// </summary>
    public override void ExtractCameraInfo()
    {
        if (camera23D == null)
        {
            return;
        }
        if (doctrl == null)
        {
            return;
        }
        if (doctrl.data == null)
        {
            return;
        }
        if (doctrl.data.camerainfo==null)
        {
            doctrl.data.camerainfo = new ModelClass.CameraInfo();
        }

        // view_type 3 is the value InitCameraInfo checks for before it restores this saved pose.
        doctrl.data.camerainfo.view_type = 3;

        doctrl.data.camerainfo.camera_pos= new Data.Common.FPoint3(camera23D.transform.position);
        doctrl.data.camerainfo.camera_dir = new Data.Common.FPoint3(camera23D.transform.forward);
    }

    /// <summary>
    /// Updates only the cached fields, not the persisted data. It dereferences camera23D without a
    /// null check.
    /// </summary>
    protected void ExtractCameraInfoLocal()
    {
        camera_pos = camera23D.transform.position;
        camera_dir = camera23D.transform.forward;
    }

    public void Init()
    {
        InitEvent();
    }
    #endregion

    /// <summary>
    /// true stores the current camera into the data; false only recomputes the default targets and
    /// leaves the camera where it is.
    /// </summary>
    public override void OnSceneDataModelChange(bool b)
    {
        if (b)
        {
            ExtractCameraInfo();
            return;
        }
        InitDefaultCameraInfo();
    }

    /// <summary>
    /// 预审核完成
    /// </summary>
    /// <returns></returns>
    public bool CheckShowUVFillCtrl()
    {
        var plane_mesh_dic = GetFillUVMeshDic(curent_choose);
        if (plane_mesh_dic == null)
        {
            return false;
        }
        if (plane_mesh_dic.Count==0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 预审核完成
    /// </summary>
    /// <param name="callback"></param>
    public void InitFromModelCreateData(Action<ModelClass.SceneData> callback, BelraDor.BasicComponent model_com, Vector3 camera_pos, Vector3 camera_dir)
    {
        // Builds a square room around one component. With size 5000 and thickness 200 the default
        // bounds are ±2600 on both axes; walls are 200 thick and the room is 3000 high. The
        // finished SceneData reaches the callback, which for groups and ordinary models happens
        // after asynchronous loading.
        InitFromModelCreateModel(model_com, 5000, 200, (minx, maxx, miny, maxy, other) =>
        {
            ModelClass.SceneData dt = new ModelClass.SceneData();
            List<ModelClass.FCL> fcls = new List<ModelClass.FCL>();
            Data.House.Client.COneLayerHouse h = new Data.House.Client.COneLayerHouse();
            h.height = 3000;
            // 中心线
            Vector2 v1 = new Vector2(minx, miny);
            // The corners are consecutive, so the four centre lines below close the loop
            // v1→v2→v3→v4→v1.
            Vector2 v2 = new Vector2(minx, maxy);
            Vector2 v3 = new Vector2(maxx, maxy);
            Vector2 v4 = new Vector2(maxx, miny);

            Data.House.Client.CCenterLine cl1 = DAL.Create.CreateCCenterLine(200, 1, new Data.Common.DPoint2(v1), new Data.Common.DPoint2(v2));
            Data.House.Client.CCenterLine cl2 = DAL.Create.CreateCCenterLine(200, 1, new Data.Common.DPoint2(v2), new Data.Common.DPoint2(v3));
            Data.House.Client.CCenterLine cl3 = DAL.Create.CreateCCenterLine(200, 1, new Data.Common.DPoint2(v3), new Data.Common.DPoint2(v4));
            Data.House.Client.CCenterLine cl4 = DAL.Create.CreateCCenterLine(200, 1, new Data.Common.DPoint2(v4), new Data.Common.DPoint2(v1));

            DAL.House.Add(h, cl1);
            DAL.House.Add(h, cl2);
            DAL.House.Add(h, cl3);
            DAL.House.Add(h, cl4);
            List<int> dlids = new List<int>() { cl1.id, cl2.id, cl3.id, cl4.id };
            // The room is defined by the ids of the four lines just added.
            h.rooms.Add(Data.House.Client.CRoom.Create(dlids, Vector2.zero));

            #region SDoorWindow
            if (other != null)
            {
                if (other is Data.House.Client.CDoorWindow)
                {
                    // Openings go on cl2, the edge at maxy running from minx to maxx.
                    DAL.House.Add(cl2, other as Data.House.Client.CDoorWindow);
                }
                else if (other is ModelClass.FCL)
                {
                    fcls.Add(other as ModelClass.FCL);
                }
            }
            #endregion

            dt.house = DAL.Conversion.ToServer(h);
            dt.fcls = fcls;

            // The caller's pose is saved with view_type 3 so InitCameraInfo later restores it
            // instead of using defaults.
            dt.camerainfo = new ModelClass.CameraInfo() { view_type=3, camera_pos= new Data.Common.FPoint3(camera_pos) , camera_dir= new Data.Common.FPoint3(camera_dir) };
            callback?.Invoke(dt);
        });
    }
    /// <summary>
    /// 预审核完成 回调最大值和FCL数据
    /// </summary>
    private void InitFromModelCreateModel(BelraDor.BasicComponent model_com,int size,int thickness,Action<int,int,int,int,object> callback)
    {
        Debug.Log($"model_com={model_com?.id}");
        // Example with size 5000 and thickness 200: minx = -2500 - 100 = -2600 and maxx = 2600.
        int minx = -size / 2 - thickness / 2;
        int maxx = size / 2 + thickness / 2;
        int miny = -size / 2 - thickness / 2;
        int maxy = size / 2 + thickness / 2;
        
        if(model_com==null)
        {
            callback?.Invoke(minx, maxx, miny, maxy,null);
            return;
        }

        var model_cata=ConfigDataManger.Instance.GetCatalogueForID(model_com.cid);
        if(model_cata==null)
        {
            callback?.Invoke(minx, maxx, miny, maxy, null);
            return;
        }
        if (model_cata.identity == 135.ToString())
        {
            // Shifts the room so its maxy wall centre line sits at y = 100, giving miny = 100 -
            // 5000 - 100 = -5000.
            maxy = thickness / 2;
            miny = maxy - size - thickness / 2;
            int width = model_com.width;
            int height2 = model_com.height;
            int height1 = 0;
            bool turnover=false;
            // The offset passed, 2600 by default, is half the 5200 length of the cl2 wall the
            // opening is attached to.
            Data.House.Client.CDoorWindow dw = DAL.Create.CreateSDoorWindow(Data.House.Client.DWGJType.e_door_dk, size / 2 + thickness / 2, width, height2, height1, turnover, Data.House.Client.DWForwardType.leftup);
            dw.forward_type = 2;

            dw.coms = new ModelClass.ComponentModel();
            // Links the opening to the component by id.
            dw.coms.componentID = model_com.id.ToString();

            callback?.Invoke(minx, maxx, miny, maxy, dw);
        }
        else if (model_cata.identity == 136.ToString())
        {
            maxy = thickness / 2;
            miny = maxy - size - thickness / 2;
            int width = model_com.width;
            int height2 = model_com.height;
            // The only differences from the 135 branch are the window type and a height1 of 900
            // instead of 0.
            int height1 = 900;
            bool turnover=false;
            Data.House.Client.CDoorWindow dw = DAL.Create.CreateSDoorWindow(Data.House.Client.DWGJType.e_win_yz, size / 2 + thickness / 2,  width,  height2, height1, turnover, Data.House.Client.DWForwardType.leftup);

            dw.coms = new ModelClass.ComponentModel();
            dw.coms.componentID = model_com.id.ToString();

            callback?.Invoke(minx, maxx, miny, maxy, dw);
        }
        else if (model_cata.identity == 137.ToString())
        {
            callback?.Invoke(minx, maxx, miny, maxy, null);
        }
        else
        {
            // Components under catalogue 477 are loaded as groups from their JSON file; the
            // callback runs only after the group's parts have been created.
            if(ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(model_cata.id,477))
            {
                Debug.Log("生成模型组");
                var model_root = SceneInterfaceFunHelper.Model.GetModelRoot();
                CGroupModel.GroupModel gm = ZalreRen.JsonHelper.ConvertClass<CGroupModel.GroupModel>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(model_com, true))));
                long timestamp = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);

                JsonConvertModel.Instance.JsonConvertOtherComponents(gm.componentModels, model_root.thisTran, Vector3.one, true, (lists) => 
                {
                    UIMgr.Instance.Close("LoadingView");
                    DrawObjs.ModelObj3D m = new DrawObjs.ModelObj3D(lists);
                    m.SetGroupPosition(Vector3.zero);
                    ModelClass.FCL fcl = null;
                    var root = SceneInterfaceFunHelper.Model.GetModelRoot();
                    if (root != null)
                    {
                        // The FCL is read back from the model root that now holds the created
                        // group.
                        fcl = ModelConvertJson.FCLConvert(root, null, true, null);
                    }
                    callback?.Invoke(minx, maxx, miny, maxy, fcl);
                },timestamp,true);
            }
            else
            {
                // Ordinary models are created asynchronously. The room depth is then adjusted
                // using the model's rounded thickness: with zoomThick 600, maxy = 300 + 100 = 400
                // and miny = -4700.
                SceneInterfaceFunHelper.CreateModel(model_com, (ModelGroupCtl _obj) =>
                {
                    if (_obj != null)
                    {
                        int width = Mathf.RoundToInt((float)_obj.zoomWidth);
                        int height2 = Mathf.RoundToInt((float)_obj.zoomHigh);
                        int thickness2 = Mathf.RoundToInt((float)_obj.zoomThick);
                        maxy = thickness2 / 2 + thickness / 2;
                        miny = maxy - size - thickness / 2;
                        ModelClass.FCL fcl = null;
                        var model_root = SceneInterfaceFunHelper.Model.GetModelRoot();
                        if (model_root != null)
                        {
                            fcl = ModelConvertJson.FCLConvert(model_root, null, true, null);
                        }
                        callback?.Invoke(minx, maxx, miny, maxy, fcl);
                    }
                    else
                    {
                        // A failed creation still reports the default bounds, so the caller always
                        // gets a room.
                        callback?.Invoke(minx, maxx, miny, maxy, null);
                    }
                });
            }
        }
    }
    /// <summary>
    /// 预审核完成
    /// </summary>
    public override void TakeCameraOnSaveBefore()
    {
        base.TakeCameraOnSaveBefore();
        old_pos = camera23D.transform.position;
        old_eulerAngles = camera23D.transform.eulerAngles;


        var center = info.center;
        var size = info.size;

        Vector3 house_center = new Vector3(center.x / 1000f, info.data.height * 0.5f / 1000f, center.y / 1000f);

        // Distance is twice the house width, so 8000 mm gives 16 units, viewed at a 60° pitch.
        float init_dis_forward = size.x / 1000f * 2;
        float init_dis_right = 0f;
        float init_dis_up = 0;

        float init_xRotation = 60f;
        float init_yRotation = 0f;

        camera23D.transform.eulerAngles = new Vector3(init_xRotation, init_yRotation, 0f);
        camera23D.transform.position = house_center - (camera23D.transform.forward * init_dis_forward) - (camera23D.transform.right * init_dis_right) - (camera23D.transform.up * init_dis_up);
    }
    /// <summary>
    /// 预审核完成
    /// </summary>
    public override void TakeCameraOnSaveAfter()
    {
        base.TakeCameraOnSaveAfter();
        camera23D.transform.position = old_pos;
        camera23D.transform.eulerAngles = old_eulerAngles;
    }
    /// <summary>
    /// 预审核完成
    /// </summary>
    /// <param name="action"></param>
    /// <param name="b_immediately"></param>
    public override void IntoView(Action action, bool b_immediately = false)
    {
        if (camera23D == null)
        {
            action?.Invoke();
            return;
        }

        var pos = camera23D.transform.position;
        camera23D.transform.parent = null;
        camera23D.transform.position = pos;

        if (!camera23D.orthographic)
        {
            ExtractCameraInfo();
            camera_pos = camera23D.transform.position;
            camera_dir = camera23D.transform.forward;
        }
        InitCameraInfo();
        Action action1 = () =>
        {
            ExtractCameraInfo();
            action?.Invoke();
            CheckChooseState();
        };

        var center = info.center / 1000;
        Vector3 look_pos = new Vector3(center.x, 1.6f, center.y);

        DoCamera3D(SceneControllerBase.fieldOfView, camera_pos, camera_dir, look_pos, action1, b_immediately);
        // Cleared after the first entry, so later entries with no saved view keep the current pose
        // instead of resetting.
        b_first = false;
    }

    /// <summary>
    /// 预审核完成 view_type为3时使用保存的摄像机信息,否则首次进入使用默认值
    /// </summary>
    protected override void InitCameraInfo()
    {
        base.InitCameraInfo();
        if (doctrl == null || doctrl.data == null || doctrl.data.camerainfo == null || doctrl.data.camerainfo.view_type < 2)
        {
            if (b_first)
            {
                InitDefaultCameraInfo();
                return;
            }
                
        }
        else if(doctrl.data.camerainfo.view_type==3)
        {
            InitDefaultCameraInfoBase();

            camera_pos = doctrl.data.camerainfo.camera_pos.ToVector3();
            camera_dir = doctrl.data.camerainfo.camera_dir.ToVector3();
            // The camera is moved to the saved pose only so that InitDiss can measure the orbit
            // offsets from it, and is put back afterwards. Only the targets and the orbit state
            // change here.
            var save_euler=camera23D.transform.eulerAngles;
            var save_pos=camera23D.transform.position;

            // LookRotation with world up yields zero roll, but its pitch is reported in [0,360),
            // which CheckRotationX then normalises.
            var euler = Quaternion.LookRotation(camera_dir, Vector3.up).eulerAngles;
            camera23D.transform.eulerAngles = euler;
            camera23D.transform.position = camera_pos;
            InitDiss();
            cur_xRotation = euler.x;
            cur_yRotation = euler.y;
            CheckRotationX();

            camera23D.transform.eulerAngles = save_euler;
            camera23D.transform.position = save_pos;
        }
        else
        {
            if (b_first)
            {
                InitDefaultCameraInfo();
                return;
            }
        }
    }

    /// <summary>
    /// Clamps pitch to [-70,70] and copes with the Euler wrap-around. 350 is nearer the range as
    /// -10, so it becomes -10 and is left alone. 80 stays 80 and is clamped to 70. 300 becomes -60.
    /// </summary>
    private void CheckRotationX()
    {
        if (cur_xRotation >= 70 || cur_xRotation <= -70)
        {
            float mixdv1 = Mathf.Min(Mathf.Abs(-70 - cur_xRotation), Mathf.Abs(70 - cur_xRotation));
            float mixdv2 = Mathf.Min(Mathf.Abs(-70 - (cur_xRotation - 360)), Mathf.Abs(70 - (cur_xRotation - 360)));
            if (mixdv1 > mixdv2)
            {
                cur_xRotation -= 360;
            }
            if (cur_xRotation > 70)
            {
                cur_xRotation = 70;
                return;
            }
            if (cur_xRotation < -70)
            {
                cur_xRotation = -70;
                return;
            }
        }
    }
    /// <summary>
    /// 预审核完成
    /// </summary>
    private void InitDefaultCameraInfoBase()
    {
        if (info == null)
        {
            return;
        }
        Vector2 center = info.center;
        Vector2 size = info.size;
        house_center = new Vector3(center.x / 1000f, info.data.height * 0.5f / 1000, center.y / 1000f);
        rotate_center = new Vector3(center.x / 1000f, info.data.height * 0.5f / 1000, center.y / 1000f);
        init_dis_forward = size.x / 1000 * 1.5f;
        init_dis_right = 0f;
        init_dis_up = 0f;


        init_xRotation = 60f;
        init_yRotation = 0f;

        cur_dis_forward = init_dis_forward;
        cur_dis_right = init_dis_right;
        cur_dis_up = init_dis_up;

        cur_xRotation = init_xRotation;
        cur_yRotation = init_yRotation;
    }

    /// <summary>
    /// 预审核完成
    /// </summary>
    protected override void InitDefaultCameraInfo()
    {
        base.InitDefaultCameraInfo();
        InitDefaultCameraInfoBase();
        var save_ev=camera23D.transform.eulerAngles;
        var ev= new Vector3(cur_xRotation, cur_yRotation, 0f);
        camera23D.transform.eulerAngles = ev;
        camera_pos = rotate_center - (camera23D.transform.forward * cur_dis_forward) - (camera23D.transform.right * cur_dis_right) - (camera23D.transform.up * cur_dis_up);
        camera_dir = camera23D.transform.forward;
        camera23D.transform.eulerAngles = save_ev;
    }

    #region 重构
    /// <summary>
    /// 预审核完成
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="action"></param>
    public void IntoViewCloseUp(DrawObjs.DrawObjPerspective obj, Action action)
    {
        Vector3 pos = Vector3.zero;
        Vector3 look_dir = Vector3.forward;
        Vector3 look_target = Vector3.zero;
        bool b_forward = false;
        if (obj is DrawObjs.ModelObj3D)
        {
            (obj as DrawObjs.ModelObj3D)?.GetCloseUp(ref pos, ref look_dir, ref look_target);

            b_forward = true;
        }
        else if (obj is DrawObjs.ModelDWObj3D)
        {
            var move = obj as DrawObjs.ModelDWObj3D;
            if (move?.subs != null)
            {
                if (move.subs.Count > 0)
                {
                    move = move.subs[move.subs.Count - 1];
                }
            }
            move?.GetCloseUp(ref pos, ref look_dir, ref look_target);

            b_forward = true;
        }

        // For object types that have no close-up, the caller's action runs here at once and the
        // camera is left where it is.
        if (!b_forward)
        {
            b_active = true;
            action?.Invoke();
            return;
        }
        camera_pos = pos;
        camera_dir = look_dir;

        SetControllerActive(false);

        // Runs after the animation so that InitDiss and the pitch/yaw are taken from the pose
        // actually reached, which keeps later CheckCamera calls from jumping.
        Action ac = () =>
        {
            InitDiss();
            Vector3 eu = Quaternion.LookRotation(camera_dir, Vector3.up).eulerAngles;
            cur_xRotation = eu.x;
            cur_yRotation = eu.y;
            CheckRotationX();
            ExtractCameraInfo();
            SetControllerActive(true);
            action?.Invoke();
            CheckChooseState();
        };

        DoCamera3D(SceneControllerBase.fieldOfView, camera_pos, camera_dir, look_target, ac, false);
    }
    #endregion


    /// <summary>
    /// Shared only by TakeCameraOnSaveBefore and TakeCameraOnSaveAfter to hold the pose that was
    /// active before saving.
    /// </summary>
    Vector3 old_pos = Vector3.zero;
    Vector3 old_eulerAngles = Vector3.zero;
}
