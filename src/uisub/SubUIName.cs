namespace uisub
{
    /// <summary>
    /// Each member carries an explicit number from 0 to 54 with no gaps, and none = 0 is what a
    /// default or unset value reads as. Changing or reusing a number changes which sub-panel any
    /// stored or compared value refers to, so new members belong after 54.
    /// </summary>
    public enum SubUIName
    {
        /// <summary>
        /// 没有
        /// </summary>
        none = 0,
        /// <summary>
        /// 物体面板信息-矩形二维物体
        /// </summary>
        ObjInfoJGGView = 1,
        /// <summary>
        /// 物体面板信息-平面床二维物体
        /// </summary>
        ObjInfoPlaneJGGItemView = 2,
        /// <summary>
        /// 物体面板信息-晒板板区全部
        /// </summary>
        ObjInfoSpellPlateAreaView = 3,
        /// <summary>
        /// 物体面板信息-晒板板线切割
        /// </summary>
        ObjInfoSpellPlateLineCutView = 4,
        /// <summary>
        /// 物体面板信息-晒板板非切割区
        /// </summary>
        ObjInfoSpellPlateChamView = 5,
        /// <summary>
        /// 物体面板信息-晒板床非切割区
        /// </summary>
        ObjInfoPlaneChamView = 6,
        /// <summary>
        /// 物体面板信息-板房面，镜子，泳池
        /// </summary>
        ObjInfoBoardAreaView = 7,
        /// <summary>
        /// 物体面板信息-板房顶点
        /// </summary>
        ObjInfoBoardPointView = 8,
        /// <summary>
        /// 物体面板信息-板房线开孔线
        /// </summary>
        ObjInfoBoardLineOpenView = 9,
        /// <summary>
        /// 物体面板信息-户型门窗
        /// </summary>
        ObjInfoHouseDWView = 10,
        /// <summary>
        /// 物体面板信息-模型
        /// </summary>
        ObjInfoHouseModelView = 11,
        /// <summary>
        /// 物体面板信息-墙体
        /// </summary>
        ObjInfoHouseWallView = 12,
        /// <summary>
        /// 物体面板信息-房间地面
        /// </summary>
        ObjInfoHouseRoomView = 13,
        /// <summary>
        /// 物体面板信息-顶角线
        /// </summary>
        ObjInfoHousePCView = 14,
        /// <summary>
        /// 物体面板信息-四边多边形
        /// </summary>
        ObjInfoHouseStraightPrismView = 15,
        /// <summary>
        /// 物体面板信息-平面面
        /// </summary>
        ObjInfoHousePlaneView = 16,
        /// <summary>
        /// 物体面板信息-四边多边线
        /// </summary>
        ObjInfoHouseStraightPrismLineView = 17,
        /// <summary>
        /// 物体面板信息-平面铺贴面
        /// </summary>
        ObjInfoPlaneAreaView = 18,
        /// <summary>
        /// 物体面板信息-平面铺贴，对场景中的物体进行碰撞
        /// </summary>
        ObjInfoPlaneLieLineBetweenView = 19,
        /// <summary>
        /// 物体面板信息-平面铺贴，对场景外的区域进行碰撞
        /// </summary>
        ObjInfoPlaneHangLineBetweenView = 20,
        /// <summary>
        /// 物体面板信息-切割线
        /// </summary>
        ObjInfoPlaneCutLineView = 21,
        /// <summary>
        /// 物体面板信息-长度默认 大小比例默认 可偏移
        /// </summary>
        ObjInfoPlaneZhenLieItemView = 22,
        /// <summary>
        /// 物体面板信息-开孔
        /// </summary>
        ObjInfoPlanePXOpenLineView = 23,
        /// <summary>
        /// 物体面板信息-收口
        /// </summary>
        ObjInfoPlanePXCloseLineView = 24,
        /// <summary>
        /// 物体面板信息-结构面板
        /// </summary>
        ObjInfo_StructureEditWindow = 25,
        /// <summary>
        /// 物体面板信息-灯光编辑器，mesh结构
        /// </summary>
        ObjInfo_LightEditWindowMesh = 26,
        /// <summary>
        /// 物体面板信息-灯光编辑器，模型结构
        /// </summary>
        ObjInfo_LightEditWindowModel = 27,
        /// <summary>
        /// 物体面板信息-阵列
        /// </summary>
        ObjInfo_ZhenLieWindowModel = 28,
        /// <summary>
        /// 物体面板信息-阵列
        /// </summary>
        ObjInfo_ZhenLieWindow = 29,
        /// <summary>
        /// 物体面板信息-室外顶视图
        /// </summary>
        ObjInfoEnvironmentView = 30,
        /// <summary>
        /// 物体面板信息-室外天空
        /// </summary>
        ObjInfo_EnvironmentEditWindowSky = 31,

        /// <summary>
        /// 地图物体面板-户型显示
        /// </summary>
        Sub_DituWindowHouse = 32,
        /// <summary>
        /// 左侧列表 平面 闲置
        /// </summary>
        SubStateListPlane = 33,
        /// <summary>
        /// 编辑器左侧列表 平面
        /// </summary>
        UIEditorListCataloguePlane = 34,
        /// <summary>
        /// 编辑器左侧列表 户型
        /// </summary>
        UIEditorListCatalogueHouse = 35,
        /// <summary>
        /// 编辑器左侧列表 晒板
        /// </summary>
        UIEditorListCatalogueSpellPlate = 36,
        /// <summary>
        /// 编辑器左侧列表 板房
        /// </summary>
        UIEditorListCatalogueBoard = 37,

        /// <summary>
        /// 编辑器右侧tab
        /// </summary>
        SubTabPlane = 38,
        /// <summary>
        /// Right-side tab panels occupy 39 to 42 in the order house, spell plate, plane, board.
        /// This differs from the left catalogue order (plane 34, house 35, spell plate 36, board
        /// 37), so a tab and its catalogue are not a fixed offset apart.
        /// </summary>
        UIEditorRightTabHouse = 39,
        /// <summary>
        /// Spell plate tab, 40; right after the house tab.
        /// </summary>
        UIEditorRightTabSpellPlate = 40,
        /// <summary>
        /// Plane tab, 41; its catalogue counterpart is 34.
        /// </summary>
        UIEditorRightTabPlane = 41,
        /// <summary>
        /// Board tab, 42; board is last in both the catalogue and tab groups.
        /// </summary>
        UIEditorRightTabBoard = 42,

        /// <summary>
        /// 编辑器右侧
        /// </summary>
        UIEditorRightStateHouse = 43,
        /// <summary>
        /// 编辑器右侧
        /// </summary>
        UIEditorRightStateOtherHouse = 44,
        /// <summary>
        /// Right-side state panels 45 to 47 follow the tab order after the two house states at 43
        /// and 44. UIEditorRightSearch after them has no explicit number and takes 49 from
        /// UIEditorProductView = 48, so adding or removing a member there would collide with
        /// UIHotKey = 50.
        /// </summary>
        UIEditorRightStateSpellPlate = 45,
        /// <summary>
        /// Plane state, 46.
        /// </summary>
        UIEditorRightStatePlane = 46,
        /// <summary>
        /// Board state, 47.
        /// </summary>
        UIEditorRightStateBoard = 47,
        /// <summary>
        /// 编辑器右侧
        /// </summary>
        UIEditorProductView = 48,
        /// <summary>
        /// 搜索界面
        /// </summary>
        UIEditorRightSearch,

        /// <summary>
        /// 热键
        /// </summary>
        UIHotKey = 50,
        /// <summary>
        /// 自定义录屏制作
        /// </summary>
        UIVideoRecordCustom = 51,
        /// <summary>
        /// 一键录屏制作
        /// </summary>
        UIVideoRecordOneKey = 52,
        /// <summary>
        /// 拍照制作自定义界面
        /// </summary>
        UIRenderCustom = 53,
        /// <summary>
        /// 灯光设置界面
        /// </summary>
        UILightSetView = 54,
    }
}
