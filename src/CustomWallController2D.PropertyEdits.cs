/*
 * Applies edit commands from the UI to the 2D objects in curent_choose. Most handlers walk the
 * selection and map each selected 2D object to the data object behind it: an area's
 * CustomCloseLineAreaMesh, a closed PX line's line or its parent, or a level of an open PX line's
 * line.parent chain. They call the matching setter on each distinct target and finish with
 * UpdateKit, which re-initialises parent.kit and raises parent.OnChange. JGG size edits go through
 * parent.kit.info.data instead and rebuild the JGG objects. Rotate and mirror commands choose
 * their branch from the type of the first selected object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Common;
using Data.House.Client;
using DrawObjs;
using UnityEngine;
using UnityEngine.UI;


public partial class CustomWallController2D : CustomWallControllerBase
{
    /// <summary>
    /// Replaces the selection with every entry of sub_planes whose mng.info.data is in ps. The new
    /// selection keeps the order of sub_planes, not of ps. Entries of ps that match no sub-plane
    /// are ignored. If nothing matches, the empty list still becomes the selection and is still
    /// broadcast.
    /// </summary>
    public override void OnCustomPlaneApplyZaoXingGetChoose(List<CPlaneSub> ps)
    {
        var list = new List<DrawObj2Dnew>();
        for (int i = 0; i < sub_planes.Count; i++)
        {
            var obj = sub_planes[i];
            // Any sub-plane with a null link along obj.mng.info.data is skipped rather than
            // matched, so it never enters the selection.
            if (obj == null) continue;
            if (obj.mng == null) continue;
            if (obj.mng.info == null) continue;
            if (obj.mng.info.data == null) continue;
            if (ps.Contains(obj.mng.info.data))
            {
                list.Add(obj);
            }
        }

        // The whole selection is swapped for the new list, not merged with it, and only then are
        // OnActionChooseObj listeners told.
        curent_choose = list;
        OnActionChooseObj?.Invoke(curent_choose);
    }

    /// <summary>
    /// Maps the selection to the objects that own the zhenlie array settings. An area maps to its
    /// mng as a CustomCloseLineAreaMesh, a closed PX line maps to line.parent, and an open PX line
    /// maps to line.parent.parent.parent. Both PX targets are PlaneCustomPXInfo, as the typed list
    /// in FunActionChangePX_Width shows. Other selected types are ignored, and a null selection
    /// gives an empty list. Each owner appears once, so four selected lines of one PX count as a
    /// single target.
    /// </summary>
    private List<object> GetZhenLieTarget()
    {
        //目前只用于 底墙 单个轮廓 和 踢脚线 前后踢脚或左右踢脚
        var list = new List<object>();
        if (curent_choose == null) return list;
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] is CustomArea2D)
            {
                //底墙 单个轮廓 暂不做多个的情况，如果有需要再加
                var obj = curent_choose[i] as CustomArea2D;
                if (obj == null) continue;
                var mng = obj.mng as CustomCloseLineAreaMesh;
                if (mng == null) continue;
                // The Contains check collapses several selected outlines that share one mesh into
                // a single entry.
                if (list.Contains(mng) == false)
                {
                    list.Add(mng);
                }
            }
            else if (curent_choose[i] is CustomPXLineClose2D)
            {
                var obj = curent_choose[i] as CustomPXLineClose2D;
                if (obj == null) continue;
                if (obj == null) continue;
                if (obj.line == null) continue;
                if (obj.line.parent == null) continue;
                // Closed lines that share a parent are added once, so the single-target check in
                // the array methods still passes when several lines of one PX are selected.
                if (list.Contains(obj.line.parent) == false)
                {
                    list.Add(obj.line.parent);
                }
            }
            else if (curent_choose[i] is CustomPXLineOpen2D)
            {
                var obj = curent_choose[i] as CustomPXLineOpen2D;
                if (obj == null) continue;
                if (obj == null) continue;
                if (obj.line == null) continue;
                if (obj.line.parent == null) continue;
                // An open line sits three levels below its PlaneCustomPXInfo. If any level is
                // missing, the line adds nothing.
                if (obj.line.parent.parent == null) continue;
                if (obj.line.parent.parent.parent == null) continue;
                if (list.Contains(obj.line.parent.parent.parent) == false)
                {
                    list.Add(obj.line.parent.parent.parent);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// mirror 1为镜像  0为翻转
    /// </summary>
    public override void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {

        // The array is applied only when the selection resolves to exactly one owner. For example,
        // an area plus a PX line resolve to two targets and the call does nothing. Nothing is
        // changed and UpdateKit is not called when there are zero targets or more than one, so the
        // loop below runs at most once.
        var list = GetZhenLieTarget();
        if (list.Count != 1) return;
        for (int i = 0; i < list.Count; i++)
        {
            var t = list[i];
            if (t == null) continue;
            // CustomCloseLineAreaMesh keeps its zhenlie on info, while PlaneCustomPXInfo holds
            // zhenlie directly, hence the two branches with different access paths.
            if (t is CustomCloseLineAreaMesh)
            {
                var mesh = t as CustomCloseLineAreaMesh;
                if (mesh != null && mesh.info != null)
                {
                    mesh.info.zhenlie.SetRectArray(mirror,lie,hang,lie_magin,hang_magin);
                }
            }
            else if (t is PlaneCustomPXInfo)
            {
                var obj = t as PlaneCustomPXInfo;
                if (obj == null) continue;
                if (obj == null) continue;
                obj.zhenlie.SetRectArray(mirror, lie, hang, lie_magin, hang_magin);
            }
        }
        // Runs only after a single target has been handed to the setter, so the kit is rebuilt
        // with the new array.
        UpdateKit();
    }

    /// <summary>
    /// The ring counterpart of FunActionRectArray. It takes the same single-target path, passes
    /// mirror, r and n to SetRingArray, and has the same no-op when the selection does not resolve
    /// to exactly one owner.
    /// </summary>
    public override void FunFunActionRingArray(int mirror, int r, int n)
    {
        var list = GetZhenLieTarget();
        if (list.Count != 1) return;
        for (int i = 0; i < list.Count; i++)
        {
            var t = list[i];
            if (t == null) continue;
            if (t is CustomCloseLineAreaMesh)
            {
                var mesh = t as CustomCloseLineAreaMesh;
                if (mesh != null && mesh.info != null)
                {
                    mesh.info.zhenlie.SetRingArray(mirror, r, n);
                }
            }
            else if (t is PlaneCustomPXInfo)
            {
                var obj = t as PlaneCustomPXInfo;
                if (obj == null) continue;
                if (obj == null) continue;
                obj.zhenlie.SetRingArray(mirror, r, n);
            }
        }
        UpdateKit();
    }

    /// <summary>
    /// Shows or hides each selected PlateHoleZhenLieItem2D with the same flag. The kit is refreshed
    /// only when the typed list is non-empty.
    /// </summary>
    public override void FunActionOnChangeHoleZhenLieItemHide(bool b)
    {
        if (curent_choose == null) return;
        // ChooseToListObj supplies the selected objects of type PlateHoleZhenLieItem2D. Selected
        // objects of other types take no part in these hole-item edits.
        var array = ChooseToListObj<PlateHoleZhenLieItem2D>();
        if (array == null) return;
        if (array.Count == 0) return;
        for (int i = 0; i < array.Count; i++)
        {
            var item = array[i];
            if (item == null) return;
            item.SetHide(b);
        }
        UpdateKit();
    }

    /// <summary>
    /// Sets one X offset on every selected hole item. All items receive the same value, not a value
    /// relative to their current one.
    /// </summary>
    public override void FunActionOnChangeHoleZhenLieItemPosX(int i)
    {
        var array = ChooseToListObj<PlateHoleZhenLieItem2D>();
        if (array == null) return;
        if (array.Count == 0) return;
        for (int k = 0; k < array.Count; k++)
        {
            var item = array[k];
            if (item == null) return;
            item.SetDposX(i);
        }
        UpdateKit();
    }
    /// <summary>
    /// The Y counterpart of the X offset edit. The same value is passed to SetDposY on each
    /// selected hole item, followed by one kit refresh.
    /// </summary>
    public override void FunActionOnChangeHoleZhenLieItemPosY(int i)
    {
        var array = ChooseToListObj<PlateHoleZhenLieItem2D>();
        if (array == null) return;
        if (array.Count == 0) return;
        for (int k = 0; k < array.Count; k++)
        {
            var item = array[k];
            if (item == null) return;
            item.SetDposY(i);
        }
        UpdateKit();
    }
    /// <summary>
    /// Passes the same angle value to each selected hole item through its Angel method, then
    /// refreshes the kit once.
    /// </summary>
    public override void FunActionOnChangeHoleZhenLieItemAngle(int i)
    {
        var array = ChooseToListObj<PlateHoleZhenLieItem2D>();
        if (array == null) return;
        if (array.Count == 0) return;
        for (int k = 0; k < array.Count; k++)
        {
            var item = array[k];
            if (item == null) return;
            item.Angel(i);
        }
        UpdateKit();
    }
    /// <summary>
    /// Passes the same zoom value to each selected hole item through Zoom, then refreshes the kit
    /// once.
    /// </summary>
    public override void FunActionOnChangeHoleZhenLieItemZoom(int i)
    {
        var array = ChooseToListObj<PlateHoleZhenLieItem2D>();
        if (array == null) return;
        if (array.Count == 0) return;
        for (int k = 0; k < array.Count; k++)
        {
            var item = array[k];
            if (item == null) return;
            item.Zoom(i);
        }
        UpdateKit();
    }



    /// <summary>
    /// Rebuilds the kit after a data edit. If parent, parent.kit or parent.kit.info is null,
    /// nothing happens at all.
    /// </summary>
    void UpdateKit()
    {
        if (parent == null) return;
        if (parent.kit == null) return;
        if (parent.kit.info == null) return;

        // The order matters to the steps that follow. info is flagged and re-initialised first,
        // then the kit is flagged and re-initialised, and parent.OnChange is raised last, after
        // both.
        parent.kit.info.NotiInitTrue();
        parent.kit.info.Init();
        parent.kit.NotiUpdateTrue();
        parent.kit.Init();
        parent.OnChange();
    }

    /// <summary>
    /// Changes the line type on every selected area, closed PX line and open PX line. Each
    /// selection entry is handled on its own without merging owners, so two selected lines that
    /// share data both make the call.
    /// </summary>
    public override void FunActionChangeLineType(EnumLineType t)
    {
        if (curent_choose == null) return;
        for (int i = 0; i < curent_choose.Count; i++)
        {
            var target = curent_choose[i];
            if (target != null)
            {
                if (target is CustomArea2D)
                {
                    var obj = target as CustomArea2D;
                    if (obj != null)
                    {
                        if (obj.mng == null) continue;
                        var mng = obj.mng as CustomCloseLineAreaMesh;
                        if (mng == null) continue;
                        // For an area the change goes to its CustomCloseLineAreaMesh. For a closed
                        // PX line it goes to its line data.
                        mng.ChangeCloseLineType(t);
                    }
                }
                else if (target is CustomPXLineClose2D)
                {
                    var obj = target as CustomPXLineClose2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        obj.line.ChangeCloseLineType(t);
                    }
                }
                else if (target is CustomPXLineOpen2D)
                {
                    var obj = target as CustomPXLineOpen2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        // Unlike the closed branch, open lines take the change on the 2D object
                        // itself rather than on obj.line.
                        obj.ChangeLineType(t);
                    }
                }
            }
        }
        // UpdateKit is called whenever the selection is non-null, even if no entry matched one of
        // the handled types.
        UpdateKit();
    }

    /// <summary>
    /// Sets the line length on selected areas and closed PX lines. No branch handles open PX lines,
    /// so selected open lines are left unchanged.
    /// </summary>
    public override void FunActionChangeLineLength(int v)
    {
        if (curent_choose == null) return;
        for (int i = 0; i < curent_choose.Count; i++)
        {
            var target = curent_choose[i];
            if (target != null)
            {
                if (target is CustomArea2D)
                {
                    var obj = target as CustomArea2D;
                    if (obj != null)
                    {

                        if (obj.mng == null) continue;
                        var mng = obj.mng as CustomCloseLineAreaMesh;
                        if (mng == null) continue;
                        mng.ChangeCloseLineLength(v);
                    }
                }
                else if (target is CustomPXLineClose2D)
                {
                    var obj = target as CustomPXLineClose2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        obj.line.ChangeCloseLineLength(v);
                    }
                }
            }
        }
        UpdateKit();
    }

    /// <summary>
    /// Same dispatch as the length edit, calling ChangeCloseLineWidth on the area mesh or the
    /// closed line data. Each selected entry is handled independently.
    /// </summary>
    public override void FunActionChangeLineWidth(int v)
    {
        if (curent_choose == null) return;
        for (int i = 0; i < curent_choose.Count; i++)
        {
            var target = curent_choose[i];
            if (target != null)
            {
                if (target is CustomArea2D)
                {
                    var obj = target as CustomArea2D;
                    if (obj != null)
                    {

                        if (obj.mng == null) continue;
                        var mng = obj.mng as CustomCloseLineAreaMesh;
                        if (mng == null) continue;
                        mng.ChangeCloseLineWidth(v);
                    }
                }
                else if (target is CustomPXLineClose2D)
                {
                    var obj = target as CustomPXLineClose2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        obj.line.ChangeCloseLineWidth(v);
                    }
                }
            }
        }
        UpdateKit();
    }

    /// <summary>
    /// Same dispatch as the length edit, calling ChangeCloseLineAngle with the same value on each
    /// selected area mesh or closed line data.
    /// </summary>
    public override void FunActionChangeLineAngle(int v)
    {
        if (curent_choose == null) return;
        for (int i = 0; i < curent_choose.Count; i++)
        {
            var target = curent_choose[i];
            if (target != null)
            {
                if (target is CustomArea2D)
                {
                    var obj = target as CustomArea2D;
                    if (obj != null)
                    {

                        if (obj.mng == null) continue;
                        var mng = obj.mng as CustomCloseLineAreaMesh;
                        if (mng == null) continue;
                        mng.ChangeCloseLineAngle(v);
                    }
                }
                else if (target is CustomPXLineClose2D)
                {
                    var obj = target as CustomPXLineClose2D;
                    if (obj != null)
                    {
                 
                        if (obj.line == null) continue;
                        obj.line.ChangeCloseLineAngle(v);
                    }
                }
            }
        }
        UpdateKit();
    }

    /// <summary>
    /// Same dispatch as the length edit, forwarding v to ChangeCloseLineJX_O on each selected area
    /// mesh or closed PX line.
    /// </summary>
    public override void FunActionChangeLineJX_O(int v)
    {
        if (curent_choose == null) return;
        for (int i = 0; i < curent_choose.Count; i++)
        {
            var target = curent_choose[i];
            if (target != null)
            {
                if (target is CustomArea2D)
                {
                    var obj = target as CustomArea2D;
                    if (obj != null)
                    {
                        if (obj.mng == null) continue;
                        var mng = obj.mng as CustomCloseLineAreaMesh;
                        if (mng == null) continue;
                        mng.ChangeCloseLineJX_O(v);
                    }
                }
                else if (target is CustomPXLineClose2D)
                {
                    var obj = target as CustomPXLineClose2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        obj.line.ChangeCloseLineJX_O(v);
                    }
                }
            }
        }
        UpdateKit();
    }
    /// <summary>
    /// Same dispatch as the length edit, forwarding v to ChangeCloseLineJX_ZDBX_Num on each
    /// selected area mesh or closed PX line.
    /// </summary>
    public override void FunActionChangeLineJX_ZDBX_Num(int v)
    {
        if (curent_choose == null) return;
        for (int i = 0; i < curent_choose.Count; i++)
        {
            var target = curent_choose[i];
            if (target != null)
            {
                if (target is CustomArea2D)
                {
                    var obj = target as CustomArea2D;
                    if (obj != null)
                    {
                        if (obj.mng == null) continue;
                        var mng = obj.mng as CustomCloseLineAreaMesh;
                        if (mng == null) continue;
                        mng.ChangeCloseLineJX_ZDBX_Num(v);
                    }
                }
                else if (target is CustomPXLineClose2D)
                {
                    var obj = target as CustomPXLineClose2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        obj.line.ChangeCloseLineJX_ZDBX_Num(v);
                    }
                }
            }
        }
        UpdateKit();
    }

    /// <summary>
    /// Sets the PX width at the PlaneCustomPXInfo level. Each distinct owner gets exactly one
    /// SetPXWidth call. For example, three selected open lines of one group plus a closed line of
    /// the same PX give one call.
    /// </summary>
    public override void FunActionChangePX_Width(int v)
    {
        if (curent_choose == null) return;

        // Targets are collected first and applied afterwards, so the de-duplication covers both
        // closed and open lines before any setter runs.
        var zhenlie_list = new List<PlaneCustomPXInfo>();
        for (int i = 0; i < curent_choose.Count; i++)
        {
            var target = curent_choose[i];
            if (target != null)
            {
                if (target is CustomPXLineClose2D)
                {
                    var obj = target as CustomPXLineClose2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        if (obj.line.parent == null) continue;
                        if (zhenlie_list.Contains(obj.line.parent) == false)
                        {
                            zhenlie_list.Add(obj.line.parent);
                        }
                    }
                }
                else if (target is CustomPXLineOpen2D)
                {
                    var obj = target as CustomPXLineOpen2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        if (obj.line.parent == null) continue;
                        if (obj.line.parent.parent == null) continue;
                        if (obj.line.parent.parent.parent == null) continue;
                        if (zhenlie_list.Contains(obj.line.parent.parent.parent) == false)
                        {
                            zhenlie_list.Add(obj.line.parent.parent.parent);
                        }
                    }
                }
            }
        }
        for (int i = 0; i < zhenlie_list.Count; i++)
        {
            var item = zhenlie_list[i];
            if (item == null) continue;
            item.SetPXWidth(v);
        }
        zhenlie_list.Clear();
        UpdateKit();
    }
    /// <summary>
    /// The height counterpart of FunActionChangePX_Width. It uses the same owner collection, one
    /// SetPXHeight call per distinct PlaneCustomPXInfo, and one UpdateKit.
    /// </summary>
    public override void FunActionChangePX_Height(int v)
    {
        if (curent_choose == null) return;
        var zhenlie_list = new List<PlaneCustomPXInfo>();
        for (int i = 0; i < curent_choose.Count; i++)
        {
            var target = curent_choose[i];
            if (target != null)
            {
                if (target is CustomPXLineClose2D)
                {
                    var obj = target as CustomPXLineClose2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        if (obj.line.parent == null) continue;

                        if (zhenlie_list.Contains(obj.line.parent) == false)
                        {
                            zhenlie_list.Add(obj.line.parent);
                        }
                    }
                }
                else if (target is CustomPXLineOpen2D)
                {
                    var obj = target as CustomPXLineOpen2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        if (obj.line.parent == null) continue;
                        if (obj.line.parent.parent == null) continue;
                        if (obj.line.parent.parent.parent == null) continue;
                        if (zhenlie_list.Contains(obj.line.parent.parent.parent) == false)
                        {
                            zhenlie_list.Add(obj.line.parent.parent.parent);
                        }
                    }
                }
            }
        }
        for (int i = 0; i < zhenlie_list.Count; i++)
        {
            var item = zhenlie_list[i];
            if (item == null) continue;
            item.SetPXHeight(v);
        }
        zhenlie_list.Clear();
        UpdateKit();
    }

    /// <summary>
    /// Sets the PX position one level lower than width and height. A closed line's own line data is
    /// set, and for open lines it is their PlaneCustomPXGroupOpenLineInfo. Selected lines of one PX
    /// can therefore be moved independently of each other.
    /// </summary>
    public override void FunActionChangePX_Pos(int v)
    {
        if (curent_choose == null) return;
        var ps_clo = new List<PlaneCustomPXCloseLineInfo>();
        var ps_open = new List<PlaneCustomPXGroupOpenLineInfo>();
        for (int i = 0; i < curent_choose.Count; i++)
        {
            var target = curent_choose[i];
            if (target != null)
            {
                if (target is CustomPXLineClose2D)
                {
                    var obj = target as CustomPXLineClose2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        // A closed line counts once even when the same line data is reached from
                        // several selected objects.
                        if (ps_clo.Contains(obj.line) == false)
                        {
                            ps_clo.Add(obj.line);
                        }                        
                    }
                }
                else if (target is CustomPXLineOpen2D)
                {
                    var obj = target as CustomPXLineOpen2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        if (obj.line.parent == null) continue;
                        if (ps_open.Contains(obj.line.parent) == false)
                        {
                            ps_open.Add(obj.line.parent);
                        }
                    }
                }
            }
        }
        // All closed lines are updated first, then all open groups, each exactly once, and the kit
        // is refreshed a single time at the end.
        for (int i = 0; i < ps_clo.Count; i++)
        {
            var p = ps_clo[i];
            if (p == null) continue;
            p.SetPXPos(v);
        }
        for (int i = 0; i < ps_open.Count; i++)
        {
            var p = ps_open[i];
            if (p == null) continue;
            p.SetPXPos(v);
        }
        ps_clo.Clear();
        ps_open.Clear();
        UpdateKit();
    }

    /// <summary>
    /// Reverses the PX direction, collecting targets at the same levels as FunActionChangePX_Pos.
    /// Each distinct closed line or open group receives the flag b once, and the kit is rebuilt
    /// once.
    /// </summary>
    public override void FunActionChangePX_Dir(bool b)
    {
        if (curent_choose == null) return;

        var ps_clo = new List<PlaneCustomPXCloseLineInfo>();
        var ps_open = new List<PlaneCustomPXGroupOpenLineInfo>();
        for (int i = 0; i < curent_choose.Count; i++)
        {
            var target = curent_choose[i];
            if (target != null)
            {
                if (target is CustomPXLineClose2D)
                {
                    var obj = target as CustomPXLineClose2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        if (ps_clo.Contains(obj.line) == false)
                        {
                            ps_clo.Add(obj.line);
                        }
                    }
                }
                else if (target is CustomPXLineOpen2D)
                {
                    var obj = target as CustomPXLineOpen2D;
                    if (obj != null)
                    {
                        if (obj.line == null) continue;
                        if (obj.line.parent == null) continue;
                        if (ps_open.Contains(obj.line.parent) == false)
                        {
                            ps_open.Add(obj.line.parent);
                        }
                    }
                }
            }
        }
        for (int i = 0; i < ps_clo.Count; i++)
        {
            var p = ps_clo[i];
            if (p == null) continue;
            p.ChangePXReverse(b);
        }
        for (int i = 0; i < ps_open.Count; i++)
        {
            var p = ps_open[i];
            if (p == null) continue;

            p.ChangePXReverse(b);
        }
        ps_clo.Clear();
        ps_open.Clear();
        UpdateKit();
    }

    /// <summary>
    /// pos : 1 上 2 下 3 左 4 右
    /// </summary>
    public override void FunActionChangeSizeJgg(int v, byte pos)
    {
        if (parent == null) return;
        if (parent.kit == null) return;
        if (parent.kit.info == null) return;
        if (parent.kit.info.data == null) return;
        // ret stays false unless the chosen setter reports true. Only a reported change triggers
        // the JGG rebuild, and a false result leaves the objects as they are.
        bool ret = false;

        if (pos == 1) ret = parent.kit.info.data.SetJGGTop(v);
        if (pos == 2) ret =  parent.kit.info.data.SetJGGBottom(v);
        if (pos == 3) ret =  parent.kit.info.data.SetJGGLeft(v);
        if (pos == 4) ret =  parent.kit.info.data.SetJGGRight(v);
        if (ret)
        {
            OnChangeJGG();
        }
    }

    /// <summary>
    /// Rebuilds the JGG objects and notifies parent before CheckChooseState runs. The selection
    /// event fires last, with whatever curent_choose holds after that check. This path does not
    /// call UpdateKit.
    /// </summary>
    void OnChangeJGG()
    {
        InitJGGObj();
        parent?.OnChangeJGG();
        CheckChooseState();
        OnActionChooseObj?.Invoke(curent_choose);
    }
    /// <summary>
    /// Rotates the selection only while the controller is active. The first selected object decides
    /// the branch.
    /// </summary>
    public override void CtrlChooseRotate()
    {
        if (b_active == false) return;
        if (parent == null) return;
        if (curent_choose == null || curent_choose.Count == 0) return;
        var t = curent_choose[0];
        if (t == null) return;

        if (t is CustomArea2D)
        {
            var array = ChooseToPlaneMesh();
            // An empty mesh list returns before the refresh, so nothing is rebuilt.
            if (array.Count == 0) return;
            for (int i = 0; i < array.Count; i++)
            {
                var mesh = array[i];
                if (mesh == null) continue;
                // Each mesh steps its rotation with AddValueRotate, which takes no amount from
                // this method.
                mesh.AddValueRotate();
            }
        }
        else if (t is PlateHoleZhenLieItem2D)
        {
            var array = ChooseToListObj<PlateHoleZhenLieItem2D>();
            if (array.Count == 0) return;
            for (int i = 0; i < array.Count; i++)
            {
                if (array[i] == null) continue;
                array[i].Rotate();
            }
        }
        // Any other first-object type rotates nothing, yet still reaches this refresh and
        // OnChange. This path uses RefreshKit rather than UpdateKit.
        parent.RefreshKit();
        parent.OnChange();
    }

    /// <summary>
    /// Mirrors the whole selection as one block about the vertical centre line of its combined
    /// bounds, so pieces keep their relative layout. The first selected object decides which kind
    /// is mirrored.
    /// </summary>
    public override void CtrlChooseMirrorX()
    {
        if (b_active == false) return;
        if (parent == null || parent.kit == null || parent.kit.info == null) return;
        if (curent_choose == null || curent_choose.Count == 0) return;

        if (curent_choose[0] is CustomArea2D)
        {
            var meshes = ChooseToListMesh<CustomCloseLineAreaMesh>();
            var pts = new List<Vector2>();
            for (int i = 0; i < meshes.Count; i++)
            {
                var mesh = meshes[i];
                if (mesh == null) continue;
                var list = mesh.template_outs;
                // Outline points of every selected mesh are pooled so that the axis spans the
                // whole selection rather than each mesh.
                if (list != null) pts.AddRange(list);
            }
            var min_x = GeometryHelper.GetMinX(pts);
            var max_x = GeometryHelper.GetMaxX(pts);
            // Worked example: min_x 100 and max_x 300 give an axis of 200. For min_x 100 and max_x
            // 301, the midpoint 200.5 rounds to the nearest even integer under Mathf.RoundToInt,
            // so the axis is again 200.
            var axis = Mathf.RoundToInt((min_x + max_x) * 0.5f);
            for (int i = 0; i < meshes.Count; i++)
            {
                var mesh = meshes[i];
                if (mesh == null) continue;
                mesh.MirrorX(axis);
            }
            parent.RefreshKit();
            parent.OnChange();
        }
        else if (curent_choose[0] is CustomPXLineClose2D)
        {
            var pss = new List<List<Vector2>>();

            for (int i = 0; i < curent_choose.Count; i++)
            {
                // The as cast skips selected objects that are not closed PX lines, so in a mixed
                // selection only entries of the first entry's kind take part.
                var back = curent_choose[i] as CustomPXLineClose2D;
                if (back == null) continue;
                if (back.line == null) continue;
                if (back.line.template_paths2 == null) continue;
                // Paths from every selected closed line feed the bounds, even when several lines
                // belong to the same PX.
                pss.AddRange(back.line.template_paths2);
            }
            var min_x = GeometryHelper.GetMinX(pss);
            var max_x = GeometryHelper.GetMaxX(pss);
            var axis = Mathf.RoundToInt((min_x + max_x) * 0.5f);

            var mirrored = new List<PlaneCustomPXInfo>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                var back = curent_choose[i] as CustomPXLineClose2D;
                if (back == null) continue;
                if (back.line == null) continue;
                if (back.line.parent == null) continue;
                // The mirror is applied at the PlaneCustomPXInfo level, once per owner. Mirroring
                // a shared owner twice would flip it back.
                if (mirrored.Contains(back.line.parent)) continue;
                mirrored.Add(back.line.parent);
                back.line.parent.MirrorX(axis);
            }
            UpdateKit();
        }
        else if (curent_choose[0] is CustomPXLineOpen2D)
        {
            // gos collects the distinct open-line groups, which supply the bounds. zls collects
            // their distinct PlaneCustomPXInfo owners, which are the objects actually mirrored.
            var gos = new List<PlaneCustomPXOpenLineInfo>();
            var zls = new List<PlaneCustomPXInfo>();

            for (int i = 0; i < curent_choose.Count; i++)
            {
                var back = curent_choose[i] as CustomPXLineOpen2D;
                if (back == null) continue;
                if (back.line == null) continue;
                if (back.line.parent == null) continue;
                if (back.line.parent.parent == null) continue;
                if (gos.Contains(back.line.parent.parent) == false)
                {
                    gos.Add(back.line.parent.parent);
                    // An owner is added only while a new group is being recorded. The Contains
                    // check stops a second group under the same owner from adding it twice.
                    if (back.line.parent.parent.parent != null && zls.Contains(back.line.parent.parent.parent) == false)
                    {
                        zls.Add(back.line.parent.parent.parent);
                    }
                }
            }

            var pss = new List<List<Vector2>>();
            for (int i = 0; i < gos.Count; i++)
            {
                if (gos[i] == null) continue;
                if (gos[i].template_paths2 == null) continue;
                pss.AddRange(gos[i].template_paths2);
            }

            var min_x = GeometryHelper.GetMinX(pss);
            var max_x = GeometryHelper.GetMaxX(pss);
            var axis = Mathf.RoundToInt((min_x + max_x) * 0.5f);
            for (int i = 0; i < zls.Count; i++)
            {
                if (zls[i] == null) continue;
                zls[i].MirrorX(axis);
            }
            // Both PX branches rebuild through UpdateKit, while the area and sub-plane branches
            // use parent.RefreshKit.
            UpdateKit();
        }

        else if (curent_choose[0] is CustomSubPlane2D)
        {
            // No axis is computed for sub-planes. Their PlaneInfo objects are gathered, skipping
            // any with a null link, and handed to parent.kit.info.MirrorXSubPlanes.
            var list = ChooseToListObj<CustomSubPlane2D>();
            var lists = new List<PlaneInfo>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && list[i].mng != null && list[i].mng.info != null)
                {
                    lists.Add(list[i].mng.info);
                }
            }
            parent.kit.info.MirrorXSubPlanes(lists);
            parent.RefreshKit();
            parent.OnChange();
        }
    }
}
