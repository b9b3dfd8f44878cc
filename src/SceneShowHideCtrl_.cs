/*
 * Controls which parts of a house scene are shown (outer walls, ordinary and DZG models, DW and PC
 * wall models, ceilings and YJX meshes) through six toggles whose states persist in PlayerPrefs.
 * The public Init stores its references, loads the saved flags, copies them onto the toggles and
 * only then attaches listeners, so those first assignments reach no setter.
 * SetHouseSceneViewGroupType records the view and reapplies everything, while each toggle setter
 * saves and reapplies only its own group. In e_manyou every optional group is forced visible;
 * walls are culled by camera angle only in e_3d.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Camera = UnityEngine.Camera;
using UnityEngine.EventSystems;

public class SceneShowHideCtrl_ : MonoBehaviour, IPointerDownHandler
{
    private DrawObjCtrl_ doctrl { get; set; }
    private SceneControllerMng_ contrl { get; set; }
    private Camera camera23D { get; set; }
    /// <summary>
    /// A stored 1 means shown and any other stored value means hidden; a missing key keeps the
    /// field's default of true. key_b_Half_wall holds b_show_out_wall.
    /// </summary>
    private const string key_b_Half_wall = "key_b_show_out_wall_ob";
    private const string key_b_show_other_models = "key_b_show_other_models_ob";
    private const string key_b_show_dzg_models = "key_b_show_dzg_models_ob";
    private const string key_b_show_dw_pc_models = "key_b_show_dw_pc_models_ob";
    private const string key_b_show_ceiling = "key_b_show_ceiling_ob";
    private const string key_b_show_yjx = "key_b_show_yjx_ob";




    /// <summary>
    /// Switched on and off together with this component by OnEnable and OnDisable.
    /// </summary>
    [SerializeField]
    private GameObject obj_zhanwei;

    [SerializeField]
    private Toggle tog_half_wall;
    [SerializeField]
    private Toggle tog_show_other_models;
    [SerializeField]
    private Toggle tog_show_dzg_models;
    [SerializeField]
    private Toggle tog_show_dw_pc_models;
    [SerializeField]
    private Toggle tog_show_ceiling;
    [SerializeField]
    private Toggle tog_show_yjx;

    /// <summary>
    /// InitState overwrites each default only when that flag's key exists, and each key is read
    /// independently of the others.
    /// </summary>
    public bool b_show_out_wall = true;
    public bool b_show_other_models = true;
    public bool b_show_dzg_models = true;
    public bool b_show_dw_pc_models = true;
    public bool b_show_ceiling = true;
    public bool b_show_yjx = true;
    private Action OnActionClickBG;
    /// <summary>
    /// sj_type selects which view rules apply; scene_state is compared in both half-wall checks so
    /// that full-screen states skip wall culling.
    /// </summary>
    private HouseSceneViewGroupType sj_type;
    private Scene3DState scene_state;

    private void OnEnable()
    {
        obj_zhanwei.SetActive(true);
    }

    private void OnDisable()
    {
        obj_zhanwei.SetActive(false);
    }

    /// <summary>
    /// The flags must be loaded before InitUI copies them onto the toggles, or the toggles would
    /// show the defaults instead of the saved values.
    /// </summary>
    private void Init()
    {
        InitState();
        InitUI();
        InitEvent();
    }

    private void InitState()
    {
        if (PlayerPrefs.HasKey(key_b_Half_wall))
        {
            b_show_out_wall = PlayerPrefs.GetInt(key_b_Half_wall) == 1;
        }

        if (PlayerPrefs.HasKey(key_b_show_other_models))
        {
            b_show_other_models = PlayerPrefs.GetInt(key_b_show_other_models) == 1;
        }

        if (PlayerPrefs.HasKey(key_b_show_dzg_models))
        {
            b_show_dzg_models = PlayerPrefs.GetInt(key_b_show_dzg_models) == 1;
        }

        if (PlayerPrefs.HasKey(key_b_show_dw_pc_models))
        {
            b_show_dw_pc_models = PlayerPrefs.GetInt(key_b_show_dw_pc_models) == 1;
        }

        if (PlayerPrefs.HasKey(key_b_show_ceiling))
        {
            b_show_ceiling = PlayerPrefs.GetInt(key_b_show_ceiling) == 1;
        }

        if (PlayerPrefs.HasKey(key_b_show_yjx))
        {
            b_show_yjx = PlayerPrefs.GetInt(key_b_show_yjx) == 1;
        }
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
    /// Toggle listeners are attached only by this call, and until it runs doctrl is null, so every
    /// Check method returns at once.
    /// </summary>
    public void Init(
        Camera camera23D,
        DrawObjCtrl_ doctrl,
        SceneControllerMng_ contrl,
        Action OnActionClickBG
    )
    {
        this.camera23D = camera23D;
        this.doctrl = doctrl;
        this.contrl = contrl;
        this.OnActionClickBG = OnActionClickBG;
        Init();
    }

    /// <summary>
    /// CheckHalfWallFalse runs first and restores every wall when culling does not apply, then
    /// CheckHalfWallTrue culls when it does. Their guard conditions are exact opposites, so only
    /// one of the two acts on a given call.
    /// </summary>
    public void SetHouseSceneViewGroupType(HouseSceneViewGroupType t)
    {
        sj_type = t;
        CheckHalfWallFalse();
        CheckHalfWallTrue();
        UpdateShowHide();
    }

    /// <summary>
    /// Reapplies the five non-wall groups from the current flags; walls are left to the half-wall
    /// checks.
    /// </summary>
    public void UpdateShowHide()
    {
        CheckOtherModels();
        CheckDZGModels();
        CheckDWPCModels();
        CheckCeilings();
        CheckYJXs();
    }

    public void SetScene3DState(Scene3DState t)
    {
    }


    #region showhide


    #region action

    /// <summary>
    /// Any pointer press on this object is forwarded as a background click.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        OnClickBG();
    }

    private void OnClickBG()
    {
        if (OnActionClickBG != null)
        {
            OnActionClickBG();
        }
    }

    /// <summary>
    /// Turning the flag on restores all walls at once. Turning it off only saves the flag, and
    /// walls are culled on the next CheckHalfWallTrue, through CheckLoop or
    /// SetHouseSceneViewGroupType.
    /// </summary>
    private void SetHalfWall(bool b)
    {
        // Each setter returns on an unchanged value, so PlayerPrefs is not rewritten and
        // visibility is not reapplied when a toggle fires without a change.
        if (this.b_show_out_wall == b)
        {
            return;
        }
        this.b_show_out_wall = b;
        PlayerPrefs.SetInt(key_b_Half_wall, this.b_show_out_wall ? 1 : 0);
        if (this.b_show_out_wall)
        {
            CheckHalfWallFalse();
        }
    }

    private void SetShowModels(bool b)
    {
        if (this.b_show_other_models == b)
        {
            return;
        }
        this.b_show_other_models = b;
        PlayerPrefs.SetInt(key_b_show_other_models, this.b_show_other_models ? 1 : 0);
        CheckOtherModels();
    }

    private void SetShowDZGModels(bool b)
    {
        if (this.b_show_dzg_models == b)
        {
            return;
        }
        this.b_show_dzg_models = b;
        PlayerPrefs.SetInt(key_b_show_dzg_models, this.b_show_dzg_models ? 1 : 0);
        CheckDZGModels();
    }

    private void SetShowDWPCModels(bool b)
    {
        if (this.b_show_dw_pc_models == b)
        {
            return;
        }

        this.b_show_dw_pc_models = b;
        PlayerPrefs.SetInt(key_b_show_dw_pc_models, this.b_show_dw_pc_models ? 1 : 0);
        CheckDWPCModels();
    }

    private void SetShowCeilings(bool b)
    {
        if (this.b_show_ceiling == b)
        {
            return;
        }

        this.b_show_ceiling = b;
        PlayerPrefs.SetInt(key_b_show_ceiling, this.b_show_ceiling ? 1 : 0);
        CheckCeilings();
    }

    private void SetShowYJXs(bool b)
    {
        if (this.b_show_yjx == b)
        {
            return;
        }

        this.b_show_yjx = b;
        PlayerPrefs.SetInt(key_b_show_yjx, this.b_show_yjx ? 1 : 0);
        CheckYJXs();
    }
    #endregion

    /// <summary>
    /// Recomputes wall culling from the current camera direction, so it has to be called again
    /// whenever the camera turns. It returns at once when outer walls are shown, outside e_3d, or
    /// in either full-screen state.
    /// </summary>
    public void CheckLoop()
    {
        CheckHalfWallTrue();
    }

    /// <summary>
    /// Hides one side of the outer walls depending on which side faces a room and where the camera
    /// points.
    /// </summary>
    private void CheckHalfWallTrue()
    {
        if (b_show_out_wall || sj_type != HouseSceneViewGroupType.e_3d || scene_state == Scene3DState.fill_screen || scene_state == Scene3DState.fill_screen_ui)
        {
            return;
        }

        // Any missing reference in this null-check chain skips culling entirely and leaves the
        // walls as they are.
        if (camera23D == null)
        {
            return;
        }
        if (camera23D.transform == null)
        {
            return;
        }
        if (doctrl == null)
        {
            return;
        }
        if (doctrl.mng == null)
        {
            return;
        }
        if (doctrl.mng.info == null)
        {
            return;
        }
        if(doctrl.mng.info.last_outs_Or_outsinge_wallinfos == null)
        {
            return;
        }


        for (int i = 0; i < doctrl.mng.walls.Count; i++)
        {
            WallMng wallMng = doctrl.mng.walls[i];
            if (wallMng == null)
            {
                continue;
            }
            if (wallMng.info == null)
            {
                continue;
            }

            // Only walls whose info is in last_outs_Or_outsinge_wallinfos can be hidden; every
            // other wall is forced visible.
            if (!doctrl.mng.info.last_outs_Or_outsinge_wallinfos.Contains(wallMng.info))
            {
                ShowHide(wallMng, true);
                continue;
            }

            // Each side's plane info is replaced by data_create_down when that side's own info is
            // in data_create_downs, or else by data_create_up when it is in data_create_ups.
            // Otherwise the wall's own downinfo or upinfo is used.
            WallPlaneInfo wallPlaneInfo_down = null;
            WallPlaneInfo wallPlaneInfo_up = null;
            if (wallMng.info.data_create_down != null && wallMng.info.data_create_downs != null && wallMng.info.data_create_downs.Contains(wallMng.info.downinfo))
            {
                wallPlaneInfo_down = wallMng.info.data_create_down;
            }
            else if (wallMng.info.data_create_up != null && wallMng.info.data_create_ups != null && wallMng.info.data_create_ups.Contains(wallMng.info.downinfo))
            {
                wallPlaneInfo_down = wallMng.info.data_create_up;
            }
            else
            {
                wallPlaneInfo_down = wallMng.info.downinfo;
            }

            if (wallMng.info.data_create_down != null && wallMng.info.data_create_downs != null && wallMng.info.data_create_downs.Contains(wallMng.info.upinfo))
            {
                wallPlaneInfo_up = wallMng.info.data_create_down;
            }
            else if (wallMng.info.data_create_up != null && wallMng.info.data_create_ups != null && wallMng.info.data_create_ups.Contains(wallMng.info.upinfo))
            {
                wallPlaneInfo_up = wallMng.info.data_create_up;
            }
            else
            {
                wallPlaneInfo_up = wallMng.info.upinfo;
            }

            // A wall missing either side's plane or lines is skipped and keeps whatever visibility
            // it had before.
            if (wallPlaneInfo_up == null || wallPlaneInfo_down == null)
            {
                continue;
            }
            if (wallPlaneInfo_up.line_old == null || wallPlaneInfo_down.line_old == null)
            {
                continue;
            }
            if (wallPlaneInfo_up.line_close == null || wallPlaneInfo_down.line_close == null)
            {
                continue;
            }


            // Records whether any room's pol_in contains the up side's line_close, and whether any
            // contains the down side's.
            bool b_up_in_room = false;
            bool b_down_in_room = false;
            for (int j = 0; j < doctrl.mng.info.rooms.Count; j++)
            {
                RoomInfo roomInfo = doctrl.mng.info.rooms[j];
                if (roomInfo == null)
                {
                    continue;
                }
                if (roomInfo.data == null)
                {
                    continue;
                }
                // Because of the else-if, a room that contains the up line is not tested for the
                // down line, so b_down_in_room can only be set by a different room.
                if (roomInfo.pol_in.Contains(wallPlaneInfo_up.line_close))
                {
                    b_up_in_room = true;
                }
                else if (roomInfo.pol_in.Contains(wallPlaneInfo_down.line_close))
                {
                    b_down_in_room = true;
                }

                // Once both sides are found inside rooms the result is fixed, so the remaining
                // rooms are not checked.
                if (b_up_in_room && b_down_in_room)
                {
                    break;
                }

            }

            // A wall with rooms on both sides, or on neither, is shown; only a wall with a room on
            // exactly one side is culled below.
            if (b_up_in_room && b_down_in_room)
            {
                ShowHide(wallMng, true);
                continue;
            }

            if (!b_up_in_room && !b_down_in_room)
            {
                ShowHide(wallMng, true);
                continue;
            }

            // Each side's direction (end minus start) is rotated 90 degrees by
            // GeometryHelper.Rotate, and its x and y are placed on X and Z to form a horizontal
            // normal that is compared with the camera's forward vector. Example: with the camera
            // facing +Z, an up normal of (0,0,1) gives angle_up 0 and a down normal of (0,0,-1)
            // gives angle_down 180.
            Vector2 v2_up = wallPlaneInfo_up.line_old.end - wallPlaneInfo_up.line_old.start;
            Vector2 v2_down = wallPlaneInfo_down.line_old.end - wallPlaneInfo_down.line_old.start;
            v2_up = GeometryHelper.Rotate(v2_up, 90);
            v2_down = GeometryHelper.Rotate(v2_down, 90);
            Vector3 f = camera23D.transform.forward;
            Vector3 v3_up = new Vector3(v2_up.x, 0, v2_up.y).normalized;
            Vector3 v3_down = new Vector3(v2_down.x, 0, v2_down.y).normalized;
            float angle_up = Vector3.Angle(f, v3_up);
            float angle_down = Vector3.Angle(f, v3_down);
            // With the room on the down side, the wall is shown only when the down normal is
            // closer to the camera direction than the up normal; with the room on the up side the
            // test is reversed. In the example, a down-side room gives 180 < 0, which is false, so
            // the wall is hidden. Equal angles hide the wall in either case.
            if (b_down_in_room)
            {
                ShowHide(wallMng, angle_down < angle_up);
            }
            else
            {
                ShowHide(wallMng, angle_down > angle_up);
            }

        }
    }

    /// <summary>
    /// Shows every wall whenever culling does not apply: outer walls enabled, a view other than
    /// e_3d, or a full-screen state.
    /// </summary>
    private void CheckHalfWallFalse()
    {
        if (!(b_show_out_wall || sj_type != HouseSceneViewGroupType.e_3d || scene_state == Scene3DState.fill_screen || scene_state == Scene3DState.fill_screen_ui))
        {
            return;
        }
        if (doctrl == null)
        {
            return;
        }
        for (int i = 0; i < doctrl.mng.walls.Count; i++)
        {
            WallMng wallMng = doctrl.mng.walls[i];
            if (wallMng == null)
            {
                continue;
            }
            if (wallMng.info == null)
            {
                continue;
            }
            ShowHide(wallMng, true);
        }
    }

    /// <summary>
    /// Models for which CheckIsDZG is true are left to CheckDZGModels, so the two methods split
    /// modelobjs3d between them with no overlap. Each model's list goes through the matching
    /// ShowHide overload.
    /// </summary>
    private void CheckOtherModels()
    {
        if (doctrl == null || doctrl.modelobjs3d == null)
        {
            return;
        }
        bool b = b_show_other_models || sj_type == HouseSceneViewGroupType.e_manyou;
        for (int i = 0; i < doctrl.modelobjs3d.Count; i++)
        {
            if (doctrl.modelobjs3d[i] == null)
            {
                continue;
            }
            if (doctrl.modelobjs3d[i].CheckIsDZG())
            {
                continue;
            }
            ShowHide(doctrl.modelobjs3d[i].list, b);
        }
    }

    private void CheckDZGModels()
    {
        if (doctrl == null || doctrl.modelobjs3d == null)
        {
            return;
        }
        bool b = b_show_dzg_models || sj_type == HouseSceneViewGroupType.e_manyou;
        for (int i = 0; i < doctrl.modelobjs3d.Count; i++)
        {
            if (doctrl.modelobjs3d[i] == null)
            {
                continue;
            }
            if (!doctrl.modelobjs3d[i].CheckIsDZG())
            {
                continue;
            }
            ShowHide(doctrl.modelobjs3d[i].list, b);
        }
    }

    /// <summary>
    /// For each wall, the model from every dws entry and the start, end, man and repair models of
    /// every pcs entry all follow the same flag. Null entries at any level are skipped.
    /// </summary>
    private void CheckDWPCModels()
    {
        if (doctrl == null)
        { 
            return; 
        }
        if (doctrl.mng == null)
        {
            return;
        }
        bool b = b_show_dw_pc_models || sj_type == HouseSceneViewGroupType.e_manyou;
        for (int i = 0; i < doctrl.mng.walls.Count; i++)
        {
            if (doctrl.mng.walls[i] == null)
            {
                continue;
            }
            if (doctrl.mng.walls[i].dws != null)
            {
                for (int j = 0; j < doctrl.mng.walls[i].dws.Count; j++)
                {
                    if (doctrl.mng.walls[i].dws[j] == null)
                    {
                        continue;
                    }
                    ModelGroupCtl mgc = doctrl.mng.walls[i].dws[j].GetModel();
                    if (mgc == null)
                    {
                        continue;
                    }
                    ShowHide(mgc, b);
                }
            }
            if (doctrl.mng.walls[i].pcs != null)
            {
                for (int j = 0; j < doctrl.mng.walls[i].pcs.Count; j++)
                {
                    if (doctrl.mng.walls[i].pcs[j] == null)
                    {
                        continue;
                    }
                    ShowHide(doctrl.mng.walls[i].pcs[j].start_model, b);
                    ShowHide(doctrl.mng.walls[i].pcs[j].end_model, b);
                    ShowHide(doctrl.mng.walls[i].pcs[j].man_model, b);
                    ShowHide(doctrl.mng.walls[i].pcs[j].repair_model, b);
                }
            }
        }
    }

    /// <summary>
    /// Ceilings here, and YJX meshes in CheckYJXs, are toggled the same way: one object per room,
    /// with null rooms and null objects skipped.
    /// </summary>
    private void CheckCeilings()
    {
        if (doctrl == null)
        {
            return;
        }
        if (doctrl.mng == null)
        {
            return;
        }
        bool b = b_show_ceiling || sj_type == HouseSceneViewGroupType.e_manyou;
        for (int i = 0; i < doctrl.mng.rooms.Count; i++)
        {
            if (doctrl.mng.rooms[i] == null)
            {
                continue;
            }
            if (doctrl.mng.rooms[i].ceiling == null)
            {
                continue;
            }
            ShowHide(doctrl.mng.rooms[i].ceiling, b);
        }
    }

    private void CheckYJXs()
    {
        if (doctrl == null)
        {
            return;
        }
        if (doctrl.mng == null)
        {
            return;
        }
        bool b = b_show_yjx || sj_type == HouseSceneViewGroupType.e_manyou;
        for (int i = 0; i < doctrl.mng.rooms.Count; i++)
        {
            if (doctrl.mng.rooms[i] == null)
            {
                continue;
            }
            if (doctrl.mng.rooms[i].yjxmesh == null)
            {
                continue;
            }
            ShowHide(doctrl.mng.rooms[i].yjxmesh, b);
        }
    }

    /// <summary>
    /// Toggles the whole GameObject rather than just the component, so its children are hidden or
    /// shown with it.
    /// </summary>
    private void ShowHide<T>(T list, bool b) where T : Behaviour
    {
        if(list == null)
        {
            return;
        }
        list.gameObject.SetActive(b);
    }

    /// <summary>
    /// The list and nested-list overloads walk down to the single-object overload; null inner lists
    /// and null elements are skipped by the inner calls.
    /// </summary>
    private void ShowHide<T>(List<T> list, bool b) where T : Behaviour
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            ShowHide(list[i], b);
        }
    }

    private void ShowHide<T>(List<List<T>> list, bool b) where T : Behaviour
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            ShowHide(list[i], b);
        }
    }
    #endregion


}
