//目录编码
public enum EnumCatalogueCode
{
    /// <summary>
    /// Every member has an explicit value, so declaration order does not affect the numbers. The
    /// values are not contiguous: 673 is declared after 675, and 格栅模板 is 322. Code therefore cannot
    /// step from one member to the next by adding one.
    /// </summary>
    线条 = 667,
    线条_踢脚线 = 668,
    线条_阴角线 = 669,
    线条_平线 = 670,
    背景 = 671,
    背景_外景 = 672,
    背景_外景_白天 = 674,
    背景_外景_夜晚 = 675,
    背景_纯色 = 673,
    异形拼板 = 700,
    拼砖模板 = 705,
    格栅模板 = 322,
}

public enum GuideEvent
{
    /// <summary>
    /// None is 0 and the rest count up, so 矩形画墙 is 8.
    /// </summary>
    None = 0,
    MoveX,
    MoveY,
    MoveZ,
    RotateX,
    RotateY,
    RotateZ,
    ZoomSize,
    矩形画墙,
}

public enum GuideStyle
{
    style0 = 0,
    style1,
    style2,
    style3,
    style4,
}

public enum HouseScene2DDrawWallGroupType
{
    none = 0,
    zyhz,
    jxhq,
    Lxhq,
    txhq,
    axhq,
    sjxhq,
    graphics_identify,
    qited,
}

public enum HouseSceneCtrlGroupType
{
    /// <summary>
    /// jietu takes 0, so default(HouseSceneCtrlGroupType) and an unassigned field are jietu, not
    /// none. none is declared last and counts up to 53.
    /// </summary>
    jietu = 0,
    biaochi,
    fuwei,
    jingxiang,
    chexiao,
    huanyuan,
    juzhong,
    chaoxiang,
    shanchu,
    rotate,
    daduan,
    save,
    other_save,
    chutu,
    baojia,
    /// <summary>
    /// The @ prefix is not part of the name: ToString gives set and Enum.Parse accepts set.
    /// </summary>
    @set,
    animation,
    mirror,
    editor,
    closeup,
    copy,
    open_door,
    quality,
    clearcustom,
    choose_all,
    cancel,
    union,
    split,
    junfen,
    puman_lie,
    puman_hang,
    fan_xuan,
    extract_custom,
    uv_fill,
    un_uv_fill,
    show_shows_ui,
    junfen_sp,
    junfen_cz,
    group,
    ungroup,
    savegroup,
    tongkuan,
    zhenlie,
    zhenlie_dasan,
    zhenlie_delete,
    fanzhuan,
    tiqu,
    render,
    rotate_house,
    mirror_house,
    fanzhuan_house,
    ditu,
    kuangxuan,
    none,
}

public enum HouseSceneRightTabGroupType
{
    /// <summary>
    /// none is 0 and the default; qited is last at 15.
    /// </summary>
    none = 0,
    qt_2d,
    jg_2d,
    mb_2d,
    door_2d,
    cp_3d,
    dzg_3d,
    ps_3d,
    wl_3d,
    cz_3d,
    cj_3d,
    jd_3d,
    sp_3d,
    diaoding_2d,
    window_2d,
    qited,
}

public enum HouseSceneViewGroupType
{
    /// <summary>
    /// e_2d is 0 here, unlike EditorViewType, where e_2d is 2.
    /// </summary>
    e_2d = 0,
    e_3d,
    e_manyou,
}

public enum LanguageType
{
    chinese = 0,
    english,
}

public enum LookDirection
{
    /// <summary>
    /// This starts at 1, so default(LookDirection), the value 0, matches no member, and a field
    /// never assigned holds that unnamed value.
    /// </summary>
    CameraDirection = 1,
    TargetDirection,
    TargetReverseDirection,
}

public enum LookSpeed
{
    /// <summary>
    /// This also starts at 1, so 0 has no name here either.
    /// </summary>
    Smooth = 1,
    Immediately,
}

public enum MaterialType
{
    Standard = 0,
    Transparent,
    SoubleSided,
    Emissive,
}

public enum PCRoundProfileType
{
    e_default = 0,
    /// <summary>
    /// This is an alias of e_default; both are 0.
    /// </summary>
    Default = e_default,
}

public enum PXProfileType
{
    e_default = 0,
}

public enum TJXProfileType
{
    e_default = 0,
}

public enum YJXProfileType
{
    e_default = 0,
}

public enum RoundMeshProfileType
{
    e_default = 0,
    e_light,
}

public enum PlaneGround3DState
{
    free = 0,
}

public enum PlaneType
{
    other = 0,
    wall,
    ground,
    ceiling,
    mks,
    cts,
    doorwindowtop,
    doorwindowother,
    straightprism_top,
    straightprism_down,
    straightprism_other,
}

public enum PlateGroupType
{
    /// <summary>
    /// Values are explicit and spaced in blocks (0–5, 50, 100–102, 200–201, 300–301), so a member
    /// can go into a block's unused gap without renumbering the others. A member added without a
    /// value takes the previous value plus one, which reaches the next block only once the gap is
    /// used up.
    /// </summary>
    draw_none = 0,
    draw_zyhz = 1,
    draw_rect = 2,
    draw_wjx = 3,
    draw_ellipse = 4,
    draw_custom_polygon = 5,
    cut_zx = 50,
    tab_draw = 100,
    tab_cut = 101,
    tab_mb = 102,
    tab_wenli = 200,
    tab_zhigan = 201,
    view_2d = 300,
    view_3d = 301,
}

public enum PlateState2D
{
    /// <summary>
    /// free is 0 and the states count up in order, so inserting a state renumbers every state after
    /// it.
    /// </summary>
    free = 0,
    draw_line,
    draw_rect,
    draw_wjx,
    draw_ellipse,
    draw_custom_polygon,
    cut_line,
    ctrl_camera,
    move_point,
    move_hole,
    move_hole_whole,
    move_hole_whole_anchor,
    move_hole_zhenlie_item,
    move_hole_pivot,
    move_hole_anchor_leftup,
    move_hole_anchor_leftdown,
    move_hole_anchor_rightup,
    move_hole_anchor_rightdown,
    ctrl_hole_whole_width,
    ctrl_hole_whole_length,
    ctrl_hole_whole_jx_o,
    on_ctrl_cham_arc_r,
    on_ctrl_cham_un_arc_r,
    on_ctrl_cham_cut_pl,
    on_ctrl_cham_cut_nl,
    on_ctrl_cham_orthogonal_pl,
    on_ctrl_cham_orthogonal_nl,
    on_ctrl_plate_line_arc_node,
    on_ctrl_plate_line_bse_node1,
    on_ctrl_plate_line_bse_node2,
    on_ctrl_plate_line_sin_node,
    fill_screen,
    fill_screen_ui,
}

public enum PlateState3D
{
    free = 0,
    ctrl_camera,
    fill_screen,
    fill_screen_ui,
}

public enum PlateViewType
{
    none = 0,
    e_2d,
    e_3d,
}

public enum RenderDevice
{
    /// <summary>
    /// 测试设备 is -1, so 设备1 is 0 and 设备10 is 9. default(RenderDevice) is therefore 设备1, not 测试设备.
    /// </summary>
    测试设备 = -1,
    设备1,
    设备2,
    设备3,
    设备4,
    设备5,
    设备6,
    设备7,
    设备8,
    设备9,
    设备10,
}

public enum Scene2DState
{
    /// <summary>
    /// free is 0 and the default; the many draw, drag, move and control states after it are
    /// numbered by position only.
    /// </summary>
    free = 0,
    drawline_2d,
    drawrect_2d,
    draw_L_wall,
    draw_tu_wall,
    draw_ao_wall,
    draw_sjx_wall,
    graphics_identify,
    on_drag_dw_start,
    on_drag_dw_end,
    on_drag_pc_start,
    on_drag_pc_end,
    on_drag_pc_change_width1,
    on_drag_pc_change_width2,
    on_drag_pc_change_width3,
    movewall_point,
    movewall_line,
    ctrl_camera,
    move_dw,
    move_pc,
    add_dw,
    add_pc,
    fill_screen_ui,
    fill_screen,
    add_custom_combination,
    move_model,
    add_straight_prisms,
    add_move_zhuzi,
    add_move_yandao,
    add_move_baoguan,
    add_move_ditai,
    add_move_hengliang,
    add_move_halfwall,
    on_ctrl_straight_prism_bound_left_down,
    on_ctrl_straight_prism_bound_left_center,
    on_ctrl_straight_prism_bound_left_up,
    on_ctrl_straight_prism_bound_up_center,
    on_ctrl_straight_prism_bound_right_up,
    on_ctrl_straight_prism_bound_right_center,
    on_ctrl_straight_prism_bound_right_down,
    on_ctrl_straight_prism_bound_down_center,
    on_ctrl_straight_prism_rotate,
    on_ctrl_straight_prism_line_start,
    on_ctrl_straight_prism_line_end,
    ctrl_openline_arc_node,
    ctrl_openline_bse_node1,
    ctrl_openline_bse_node2,
    ctrl_openline_sin_node,
    on_ctrl_model_bound_left_down,
    on_ctrl_model_bound_left_center,
    on_ctrl_model_bound_left_up,
    on_ctrl_model_bound_up_center,
    on_ctrl_model_bound_right_up,
    on_ctrl_model_bound_right_center,
    on_ctrl_model_bound_right_down,
    on_ctrl_model_bound_down_center,
    on_ctrl_model_rotate,
    on_inditu,
    on_dragchange_wall_width_down,
    on_dragchange_wall_width_up,
    draw_2d,                             // 2D绘制中
    move_room,                           // 移动 房间
    move_norreward_bj,                   // 移动 洞口背景
    drawright_2d,
    drawleft_2d,
    drawcurve_2d,
    drawarc_2d,
    drawwall_2d_recta,
    drawroof_2d_recta,
    draw_backfloor_2d_recta,
    drawfloor_2d_recta,
    draw_ceil_2d_recta,
}

public enum Scene3DState
{
    free = 0,
    ctrl_camera,
    on_move_dw,
    on_move_model,
    on_move_model_x,
    on_move_model_y,
    on_move_model_z,
    on_rotate_model_x,
    on_rotate_model_y,
    on_rotate_model_z,
    on_zoom_model_x,
    on_zoom_model_y,
    on_zoom_model_z,
    fill_screen_ui,
    fill_screen,
    add_custom_combination,
    ctrl_device,//设备控制状态
    show_render,
}

public enum SceneMYState
{
    free = 0,
    ctrl_camera,
    ctrl_choose_obj,
}

public enum ScreenshotsQuality
{
    /// <summary>
    /// K2 is 1 and K4 is 2; 0 has no name.
    /// </summary>
    K2 = 1,
    K4,
}

public enum SpellOpenDoorFunTypeTemp
{
    /// <summary>
    /// min (0) and max (6) sit on either side of the five named ways, which run from v_left_info at
    /// 1 to v_center at 5. A way inserted before max moves max up by one.
    /// </summary>
    min = 0,
    v_left_info,
    v_left_out,
    v_right_into,
    v_right_out,
    v_center,
    max,
}

public enum SpellPlate2DState
{
    free = 0,
    ctrl_camera,
    drawline_2d,
    drawrect_2d,
    cut_regular_pol,
    cut_offset,
    offset_line,
    cut_horizontal,
    cut_vertical,
    fill_screen_ui,
    fill_screen,
    draw_Rect_whole,
    draw_ellipse_whole,
    draw_WJX_whole,
    draw_aotu_tex,
    kuangxuan,
    ctrl_closeline_length,
    ctrl_closeline_width,
    ctrl_closeline_jx_o,
    ctrl_openline_arc_node,
    ctrl_openline_bse_node1,
    ctrl_openline_bse_node2,
    ctrl_openline_sin_node,
    ctrl_move_jgg_top_line,
    ctrl_move_jgg_bottom_line,
    ctrl_move_jgg_left_line,
    ctrl_move_jgg_right_line,
    ctrl_cham_arc_r,
    ctrl_cham_un_arc_r,
    ctrl_cham_cut_pl,
    ctrl_cham_cut_nl,
    ctrl_cham_orthogonal_pl,
    ctrl_cham_orthogonal_nl,
    move_openline_cut_point,
    move_close_area,
    move_sub_plate,
    change_door_lock_anchor,
    change_door_lock,
}

public enum SpellPlate3DState
{
    free = 0,
    /// <summary>
    /// This is an alias of free at 0. ctrl_camera still counts on to 1, because an implicit member
    /// takes the previous member's value plus one.
    /// </summary>
    select_none = free,
    ctrl_camera,
    fill_screen_ui,
    fill_screen,
    change_door_lock_anchor,
    change_door_lock,
}

public enum ThumbnailAngle
{
    /// <summary>
    /// This starts at 1, so 默认角度 is 1 and 自选角度 is 2.
    /// </summary>
    默认角度 = 1,
    自选角度,
}

public enum UIState
{
    /// <summary>
    /// Opening is 0, Opened 1, Closing 2 and Closed 3, so the default is Opening.
    /// </summary>
    Opening = 0,
    Opened,
    Closing,
    Closed,
}

public enum UIType
{
    Normal = 0,
    Popup,
    Top,
}

public enum UpOrDown
{
    upRect = 0,
    downRect,
}

public enum UserType
{
    /// <summary>
    /// None is 0 and the default; 子账号 is 3.
    /// </summary>
    None = 0,
    Vip,
    企业账号,
    子账号,
}

public enum WallSide
{
    /// <summary>
    /// Up is 0, counting through to Behind at 5.
    /// </summary>
    Up = 0,
    Down,
    Left,
    Right,
    Front,
    Behind,
}
