/*
 * Keeps six show/hide switches for a 3D house scene in step with six UI toggles and applies them
 * to objects held by a DrawObjCtrl: outer walls, other models, floor-cabinet models, wall dws and
 * pcs pieces, ceilings and yjx meshes. Init must run first. It resets every flag to true, pushes
 * the flags onto the toggles and only then attaches the toggle listeners. Each listener stores the
 * new flag and re-runs one Check method, which switches GameObjects through the ShowHide helpers.
 * With the outer-wall switch off in the e_3d view, walls on the outer boundary are culled by
 * camera direction and nearby "后中" models follow them. The e_manyou view forces every model
 * category visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneInterfaceFunHelper;

/// <summary>
/// Also acts as a pointer target: a press on this object is forwarded to the callback passed to
/// Init.
/// </summary>
public class SceneShowHideCtrl : MonoBehaviour,IPointerDownHandler
{
    //显示墙外侧
    const string key_b_Half_wall = "key_b_show_out_wall";
    //显示墙内模型  门窗
    const string key_b_show_other_models = "key_b_show_other_models";
    //显示地柜   植物
    const string key_b_show_dzg_models = "key_b_show_dzg_models";
    //显示地脚线和磁砖
    const string key_b_show_dw_pc_models = "key_b_show_dw_pc_models";
    //显示吊顶
    const string key_b_show_ceiling = "key_b_show_ceiling";
    //显示硬装效
    const string key_b_show_yjx = "key_b_show_yjx";

    //给父物体一个层级 激活时层级也会提前
    //为了点击立即刷新
    [SerializeField]
    GameObject obj_zhanwei;

    //显示墙外侧
    [SerializeField]
    Toggle tog_half_wall;
    //显示墙内模型  门窗
    [SerializeField]
    Toggle tog_show_other_models;
    //显示地柜   植物
    [SerializeField]
    Toggle tog_show_dzg_models;
    //显示地脚线和磁砖
    [SerializeField]
    Toggle tog_show_dw_pc_models;
    //显示吊顶 
    [SerializeField]
    Toggle tog_show_ceiling;
    //显示硬装效
    [SerializeField]
    Toggle tog_show_yjx;

    /// <summary>
    /// Current switch states, all true by default and reset to true by InitState. Each Check method
    /// reads them directly, so writing one from outside takes effect only at the next Check or
    /// UpdateShowHide call.
    /// </summary>
    public bool b_show_out_wall = true;
    //显示墙内模型  门窗
    public bool b_show_other_models = true;
    //显示地柜   植物
    public bool b_show_dzg_models = true;
    //显示地脚线和磁砖
    public bool b_show_dw_pc_models = true;
    //显示吊顶
    public bool b_show_ceiling = true;
    //显示硬装效
    public bool b_show_yjx = true;

    //点击的事件
    Action OnActionClickBG;

    /// <summary>
    /// Supplies walls, rooms and model groups. Every Check method returns early while this is null,
    /// so nothing changes before the public Init has run.
    /// </summary>
    DrawObjCtrl doctrl { get; set; }
    SceneControllerMng contrl { get; set; }

    /// <summary>
    /// Set by SetHouseSceneViewGroupType. Only e_3d allows wall culling, and e_manyou overrides
    /// every model-category flag to visible.
    /// </summary>
    HouseSceneViewGroupType sj_type;
    /// <summary>
    /// Read by both wall passes. The fill_screen and fill_screen_ui states count like a non-3D view
    /// and leave all walls shown.
    /// </summary>
    Scene3DState scene_state;

    /// <summary>
    /// Its forward vector drives the wall culling test, so CheckHalfWallTrue reflects the camera
    /// direction at the moment of the call.
    /// </summary>
    Camera camera23D { get; set; }

    private void OnEnable()
    {
        // Mirrors this component's enabled state onto obj_zhanwei, which must be assigned in the
        // inspector for these handlers to run.
        obj_zhanwei.SetActive(true);
    }

    private void OnDisable()
    {
        obj_zhanwei.SetActive(false);
    }

    private void Init()
    {
        // Order matters: InitUI sets isOn before InitEvent attaches the listeners, so the initial
        // values do not run the Set handlers.
        InitState();
        InitUI();
        InitEvent();
    }

    private void InitState()
    {
        b_show_out_wall = true;

        b_show_other_models = true;
        b_show_dzg_models = true;
        b_show_dw_pc_models = true;
        b_show_ceiling = true;
        b_show_yjx = true;
    }

    private void InitUI()
    {
        tog_half_wall.isOn = b_show_out_wall;
        tog_show_other_models.isOn = b_show_other_models;
        tog_show_dzg_models.isOn = b_show_dzg_models;
        tog_show_dw_pc_models.isOn = b_show_dw_pc_models;
        tog_show_ceiling.isOn = b_show_ceiling;
        tog_show_yjx.isOn = b_show_yjx;

    }

    private void InitEvent()
    {

        tog_half_wall.onValueChanged.AddListener(SetHalfWall);
        tog_show_other_models.onValueChanged.AddListener(SetShowModels);
        tog_show_dzg_models.onValueChanged.AddListener(SetShowDZGModels);
        tog_show_dw_pc_models.onValueChanged.AddListener(SetShowDWPCModels);
        tog_show_ceiling.onValueChanged.AddListener(SetShowCeilings);
        tog_show_yjx.onValueChanged.AddListener(SetShowYJXs);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(Camera camera23D, DrawObjCtrl doctrl, SceneControllerMng contrl, Action OnActionClickBG)
    {
        this.camera23D = camera23D;
        this.doctrl = doctrl;
        this.contrl = contrl;
        this.OnActionClickBG = OnActionClickBG;
        Init();
    }

    /// <summary>
    /// 设置场景类型
    /// </summary>
    public void SetHouseSceneViewGroupType(HouseSceneViewGroupType t)
    {
        sj_type = t;
        // CheckHalfWallFalse and CheckHalfWallTrue test exactly opposite conditions, so only one
        // of these two calls does any work. It either restores every wall when culling does not
        // apply, or culls.
        CheckHalfWallFalse();
        CheckHalfWallTrue();
        // The other five categories are reapplied because the view type alone can change their
        // effective visibility.
        UpdateShowHide();
    }

    /// <summary>
    /// 刷新各类模型的显示隐藏
    /// </summary>
    public void UpdateShowHide()
    {
        // Leaves walls untouched and reapplies the five model categories from the current flags
        // and view type.
        CheckOtherModels();
        CheckDZGModels();
        CheckDWPCModels();
        CheckCeilings();
        CheckYJXs();
    }

    /// <summary>
    /// 设置场景3D状态
    /// </summary>
    public void SetScene3DState(Scene3DState t)
    {
    }

    /// <summary>
    /// 设置显示半墙 外侧墙
    /// </summary>
    public void SetShowWallOut(bool b)
    {
        // Assigning isOn raises onValueChanged when the value differs, which routes through
        // SetHalfWall. Setting the same value does nothing.
        tog_half_wall.isOn = b;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnClickBG();
    }

    private void OnClickBG()
    {
        if (OnActionClickBG != null)
            OnActionClickBG();
    }


    /// <summary>
    /// 设置显示半墙
    /// </summary>
    private void SetHalfWall(bool b)
    {
        // Returns when the value is unchanged, so only real transitions rerun the wall passes.
        if (b_show_out_wall == b)
            return;

        b_show_out_wall = b;

        // Showing the outer wall restores everything through CheckHalfWallFalse. Hiding it runs
        // the camera-based culling in CheckHalfWallTrue.
        if (b_show_out_wall)
        {
            CheckHalfWallFalse();
        }
        else
        {
            CheckHalfWallTrue();
        }

    }

    /// <summary>
    /// 修改显示模型
    /// </summary>
    private void SetShowModels(bool b)
    {
        if (b_show_other_models == b)
            return;

        // Same guard, store and recheck pattern as the other Set handlers below. CheckOtherModels
        // applies it to the non-DZG groups.
        b_show_other_models = b;
        CheckOtherModels();
    }

    /// <summary>
    /// 修改显示地柜模型
    /// </summary>
    private void SetShowDZGModels(bool b)
    {
        if (b_show_dzg_models == b)
            return;

        b_show_dzg_models = b;
        CheckDZGModels();
    }

    /// <summary>
    /// 修改显示地脚线和磁砖
    /// </summary>
    private void SetShowDWPCModels(bool b)
    {
        if (b_show_dw_pc_models == b)
            return;

        b_show_dw_pc_models = b;
        CheckDWPCModels();
    }

    /// <summary>
    /// 修改显示吊顶
    /// </summary>
    private void SetShowCeilings(bool b)
    {
        if (b_show_ceiling == b)
            return;

        b_show_ceiling = b;
        CheckCeilings();
    }

    /// <summary>
    /// 修改显示硬装效
    /// </summary>
    private void SetShowYJXs(bool b)
    {
        if (b_show_yjx == b)
            return;

        b_show_yjx = b;
        CheckYJXs();
    }

    /// <summary>
    /// 刷新墙面的显示状态
    /// </summary>
    public void CheckLoop()
    {
        // Re-runs only the culling pass. Because that pass depends on camera forward, calling this
        // after the camera turns updates which outer walls show. It does nothing while the
        // outer-wall switch is on.
        CheckHalfWallTrue();
    }

    /// <summary>
    /// 显示墙
    /// </summary>
    void CheckHalfWallTrue()
    {
        // Culling runs only when the outer wall is switched off, the view is e_3d and the scene is
        // not in a fill_screen state. In every other case CheckHalfWallFalse is the pass that
        // acts.
        if (b_show_out_wall 
            || sj_type != HouseSceneViewGroupType.e_3d 
            || scene_state == Scene3DState.fill_screen 
            || scene_state == Scene3DState.fill_screen_ui)
            return;

        if (camera23D == null)
            return;
        if (camera23D.transform == null)
            return;
        if (doctrl == null)
            return;
        if (doctrl.mng == null)
            return;
        if (doctrl.mng.info == null)
            return;
        if (doctrl.mng.info.last_outs_Or_outsinge_wallinfos == null)
            return;

        // Collects each ModelGroupCtl under the model root whose axis type is 后中. These are later
        // shown or hidden together with the outer wall they sit on.
        List<ModelGroupCtl> lists_houzhong = FCLComm.GetModelGroupCtlsForAxisType(
              SceneInterfaceFunHelper.Model.GetModelRoot().GetChildsComponent<ModelGroupCtl>(false, true),
                                                                                        ModelClass.AxisType.后中);
        //内部模型显示判断
        bool b_wall_out_f_models_show = b_show_other_models || sj_type == HouseSceneViewGroupType.e_manyou;

        // Walls lacking info or either side's line_close are skipped and keep their current active
        // state.
        for (int i = 0; i < doctrl.mng.walls.Count; i++)
        {
            WallMng wallmng = doctrl.mng.walls[i];
            if (wallmng == null)
                continue;
            if (wallmng.info == null)
                continue;
            if (wallmng.info.upinfo == null)
                continue;
            if (wallmng.info.upinfo.line_close == null)
                continue;
            if (wallmng.info.downinfo == null)
                continue;
            if (wallmng.info.downinfo.line_close == null)
                continue;

            bool b_wall_mng_show = false;

            //如果墙非外部最大墙 则显示
            if (!doctrl.mng.info.last_outs_Or_outsinge_wallinfos.Contains(wallmng.info))
            {
                // Walls not in last_outs_Or_outsinge_wallinfos are shown, and their nearby 后中
                // models are not touched.
                ShowHide<WallMng>(wallmng, true);
            }
            else
            {
                  //else 如果墙是外部最大的墙
                //根据角度进行判断是否显示
                    //        外部|vp|内
                    //内部-------|---------内部
                    //          墙面
                //内部墙的方向，都是逆时针的方向
                //以从上到下移动为例
                //上侧墙面 为 外部 则上侧墙 朝内方向 与 vp视野正方向 相反时 显示
                //当    上侧墙面 为 内部 则上侧墙 朝内方向 与 vp视野正方向 朝向相同时 显示
                //下侧道理相同
                Vector2 up_start;
                Vector2 up_end;
                Vector2 down_start;
                Vector2 down_end;

                // For each side, a regenerated plane from data_create_down or data_create_up
                // replaces the side when that plane's list contains it. Note that the variable up
                // is derived from downinfo and down from upinfo.
                WallPlaneInfo up = null;
                WallPlaneInfo down = null;

                //重绘数据优先
                if (wallmng.info.data_create_down != null 
                    && wallmng.info.data_create_downs != null 
                    && wallmng.info.data_create_downs.Contains(wallmng.info.downinfo))
                {
                    up = wallmng.info.data_create_down;
                }
                else if (wallmng.info.data_create_up != null 
                    && wallmng.info.data_create_ups != null 
                    && wallmng.info.data_create_ups.Contains(wallmng.info.downinfo))
                {
                    up = wallmng.info.data_create_up;
                }
                else
                {
                    up = wallmng.info.downinfo;
                }

                if (wallmng.info.data_create_down != null 
                    && wallmng.info.data_create_downs != null 
                    && wallmng.info.data_create_downs.Contains(wallmng.info.upinfo))
                {
                    down = wallmng.info.data_create_down;
                }
                else if (wallmng.info.data_create_up != null 
                    && wallmng.info.data_create_ups != null 
                    && wallmng.info.data_create_ups.Contains(wallmng.info.upinfo))
                {
                    down = wallmng.info.data_create_up;
                }
                else
                {
                    down = wallmng.info.upinfo;
                }

                // Any missing plane or line ends the work for this wall without changing its
                // active state.
                if (down == null || up == null)
                    continue;

                if (down.line_close == null || up.line_close == null)
                    continue;
                if (down.line_old == null || up.line_old == null)
                    continue;

                // The room scan records which side lines lie in some room's pol_in.
                // down.line_close sets b_up_inter_pol_in and up.line_close sets
                // b_down_inter_pol_in. Because of the else, one room sets at most one flag.
                bool b_up_inter_pol_in = false;
                bool b_down_inter_pol_in = false;

                //遍历房间  包含了的房间数量
                for (int j = 0; j < doctrl.mng.info.rooms.Count; j++)
                {
                    RoomInfo roominfo = doctrl.mng.info.rooms[j];
                    if (roominfo == null)
                        continue;
                    if (roominfo.data == null)
                        continue;

                    if (roominfo.pol_in.Contains(down.line_close))
                    {
                        b_up_inter_pol_in = true;
                    }
                    else if (roominfo.pol_in.Contains(up.line_close))
                    {
                        b_down_inter_pol_in = true;
                    }

                    if (b_up_inter_pol_in && b_down_inter_pol_in)
                        break;
                }

                // Both sides inside rooms, or neither, shows the wall. Exactly one side inside
                // leads to the view-angle test.
                if (b_up_inter_pol_in && b_down_inter_pol_in)
                {
                    b_wall_mng_show = true;
                }
                else if (b_up_inter_pol_in || b_down_inter_pol_in)
                {
                    // Each side's direction from line_old is rotated 90 degrees into a normal,
                    // lifted onto the XZ plane, and compared with camera forward as an unsigned
                    // angle in degrees.
                    Vector2 normal_up = up.line_old.end - up.line_old.start; //墙厚 方向
                    Vector2 normal_down = down.line_old.end - down.line_old.start;//墙厚 方向
                    normal_up = GeometryHelper.Rotate(normal_up, 90);
                    normal_down = GeometryHelper.Rotate(normal_down, 90);

                    Vector3 forward = camera23D.transform.forward;
                    Vector3 normal_up_3d = new Vector3(normal_up.x, 0, normal_up.y).normalized;
                    Vector3 normal_down_3d = new Vector3(normal_down.x, 0, normal_down.y).normalized;

                    float up_angle = Vector3.Angle(forward, normal_up_3d);
                    float down_angle = Vector3.Angle(forward, normal_down_3d);

                    // Worked example for b_down_inter_pol_in: up_angle 80 with down_angle 100
                    // shows the wall. 110 with 90 still shows it, because the gap of 20 is within
                    // the 30-degree tolerance. 130 with 90 hides it. The other branch mirrors
                    // this, and equal angles satisfy neither test, so the wall stays hidden.
                    if (b_down_inter_pol_in)
                    {
                        //上侧墙面 为 内部 则上侧墙 朝内方向 与 vp视野正方向 朝向相同时 显示
                        if (up_angle < down_angle
                            || (up_angle > down_angle && Mathf.Abs(up_angle - down_angle) <= 30f))
                        {
                            b_wall_mng_show = true;
                        }

                    }
                    else
                    {
                        //上侧墙面 为 外部 则上侧墙 朝内方向 与 vp视野正方向 相反时 显示
                        if (up_angle > down_angle
                            || (up_angle < down_angle && Mathf.Abs(up_angle - down_angle) <= 30f))
                        {
                            b_wall_mng_show = true;
                        }
                    }
                }
                else //都是外部
                {
                    b_wall_mng_show = true;
                }

                ShowHide<WallMng>(wallmng, b_wall_mng_show);

                //内部墙模型
                up_start = wallmng.info.upinfo.line_close.start;
                up_end = wallmng.info.upinfo.line_close.end;

                down_start = wallmng.info.downinfo.line_close.start;
                down_end = wallmng.info.downinfo.line_close.end;



                // 后中 models are adjusted only when other models are visible, by flag or by the
                // e_manyou view. Otherwise they keep their current state.
                if (b_wall_out_f_models_show && lists_houzhong != null)
                {
                    for (int j = 0; j < lists_houzhong.Count; j++)
                    {
                        ModelGroupCtl houzhong = lists_houzhong[j];

                        if (houzhong == null)
                            continue;

                        Vector3 pos = houzhong.transform.position;

                        // The world position is reduced to XZ and scaled by 1000 before being
                        // compared with the wall lines, so the distance limit of 50 applies in
                        // that scaled space.
                        Vector2 pos2 = new Vector2(pos.x, pos.z) * 1000;

                        // Because of the else, a model matched to the up line is never checked
                        // against the down line.
                        if (GeometryHelper.GetDistance(up_start, up_end, pos2) < 50)
                        {
                            //提高效率保证 点在线段两侧
                            //按点线 离开的方向与线方向 角度小于90度 同向
                            Vector2 room_wall_dir = up_end - up_start;
                            Vector2 ctl = pos2 - up_start;
                            Vector2 ctr = pos2 - up_end;

                            // Both angles at most 90 degrees means the point projects onto the
                            // segment between its ends. For segment (0,0)-(100,0), point (50,20)
                            // gives about 21.8 degrees for both and counts. Point (150,10) gives
                            // about 169 degrees for a2 and is skipped.
                            float a1 = Vector2.Angle(room_wall_dir.normalized, ctl.normalized);
                            float a2 = Vector2.Angle(-room_wall_dir.normalized, ctr.normalized);

                            if (a1 <= 90 && a2 <= 90)
                            {
                                houzhong.gameObject.SetActive(b_wall_mng_show);
                            }
                        }
                        else if (GeometryHelper.GetDistance(down_start, down_end, pos2) < 50)
                        {
                            //提高效率保证 点在线段两侧
                            //按点线 离开的方向与线方向 角度小于90度 同向
                            Vector2 room_wall_dir = down_end - down_start;
                            Vector2 ctl = pos2 - down_start;
                            Vector2 ctr = pos2 - down_end;

                            float a1 = Vector2.Angle(room_wall_dir.normalized, ctl.normalized);
                            float a2 = Vector2.Angle(-room_wall_dir.normalized, ctr.normalized);

                            if (a1 <= 90 && a2 <= 90)
                            {
                                houzhong.gameObject.SetActive(b_wall_mng_show);
                            }
                        }

                    }
                }
            }


        }
    }

    /// <summary>
    /// 隐藏墙
    /// </summary>
     void CheckHalfWallFalse()
    {
        // Runs in exactly the cases CheckHalfWallTrue skips, reactivating every wall that has info
        // and so undoing any culling.
        if (!(b_show_out_wall 
            || sj_type != HouseSceneViewGroupType.e_3d 
            || scene_state == Scene3DState.fill_screen 
            || scene_state == Scene3DState.fill_screen_ui))
            return;

        if (doctrl == null)
            return;

        for (int i = 0; i < doctrl.mng.walls.Count; i++)
        {
            WallMng wallmng = doctrl.mng.walls[i];

            if (wallmng == null)
                continue;

            if (wallmng.info == null)
                continue;

            ShowHide<WallMng>(wallmng, true);         
        }

        bool b_wall_out_f_models_show = b_show_other_models || sj_type == HouseSceneViewGroupType.e_manyou;

        // Every 后中 model then takes the combined value of the other-models flag and the e_manyou
        // view.
        List<ModelGroupCtl> lists_houzhong = FCLComm.GetModelGroupCtlsForAxisType(
      SceneInterfaceFunHelper.Model.GetModelRoot().GetChildsComponent<ModelGroupCtl>(false, true),
                                                           ModelClass.AxisType.后中);

        if (lists_houzhong != null)
        {
            for (int j = 0; j < lists_houzhong.Count; j++)
            {
                ModelGroupCtl houzhong = lists_houzhong[j];

                if (houzhong == null)
                    continue;

                houzhong.gameObject.SetActive(b_wall_out_f_models_show);
            }
        }
    }

    /// <summary>
    /// 显示隐藏 其他模型
    /// </summary>
    void CheckOtherModels()
    {
        if (doctrl == null)
            return;
        if (doctrl.modelobjs3d == null)
            return;

        // The e_manyou view shows the category regardless of its flag. The same rule holds in each
        // Check method below.
        bool b_show = b_show_other_models || sj_type == HouseSceneViewGroupType.e_manyou;

        for (int i = 0; i < doctrl.modelobjs3d.Count; i++)
        {
            if (doctrl.modelobjs3d[i] == null)
                continue;

            // Groups that report CheckIsDZG are left to CheckDZGModels, so the two methods split
            // modelobjs3d between them without overlap.
            if (doctrl.modelobjs3d[i].CheckIsDZG())
                continue;

            ShowHide<ModelGroupCtl>(doctrl.modelobjs3d[i].list, b_show);
        }
    }

    /// <summary>
    /// 显示隐藏 地柜 植物
    /// </summary>
    void CheckDZGModels()
    {
        if (doctrl == null)
            return;
        if (doctrl.modelobjs3d == null)
            return;

        bool b_show = b_show_dzg_models || sj_type == HouseSceneViewGroupType.e_manyou;

        for (int i = 0; i < doctrl.modelobjs3d.Count; i++)
        {
            if (doctrl.modelobjs3d[i] == null)
                continue;

            // Exact complement of the filter in CheckOtherModels: only groups reporting CheckIsDZG
            // are handled here.
            if (!doctrl.modelobjs3d[i].CheckIsDZG())
                continue;

            ShowHide<ModelGroupCtl>(doctrl.modelobjs3d[i].list, b_show);
        }
    }

    /// <summary>
    /// 显示隐藏 地脚线 磁砖
    /// </summary>
    void CheckDWPCModels()
    {
        if (doctrl == null)
            return;
        if (doctrl.mng == null)
            return;

        bool b_show = b_show_dw_pc_models || sj_type == HouseSceneViewGroupType.e_manyou;

        for (int i = 0; i < doctrl.mng.walls.Count; i++)
        {
            if (doctrl.mng.walls[i] == null)
                continue;

            // For each wall, every dws entry contributes its GetModel result and every pcs entry
            // its start, end, man and repair models, all set to one flag. Null models are skipped
            // inside ShowHide.
            if (doctrl.mng.walls[i].dws != null)
            {
                for (int j = 0; j < doctrl.mng.walls[i].dws.Count; j++)
                {
                    if (doctrl.mng.walls[i].dws[j] == null)
                        continue;

                    ModelGroupCtl ctl = doctrl.mng.walls[i].dws[j].GetModel();

                    if (ctl == null)
                        continue;

                    ShowHide<ModelGroupCtl>(ctl, b_show);
                }
            }

            if (doctrl.mng.walls[i].pcs != null)
            {
                for (int j = 0; j < doctrl.mng.walls[i].pcs.Count; j++)
                {
                    if (doctrl.mng.walls[i].pcs[j] == null)
                        continue;

                    ShowHide<ModelGroupCtl>(doctrl.mng.walls[i].pcs[j].start_model, b_show);
                    ShowHide<ModelGroupCtl>(doctrl.mng.walls[i].pcs[j].end_model, b_show);
                    ShowHide<ModelGroupCtl>(doctrl.mng.walls[i].pcs[j].man_model, b_show);
                    ShowHide<ModelGroupCtl>(doctrl.mng.walls[i].pcs[j].repair_model, b_show);
                }
            }
        }
    }

    /// <summary>
    /// 显示隐藏 吊顶
    /// </summary>
    void CheckCeilings()
    {
        if (doctrl == null)
            return;
        if (doctrl.mng == null)
            return;

        bool b_show = b_show_ceiling || sj_type == HouseSceneViewGroupType.e_manyou;

        // Each room's ceiling follows the ceiling flag. Rooms without one are skipped.
        for (int i = 0; i < doctrl.mng.rooms.Count; i++)
        {
            if (doctrl.mng.rooms[i] == null)
                continue;

            if (doctrl.mng.rooms[i].ceiling == null)
                continue;

            ShowHide<CeilingPlaneMng>(doctrl.mng.rooms[i].ceiling, b_show);
        }
    }

    /// <summary>
    /// 显示隐藏 硬装效
    /// </summary>
    void CheckYJXs()
    {
        if (doctrl == null)
            return;
        if (doctrl.mng == null)
            return;

        bool b_show = b_show_yjx || sj_type == HouseSceneViewGroupType.e_manyou;

        // Each room's yjxmesh follows the yjx flag. Rooms without one are skipped.
        for (int i = 0; i < doctrl.mng.rooms.Count; i++)
        {
            if (doctrl.mng.rooms[i] == null)
                continue;

            if (doctrl.mng.rooms[i].yjxmesh == null)
                continue;

            ShowHide<YJXMesh>(doctrl.mng.rooms[i].yjxmesh, b_show);
        }
    }

    /// <summary>
    /// Base case of the overloads: it activates or deactivates the component's GameObject and does
    /// nothing on null.
    /// </summary>
    void ShowHide<T>(T list, bool b) where T : Behaviour
    {
        if (list == null)
            return;

        list.gameObject.SetActive(b);
    }

    /// <summary>
    /// Applies the flag to each element. A null list or null elements are skipped.
    /// </summary>
    void ShowHide<T>(List<T> list, bool b) where T : Behaviour
    {
        if (list == null)
            return;

        for (int i = 0; i < list.Count; i++)
        {
            ShowHide<T>(list[i], b);
        }
    }

    /// <summary>
    /// Nested lists recurse through the single-list overload, so every inner element gets the same
    /// flag.
    /// </summary>
    void ShowHide<T>(List<List<T>> list, bool b) where T : Behaviour
    {
        if (list == null)
            return;

        for (int i = 0; i < list.Count; i++)
        {
            ShowHide<T>(list[i], b);
        }
    }



}
