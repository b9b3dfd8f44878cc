/*
 * Defines the shared editor enums and two small interfaces. The enums cover the actions the
 * editors can raise, and the editor's state, view, tab and kind. Most members take implicit values
 * that count up by one from the member before, so their numbers depend only on declaration order.
 * Inserting or removing a member renumbers everything after it, which changes any value already
 * stored or sent as an integer. Several enums add alias members set to an existing value. An alias
 * compares equal to that member, and a following implicit member counts on from the alias's value.
 */
using Data.Common;

//操作枚举
public enum EditorActionType
{
    /// <summary>
    /// e_quality is pinned to 0 and every later member counts up from it, so e_set is 1. #region
    /// lines and blank lines have no effect on the numbering.
    /// </summary>
    e_quality = 0,
    e_set,
    e_jietu,
    e_render,
    e_ditu,
    e_record,
    e_chexiao,
    e_huanyuan,
    e_mirror_x,
    e_mirror_y,
    e_rotate,
    e_copy,
    e_delete,
    e_tongkuan,
    e_choose_all,
    e_choose_other,
    e_uvfill,
    e_un_uvfill,
    e_fill_lie,
    e_fill_hang,
    e_union,
    e_split,
    e_junfen_shuiping,
    e_junfen_chuizhi,
    e_juzhong,
    e_daduan,
    e_change_forward,
    e_group,
    e_ungroup,
    e_savegroup,

    /// <summary>
    /// This is 30, because the thirty members above it take 0 to 29.
    /// </summary>
    e_cli_union,
    e_cli_intersection,
    e_cli_difference,
    e_un_cli,

    /// <summary>
    /// This is 34, following e_un_cli at 33.
    /// </summary>
    e_editor,
    e_kuangxuan,
    e_texie,
    e_new,
    e_tiqu,
    e_clear,
    e_cancel,
    e_belong,
    e_alone_bool,

    e_alignment_gap,

    e_show_biaochi_bool,
    e_show_point_bool,

    e_animation_bool,

    e_opendoor_bool,

    e_show_bool,

    e_model_light_bool,

    /// <summary>
    /// e_fuwei is 50, so e_common_exit_view, the first member of the region below, is 51. Adding a
    /// member anywhere above this point shifts every value from there down.
    /// </summary>
    e_fuwei,

    #region 通用UI
    //退出视图
    e_common_exit_view,
    //完成编辑按钮点击 
    e_common_finish_editor,
    //----------------------布局
    //模型换取（云端）
    e_common_changed_model,
    //玩家类型和头像点击
    e_common_click_player_icon,
    //全选区切换
    e_common_click_lable_level_change,
    //全选区尺寸减
    e_common_click_lable_size_sub,
    //全选区尺寸加
    e_common_click_lable_size_add,
    //全选区换色
    e_common_click_lable_color_change,
    //----------------------异形板
    //切角-修改线条类型
    e_common_change_line_type_int,
    //切角-修改长度
    e_common_change_closeline_length_string,
    //切角-修改宽度
    e_common_change_closeline_width_string,
    //切角-角度标注
    e_common_change_closeline_angle_string_bool,
    //切角-角度修改
    e_common_change_closeline_jx_o_string,
    //切角-修改障点边线数量
    e_common_change_closeline_jx_zdbx_num_string,
    //倒角-倒角类型
    e_common_change_cham_type_int,
    //倒角-倒角-弧形半径
    e_common_change_cham_arc_r_string,
    //倒角-倒角-弧形分段
    e_common_change_cham_arc_num_string,
    //倒角-倒角-非弧形半径
    e_common_change_cham_unarc_r_string,
    //倒角-倒角-非弧形分段
    e_common_change_cham_unarc_num_string,
    //倒角-倒角-裁切前侧边
    e_common_change_cham_cut_pl_string,
    //倒角-倒角-裁切后侧边
    e_common_change_cham_cut_nl_string,
    //倒角-倒角-垂直前侧边
    e_common_change_cham_orthogonal_pl_string,
    //倒角-倒角-垂直后侧边
    e_common_change_cham_orthogonal_nl_string,
    //灯光-自定义区域灯光-修改色值
    e_common_customlight_area_change_color_color_bool,
    //灯光-自定义区域灯光-修改亮度
    e_common_customlight_area_change_intensity_int_bool,
    //灯光-自定义区域灯光-修改范围
    e_common_customlight_area_change_range_int_bool,
    //灯光-自定义区域灯光-修改色温
    e_common_customlight_area_change_color_int_int_bool,
    //灯光-自定义区域灯光-开关灯光
    e_common_customlight_area_state_bool_bool,
    //灯光-灯带-修改色值
    e_common_customlight_ldd_change_color_color_bool,
    //灯光-灯带-修改亮度
    e_common_customlight_ldd_change_intensity_int_bool,
    //灯光-灯带-修改范围
    e_common_customlight_ldd_change_range_int_bool,
    //灯光-灯带-修改色温
    e_common_customlight_ldd_change_color_int_int_bool,
    //灯光-灯带-开关灯光
    e_common_customlight_ldd_state_bool_bool,
    //灯光-光筒-修改色值
    e_common_customlight_gt_change_color_color_bool,
    //灯光-光筒-修改亮度
    e_common_customlight_gt_change_intensity_int_bool,
    //灯光-光筒-修改范围
    e_common_customlight_gt_change_range_int_bool,
    //灯光-光筒-修改色温
    e_common_customlight_gt_change_color_int_int_bool,
    //灯光-光筒-开关灯光
    e_common_customlight_gt_state_bool_bool,
    //挖切-切线
    e_common_click_drawstate_cut_line,
    //挖切-切矩形
    e_common_click_drawstate_cut_rect,
    //挖切-切闭合
    e_common_click_drawstate_cut_zdbx,
    //挖切-切偏移
    e_common_click_drawstate_cut_offset,
    //挖切-切偏移-偏移量
    e_common_click_drawstate_cut_pianyi,
    //挖切-切偏移-横切
    e_common_click_drawstate_cut_h,
    //挖切-切偏移-数切
    e_common_click_drawstate_cut_v,
    //挖切-自定义-L形
    e_common_click_drawstate_L,
    //挖切-自定义-凹形
    e_common_click_drawstate_ao,
    //挖切-自定义-凸形
    e_common_click_drawstate_tu,
    //挖切-自定义-三角形
    e_common_click_drawstate_sjx,
    //挖切-画图切矩形
    e_common_click_polygon_rect_cut,
    //挖切-画图切椭圆
    e_common_click_polygon_ellipse_cut,
    //挖切-画图切任意形
    e_common_click_polygon_wjx_cut,
    //VR挖切
    e_common_click_tex_scanning,
    //平板异形-画线
    e_common_click_line_px,
    //平板异形-画矩形
    e_common_click_polygon_rect_px,
    //平板异形-画椭圆
    e_common_click_polygon_ellipse_px,
    //平板异形-画任意形
    e_common_click_polygon_wjx_px,
    //预加工存在矩形切割 
    e_common_yjxhave_bool,
    //挖切存在
    e_common_tjxhave_bool,
    //预加工自定义矩形切割 
    e_common_yangjxhave_bool,
    //预加工自定义矩形长宽
    e_common_yjx_width_string,
    e_common_yjx_height_string,
    //挖切矩形长宽
    e_common_tjx_width_string,
    e_common_tjx_height_string,
    //儿子类型变化
    e_common_yangjx_width_string,
    e_common_yangjx_height_string,
    //光筒
    e_common_gt_type_int,
    e_common_gt_height_string,
    e_common_gt_width_string,
    //修改配置偏移
    e_common_change_config_offset_string,
    //修改配置偏移
    e_common_change_config_pianyi_string,
    //闭合包线
    e_common_change_config_zdbx_num_string,
    //板件深度
    e_common_change_config_layerhigh_string,
    //墙的厚度
    e_common_change_config_wall_thickness_string,
    //切割辅助线属性值修改
    e_common_change_cut_area_size_h_string_int,
    e_common_change_cut_area_size_v_string_int,
    //指定阵列相关
    e_common_zhenlieitem_change_hide_bool,
    e_common_zhenlieitem_change_posx_string,
    e_common_zhenlieitem_change_posy_string,
    e_common_zhenlieitem_change_angle_string,
    e_common_zhenlieitem_change_zoom_string,
    e_common_zhenlie_change_int_string_bool,
    e_common_zhenlie_change_cancel_or_close,
    //通用UI枚举
    e_common_click_component,
    e_common_drag_component,
    e_common_drag_end_component,
    //D5dwgj编辑器
    e_house_begindrag_dwgj_icon_int_bool,
    e_house_drag_dwgj_icon_int_bool,
    e_house_enddrag_dwgj_icon_int_bool,
    e_house_click_dwgj_icon_int_bool,
    //通用模型编辑器
    e_house_begindrag_model_icon_long,
    e_house_drag_model_icon_long,
    e_house_enddrag_model_icon_long,
    e_house_click_model_icon_long,
    #endregion
    #region 户型编辑UI
    //户型-2D-墙-1
    e_house_wall_wallthickness_up_string,
    //户型-2D-墙-2
    e_house_wall_wallthickness_down_string,
    //户型-2D-墙-3  
    e_house_wall_walltype_int,
    //户型-2D图纸-TS-房间
    e_house_room_name_string,
    e_house_room_type_int,//房间类型枚举(卧室，餐厅。。。。。之类的）
    //户型-2D图纸-TS-平顶吊顶
    e_house_pc_lockupdown_int,
    e_house_pc_height_string,
    e_house_pc_startheight_string,
    //户型-2D图纸-TS-长方体
    e_house_straightprism_height_string,
    e_house_straightprism_startheight_string,
    e_house_straightprism_length_string,
    e_house_straightprism_width_string,
    e_house_straightprism_lockleftright_int,
    e_house_straightprism_lockforwardback_int,
    e_house_straightprism_cut_not,
    //添加一个修改长方体角度的函数接口
    ActionOnChangeStraightprismAngle_float_bool,
    //户型-3D
    e_house_show_outwall_bool,
    e_house_show_dzg_bool,
    e_house_show_dwpc_bool,
    e_house_show_model_bool,
    e_house_show_all_bool,
    #endregion
    #region 拼板编辑UI
    //拼板-切割-填充方式
    e_spellplate_area_fillway_parameter_string_string,
    e_spellplate_area_fillway_rotate_string,
    e_spellplate_area_use_pingban_not,
    e_spellplate_area_allthick_string,
    //拼板-部件-门板
    e_spellplate_area_isdoor_bool,
    e_spellplate_area_opendoor_type_int,//开门方式
    //拼板-部件-设置拉弓
    e_spellplate_change_sag_forward_string,
    e_spellplate_change_sag_back_string,
    //拼板-部件-显示方式
    e_spellplate_change_fill_model_int,
    #endregion
    #region 平板异形
    //平板异形-按色块游走排版
    e_plane_change_area_offset_int,
    //平板异形-拼位线
    e_plane_change_jigsaw_par_string,
    //平板异形-自定义拼花-响应设置宽度
    e_plane_change_px_width_string,
    e_plane_change_px_height_string,
    //平板异形-自定义拼花-键功能响应
    e_plane_change_px_pos_int,
    e_plane_change_px_reverse_bool,
    //平板-铺满房间-拼缝在列方向上的间距
    e_plane_lieline_between_width,
    //平板-铺满房间-拼缝在行方向上的间距
    e_plane_hangeline_between_height,
    //户型-拼酷-加工工艺配置-边距
    ActionCommonJGGChangeMagin,
    //户型-底图-锁上下
    ActionDWLockUpDown,
    //户型-底图-锁首位
    ActionDWLockStartEnd,
    //户型-底图-修改高度
    ActionDWChangeHeight,
    //户型-底图-修改宽度
    ActionDWChangeWidth,
    //户型-底图-修改离地高
    ActionDWChangeLDG,
    //户型-底图-修改梁下空
    ActionDWChangeGXH,
    //户型-底图-修改门前后高
    ActionDWChangeMenMeiQianH,
    ActionDWChangeMenMeiHouH,
    //户型-底图-修改门锁位置
    ActionDWChangeMenLockPos,
    //户型-模型-修改宽度
    ActionModelChangeWidth,
    //户型-模型-修改高度
    ActionModelChangeHeight,
    //户型-模型-修改厚度
    ActionModelChangeThick,
    //户型-模型-锁左右
    ActionModelLockLeftRight,
    //户型-模型-锁上下
    ActionModelLockUpDown,
    //户型-模型-锁前后
    ActionModelLockQianHou,
    //户型-模型-等比整体缩放
    ActionModelChangeSameProportion,
    //户型-万用灯带-线条结构修改
    ActionOnChangeModelStruct,
    //户型-万用灯带-灯带亮度修改
    ActionOnChangeModelLight,
    //户型-万用灯带-灯带朝向修改
    ActionOnChangeModelAngle_int_bool,
    //户型-万用灯带-随选区显示变化
    ActionAutoLightChange,
    //户型-抠图控制uv-旋转uv
    ActionClickRotateUV,
    ActionClickZoomUV,
    ActionDragEndRotateUV,
    ActionDragRotateUV,
    ActionDragEndZoomUV,
    ActionDragZoomUV,
    //户型-抠图控制飘窗护栏 -控制范围,
    ActionClick_PSB_FGB,
    ActionDragEnd_PSB_FGB,
    ActionDrag_PSB_FGB,
    //户型-整体-旋转相机
    ActionUpdateCameraTran_v3_ro,
    //季节换天空盒
    ActionChangeSkyID,
    //户型-3D-模型类型化
    e_house_model_buer,
    #endregion
    #region 新版评审新增板件模块
    //版件编辑器
    //异形
    //铺满
    //铺满-铺满方式
    e_board_fill_type_int,
    e_board_offset_fill_describe_par_string_data_bool,
    //端面
    e_board_line_open_describe_par_string_data_bool,
    /// <summary>
    /// Appending new members after the final one below leaves every existing value unchanged.
    /// Inserting anywhere earlier renumbers the rest of the enum.
    /// </summary>
    e_board_line_close_describe_par_string_data_bool,
    //端角
    e_board_cham_describe_par_string_data_bool,
    #endregion
}

//状态枚举
public enum EditorState
{
    /// <summary>
    /// free is 0 and the default; the states through map count up to 8.
    /// </summary>
    free = 0,
    load,
    chutu,
    screenshot,
    animation,
    save,
    save_mask,
    hide,
    map,

    // Other names the editors use for the free state.
    none = free,
    /// <summary>
    /// Each alias here is assigned free, so all of them equal 0 and compare equal to free and to
    /// each other. A switch cannot have case labels for two of them, and ToString on the value 0
    /// may return any one of these names, not necessarily free.
    /// </summary>
    idle = free,
    normal = free,
    floor = free,
    game = free,
    ui = free,
    /// <summary>
    /// A member appended after editor without an explicit value would take free + 1, which is 1,
    /// the same value as load.
    /// </summary>
    editor = free,
}

//操作数值枚举
public enum EditorActionUIType
{
    /// <summary>
    /// 选择目录ID
    /// </summary>
    e_choose_catalogueID_long,
    /// <summary>
    /// This is an alias of e_choose_catalogueID_long, so both are 0. A member added after it
    /// without a value would be 1.
    /// </summary>
    e_choose_catalogue = e_choose_catalogueID_long,
}

public enum EdtiorTargetType
{
    all = 0,
    e_alone_room
}

public enum EditorCustomViewType
{
    /// <summary>
    /// e_2d is 0 and e_3d is 1 here, while EditorViewType below uses 2 and 3 for the same names.
    /// Casting EditorCustomViewType.e_2d to EditorViewType therefore gives none, not e_2d.
    /// </summary>
    e_2d,
    e_3d
}

public enum EditorCustomFromIn
{
    from_house = 0,
    form_save,
    form_new,
    form_freeplane,
}

public enum EditorEditorType
{
    e_editor = 0,
    e_ditu,
    e_render,
    e_record,
    e_liulan,

    // Other names the editors use for plain editing.
    e_on_use = e_editor,
    /// <summary>
    /// e_on_use, e_zhengchang, normal and No are all aliases of e_editor. Each is 0, which is also
    /// the type's default. A member appended after No without a value would be 1 and equal e_ditu.
    /// </summary>
    e_zhengchang = e_editor,
    normal = e_editor,
    No = e_editor,
}

public enum EditorModelType
{
    /// <summary>
    /// none is 0, so a field of this type that is never assigned reads as none.
    /// </summary>
    none = 0,
    e_model,
    e_tex,
    e_mat
}

public enum EditorSibmitType
{
    e_draw_ok = 0,
    e_draw_clear_temp,
    e_kuangxuan_finish
}

public enum EditorWhereInType
{
    e_choose_editr = 0,
    e_root
}

public enum EditorViewType
{
    none,
    /// <summary>
    /// e_2d is set to 2, which leaves 1 without a name, and e_3d and e_my follow as 3 and 4.
    /// Casting 1 to this type gives a value that matches no member, and Enum.IsDefined returns
    /// false for it.
    /// </summary>
    e_2d = 2,
    e_3d,
    e_my
}

public interface IDiTuHouse
{
    bool CheckIsEmpty();
}

public enum EditorTabType
{
    /// <summary>
    /// The tabs count up from 1 in declaration order. So e_plane_cut is 1, e_house_2d_wall is 8,
    /// e_spell_plate_cut is 19 and the last, e_board_template, is 27.
    /// </summary>
    none = 0,//初始化
    /// <summary>
    /// 拼板挖切
    /// </summary>
    e_plane_cut,
    /// <summary>
    /// 拼板异形
    /// </summary>
    e_plane_polygon,
    /// <summary>
    /// 平板异形
    /// </summary>
    e_plane_px,
    /// <summary>
    /// 平板造型
    /// </summary>
    e_plane_zaoxing,
    /// <summary>
    /// 拼板铺贴
    /// </summary>
    e_plane_tex,
    /// <summary>
    /// 拼板织感
    /// </summary>
    e_plane_mat,
    /// <summary>
    /// 拼板拼缝
    /// </summary>
    e_plane_jigsaw,
    /// <summary>
    /// 二户型墙体
    /// </summary>
    e_house_2d_wall,
    /// <summary>
    /// 二户型门
    /// </summary>
    e_house_2d_door,
    /// <summary>
    /// 二户型窗
    /// </summary>
    e_house_2d_window,
    /// <summary>
    /// 二户型构件
    /// </summary>
    e_house_2d_goujian,
    /// <summary>
    /// 二户型灯光
    /// </summary>
    e_house_2d_light,
    /// <summary>
    /// 三户型成品
    /// </summary>
    e_house_3d_chengpin,
    /// <summary>
    /// 三户型定制
    /// </summary>
    e_house_3d_dingzhi,
    /// <summary>
    /// 三户型硬装
    /// </summary>
    e_house_3d_yingzhuang,
    /// <summary>
    /// 三户型电器
    /// </summary>
    e_house_3d_dianqi,
    /// <summary>
    /// 三户型饰品
    /// </summary>
    e_house_3d_shipin,
    /// <summary>
    /// 三户型顶面
    /// </summary>
    e_house_3d_wangpan,
    /// <summary>
    /// 拼板设计-挖切
    /// </summary>
    e_spell_plate_cut,//平板设计
    /// <summary>
    /// 拼板设计-异形
    /// </summary>
    e_spell_plate_polygon,
    /// <summary>
    /// 拼板设计-部件
    /// </summary>
    e_spell_plate_component,
    /// <summary>
    /// 拼板设计-填充
    /// </summary>
    e_spell_plate_fillway,
    /// <summary>
    /// 户外模块-搜索
    /// </summary>
    e_search,
    /// <summary>
    /// 户外模块-AI
    /// </summary>
    e_AI,
    #region 版件设计
    //版件编辑器
    //画图自由
    e_board_draw_free,
    //画图多边
    e_board_draw_polygon,
    //版件编辑-模板
    e_board_template,
    #endregion
}

public enum EditorType
{
    /// <summary>
    /// none is 0 and the default; board is 5.
    /// </summary>
    none,
    house,
    plane,
    plate,
    spellplate,
    board
}

public interface IEditorData
{
    long GetSkyID();
}
