using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using GLDraw;
using Data.Common;
using Data.SpellPlate;
using BelraDor;

/// <summary>
/// 拼板编辑
/// </summary>
public class SpellPlateEditorControl3D : EditorControl3D
{
    /// <summary>
    /// 所属控制管理
    /// </summary>
    private SpellPlateEditorControlMng controlmng { get; set; }
    /// <summary>
    /// 当前编辑状态
    /// </summary>
    public SpellPlate3DState drawstate { get; protected set; }

    #region 生命流程

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        tab_type = EditorTabType.e_spell_plate_component;
    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }
    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
    }

    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        controlmng = p as SpellPlateEditorControlMng;

    }
    #endregion

    #region 存储解析
    public SpellPlateDataHistory ToHistoryData(EditorModelType m_type, Data.SpellPlate.CSpellPlate data)
    {
        return SpellPlateDataHistory.ToHistoryData(m_type, tab_type, drawstate, data, curent_camera_info);
    }
    public void ParsingHistoryData(SpellPlateDataHistory data) {

    }
    #endregion

    #region 编辑状态切换
    public void SetState(SpellPlate3DState state)
    {
        drawstate = state;
        CallActionNotifyUpdateUI();
    }
    #endregion 

    #region 内部绘制数据管理
    public List<GLDrawObj3DSpellPlateAre> gl_areas { get; protected set; }
    public override void RefreshDrawObjs()
    {
        InitSpellPlateAreasCut();
    }

    private void InitSpellPlateAreasCut()
    {
        if (gl_areas == null)
        {
            gl_areas = new List<GLDrawObj3DSpellPlateAre>();
        }
        else {
            gl_areas.Clear();
        }
        if (controlmng == null || controlmng.mng == null) {
            return;
        }
        List<GLDrawObj3DSpellPlateAre> non = new List<GLDrawObj3DSpellPlateAre>();
        for (int i = 0; i < controlmng.mng.as_open_cut.Count; i++)
        {
            if (controlmng.mng.as_open_cut[i] == null) {
                continue;
            }
            GLDrawObj3DSpellPlateAre test = new GLDrawObj3DSpellPlateAre(this, controlmng.mng.as_open_cut[i]);
            non.Add(test);
        }
        var o = new GLDrawObj3DSpellPlateAre(this, controlmng.mng.root);
        non.Add(o);
        non = non.OrderBy(x => x.area).ToList();

        List<GLDrawObj3DSpellPlateAre> si = new List<GLDrawObj3DSpellPlateAre>();
        for (int i = 0; i < controlmng.mng.as_close_cut.Count; i++)
        {
            if (controlmng.mng.as_close_cut[i] == null)
            {
                continue;
            }
            GLDrawObj3DSpellPlateAre test = new GLDrawObj3DSpellPlateAre(this, controlmng.mng.as_close_cut[i]);
            si.Add(test);
        }
        si = si.OrderBy(x => x.area).ToList();

        gl_areas.AddRange(si);
        gl_areas.AddRange(non);
    }
    public override GLDrawObj3D FindDrawObj3D(Transform m)
    {
        if (m == null)
        {
            return null;
        }
        GLDrawObj3D f;
        f = EditorControlPerspective.FindDrawObj3D(gl_areas, m);
        if (f != null)
        {
            return f;
        }
        return null;
    }
    public override void CheckChooseState(bool b_init_ui)
    {
        List<GLDrawObj3D> follow = null;
        if (curent_choose != null)
        {
            follow = new List<GLDrawObj3D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                GLDrawObj3D old_choose = curent_choose[i];
                if (old_choose != null)
                {
                    GLDrawObj3D o = null;
                    if (o == null)
                    {
                        o = this.FindOldChoose(gl_areas, old_choose as GLDrawObj3DSpellPlateAre);
                    }
                    if (o != null)
                    {
                        if (follow.Contains(o) == false)
                        {
                            follow.Add(o);
                        }
                    }
                }
            }
        }
        curent_choose = follow;
        OnChangeChoose(b_init_ui);
    }
    #endregion

    #region 输入交互处理

    protected override void OnFirstTouchPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids, SingePointType.touch);
    }
    protected override void OnFirstTouchPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.touch);
    }
    protected override void OnFirstTouchPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.touch);
    }
    protected override void OnMouseLeftPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids, SingePointType.left_mouse);
    }
    protected override void OnMouseLeftPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.left_mouse);
    }
    protected override void OnMouseLeftPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.left_mouse);
    }
    protected override void OnMouseRightPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids, SingePointType.right_mouse);
    }
    protected override void OnMouseRightPointerDrag(List<int> touch_ids)
    {
#if UNITY_IOS || UNITY_ANDROID
        if (Platform.instance.is_mobile())
            OnSingePointerDrag(touch_ids, SingePointType.right_mouse);
        else
            OnSingePointerDrag(touch_ids, SingePointType.left_mouse);
#else
        OnSingePointerDrag(touch_ids, SingePointType.right_mouse);
#endif
    }
    protected override void OnMouseRightPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.right_mouse);
    }
    private void OnSingePointerDown(List<int> touch_ids, SingePointType t)
    {
        switch (drawstate)
        {
            case SpellPlate3DState.free:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnFreeFirstPointerDown();
                    }
                }
                break;
            case SpellPlate3DState.change_door_lock_anchor:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnMoveYXMDoorLockAnchorDownOne();
                    }
                }
                break;
            case SpellPlate3DState.change_door_lock:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnMoveYXMDoorLockDownOne();
                    }
                }
                break;
        }
    }
    private void OnSingePointerDrag(List<int> touch_ids, SingePointType t)
    {
        switch (drawstate)
        {
            case SpellPlate3DState.free:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnFreeFirstPointerDrag();
                    }
                    else if (t == SingePointType.right_mouse)
                    {
                        OnCtrlCameraRotateDrag();
                    }
                }
                break;
            case SpellPlate3DState.fill_screen_ui:
            case SpellPlate3DState.fill_screen:
            case SpellPlate3DState.ctrl_camera:
                {
                    if (t == SingePointType.touch)
                    {
                        OnCtrlCameraRotateDrag();
                    }
                    else if (t == SingePointType.left_mouse)
                    {
                        OnCtrlCameraMoveDrag();
                    }
                    else if (t == SingePointType.right_mouse)
                    {
                        OnCtrlCameraRotateDrag();
                    }
                }
                break;
            case SpellPlate3DState.change_door_lock_anchor:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnMoveYXMDoorLockAnchorDragOne();
                    }
                    else if (t == SingePointType.right_mouse)
                    {
                        OnCtrlCameraRotateDrag();
                    }
                }
                break;
            case SpellPlate3DState.change_door_lock:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnMoveYXMDoorLockDragOne();
                    }
                    else if (t == SingePointType.right_mouse)
                    {
                        OnCtrlCameraRotateDrag();
                    }
                }
                break;
        }
    }
    private void OnSingePointerUp(List<int> touch_ids, SingePointType t)
    {
        switch (drawstate)
        {
            case SpellPlate3DState.ctrl_camera:
                {
                    if (t == SingePointType.touch)
                    {
                        OnCtrlCameraRotateUp();
                    }
                    else if (t == SingePointType.left_mouse)
                    {
                        OnCtrlCameraMoveUp();
                    }
                    else if (t == SingePointType.right_mouse)
                    {
                        OnCtrlCameraRotateUp();
                    }
                }
                break;
            case SpellPlate3DState.free:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnFreeFirstPointerUp();
                    }
                }
                break;
            case SpellPlate3DState.change_door_lock_anchor:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnMoveYXMDoorLockAnchorUpOne();
                    }
                }
                break;
            case SpellPlate3DState.change_door_lock:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnMoveYXMDoorLockUpOne();
                    }
                }
                break;
        }
    }
    protected override void OnClick()
    {
        if (drawstate == SpellPlate3DState.fill_screen)
        {
            SetState(SpellPlate3DState.fill_screen_ui);
        }
        else if (drawstate == SpellPlate3DState.fill_screen_ui)
        {
            SetState(SpellPlate3DState.fill_screen);
        }
    }
    /// <summary>
    /// 自由编辑状态_第一个点碰下
    /// </summary>
    private void OnFreeFirstPointerDown()
    {
        ctlsub = CheckRayCtrlObj();
        if (ctlsub == null)
        {
            down_obj = CheckRayObj();
        }
    }
    /// <summary>
    /// 自由编辑状态_第一个点滑动
    /// </summary>
    private void OnFreeFirstPointerDrag()
    {
        if (ctlsub != null)
        {
            if (ctlsub.type == GLDrawObjCtrlType.change_door_lock_anchor)
            {
                SetState(SpellPlate3DState.change_door_lock_anchor);
            }
            else if (ctlsub.type == GLDrawObjCtrlType.change_door_lock)
            {
                SetState(SpellPlate3DState.change_door_lock);
            }
            else
            {
                SetState(SpellPlate3DState.ctrl_camera);
            }
        }
        else
        {
            ctrl_target = null;
            SetState(SpellPlate3DState.ctrl_camera);
        }
    }
    /// <summary>
    /// 自由编辑状态_第一个点碰上
    /// </summary>
    private void OnFreeFirstPointerUp()
    {
        if (ctlsub != null)
        {
            if (ctrl_target is GLDrawObj3DSpellPlateAre)
            {
                if (ctlsub.type == GLDrawObjCtrlType.open_close_dw)
                {
                    var a = ctrl_target as GLDrawObj3DSpellPlateAre;
                    controlmng.MngOpenCloseDoor(a, ctlsub);
                }
                else {
                    SetState(SpellPlate3DState.free);
                }
            }
            else
            {
                SetState(SpellPlate3DState.free);
            }
            
        }
        else
        {
            if (touch_first != null && touch_first.CheckChoose())
            {
                AddCurentChoose(down_obj);
            }
            SetState(SpellPlate3DState.free);
        }
        down_obj = null;
        ctlsub = null;
    }

    /// <summary>
    /// 控制_摄像机移动_拖拽
    /// </summary>
    private void OnCtrlCameraMoveDrag()
    {
        if (touch_first == null)
        {
            return;
        }
        Vector2 a = touch_first.prvepos;
        Vector2 b = touch_first.GetTouchPosition();
        this.MoveCamera(a, b);
    }
    /// <summary>
    /// 控制_摄像机移动_抬起
    /// </summary>
    private void OnCtrlCameraMoveUp()
    {
        SetState(SpellPlate3DState.free);
    }
    /// <summary>
    /// 控制_摄像机旋转_拖拽
    /// </summary>
    private void OnCtrlCameraRotateDrag()
    {
        if (touch_first == null)
        {
            return;
        }
        Vector2 a = touch_first.prvepos;
        Vector2 b = touch_first.GetTouchPosition();
        this.CameraRotate(a, b);
    }
    /// <summary>
    /// 控制_摄像机旋转_抬起
    /// </summary>
    private void OnCtrlCameraRotateUp()
    {
        SetState(SpellPlate3DState.free);
    }
    /// <summary>
    /// 移动门锁锚点_下
    /// </summary>
    private void OnMoveYXMDoorLockAnchorDownOne()
    {

    }
    /// <summary>
    /// 移动门锁锚点_拖动
    /// </summary>
    private void OnMoveYXMDoorLockAnchorDragOne()
    {
        controlmng.MngMoveYXMDoorLockAnchor(ctrl_target, false);
    }
    /// <summary>
    /// 移动门锁锚点_上
    /// </summary>
    private void OnMoveYXMDoorLockAnchorUpOne()
    {
        SetState(SpellPlate3DState.free);
        controlmng.MngMoveYXMDoorLockAnchor(ctrl_target, true);
    }

    /// <summary>
    /// 移动推拉门_下
    /// </summary>
    private void OnMoveYXMDoorLockDownOne()
    {

    }
    /// <summary>
    /// 移动推拉门_拖动
    /// </summary>
    private void OnMoveYXMDoorLockDragOne()
    {
        controlmng.MngMoveYXMDoorLock(ctrl_target, false);
    }
    /// <summary>
    /// 移动推拉门_上
    /// </summary>
    private void OnMoveYXMDoorLockUpOne()
    {
        SetState(SpellPlate3DState.free);
        controlmng.MngMoveYXMDoorLock(ctrl_target, true);
    }



    #endregion

    #region 功能操作回调

    #region 底层按钮

    /// <summary>
    /// 新建//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_New(List<object> pars)
    {
        
    }
    /// <summary>
    /// 清屏
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Clear(List<object> pars)
    {
        controlmng?.FunActionCmd_Clear();
    }
    /// <summary>
    /// X镜像
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_MirrorX(List<object> pars)
    {
        controlmng?.FunActionCmd_MirrorX(curent_choose);
    }
    /// <summary>
    /// Y镜像
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_MirrorY(List<object> pars)
    {
        controlmng?.FunActionCmd_MirrorY(curent_choose);
    }
    /// <summary>
    /// 框选//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_KuangXuan(List<object> pars)
    {

    }
    /// <summary>
    /// 取消
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Cancel(List<object> pars)
    {
        AddCurentChoose(null);
    }
    /// <summary>
    /// 提取//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_TiQu(List<object> pars)
    {
        
    }
    /// <summary>
    /// 通宽//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_TongKuan(List<object> pars)
    {
        
    }

    /// <summary>
    /// 推放纹理（关闭）
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_FillUV(List<object> pars)
    {

    }


    /// <summary>
    /// 彻底抽贴
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_UnFillUV(List<object> pars)
    {

    }
    /// <summary>
    /// 全选//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_AllChoose(List<object> pars)
    {
        
    }
    /// <summary>
    /// 反选//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_OtherChoose(List<object> pars)
    {
        
    }
    /// <summary>
    /// 横铺//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_LieFill(List<object> pars)
    {
        
    }
    /// <summary>
    /// 竖铺//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_HangFill(List<object> pars)
    {

    }
    /// <summary>
    /// 合并//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Union(List<object> pars)
    {

    }
    /// <summary>
    /// 拆分//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Split(List<object> pars)
    {

    }
    /// <summary>
    /// 均分横//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_JunFenH(List<object> pars)
    {

    }
    /// <summary>
    /// 均分竖/
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_JunFenV(List<object> pars)
    {

    }
    /// <summary>
    /// 删除//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Delete(List<object> pars)
    {

    }
    /// <summary>
    /// 旋转//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Rotate(List<object> pars)
    {

    }
    /// <summary>
    /// 复制//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Copy(List<object> pars)
    {

    }
    /// <summary>
    /// 品质
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Quality(List<object> pars)
    {

    }
    /// <summary>
    /// 设置
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Set(List<object> pars)
    {

    }
    /// <summary>
    /// 质量
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Render(List<object> pars)
    {

    }

    /// <summary>
    /// 地图
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_DiTu(List<object> pars)
    {

    }
    /// <summary>
    /// 编辑
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Editor(List<object> pars)
    {

    }
    /// <summary>
    /// 居中
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_JuZhong(List<object> pars)
    {

    }
    /// <summary>
    /// 打断/
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_DaDuan(List<object> pars)
    {

    }
    /// <summary>
    /// 草型
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_CaoXiang(List<object> pars)
    {

    }
    /// <summary>
    /// 组合//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Group(List<object> pars)
    {

    }
    /// <summary>
    /// 拆组//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_UnGroup(List<object> pars)
    {

    }
    /// <summary>
    /// 保存造型
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_SaveGroup(List<object> pars)
    {

    }
    /// <summary>
    /// 特码/洗/
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_TeXie(List<object> pars)
    {

    }
    /// <summary>
    /// 记录
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Record(List<object> pars)
    {

    }

    /// <summary>
    /// 门动画
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Animation(List<object> pars)
    {
    }

    /// <summary>
    /// 开门关门
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_OpenDoor(List<object> pars)
    {

    }

    /// <summary>
    /// 标签显示
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_ShowLable(List<object> pars)
    {

    }

    /// <summary>
    /// 显示节点
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_ShowPoint(List<object> pars)
    {

    }



    #endregion

    #region 底层功能

    /// <summary>
    /// 点击（常规）//
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ClickIcon(List<object> pars)
    {
        if (drawstate == SpellPlate3DState.fill_screen || drawstate == SpellPlate3DState.fill_screen_ui)
        {
            SetState(SpellPlate3DState.free);
        }
        else
        {
            if (drawstate == SpellPlate3DState.free)
            {
                SetState(SpellPlate3DState.fill_screen);
            }
        }
    }

    /// <summary>
    /// 块面修改参数
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_SpellPlate_ChangeAreaParameter(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        var p = pars[0] as string;
        var n = pars[1] as string;
        int num = 0;
        if (StringToInt(n, 1, 200, ref num) == false)
        {
            return;
        }
        controlmng.FunActionCmd_SpellPlate_ChangeAreaParameter(curent_choose, p, num);
    }
    /// <summary>
    /// 内部花色拼板旋转
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_SpellPlate_ChangeAreaWayRotate(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        var n = pars[0] as string;
        int num = 0;
        if (StringToInt(n, 0, 360, ref num) == false)
        {
            return;
        }
        controlmng.FunActionCmd_SpellPlate_ChangeAreaWayRotate(curent_choose, num);
    }
    /// <summary>
    /// 内部花色拼板使用封边板
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_SpellPlate_ChangeAreaWayUsePingBan(List<object> pars)
    {
        controlmng.FunActionCmd_SpellPlate_ChangeAreaWayUsePingBan(curent_choose);
    }
    /// <summary>
    /// 块面统一厚度
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_SpellPlate_ChangeAreaAllThick(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        var n = pars[0] as string;
        int num = 0;
        if (StringToInt(n, 2, 1000, ref num) == false)
        {
            return;
        }
        controlmng.FunActionCmd_SpellPlate_ChangeAreaAllThick(curent_choose, num);
    }
    /// <summary>
    /// 块面统一方门参数
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_SpellPlate_ChangeAreaIsDoor(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;

        var n = (bool)pars[0];
        controlmng.FunActionCmd_SpellPlate_ChangeAreaIsDoor(curent_choose, n);
    }
    /// <summary>
    /// 开门方式
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_SpellPlate_ChangeOpenDoorType(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;

        var n = (int)pars[0];
        controlmng.FunActionCmd_SpellPlate_ChangeOpenDoorType(curent_choose, n);
    }
    /// <summary>
    /// 通用改变拼板块面类型
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeGTType(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        var n = (int)pars[0];
        controlmng.FunActionCmd_Common_ChangeGTType(curent_choose, n);
    }
    /// <summary>
    /// 通用改变拼板块面高度
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeGTHeight(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;

        var p = pars[0] as string;
        int num = 0;
        if (StringToInt(p, 1, 50, ref num) == false)
        {
            return;
        }
        controlmng.FunActionCmd_Common_ChangeGTHeight(curent_choose, num);
    }
    /// <summary>
    /// 通用改变拼板块面宽度
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeGTWidth(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;

        var p = pars[0] as string;
        int num = 0;
        if (StringToInt(p, 1, 50, ref num) == false)
        {
            return;
        }
        controlmng.FunActionCmd_Common_ChangeGTWidth(curent_choose, num);
    }
    /// <summary>
    /// 垂弧-正面
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_SpellPlate_ChangeSagForward(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;
        int num = 0;
        if (StringToInt(msg, 0, 20000, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_SpellPlate_ChangeSagForward(curent_choose, num);
    }
    /// <summary>
    /// 垂弧-反面
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_SpellPlate_ChangeSagBack(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;
        int num = 0;
        if (StringToInt(msg, 0, 20000, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_SpellPlate_ChangeSagBack(curent_choose, num);
    }

    /// <summary>
    /// 拼板块面贴皮方式
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_SpellPlate_ChangeFillType(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        CSpellPlateAreaFillType v = (CSpellPlateAreaFillType)((int)pars[0]);
        controlmng?.FunActionCmd_SpellPlate_ChangeFillType(curent_choose, v);
    }
    /// <summary>
    /// 通用改变开料类型
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeLineType(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        EnumLineType v = (EnumLineType)((int)pars[0]);
        controlmng?.FunActionCmd_Common_ChangeLineType(curent_choose, v);
    }
    /// <summary>
    /// 通用改变闭合线长度
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCloseLineLength(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, 10, 10000, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeCloseLineLength(curent_choose, num);
    }
    /// <summary>
    /// 通用改变闭合线宽度
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCloseLineWidth(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, 10, 10000, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeCloseLineWidth(curent_choose, num);
    }
    /// <summary>
    /// 通用改变闭合线角度
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCloseLineAngle(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, 0, 360, ref num) == false)
        {
            return;
        }
        var isClockwise = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCloseLineAngle(curent_choose, num, isClockwise);
    }
    /// <summary>
    /// 通用改变闭合线预留间隙
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCloseLineJXO(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, 5, 10000, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeCloseLineJXO(curent_choose, num);
    }
    /// <summary>
    /// 通用改变闭合线数量
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCloseLineNumJXZDBX(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, 3, 20, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeCloseLineNumJXZDBX(curent_choose, num);
    }
    /// <summary>
    /// 通用改变倒棱类型
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeChamferingType(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        ChamferingType v = (ChamferingType)((int)pars[0]);
        controlmng?.FunActionCmd_Common_ChangeChamferingType(curent_choose, v);
    }
    /// <summary>
    /// 通用改变倒棱-弧形-圆弧半径
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeChamferingArcR(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, 1, 2000, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingArcR(curent_choose, num);
    }
    /// <summary>
    /// 通用改变倒棱-弧形-圆弧数量
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeChamferingArcNum(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, null, null, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingArcNum(curent_choose, num);
    }
    /// <summary>
    /// 通用改变倒棱-扇形-半径
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeChamferingUnArcR(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, 1, 2000, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingUnArcR(curent_choose, num);
    }
    /// <summary>
    /// 通用改变倒棱-扇形-宽倍数
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeChamferingUnArcNum(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, null, null, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingUnArcNum(curent_choose, num);
    }
    /// <summary>
    /// 通用改变倒棱-切斜-平距
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeChamferingCutPL(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, 1, 2000, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingCutPL(curent_choose, num);
    }
    /// <summary>
    /// 通用改变倒棱-切斜-切斜平距
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeChamferingCutNL(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, 1, 2000, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingCutNL(curent_choose, num);
    }
    /// <summary>
    /// 通用改变倒棱-垂直-平距
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeChamferingOrthogonalPL(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, 1, 2000, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingOrthogonalPL(curent_choose, num);
    }
    /// <summary>
    /// 通用改变倒棱-垂直-切斜平距
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeChamferingOrthogonalNL(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        var msg = pars[0] as string;
        if (msg == null) return;

        int num = 0;
        if (StringToInt(msg, 1, 2000, ref num) == false)
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingOrthogonalNL(curent_choose, num);
    }
    /// <summary>
    /// 自定义导片颜色
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneColor(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        var v = (UnityEngine.Color)pars[0];
        var s = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightPlaneColor(curent_choose, v, s);
    }
    /// <summary>
    /// 自定义导片强度
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneIntensity(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        var v = (int)pars[0];
        var s = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightPlaneIntensity(curent_choose, v, s);
    }
    /// <summary>
    /// 自定义导片范围
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneRange(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        var v = (int)pars[0];
        var s = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightPlaneRange(curent_choose, v, s);
    }
    /// <summary>
    /// 自定义导片
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCustomLightPlane(List<object> pars)
    {
        if (pars == null || pars.Count != 4) return;
        var c = (UnityEngine.Color)pars[0];
        var r = (int)pars[1];
        var i = (int)pars[2];
        var s = (bool)pars[3];
        controlmng?.FunActionCmd_Common_ChangeCustomLightPlane(curent_choose, c, r, i, s);
    }
    /// <summary>
    /// 自定义导片状态
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneState(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        var f = (bool)pars[0];
        var s = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightPlaneState(curent_choose, f, s);
    }
    /// <summary>
    /// 自定义导片边条颜色
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarColor(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        var v = (UnityEngine.Color)pars[0];
        var s = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightEdgeBarColor(curent_choose, v, s);
    }
    /// <summary>
    /// 自定义导片边条强度
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarIntensity(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        var v = (int)pars[0];
        var s = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightEdgeBarIntensity(curent_choose, v, s);
    }
    /// <summary>
    /// 自定义导片边条范围
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarRange(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        var v = (int)pars[0];
        var s = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightEdgeBarRange(curent_choose, v, s);
    }
    /// <summary>
    /// 自定义导片边条
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBar(List<object> pars)
    {
        if (pars == null || pars.Count != 4) return;
        var c = (UnityEngine.Color)pars[0];
        var r = (int)pars[1];
        var i = (int)pars[2];
        var s = (bool)pars[3];
        controlmng?.FunActionCmd_Common_ChangeCustomLightEdgeBar(curent_choose, c, r, i, s);
    }
    /// <summary>
    /// 自定义导片边条状态
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarState(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        var f = (bool)pars[0];
        var s = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightEdgeBarState(curent_choose, f, s);
    }
    #endregion

    #region 家居功能

    protected override void FunActionCmd_House_ClickRotateUV()
    {
        base.FunActionCmd_House_ClickRotateUV();
        controlmng?.MngRotateMeshUV(curent_choose);
    }
    protected override void FunActionCmd_House_ClickZoomUV()
    {
        base.FunActionCmd_House_ClickZoomUV();
        controlmng?.MngZoomMeshUV(curent_choose);
    }
    protected override void FunActionCmd_House_DragEndRotateUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndRotateUV(v);
        controlmng?.MngRotateMeshUV(v);
    }
    protected override void FunActionCmd_House_DragEndZoomUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndZoomUV(v);
        controlmng?.MngZoomMeshUV(v);
    }

    #endregion

    #region 通用功能

    protected override void FunActionCmd_Common_ClickComponent(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? arg3)
    {
        base.FunActionCmd_Common_ClickComponent(arg1, arg2, arg3);
       switch (arg2)
        {
            case ModelClass.ClassifyType.纹理:
                {
                    controlmng.ApplyComponentClick_Texture(arg1);
                }
                break;
            case ModelClass.ClassifyType.模型:
                {
                    controlmng.MngReplaceSpellPlateModelClick(GetLastCurentChoose(), arg1);
                }
                break;
            case ModelClass.ClassifyType.材质:
                {
                    controlmng.ApplyComponentClick_Material(arg1);
                }
                break;
            case ModelClass.ClassifyType.异形拼板:
                {
                    controlmng.ApplyComponentClick_Template(arg1,null);
                }
                break;
            case ModelClass.ClassifyType.格栅模板:
                {
                    controlmng.MngReplaceSpellPlateFillWayDataClick(curent_choose, arg1);
                }
                break;
        }
    }
    protected override void FunActionCmd_Common_DragEndComponent(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? arg4)
    {
        base.FunActionCmd_Common_DragEndComponent(arg1, arg2, arg3, arg4);


        Vector3? v = null;
        ModelAttrModifier attach = null;
        GLDrawObj3D mOArea = null;
        Vector3 drag_mpos = new Vector3(arg3.x, arg3.y, 0);

        switch (arg2)
        {
            case ModelClass.ClassifyType.纹理:
                {
                    controlmng.ApplyComponentDrag_Texture(arg1, arg3);
                }
                break;
            case ModelClass.ClassifyType.模型:
                {
                    mOArea = CheckRayObj(drag_mpos, ref attach, ref v);
                    controlmng.MngReplaceSpellPlateModelDrag(mOArea, attach, v, arg1);
                }
                break;
            case ModelClass.ClassifyType.材质:
                {
                    controlmng.ApplyComponentDrag_Material(arg1, arg3);
                }
                break;
            case ModelClass.ClassifyType.异形拼板:
                {
                    controlmng.ApplyComponentClick_Template(arg1,null);
                }
                break;
            case ModelClass.ClassifyType.格栅模板:
                {
                    mOArea = CheckRayObj(Input.mousePosition, ref attach, ref v);
                    controlmng.MngReplaceSpellPlateFillWayDataDrag(mOArea, attach, v,arg1);
                }
                break;
        }
    }

    #endregion

    #endregion

    public override void FunActionChutu(Action oncomplete)
    {
        if (
            controlmng == null || controlmng.mng == null ||
            controlmng.mng.info == null ||
            controlmng.label == null ||
            controlmng.label.lable2d == null
            )
        {
            oncomplete?.Invoke();
            return;
        }
        Action TakeScreenShotBefore;
        Action TakeScreenShotAfter;
        TakeScreenShotBefore = () => { TakeUIOnCaptureScreenBeforeChutu(); };
        TakeScreenShotAfter = () => { TakeUIOnCaptureScreenAfterChuTu(); ; };
        controlmng.ChutuScreenShot(camera23D, TakeScreenShotBefore, TakeScreenShotAfter, (Texture2D texture) =>
        {
            UIMgr.Instance.Open("LoadingView", false, null);
            UIMgr.Instance.Open("DrawCADSpellPlateView", false, (GameObject obj) =>
            {
                CustomPlaneDrawInfo mCustomPlaneDrawInfo = controlmng.mng.FindSpellPlateProductsDrawInfo();
                obj.GetComponent<DrawCADSpellPlateView>().Init(texture, mCustomPlaneDrawInfo,
                    () => UIMgr.Instance.Close("LoadingView"),
                    oncomplete,
                    () => controlmng.FunActionClickChuTuCAD()
                    );
            });
        });
    }
    Vector3 old_pos = Vector3.zero;
    Vector3 old_eulerAngles = Vector3.zero;
    private void TakeUIOnCaptureScreenBeforeChutu()
    {
        TakeCameraOnSaveBefore();
    }
    private void TakeUIOnCaptureScreenAfterChuTu()
    {
        TakeCameraOnSaveAfter();
    }

    #region 控制界面显示相关
    protected override void CheckShowUI_Top_CtrlGroup_Quality(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Set(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_JieTu(ref Dictionary<EditorActionType, byte> last)
    {
        if (this.controlmng.editor_editor_type == EditorEditorType.e_liulan) {
            if (drawstate == SpellPlate3DState.fill_screen || drawstate == SpellPlate3DState.fill_screen_ui)
            {
                return;
            }
        }
        EditorActionType type = EditorActionType.e_jietu;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == SpellPlate3DState.free)
        {
            if (curent_choose != null && curent_choose.Count > 0)
            {
                last.Add(type, ToTopCtrlState(false));
                return;
            }
            last.Add(type, ToTopCtrlState(controlmng.CheckIsClear() == false));
        }
        else if (drawstate == SpellPlate3DState.fill_screen_ui)
        {
            last.Add(type, ToTopCtrlState(controlmng.CheckIsClear() == false));
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_Render(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_DiTu(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Record(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_CheXiao(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_chexiao;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == SpellPlate3DState.free)
        {
            last.Add(type, ToTopCtrlState(controlmng.CheckCanChexiao()));
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_HuanYuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_huanyuan;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == SpellPlate3DState.free)
        {
            last.Add(type, ToTopCtrlState(controlmng.CheckCanHuanyuan()));
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_MirrorX(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_mirror_x;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == SpellPlate3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, ToTopCtrlState(controlmng.CheckIsClear() == false));
                return;
            }
            if (CheckChooseCanMirrorX())
            {
                last.Add(type, ToTopCtrlState(true));
            }
            else
            {
                last.Add(type, ToTopCtrlState(false));
            }
        }
    }
    bool CheckChooseCanMirrorX()
    {
        return false;
    }
    protected override void CheckShowUI_Top_CtrlGroup_MirrorY(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_mirror_y;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == SpellPlate3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, ToTopCtrlState(controlmng.CheckIsClear() == false));
                return;
            }
            if (CheckChooseCanMirrorY())
            {
                last.Add(type, ToTopCtrlState(true));
            }
            else
            {
                last.Add(type, ToTopCtrlState(false));
            }
        }
    }
    bool CheckChooseCanMirrorY()
    {
        return false;
    }
    protected override void CheckShowUI_Top_CtrlGroup_Rotate(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_KuangXuan(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_TongKuan(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_FillUV(ref Dictionary<EditorActionType, byte> last)
    {

    }

    protected override void CheckShowUI_Top_CtrlGroup_UnFillUV(ref Dictionary<EditorActionType, byte> last)
    {

    }

    protected override void CheckShowUI_Top_CtrlGroup_AllChoose(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_OtherChoose(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_LieFill(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_HangFill(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Union(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Split(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_JunFenH(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_JunFenV(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Delete(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Copy(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Editor(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_JuZhong(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_DaDuan(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_CaoXiang(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Group(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_UnGroup(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_SaveGroup(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_TeXie(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_TiQu(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_New(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Clear(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_clear;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == SpellPlate3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, ToTopCtrlState(controlmng.CheckIsClear() == false));
                return;
            }
            if (CheckChooseCanClear())
            {
                last.Add(type, ToTopCtrlState(true));
            }
            else
            {
                last.Add(type, ToTopCtrlState(false));
            }
        }

    }
    bool CheckChooseCanClear()
    {
        return false;
    }
    protected override void CheckShowUI_Top_CtrlGroup_Cancel(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_cancel;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == SpellPlate3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                return;
            }
            last.Add(type, ToTopCtrlState(true));
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_ShowLable(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_ShowPoint(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Animation(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_OpenDoor(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Show(ref Dictionary<EditorActionType, byte> last)
    {
    }

    public override bool CheckShowUI_Left()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        return true;
    }

    public override bool CheckShowUI_Left_Down_LightGroup()
    {
        return false;
    }
    public override bool CheckShowUI_Left_Down_TexRotateGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate != SpellPlate3DState.free)
        {
            return false;
        }
        return true;
    }
    public override bool CheckShowUI_Left_Down_TexZoomGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate != SpellPlate3DState.free)
        {
            return false;
        }
        return true;
    }

    public override bool CheckShowUI_Left_Content_ChooseInfoGroup()
    {
        if (CheckShowUI_Left_Content_SunCameraGroup())
        {
            return false;
        }
        if (CheckTwoTouch())
        {
            return false;
        }

        if (drawstate == SpellPlate3DState.ctrl_camera || drawstate == SpellPlate3DState.fill_screen || drawstate == SpellPlate3DState.fill_screen_ui
            || drawstate == SpellPlate3DState.change_door_lock_anchor|| drawstate == SpellPlate3DState.change_door_lock)
        {
            return false;
        }
        // 当前没有选中对象的的情况下 不用显示数据面板
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj3DSpellPlateAre)
        {
            return true;
        }
        return false;
    }

    public override bool CheckShowUI_Left_Content_OtherGroup()
    {
        if (CheckShowUI_Left_Content_SunCameraGroup())
        {
            return false;
        }
        return false;
    }

    public override bool CheckShowUI_Left_Content_SunCameraGroup()
    {
        return false;
    }

    public override bool CheckShowUI_Right()
    {
        
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate == SpellPlate3DState.fill_screen || drawstate == SpellPlate3DState.fill_screen_ui|| drawstate == SpellPlate3DState.ctrl_camera || drawstate == SpellPlate3DState.change_door_lock_anchor || drawstate == SpellPlate3DState.change_door_lock) {
            return false;
        }
        return true;
    }

    public override bool CheckShowUI_Right_TabGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate == SpellPlate3DState.free)
        {
            return true;
        }
        return false;
    }

    public override bool CheckShowUI_Right_CatalogueListGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (tab_type== EditorTabType.e_spell_plate_component|| tab_type == EditorTabType.e_spell_plate_fillway)
        {
            return true;
        }
        return false;
    }

    public override bool CheckShowUI_Right_StateListGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        return false;
    }

    public override void CheckShowUI_Right_DrawSubmitGroup(ref List<EditorSibmitType> show_ts)
    {
        show_ts = null;
        if (CheckTwoTouch())
        {
            return;
        }
    }

    public override bool CheckShowUI_Right_ViewGroup()
    {

        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate == SpellPlate3DState.free)
        {
            return true;
        }
        return false;
    }

    public override bool CheckShowUI_Right_Down()
    {
        if (CheckTwoTouch())
        {
            return false;
        }

        if (drawstate == SpellPlate3DState.free)
        {
            return true;
        }
        return false;
    }
    #endregion

    public override bool CheckCanDrawChoose()
    {
        if (controlmng == null)
        {
            return false;
        }
        if (controlmng.curent_control != this)
        {
            return false;
        }

        if (controlmng.state != EditorState.game)
        {
            return false;
        }
        if (drawstate == SpellPlate3DState.fill_screen_ui || drawstate == SpellPlate3DState.fill_screen)
        {
            return false;
        }
        return true;
    }

    public override void TakeCameraOnSaveBefore()
    {
        base.TakeCameraOnSaveBefore();
        old_pos = camera23D.transform.position;
        old_eulerAngles = camera23D.transform.eulerAngles;

        Vector3 rel = default_camera_info.camera_pos.ToVector3() - controlmng.target_center_m;
        camera23D.transform.position = controlmng.target_center_m + rel;
        camera23D.transform.eulerAngles = Vector3.zero;
        camera23D.transform.forward = default_camera_info.camera_dir.ToVector3();
    }
    public override void TakeCameraOnSaveAfter()
    {
        base.TakeCameraOnSaveAfter();
        camera23D.transform.position = old_pos;
        camera23D.transform.eulerAngles = old_eulerAngles;
    }
}
