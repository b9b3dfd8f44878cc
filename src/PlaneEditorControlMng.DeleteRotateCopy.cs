/*
 * Carries out editor commands on the current 2D or 3D selection: delete, rotate, copy, fill along
 * lie or hang lines, and JunFenH. Each public command looks only at target[0] to pick a branch, so
 * a mixed list is handled by its first item's type, and items of other types become null at the
 * `as` cast and are skipped. Most branches change the affected managers or kits, then call
 * InitKits, InitPXs or a manager's Init, and only then call OnChangeData, so the notification
 * follows the rebuild. Copy hands the new data objects to a callback after that notification.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using Data.Common;
using GLDraw;
using Data.House.Client;

public partial class PlaneEditorControlMng : EditorControlMng
{
    /// <summary>
    /// Deletes the selected 2D objects. Cut lines are handed to their kit in batches, and every
    /// other supported type deletes itself one object at a time.
    /// </summary>
    public void FunActionCmd_Delete(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        GLDrawObj2D gl = target[0];

        if (gl is GLDraw.GLDrawObj2DPlaneLineCut)
        {
            // Groups the selected cut lines by owning kit so that each kit gets one DeleteLine
            // call with all of its lines. For example, three lines on kit A and one on kit B give
            // two calls, with lists of three and one.
            Dictionary<NewPlaneMeshKit, List<NewCustomCutLineMng>> dic = new Dictionary<NewPlaneMeshKit, List<NewCustomCutLineMng>>();
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DPlaneLineCut gc = target[i] as GLDrawObj2DPlaneLineCut;
                    // A cut line without a manager, or whose kit is null, is left out of the
                    // grouping and so is not deleted.
                    if (gc != null && gc.mng != null)
                    {
                        NewPlaneMeshKit kit = gc.GetKit();
                        if (kit != null)
                        {
                            if (dic.ContainsKey(kit))
                            {
                                dic[kit].Add(gc.mng);
                            }
                            else
                            {
                                dic.Add(kit, new List<NewCustomCutLineMng>() { gc.mng });
                            }
                        }
                    }
                }
            }
            // If no selected line resolved to a kit, nothing has been removed yet, so the rebuild
            // and change notification are skipped.
            if (dic.Count == 0)
            {
                return;
            }
            foreach (KeyValuePair<NewPlaneMeshKit, List<NewCustomCutLineMng>> item in dic)
            {
                if (item.Key != null && item.Value != null && item.Value.Count != 0)
                {
                    item.Key.DeleteLine(item.Value);
                }
            }
            // Runs only after every kit's DeleteLine call, so the rebuild sees the final set of
            // lines.
            InitKits(target);
            OnChangeData(false, false);
        }
        else if (gl is GLDraw.GLDrawObj2DPlaneAre)
        {
            // Deletes each selected area one by one. Unlike the cut-line branch, the rebuild and
            // notification below run even if no element survived the cast.
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DPlaneAre gc = target[i] as GLDrawObj2DPlaneAre;
                    if (gc != null)
                    {
                        gc.Delete();
                    }
                }
            }
            InitKits(target);
            OnChangeData(false, false);
        }
        else if (gl is GLDraw.GLDrawObj2DPlaneCloseLinePX)
        {
            // Same per-object deletion as the area branch, applied to closed pattern lines.
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DPlaneCloseLinePX gc = target[i] as GLDrawObj2DPlaneCloseLinePX;
                    if (gc != null)
                    {
                        gc.Delete();
                    }
                }
            }
            InitKits(target);
            OnChangeData(false, false);
        }
        else if (gl is GLDraw.GLDrawObj2DPlaneOpenLinePX)
        {
            // Same per-object deletion, applied to open pattern lines.
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DPlaneOpenLinePX gc = target[i] as GLDrawObj2DPlaneOpenLinePX;
                    if (gc != null)
                    {
                        gc.Delete();
                    }
                }
            }
            InitKits(target);
            OnChangeData(false, false);
        }
        else if (gl is GLDraw.GLDrawObj2DPlaneSub)
        {
            // Same per-object deletion, applied to sub objects.
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DPlaneSub gc = target[i] as GLDrawObj2DPlaneSub;
                    if (gc != null)
                    {
                        gc.Delete();
                    }
                }
            }
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Deletes the selected 3D objects; target[0] again picks the branch.
    /// </summary>
    public void FunActionCmd_Delete(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        GLDrawObj3D gl = target[0];

        // House meshes and HQB objects delete themselves one by one, and the kits are rebuilt
        // afterwards even if nothing matched.
        if (gl is GLDraw.GLDrawObj3DHouseMesh)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj3DHouseMesh gc = target[i] as GLDrawObj3DHouseMesh;
                    if (gc != null)
                    {
                        gc.Delete();
                    }
                }
            }
            InitKits(target);
            OnChangeData(false, false);
        }
        else if (gl is GLDraw.GLDrawObj3DHouseHQB)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj3DHouseHQB gc = target[i] as GLDrawObj3DHouseHQB;
                    if (gc != null)
                    {
                        gc.Delete();
                    }
                }
            }
            InitKits(target);
            OnChangeData(false, false);
        }
        else if (target[0] is GLDraw.GLDrawObj3DHouseKit)
        {
            // In the kit branch, the rebuild and notification happen only if at least one kit
            // manager was actually deleted, which changed records.
            bool changed = false;
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseKit gc = target[i] as GLDrawObj3DHouseKit;
                if (gc != null && gc.mng != null)
                {
                    gc.mng.Delete();
                    changed = true;
                }
            }
            if (changed)
            {
                InitKits(target);
                OnChangeData(false, false);
            }
        }
    }

    #region 旋转
    /// <summary>
    /// Rotates each kit's group of objects as one unit. It gathers every point of the group through
    /// IAddPoints, takes the centre of their bounding box, and rotates each object about that
    /// shared centre. For example, points spanning x 0 to 100 and y 10 to 30 give the centre (50,
    /// 20). It returns true whenever the dictionary is non-empty, even if every list was skipped.
    /// </summary>
    private static bool FunActionCmd_Rotate<T>(Dictionary<NewPlaneMeshKit, List<T>> dic) where T : GLDraw.IGLMirrorRoate
    {
        if (dic == null || dic.Count == 0)
        {
            return false;
        }
        foreach (KeyValuePair<NewPlaneMeshKit, List<T>> item in dic)
        {
            List<T> values = item.Value;
            if (values == null || values.Count == 0)
            {
                continue;
            }
            // A fresh point list per kit keeps groups on different kits from sharing a centre.
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < values.Count; i++)
            {
                T obj = values[i];
                if (obj != null)
                {
                    obj.IAddPoints(ref points);
                }
            }
            float minx = GeometryHelper.GetMinX(points);
            float maxx = GeometryHelper.GetMaxX(points);
            float miny = GeometryHelper.GetMinY(points);
            float maxy = GeometryHelper.GetMaxY(points);
            // Mathf.RoundToInt snaps the centre to whole units. Halfway values go to the even
            // integer, so 50.5 becomes 50.
            int cx = Mathf.RoundToInt((minx + maxx) * 0.5f);
            int cy = Mathf.RoundToInt((miny + maxy) * 0.5f);
            Vector2 center = new Vector2(cx, cy);
            // The centre is fixed before any object moves, so the rotation of earlier objects
            // cannot shift the pivot used for later ones.
            for (int i = 0; i < values.Count; i++)
            {
                T obj = values[i];
                if (obj != null)
                {
                    obj.IRotate(center);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Rotates the selected 2D objects. With an empty selection, it rotates the whole kit instead,
    /// but only when CheckIsSingeRect passes.
    /// </summary>
    public void FunActionCmd_Rotate(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (!CheckIsSingeRect())
            {
                return;
            }
            // A null mngs gives a null kit through `?[`, and the command then stops.
            NewPlaneMeshKit kit = mngs?[0];
            if (kit == null)
            {
                return;
            }
            // Rotate is followed by Init so the kit is rebuilt before OnChangeData reports the
            // change.
            kit.Rotate(true);
            kit.Init();
            OnChangeData(false, false);
            return;
        }

        GLDrawObj2D gl = target[0];

        if (gl is GLDraw.GLDrawObj2DPlaneAre)
        {
            // The per-kit dictionary from GetObjDic is the input the generic rotate helper
            // expects. An empty result ends the command without a notification.
            Dictionary<NewPlaneMeshKit, List<GLDrawObj2DPlaneAre>> dic = GetObjDic<GLDrawObj2DPlaneAre>(target);
            if (dic == null || dic.Count == 0)
            {
                return;
            }
            if (!FunActionCmd_Rotate<GLDrawObj2DPlaneAre>(dic))
            {
                return;
            }
            InitKits(target);
            OnChangeData(false, false);
        }
        else if (gl is GLDraw.GLDrawObj2DPlaneCloseLinePX)
        {
            Dictionary<NewPlaneMeshKit, List<GLDrawObj2DPlaneCloseLinePX>> dic = GetObjDic<GLDrawObj2DPlaneCloseLinePX>(target);
            if (dic == null || dic.Count == 0)
            {
                return;
            }
            if (!FunActionCmd_Rotate<GLDrawObj2DPlaneCloseLinePX>(dic))
            {
                return;
            }
            // Pattern lines are rebuilt with InitPXs rather than InitKits once their group has
            // rotated.
            InitPXs(target);
            OnChangeData(false, false);
        }
        else if (gl is GLDraw.GLDrawObj2DPlaneOpenLinePX)
        {
            Dictionary<NewPlaneMeshKit, List<GLDrawObj2DPlaneOpenLinePX>> dic = GetObjDic<GLDrawObj2DPlaneOpenLinePX>(target);
            if (dic == null || dic.Count == 0)
            {
                return;
            }
            if (!FunActionCmd_Rotate<GLDrawObj2DPlaneOpenLinePX>(dic))
            {
                return;
            }
            InitPXs(target);
            OnChangeData(false, false);
        }
        else if (gl is GLDraw.GLDrawObj2DPlaneSub)
        {
            Dictionary<NewPlaneMeshKit, List<GLDrawObj2DPlaneSub>> dic = GetObjDic<GLDrawObj2DPlaneSub>(target);
            if (dic == null || dic.Count == 0)
            {
                return;
            }
            if (!FunActionCmd_Rotate<GLDrawObj2DPlaneSub>(dic))
            {
                return;
            }
            // Sub objects reinitialise their own managers instead of whole kits, and only those
            // whose manager is set.
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DPlaneSub gc = target[i] as GLDrawObj2DPlaneSub;
                if (gc != null && gc.mng != null)
                {
                    gc.mng.Init();
                }
            }
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Rotates the selected 3D kits. An empty selection falls back to rotating the single kit,
    /// exactly as the 2D overload does.
    /// </summary>
    public void FunActionCmd_Rotate(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (!CheckIsSingeRect())
            {
                return;
            }
            NewPlaneMeshKit kit = mngs?[0];
            if (kit == null)
            {
                return;
            }
            kit.Rotate(true);
            kit.Init();
            OnChangeData(false, false);
            return;
        }

        // Only house kits are handled here; any other 3D type in target[0] leaves the selection
        // unchanged with no notification.
        if (target[0] is GLDraw.GLDrawObj3DHouseKit)
        {
            bool changed = false;
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseKit gc = target[i] as GLDrawObj3DHouseKit;
                if (gc != null && gc.mng != null)
                {
                    // Each kit manager is rotated and rebuilt on its own, so every selected kit
                    // turns about its own centre rather than a shared one.
                    gc.mng.Rotate(true);
                    gc.mng.Init();
                    changed = true;
                }
            }
            if (changed)
            {
                OnChangeData(false, false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Duplicates the selected 2D objects. The combined x extent of their outlines becomes a
    /// horizontal offset, so the copies land one full width to the right of the originals. For
    /// example, outlines spanning x 200 to 800 give diff (600, 0). The copies' data objects go to
    /// the callback.
    /// </summary>
    public void FunActionCmd_Copy(List<GLDrawObj2D> target, Action<List<DBase>> callback)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        GLDrawObj2D gl = target[0];

        if (gl is GLDraw.GLDrawObj2DPlaneAre)
        {
            // Only areas whose manager is a NewCustomCloseLineAreaMesh are copied, and only their
            // template outline points feed the width.
            List<NewCustomCloseLineAreaMesh> targets = new List<NewCustomCloseLineAreaMesh>();
            List<Vector2> zs = new List<Vector2>();//主件
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DPlaneAre gc = target[i] as GLDrawObj2DPlaneAre;
                if (gc != null && gc.mng != null)
                {
                    NewCustomCloseLineAreaMesh _mng = gc.mng as NewCustomCloseLineAreaMesh;
                    if (_mng == null)
                    {
                        continue;
                    }
                    targets.Add(_mng);
                    List<Vector2> tout = _mng.GetTemplateOuts2();
                    if (tout != null)
                    {
                        zs.AddRange(tout);
                    }
                }
            }
            // Returning here avoids computing extents over an empty point list.
            if (targets.Count == 0)
            {
                return;
            }
            float minx = GeometryHelper.GetMinX(zs);
            float maxx = GeometryHelper.GetMaxX(zs);
            // Only minx and maxx are needed, so the points are dropped before copying.
            zs.Clear();
            Vector2 diff = new Vector2(maxx - minx, 0);
            List<DBase> results = new List<DBase>();
            for (int i2 = 0; i2 < targets.Count; i2++)
            {
                NewCustomCloseLineAreaMesh cc = targets[i2];
                if (cc == null)
                {
                    continue;
                }
                // Each mesh copies itself shifted by diff. A null result is skipped, so the
                // callback list can be shorter than the set of copied meshes.
                CPlaneCustomCloseLineArea ca = cc.Copy(diff);
                if (ca != null)
                {
                    results.Add(ca);
                }
            }
            // The rebuild and notification come before the callback, so a callback sees the
            // already-updated editor.
            InitKits(target);
            OnChangeData(false, false);
            if (callback != null)
            {
                callback(results);
            }
        }
        else if (gl is GLDraw.GLDrawObj2DPlaneCloseLinePX)
        {
            // Closed pattern-line meshes are added to targets before their close-line manager is
            // checked. A mesh without one is still copied but adds no points to the width.
            List<NewPlaneCustomPXMesh> targets = new List<NewPlaneCustomPXMesh>();
            List<Vector2> zs = new List<Vector2>();//主件
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DPlaneCloseLinePX gc = target[i] as GLDrawObj2DPlaneCloseLinePX;
                if (gc != null && gc.mng != null)
                {
                    targets.Add(gc.mng);
                    NewPlaneCustomPXCloseLineMng _mng = gc.GetCloseLineMng();
                    if (_mng == null)
                    {
                        continue;
                    }
                    // The width comes from the paths of the template line, not from the drawn
                    // object.
                    LineClose _line = _mng.template_line;
                    if (_line != null)
                    {
                        List<Vector2> tout = _line.GetPaths();
                        if (tout != null)
                        {
                            zs.AddRange(tout);
                        }
                    }
                }
            }
            if (targets.Count == 0)
            {
                return;
            }
            float minx = GeometryHelper.GetMinX(zs);
            float maxx = GeometryHelper.GetMaxX(zs);
            zs.Clear();
            Vector2 diff = new Vector2(maxx - minx, 0);
            List<DBase> results = new List<DBase>();
            for (int i2 = 0; i2 < targets.Count; i2++)
            {
                NewPlaneCustomPXMesh cc = targets[i2];
                if (cc == null)
                {
                    continue;
                }
                CPlaneCustomPX ca = cc.Copy(diff);
                if (ca != null)
                {
                    results.Add(ca);
                }
            }
            InitKits(target);
            OnChangeData(false, false);
            if (callback != null)
            {
                callback(results);
            }
        }
        else if(gl is GLDrawObj2DPlaneOpenLinePX)
        {
            // For open pattern lines, each selected line walks up to its parent
            // NewPlaneCustomPXMesh. The width is then measured over every single open line of that
            // mesh, across all its groups, not only the selected ones.
            List<NewPlaneCustomPXMesh> targets = new List<NewPlaneCustomPXMesh>();
            List<Vector2> zs = new List<Vector2>();//主件
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DPlaneOpenLinePX gc = target[i] as GLDrawObj2DPlaneOpenLinePX;
                if (gc != null && gc.mng != null)
                {
                    NewPlaneCustomPXMesh _mesh = gc.mng.FindMngByParents<NewPlaneCustomPXMesh>();
                    if (_mesh != null && !targets.Contains(_mesh))
                    {
                        // A mesh is added only once, however many of its open lines are selected.
                        targets.Add(_mesh);
                        NewPlaneCustomPXOpenLineMng _mng = _mesh.GetLineMng() as NewPlaneCustomPXOpenLineMng;
                        if (_mng == null)
                        {
                            continue;
                        }
                        // Walks two levels: the group lines of the manager, then each group's
                        // single lines. Each single line contributes its path points.
                        List<NewPlaneCustomPXGroupOpenLineMng> lines = _mng.GetLines();
                        if (lines != null)
                        {
                            for (int i2 = 0; i2 < lines.Count; i2++)
                            {
                                NewPlaneCustomPXGroupOpenLineMng _line = lines[i2];
                                if (_line != null)
                                {
                                    List<NewPlaneCustomPXSingeOpenLineMng> lines2 = _line.GetLines();
                                    if (lines2 != null)
                                    {
                                        for (int i3 = 0; i3 < lines2.Count; i3++)
                                        {
                                            NewPlaneCustomPXSingeOpenLineMng _line2 = lines2[i3];
                                            if (_line2 != null && _line2.line != null)
                                            {
                                                List<Vector2> tout = _line2.line.GetPaths();
                                                if (tout != null)
                                                {
                                                    zs.AddRange(tout);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Copy, rebuild and callback from here on follow the same steps as the closed-line
            // branch.
            if (targets.Count == 0)
            {
                return;
            }
            float minx = GeometryHelper.GetMinX(zs);
            float maxx = GeometryHelper.GetMaxX(zs);
            zs.Clear();
            Vector2 diff = new Vector2(maxx - minx, 0);
            List<DBase> results = new List<DBase>();
            for (int i2 = 0; i2 < targets.Count; i2++)
            {
                NewPlaneCustomPXMesh cc = targets[i2];
                if (cc == null)
                {
                    continue;
                }
                CPlaneCustomPX ca = cc.Copy(diff);
                if (ca != null)
                {
                    results.Add(ca);
                }
            }
            InitKits(target);
            OnChangeData(false, false);
            if (callback != null)
            {
                callback(results);
            }
        }
        else if (gl is GLDraw.GLDrawObj2DPlaneSub)
        {
            // For sub objects, elements are read through GLDrawObj2DPlaneAre and must carry a
            // NewCustomCloseLineAreaMesh. The width, copy and callback steps are then the same as
            // in the area branch.
            List<NewCustomCloseLineAreaMesh> targets = new List<NewCustomCloseLineAreaMesh>();
            List<Vector2> zs = new List<Vector2>();//主件
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DPlaneAre gc = target[i] as GLDrawObj2DPlaneAre;
                if (gc != null && gc.mng != null)
                {
                    NewCustomCloseLineAreaMesh _mng = gc.mng as NewCustomCloseLineAreaMesh;
                    if (_mng == null)
                    {
                        continue;
                    }
                    targets.Add(_mng);
                    List<Vector2> tout = _mng.GetTemplateOuts2();
                    if (tout != null)
                    {
                        zs.AddRange(tout);
                    }
                }
            }
            if (targets.Count == 0)
            {
                return;
            }
            float minx = GeometryHelper.GetMinX(zs);
            float maxx = GeometryHelper.GetMaxX(zs);
            zs.Clear();
            Vector2 diff = new Vector2(maxx - minx, 0);
            List<DBase> results = new List<DBase>();
            for (int i2 = 0; i2 < targets.Count; i2++)
            {
                NewCustomCloseLineAreaMesh cc = targets[i2];
                if (cc == null)
                {
                    continue;
                }
                CPlaneCustomCloseLineArea ca = cc.Copy(diff);
                if (ca != null)
                {
                    results.Add(ca);
                }
            }
            InitKits(target);
            OnChangeData(false, false);
            if (callback != null)
            {
                callback(results);
            }
        }
    }

    public void FunActionCmd_Copy(List<GLDrawObj3D> target, Action<List<DBase>> callback)
    {
    }

    #region 铺贴
    /// <summary>
    /// 以铺
    /// </summary>
    /// <param name="target"></param>
    /// <param name="zdy_lines"></param>
    /// <param name="zdy_lie_line"></param>
    /// <param name="zdy_lie"></param>
    public void FunActionCmd_LieFill(List<GLDrawObj2D> target, List<GLDrawObj2DPlaneLineCut> zdy_lines, List<GLDrawObj2DPlaneLieLine> zdy_lie_line, List<GLDrawObj2DPlaneLieLineBetween> zdy_lie)
    {
        //验证条件是否足够
        if (zdy_lines == null || zdy_lines.Count == 0)
        {
            //没有其他切割线
            return;
        }
        if (target == null || target.Count == 0)
        {
            //没有需要铺贴的画面
            return;
        }
        if (zdy_lie == null || zdy_lie.Count == 0)
        {
            //没有造型物
            return;
        }
        if (zdy_lie_line == null)
        {
            return;
        }
        if (zdy_lie_line.Count < 2)
        {
            return;
        }
        // The first and last lie lines bound the fill. Only line1 is used later, for the final
        // move, while line2 is just null-checked.
        GLDrawObj2DPlaneLieLine line1 = zdy_lie_line[0];
        GLDrawObj2DPlaneLieLine line2 = zdy_lie_line[zdy_lie_line.Count - 1];
        if (line1 == null || line2 == null)
        {
            return;
        }

        // The kit's template x range is the total width that the selected lie objects must fill.
        NewPlaneMeshKit kit = GetFirstKit();
        if (kit == null)
        {
            return;
        }
        //获取要铺贴的距离
        int all_diff = Mathf.RoundToInt(kit.GetTemplateMaxX() - kit.GetTemplateMinX());
        int must_diff = 0;//当前造型物中，需要铺贴的造型物的主件之间的距离总和
        List<GLDrawObj2DPlaneLieLineBetween> zdy_move_target = new List<GLDrawObj2DPlaneLieLineBetween>();
        // Sums the x spans of the selected lie-between objects that have both lines. For example,
        // spans 300 and 500 give must_diff 800. Only these objects are resized.
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj2DPlaneLieLineBetween gl = target[i] as GLDrawObj2DPlaneLieLineBetween;
                if (gl != null && gl.line1 != null && gl.line2 != null)
                {
                    int _diff = gl.line2.x - gl.line1.x;
                    must_diff += _diff;
                    zdy_move_target.Add(gl);
                }
            }
        }

        if (zdy_move_target.Count == 0)//选择的造型物是空的
        {
            return;
        }

        //20190510新增可以选择少数造型物进行铺贴
        int all_diff2 = 0;//当前所有造型物件中，已经被铺贴过的造型物的主件之间的距离总和
        // Adds up the spans of the objects that are not selected. Contains compares references, so
        // only the exact selected instances are excluded.
        for (int i = 0; i < zdy_lie.Count; i++)
        {
            GLDrawObj2DPlaneLieLineBetween zdy = zdy_lie[i];
            if (zdy_move_target.Contains(zdy))//在需要铺贴的内部
            {
                continue;
            }
            if (zdy != null && zdy.line1 != null && zdy.line2 != null)
            {
                int _diff = zdy.line2.x - zdy.line1.x;
                all_diff2 += _diff;
            }
        }

        //分配
        if (all_diff2 >= all_diff)
        {
            //没有多
            FunChangeLieLineBetweenWidth(zdy_move_target, zdy_lines, must_diff / zdy_move_target.Count);
        }
        else
        {
            // When the unselected spans already reach all_diff, the branch above keeps the
            // selected total and gives each object the average, so 300 and 500 both become 400.
            // Otherwise the remaining width is shared out: all_diff 3000, all_diff2 1000 and four
            // objects give 500 each. Integer division drops any remainder, so 2001 over 4 gives
            // 500.
            FunChangeLieLineBetweenWidth(zdy_move_target, zdy_lines, (all_diff - all_diff2) / zdy_move_target.Count);
        }

        //20190509新增移动造型物到外面去
        if (line1.x != 0)
        {
            // Lines affected by line1 are gathered and moved together with it. The offset brings
            // line1 to the kit's template min x, so line1 at 150 with a minimum of 100 moves by
            // -50. When line1.x is 0, no move is made.
            List<CPlaneCustomCutLine> second = GetYingXiangLines(line1, zdy_lines);
            Move(line1, second, -(line1.x - Mathf.RoundToInt(kit.GetTemplateMinX())));//先移动到最左侧
        }

        // Notifies once, after both the resize and the move, passing true as the first argument,
        // unlike the delete, rotate and copy commands.
        OnChangeData(true, false);
    }

    public void FunActionCmd_LieFill(List<GLDrawObj3D> target)
    {
    }
    /// <summary>
    /// 悬挂铺贴
    /// </summary>
    /// <param name="target"></param>
    /// <param name="zdy_lines"></param>
    /// <param name="zdy_hang"></param>
    /// <param name="zdy_hang_line"></param>
    public void FunActionCmd_HangFill(List<GLDrawObj2D> target, List<GLDrawObj2DPlaneLineCut> zdy_lines, List<GLDrawObj2DPlaneHangLine> zdy_hang_line, List<GLDrawObj2DPlaneHangLineBetween> zdy_hang)
    {
        //验证条件是否足够
        if (zdy_lines == null || zdy_lines.Count == 0)
        {
            //没有其他切割线
            return;
        }
        if (target == null || target.Count == 0)
        {
            //没有需要铺贴的画面
            return;
        }
        if (zdy_hang == null || zdy_hang.Count == 0)
        {
            //没有造型物
            return;
        }
        if (zdy_hang_line == null)
        {
            return;
        }
        if (zdy_hang_line.Count < 2)
        {
            return;
        }
        GLDrawObj2DPlaneHangLine line1 = zdy_hang_line[0];//第一个基准线
        GLDrawObj2DPlaneHangLine line2 = zdy_hang_line[zdy_hang_line.Count - 1];//第二个基准线
        if (line1 == null || line2 == null)
        {
            return;
        }
        NewPlaneMeshKit kit = GetFirstKit();
        if (kit == null)
        {
            return;
        }
        //获取要铺贴的距离
        int all_diff = Mathf.RoundToInt(kit.GetTemplateMaxY() - kit.GetTemplateMinY());
        int must_diff = 0;//当前悬挂造型物中，需要铺贴的悬挂造型物的主件之间的距离总和
        List<GLDrawObj2DPlaneHangLineBetween> zdy_move_target = new List<GLDrawObj2DPlaneHangLineBetween>();
        // Works the same way as the lie fill, but along y: selected hang-between spans are summed
        // as line2.y minus line1.y, and only these objects are resized.
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj2DPlaneHangLineBetween gl = target[i] as GLDrawObj2DPlaneHangLineBetween;
                if (gl != null && gl.line1 != null && gl.line2 != null)
                {
                    int _diff = gl.line2.y - gl.line1.y;
                    must_diff += _diff;
                    zdy_move_target.Add(gl);
                }
            }
        }

        if (zdy_move_target.Count == 0)//选择的悬挂造型物是空的
        {
            return;
        }

        //20190510新增可以选择少数悬挂造型物进行铺贴
        int all_diff2 = 0;//当前所有悬挂造型物件中，已经被铺贴过的悬挂造型物的主件之间的距离总和
        // Unselected hang spans are summed and compared with the kit's template height, exactly as
        // the lie fill does along x.
        for (int i = 0; i < zdy_hang.Count; i++)
        {
            GLDrawObj2DPlaneHangLineBetween zdy = zdy_hang[i];
            if (zdy_move_target.Contains(zdy))
            {
                continue;
            }
            if (zdy != null && zdy.line1 != null && zdy.line2 != null)
            {
                int _diff = zdy.line2.y - zdy.line1.y;
                all_diff2 += _diff;
            }
        }

        //分配
        if (all_diff2 >= all_diff)
        {
            //没有多
            FunChangeHangLineBetweenHight(zdy_move_target, zdy_lines, must_diff / zdy_move_target.Count);
        }
        else
        {
            // Same split rule along y. For example, a height of 2400 with 600 already used by
            // unselected objects and three selected objects gives 600 each.
            FunChangeHangLineBetweenHight(zdy_move_target, zdy_lines, (all_diff - all_diff2) / zdy_move_target.Count);
        }

        //20190509新增移动造型物到外面去
        if (line1.y != 0)
        {
            // Moves line1 and its affected lines so that line1 sits at the kit's template min y.
            // This is skipped when line1.y is 0.
            List<CPlaneCustomCutLine> second = GetYingXiangLines(line1, zdy_lines);
            Move(line1, second, -(line1.y - Mathf.RoundToInt(kit.GetTemplateMinY())));//先移动到最底部
        }

        // As in the lie fill, a single notification with true covers both the height change and
        // the move.
        OnChangeData(true, false);
    }

    public void FunActionCmd_HangFill(List<GLDrawObj3D> target)
    {

    }
    #endregion
    /// <summary>
    /// 匀分 2D
    /// </summary>
    /// <param name="target"></param>
    public void FunActionCmd_JunFenH(List<GLDrawObj2D> target)
    {
        // Needs at least two selected objects, since the work is done on groups of two or more
        // meshes per kit.
        if (target == null || target.Count < 2)
        {
            return;
        }
        if (target[0] is GLDraw.GLDrawObj2DPlaneAre)
        {
            // Groups area managers that are NewCustomCutLinePlaneMesh by kit. Other managers are
            // skipped, and so are areas whose kit is null.
            Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>> dic = new Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DPlaneAre gl = target[i] as GLDrawObj2DPlaneAre;
                if (gl != null && gl.mng != null)
                {
                    NewCustomCutLinePlaneMesh _mng = gl.mng as NewCustomCutLinePlaneMesh;
                    if (_mng == null)
                    {
                        continue;
                    }
                    NewPlaneMeshKit kit = gl.IGetKit();
                    if (kit != null)
                    {
                        if (dic.ContainsKey(kit))
                        {
                            dic[kit].Add(_mng);
                        }
                        else
                        {
                            dic.Add(kit, new List<NewCustomCutLinePlaneMesh>() { _mng });
                        }
                    }
                }
            }
            if (dic.Count == 0)
            {
                return;
            }
            foreach (KeyValuePair<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>> item in dic)
            {
                NewPlaneMeshKit kit = item.Key;
                List<NewCustomCutLinePlaneMesh> values = item.Value;
                // A kit with fewer than two selected meshes is left alone. If three areas are
                // split two and one across kits, only the pair is processed.
                if (kit == null || values == null || values.Count < 2)
                {
                    continue;
                }
                // JunFenAreaSP receives all of one kit's selected meshes at once, so meshes on
                // different kits are never processed together.
                kit.JunFenAreaSP(values);
            }
            // Rebuild and notification run once all kits are done, even if every group was
            // skipped.
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// The 3D overload does the same grouping through each house mesh's mesh field and GetKit. A
    /// single selected object passes the count checks but forms a one-element group, which is then
    /// skipped.
    /// </summary>
    public void FunActionCmd_JunFenH(List<GLDrawObj3D> target)
    {
        if (target == null)
        {
            return;
        }

        if (target.Count == 0)
        {
            return;
        }

        if (target[0] is GLDraw.GLDrawObj3DHouseMesh)
        {
            Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>> dic = new Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseMesh gl = target[i] as GLDrawObj3DHouseMesh;
                if (gl != null && gl.mesh != null)
                {
                    NewCustomCutLinePlaneMesh _mng = gl.mesh as NewCustomCutLinePlaneMesh;
                    if (_mng == null)
                    {
                        continue;
                    }
                    NewPlaneMeshKit kit = gl.GetKit();
                    if (kit != null)
                    {
                        if (dic.ContainsKey(kit))
                        {
                            dic[kit].Add(_mng);
                        }
                        else
                        {
                            dic.Add(kit, new List<NewCustomCutLinePlaneMesh>() { _mng });
                        }
                    }
                }
            }
            if (dic.Count == 0)
            {
                return;
            }
            foreach (KeyValuePair<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>> item in dic)
            {
                NewPlaneMeshKit kit = item.Key;
                List<NewCustomCutLinePlaneMesh> values = item.Value;
                if (kit == null || values == null || values.Count < 2)
                {
                    continue;
                }
                // Each qualifying kit gets one JunFenAreaSP call with its own meshes, as in the 2D
                // overload.
                kit.JunFenAreaSP(values);
            }
            InitKits(target);
            OnChangeData(false, false);
        }
    }
}
