/*
 * Runs the plane editor's whole-selection commands: new plane, clear, mirror on X or Y, and
 * copying one selected element's shape or settings onto the others. Each command looks at the type
 * of the first selected object and reads the whole list as that type. Objects of any other type
 * drop out through `as` casts. The command then collects the distinct kits or meshes that own the
 * selection, changes them and re-initialises them. It finishes with OnChangeData, passing true
 * when whole managers changed and false when only part of the plane did. An empty selection
 * usually makes Clear and Mirror act on the managers in `mngs` as a whole.
 */
using Data;
using Data.Common;
using Data.House.Client;
using GLDraw;
using System.Collections.Generic;
using System.Linq;
using Tool;
using UnityEngine;

public partial class PlaneEditorControlMng : EditorControlMng
{
    /// <summary>
    /// Collects the distinct kits behind the selected 3D objects and calls InitKit once for each of
    /// them. Only the first element's type picks the branch. If that type is none of the three
    /// handled here, nothing is initialised.
    /// </summary>
    private void InitKits(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0) return;
        var frist = target[0];
        List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
        if (frist is GLDrawObj3DHouseMesh)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var ele = target[i] as GLDrawObj3DHouseMesh;
                if (ele != null)
                {
                    var v = ele.GetKit();
                    // The Contains check removes duplicates. For example, three selected meshes of
                    // one kit lead to a single InitKit call.
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj3DHouseHQB)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var ele = target[i] as GLDrawObj3DHouseHQB;
                if (ele != null)
                {
                    var v = ele.GetKit();
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj3DHouseKit)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var ele = target[i] as GLDrawObj3DHouseKit;
                if (ele != null)
                {
                    if (ele.mng != null)
                    {
                        // The kit that mng belongs to is preferred. If it has none, mng itself is
                        // used, so a nested kit resolves to its owner when one exists.
                        var kit = ele.mng.GetBelong<NewPlaneMeshKit>();
                        if (kit == null) kit = ele.mng;
                        if (kit != null && !kits.Contains(kit)) kits.Add(kit);
                    }
                }
            }
        }

        // Initialisation waits until collection is done, so each kit is rebuilt once however many
        // selected objects point at it.
        for (int i = 0; i < kits.Count; i++)
        {
            InitKit(kits[i]);
        }
    }

    /// <summary>
    /// Re-initialises the PX mesh of a single 2D object straight away. Targets of other types do
    /// nothing.
    /// </summary>
    private void InitPXs(GLDrawObj2D target)
    {
        if (target == null) return;

        var pxs = new List<NewPlaneCustomPXMesh>();
        if (target is GLDrawObj2DPlaneCloseLinePX)
        {
            var o = target as GLDrawObj2DPlaneCloseLinePX;
            if (o == null) return;
            o.GetPXMesh()?.Init();
        }
        else if (target is GLDrawObj2DPlaneOpenLinePX)
        {
            var o = target as GLDrawObj2DPlaneOpenLinePX;
            if (o == null) return;
            o.GetPXMesh()?.Init();
        }
        else if (target is GLDrawObj2DPlanePXZhenLieItem)
        {
            var o = target as GLDrawObj2DPlanePXZhenLieItem;
            if (o == null) return;
            o.target?.Init();
        }

        for (int i = 0; i < pxs.Count; i++)
        {
            pxs[i]?.Init();
        }
    }
    /// <summary>
    /// Same as the single-object overload, but for a whole selection. The owning PX meshes are
    /// gathered without duplicates first, and then each one is initialised once.
    /// </summary>
    private void InitPXs(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0) return;
        var frist = target[0];
        List<NewPlaneCustomPXMesh> pxs = new List<NewPlaneCustomPXMesh>();
        if (frist is GLDrawObj2DPlaneCloseLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlaneCloseLinePX;
                if (o != null)
                {
                    var px = o.GetPXMesh();
                    if (px != null && !pxs.Contains(px)) pxs.Add(px);
                }
            }
        }
        else if (frist is GLDrawObj2DPlaneOpenLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlaneOpenLinePX;
                if (o != null)
                {
                    var px = o.GetPXMesh();
                    if (px != null && !pxs.Contains(px)) pxs.Add(px);
                }
            }
        }
        else if (frist is GLDrawObj2DPlanePXZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlanePXZhenLieItem;
                if (o != null)
                {
                    var px = o.target;
                    if (px != null && !pxs.Contains(px)) pxs.Add(px);
                }
            }
        }
        else if (frist is GLDrawObj2DPlanePointPX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlanePointPX;
                if (o != null)
                {
                    // A PX point can belong to several lines. The nearest NewPlaneCustomPXMesh
                    // above each line is collected. For example, a corner shared by two lines of
                    // the same mesh gives one entry.
                    var lines = o.lines;
                    if (lines != null)
                    {
                        for (int j = 0; j < lines.Count; j++)
                        {
                            var line = lines[j];
                            if (line == null) continue;
                            var px = line.FindMngByParents<NewPlaneCustomPXMesh>();
                            if (px != null && !pxs.Contains(px)) pxs.Add(px);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < pxs.Count; i++)
        {
            pxs[i]?.Init();
        }
    }
    /// <summary>
    /// Re-initialises each mesh in list order and skips null entries. A null or empty list does
    /// nothing.
    /// </summary>
    private void InitMesh<T>(List<T> target) where T : NewCustomMesh
    {
        if (target == null || target.Count == 0) return;
        for (int i = 0; i < target.Count; i++)
        {
            target[i]?.Init();
        }
    }

    /// <summary>
    /// Opens the size dialog and, on confirm, replaces the first plane's data with a w by h
    /// rectangle. Nothing happens if there is no first plane or it has no data.
    /// </summary>
    public void FunActionCmd_New()
    {
        if (data == null || data.planes == null || data.planes.Count == 0) return;
        var s = data.planes[0];
        if (s == null || s.data == null) return;
        // The callbacks run later, when the view has opened and when the user answers. The guard
        // checks above are not repeated at that point.
        UIMgr.Instance.Open("CustomSizeView", false, obj1 =>
        {
            var view = obj1.GetComponent<CustomSizeView>();
            view.Init((b, w, h, type) =>
            {
                UIMgr.Instance.Close("CustomSizeView");
                // If b is false, the dialog is closed and the plane is left unchanged.
                if (b)
                {
                    // The old data is cleared before the new outline is assigned, so nothing from
                    // the previous plane survives.
                    s.data.Clear();
                    // The corners go in order around the rectangle, starting at the origin. For
                    // example, w=4000 and h=2800 give (0,0), (4000,0), (4000,2800), (0,2800).
                    var list = new List<Vector2>();
                    list.Add(new Vector2(0, 0));
                    list.Add(new Vector2(w, 0));
                    list.Add(new Vector2(w, h));
                    list.Add(new Vector2(0, h));
                    s.pol = FPoint2.Conversion(list);
                    OnChangeData(true, true);

                    // The editor stays in the animation state until the AnimationFuWei callback
                    // sets it back to free. That callback is the only place here that does so.
                    SetEditorState(EditorState.animation);
                    curent_control?.AnimationFuWei(() =>
                    {
                        SetEditorState(EditorState.free);
                    }, true);
                }
            }, 4000, 2800, false);
        });
    }
    /// <summary>
    /// Clears the kits behind the selected 2D objects and rebuilds them. With no selection, every
    /// manager is cleared and a full change is reported.
    /// </summary>
    public void FunActionCmd_Clear(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (mngs == null) return;
            for (int i = 0; i < mngs.Count; i++)
            {
                if (mngs[i] != null) mngs[i].Clear();
            }
            OnChangeData(true);
            return;
        }
        var frist = target[0];
        List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
        // Each element type reaches its kit in its own way: IGetKit, GetKit, a kit field, a parent
        // search or mng. All of them feed one list with no duplicates.
        if (frist is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlaneAre;
                if (o != null)
                {
                    var v = o.IGetKit();
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj2DPlaneCloseLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlaneCloseLinePX;
                if (o != null)
                {
                    var v = o.IGetKit();
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj2DPlaneOpenLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlaneOpenLinePX;
                if (o != null)
                {
                    var v = o.IGetKit();
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlaneLineCut;
                if (o != null)
                {
                    var v = o.GetKit();
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj2DPlanePointCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlanePointCut;
                if (o != null)
                {
                    var v = o.kit;
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj2DPlanePointPX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlanePointPX;
                if (o != null)
                {
                    var v = o.kit;
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj2DPlaneAreaZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlaneAreaZhenLieItem;
                if (o != null)
                {
                    var v = o.GetKit();
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj2DPlanePXZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlanePXZhenLieItem;
                if (o != null)
                {
                    // An array item reaches its kit by walking up from the PX mesh it targets. A
                    // null target gives a null kit, which is skipped.
                    var v = o.target?.FindMngByParents<NewPlaneMeshKit>();
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj2DPlaneSub)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlaneSub;
                if (o != null)
                {
                    var v = o.mng;
                    if (v != null && !kits.Contains(v)) kits.Add(v); 
                }
            }
        }
        // If no kit was found, the method returns before OnChangeData, so no change is reported.
        if (kits.Count == 0) return;
        for (int i = 0; i < kits.Count; i++)
        {
            // Clear runs before Init so that each kit is rebuilt from an emptied state. Both calls
            // are skipped for a null entry.
            kits[i]?.Clear();
            kits[i]?.Init();
        }

        // Only part of the plane changed, so false is passed here, unlike the true used for a full
        // clear.
        OnChangeData(false);
    }
    /// <summary>
    /// The 3D version of Clear. Kits are found from the selected house meshes, HQB objects or kit
    /// objects, and then each one is cleared and rebuilt.
    /// </summary>
    public void FunActionCmd_Clear(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (mngs == null) return;
            for (int i = 0; i < mngs.Count; i++)
            {
                if (mngs[i] != null) mngs[i].Clear();
            }
            OnChangeData(true);
            return;
        }
        var frist = target[0];
        List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
        if (frist is GLDrawObj3DHouseMesh)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj3DHouseMesh;
                if (o != null && o.mesh != null)
                {
                    var v = o.mesh.FindBelongPlaneMeshKitByParents(false);
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj3DHouseHQB)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj3DHouseHQB;
                if (o != null && o.belong != null)
                {
                    var v = o.belong.FindBelongPlaneMeshKitByParents(false);
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        else if (frist is GLDrawObj3DHouseKit)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj3DHouseKit;
                if (o != null)
                {
                    var v = o.mng;
                    if (v != null && !kits.Contains(v)) kits.Add(v);
                }
            }
        }
        // The list is passed by reference to be pruned before anything is cleared. The empty check
        // below sees the pruned list.
        NewPlaneMeshKit.CheckRemoveChildsKits(ref kits);
        if (kits.Count == 0) return;
        for (int i = 0; i < kits.Count; i++)
        {
            kits[i]?.Clear();
            // A kit that lies under a NewCeilingPlaneMng is rebuilt by initialising that ceiling
            // manager instead of the kit. Several kits under one manager each trigger that
            // manager's Init.
            var pmng = kits[i]?.FindMngByParents<NewCeilingPlaneMng>();
            if(pmng != null)
            {
                pmng.Init();
            }
            else
            {
                kits[i]?.Init();
            }
        }

        OnChangeData(false);
    }
    /// <summary>
    /// Mirrors each kit's group of elements about that group's own vertical axis. The axis is the
    /// rounded middle of the group's x range. The method returns true whenever the dictionary is
    /// not empty, even if every group was skipped.
    /// </summary>
    private static bool FunActionCmd_MirrorX<T>(Dictionary<NewPlaneMeshKit, List<T>> dic) where T : IGLMirrorRoate
    {
        if (dic == null) return false;
        if (dic == null || dic.Count == 0) return false;
        foreach (var item in dic)
        {
            var eles = item.Value;
            if (eles == null || eles.Count == 0) continue;
            var datas = new List<Vector2>();
            for (int i = 0; i < eles.Count; i++)
            {
                var ele = eles[i];
                if (ele != null) ele.IAddPoints(ref datas);
            }
            // The axis comes from all points of the group together, so the elements flip as one
            // block and keep their places relative to each other. For example, x from 100 to 351
            // gives 225.5, which Mathf.RoundToInt turns into 226.
            float min = datas.Min(v => v.x), max = datas.Max(v => v.x);
            int dir = Mathf.RoundToInt((min + max) * 0.5f);
            for (int i = 0; i < eles.Count; i++)
            {
                var ele = eles[i];
                if (ele != null) ele.IMirrorX(dir);
            }
        }
        return true;
    }
    /// <summary>
    /// Mirrors the selected 2D objects on X. With no selection, the first manager is mirrored as a
    /// whole, but only when CheckIsSinge passes.
    /// </summary>
    public void FunActionCmd_MirrorX(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (!CheckIsSinge()) return;
            var mng = mngs?[0];
            if (mng == null) return;

            mng.MirrorX();
            OnChangeData(true);

            return;
        }
        var frist = target[0];
        // After mirroring, areas rebuild their kits, PX lines rebuild their PX meshes and
        // sub-planes rebuild their own mng. A first element of any other type does nothing.
        if (frist is GLDrawObj2DPlaneAre)
        {
            var dic = GetObjDic<GLDrawObj2DPlaneAre>(target);
            if (dic == null || dic.Count == 0) return;
            if (!FunActionCmd_MirrorX(dic)) return;
            InitKits(target);
            OnChangeData(false);
        }
        else if (frist is GLDrawObj2DPlaneCloseLinePX)
        {
            var dic = GetObjDic<GLDrawObj2DPlaneCloseLinePX>(target);
            if (dic == null || dic.Count == 0) return;
            if (!FunActionCmd_MirrorX(dic)) return;
            InitPXs(target);
            OnChangeData(false);
        }
        else if (frist is GLDrawObj2DPlaneOpenLinePX)
        {
            var dic = GetObjDic<GLDrawObj2DPlaneOpenLinePX>(target);
            if (dic == null || dic.Count == 0) return;
            if (!FunActionCmd_MirrorX(dic)) return;
            InitPXs(target);
            OnChangeData(false);
        }
        else if (frist is GLDrawObj2DPlaneSub)
        {
            var dic = GetObjDic<GLDrawObj2DPlaneSub>(target);
            if (dic == null || dic.Count == 0) return;
            if (!FunActionCmd_MirrorX(dic)) return;
            // Re-initialisation walks the whole selection, not the dictionary. A sub-plane whose
            // mng is set is therefore initialised even if GetObjDic left it out.
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlaneSub;
                if (o != null && o.mng != null)
                {
                    o.mng.Init();
                }
            }
            OnChangeData(false);
        }
    }
    /// <summary>
    /// Mirrors selected 3D kit objects on X through each kit's own MirrorX, followed by Init. Other
    /// 3D types do nothing.
    /// </summary>
    public void FunActionCmd_MirrorX(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (!CheckIsSinge()) return;
            var mng = mngs?[0];
            if (mng == null) return;

            mng.MirrorX();
            OnChangeData(true);

            return;
        }
        if (target == null) return;
        if (target[0] is GLDrawObj3DHouseKit)
        {
            bool exe = false;
            // Managers are not deduplicated here, so every selected kit object makes its own
            // MirrorX and Init calls. exe makes sure a change is reported only when at least one
            // call happened.
            for (int i = 0; i < target.Count; i++)
            {
                var ele = target[i] as GLDrawObj3DHouseKit;
                if (ele != null && ele.mng != null)
                {
                    ele.mng.MirrorX();
                    ele.mng.Init();
                    exe = true;
                }
            }
            if (exe)
            {
                OnChangeData(false);
            }
        }
    }
    /// <summary>
    /// The same as the X version, but on the y range and calling IMirrorY. For example, y from 0 to
    /// 2800 gives the axis 1400.
    /// </summary>
    private static bool FunActionCmd_MirrorY<T>(Dictionary<NewPlaneMeshKit, List<T>> dic) where T : IGLMirrorRoate
    {
        if (dic == null) return false;
        if (dic == null || dic.Count == 0) return false;
        foreach (var item in dic)
        {
            var eles = item.Value;
            if (eles == null || eles.Count == 0) continue;
            var datas = new List<Vector2>();
            for (int i = 0; i < eles.Count; i++)
            {
                var ele = eles[i];
                if (ele != null) ele.IAddPoints(ref datas);
            }
            float min = datas.Min(v => v.y), max = datas.Max(v => v.y);
            int dir = Mathf.RoundToInt((min + max) * 0.5f);
            for (int i = 0; i < eles.Count; i++)
            {
                var ele = eles[i];
                if (ele != null) ele.IMirrorY(dir);
            }
        }
        return true;
    }
    /// <summary>
    /// Mirrors the selected 2D objects on Y. The branching and rebuild steps match the X version.
    /// </summary>
    public void FunActionCmd_MirrorY(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (!CheckIsSinge()) return;
            var mng = mngs?[0];
            if (mng == null) return;

            mng.MirrorY();
            OnChangeData(true);

            return;
        }
        var frist = target[0];
        if (frist is GLDrawObj2DPlaneAre)
        {
            var dic = GetObjDic<GLDrawObj2DPlaneAre>(target);
            if (dic == null || dic.Count == 0) return;
            if (!FunActionCmd_MirrorY(dic)) return;
            InitKits(target);
            OnChangeData(false);
        }
        else if (frist is GLDrawObj2DPlaneCloseLinePX)
        {
            var dic = GetObjDic<GLDrawObj2DPlaneCloseLinePX>(target);
            if (dic == null || dic.Count == 0) return;
            if (!FunActionCmd_MirrorY(dic)) return;
            InitPXs(target);
            OnChangeData(false);
        }
        else if (frist is GLDrawObj2DPlaneOpenLinePX)
        {
            var dic = GetObjDic<GLDrawObj2DPlaneOpenLinePX>(target);
            if (dic == null || dic.Count == 0) return;
            if (!FunActionCmd_MirrorY(dic)) return;
            InitPXs(target);
            OnChangeData(false);
        }
        else if (frist is GLDrawObj2DPlaneSub)
        {
            var dic = GetObjDic<GLDrawObj2DPlaneSub>(target);
            if (dic == null || dic.Count == 0) return;
            if (!FunActionCmd_MirrorY(dic)) return;
            for (int i = 0; i < target.Count; i++)
            {
                var o = target[i] as GLDrawObj2DPlaneSub;
                if (o != null && o.mng != null)
                {
                    o.mng.Init();
                }
            }
            OnChangeData(false);
        }
    }
    /// <summary>
    /// Mirrors selected 3D kit objects on Y, one call per object, and reports a change only if at
    /// least one was mirrored.
    /// </summary>
    public void FunActionCmd_MirrorY(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (!CheckIsSinge()) return;
            var mng = mngs?[0];
            if (mng == null) return;

            mng.MirrorY();
            OnChangeData(true);

            return;
        }
        if (target == null) return;
        if (target[0] is GLDrawObj3DHouseKit)
        { 
            bool exe = false;
            for (int i = 0; i < target.Count; i++)
            {
                var ele = target[i] as GLDrawObj3DHouseKit;
                if (ele != null && ele.mng != null)
                {
                    ele.mng.MirrorY();
                    ele.mng.Init();
                    exe = true;
                }
            }
            if (exe)
            {
                OnChangeData(false);
            }
        }
    }
    /// <summary>
    /// Copies from the first selected object to every other selected object of the same type. At
    /// least two objects are needed.
    /// </summary>
    public void FunActionCmd_TongKuan(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count < 2) return;
        var frist = target[0];
        if (frist is GLDrawObj2DPlaneAre)
        {
            // The first area is the source. A source without mng stops the whole command.
            var obj = frist as GLDrawObj2DPlaneAre;
            if (obj == null || obj.mng == null) return;
            for (int i = 1; i < target.Count; i++)
            {
                var ele = target[i] as GLDrawObj2DPlaneAre;
                if (ele != null && ele.mng != null)
                {
                    // A receiver whose mng is null is skipped.
                    ele.mng.TongKuan(obj.mng);
                    ele.mng.Init();
                }
            }
            OnChangeData(false);
        }
        else if (frist is GLDrawObj2DPlaneLineCut)
        {
            var obj = frist as GLDrawObj2DPlaneLineCut;
            if (obj == null || obj.data == null) return;
            // A null round on the source clears round on each receiver. Otherwise each receiver
            // gets the result of its own Copy.CopyData call instead of the source reference.
            var round = obj.data.round;
            for (int i = 1; i < target.Count; i++)
            {
                var ele = target[i] as GLDrawObj2DPlaneLineCut;
                if (ele != null && ele.data != null)
                {
                    if (round == null)
                    {
                        ele.data.round = null;
                    }
                    else
                    {
                        ele.data.round = Copy.CopyData(round);
                    }
                }
            }
            InitKits(target);
            OnChangeData(false);
        }
        else if (frist is GLDrawObj2DPlaneSub)
        {
            // The sub-plane kits are pruned by the two checks below before a source is chosen.
            // kits[0] is the first kit left after pruning, which may not be the first selected
            // object.
            var kits = new List<NewPlaneMeshKit>();
            for (int i = 0; i < target.Count; i++)
            {
                var ele = target[i] as GLDrawObj2DPlaneSub;
                if (ele != null && ele.mng != null) kits.Add(ele.mng);
            }
            NewPlaneMeshKit.CheckRemoveNoRect(ref kits);
            NewPlaneMeshKit.CheckRemoveChildsKits(ref kits);
            if (kits == null || kits.Count <= 1) return;
            NewPlaneMeshKit insert = kits[0];
            if (insert == null) return;
            var idata = insert.GetDataRef<CPlane>();
            var sels = insert.GetTemplateOuts2();
            // Nothing changes unless the source has CPlane data and at least three template
            // outline entries.
            if (idata == null || sels == null || sels.Count < 3) return;
            for (int i = 1; i < kits.Count; i++)
            {
                var ele = kits[i];
                if (ele == null) continue;
                // Each other kit takes the source's data and outline and is then rebuilt.
                ele.Replace(idata, sels);
                ele.Init();
            }
            OnChangeData(false);
        }
    }
    /// <summary>
    /// The selected elements of type T that can be mirrored or rotated, grouped by their kit.
    /// Elements without a kit are left out.
    /// </summary>
    private static Dictionary<NewPlaneMeshKit, List<T>> GetObjDic<T>(List<GLDrawObj2D> target) where T : class, IGLMirrorRoate
    {
        // A null selection returns an empty dictionary, never null, so callers only need to check
        // the count.
        var dic = new Dictionary<NewPlaneMeshKit, List<T>>();
        if (target == null) return dic;
        for (int i = 0; i < target.Count; i++)
        {
            var ele = target[i] as T;
            // Objects of other types, and objects whose ICheckCanMirrorRotate returns false, are
            // left out.
            if (ele == null || !ele.ICheckCanMirrorRotate()) continue;
            var kit = ele.IGetKit();
            if (kit == null) continue;
            // Elements keep their selection order within each kit's list.
            if (!dic.ContainsKey(kit)) dic.Add(kit, new List<T>());
            dic[kit].Add(ele);
        }
        return dic;
    }
}
