/*
 * Applies editor commands to the current selection of 2D or 3D draw objects. Most commands check
 * only the first selected object's type to pick a branch, and apply the matching setter to every
 * element that casts to that type. They then rebuild kit data (InitKits) or PX data (InitPXs) and
 * report the edit through OnChangeData. ZhenLie commands have two paths: a preview path fills the
 * gl array temp, and a commit path clears that temp before applying the change. Spacing commands
 * shift custom cut lines lying at or beyond a column or row divider. UV commands rotate the
 * texture mapping or toggle fill/unfill, working from a ray hit at a screen point or from a
 * selection list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class PlaneEditorControlMng : EditorControlMng
{
    #region 品相线段

    /// <summary>
    /// 设置品相位置
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionCmd_Plane_ChangePXPos(List<GLDraw.GLDrawObj2D> target, int v)
    {
        // A null or empty selection is a no-op.
        if (target == null || target.Count <= 0)
        {
            return;
        }
        // Only the first element's type picks the branch. Later elements of another type give null
        // from the `as` cast and are skipped. If the first element is neither a closed nor an open
        // PX line, nothing changes.
        var a = target[0];
        // b becomes true once any SetPXPos call reports a change, so a batch in which every call
        // returns false skips the refresh.
        bool b = false;
        if (a is GLDraw.GLDrawObj2DPlaneCloseLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var p = target[i] as GLDraw.GLDrawObj2DPlaneCloseLinePX;
                if (p != null)
                {
                    if (p.SetPXPos(v))
                    {
                        b = true;
                    }
                }
            }
        }
        else if (a is GLDraw.GLDrawObj2DPlaneOpenLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var p = target[i] as GLDraw.GLDrawObj2DPlaneOpenLinePX;
                if (p != null)
                {
                    if (p.SetPXPos(v))
                    {
                        b = true;
                    }
                }
            }
        }
        // The refresh runs once for the whole batch, not once per element, and only after at least
        // one element changed.
        if (b)
        {
            InitPXs(target);
            OnChangeData();
        }
    }

    /// <summary>
    /// 反向品相
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionCmd_Plane_ChangePXReverse(List<GLDraw.GLDrawObj2D> target, bool v)
    {
        // Same guard and first-element dispatch as ChangePXPos, but each element is toggled
        // through ChangePXReverse instead.
        if (target == null || target.Count <= 0)
        {
            return;
        }
        var a = target[0];
        bool b = false;
        if (a is GLDraw.GLDrawObj2DPlaneCloseLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var p = target[i] as GLDraw.GLDrawObj2DPlaneCloseLinePX;
                if (p != null)
                {
                    if (p.ChangePXReverse(v))
                    {
                        b = true;
                    }
                }
            }
        }
        else if (a is GLDraw.GLDrawObj2DPlaneOpenLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var p = target[i] as GLDraw.GLDrawObj2DPlaneOpenLinePX;
                if (p != null)
                {
                    if (p.ChangePXReverse(v))
                    {
                        b = true;
                    }
                }
            }
        }
        // If no element reported a reversal, the PX data is not rebuilt and no change is
        // signalled.
        if (b)
        {
            InitPXs(target);
            OnChangeData();
        }
    }

    #endregion

    #region 阵列

    /// <summary>
    /// Sets the hide flag on every selected ZhenLie item of the first element's type. Area items
    /// then rebuild kits and PX items rebuild PXs. SetHide's result is not checked, so the refresh
    /// always runs once a branch matches.
    /// </summary>
    public void FunActionCmd_Common_ChangeZhenLieItemHide(List<GLDraw.GLDrawObj2D> target, bool v)
    {
        if (target == null || target.Count <= 0)
        {
            return;
        }
        // A first element that is neither an area nor a PX ZhenLie item leaves the whole selection
        // untouched.
        var a = target[0];
        if (a is GLDraw.GLDrawObj2DPlaneAreaZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneAreaZhenLieItem;
                if (item != null)
                {
                    item.SetHide(v);
                }
            }
            InitKits(target);
            OnChangeData();
        }
        else if (a is GLDraw.GLDrawObj2DPlanePXZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlanePXZhenLieItem;
                if (item != null)
                {
                    item.SetHide(v);
                }
            }
            InitPXs(target);
            OnChangeData();
        }
    }

    /// <summary>
    /// Moves every selected ZhenLie item along x by passing v to SetDposX. It uses the same area/PX
    /// split and unconditional refresh as ChangeZhenLieItemHide.
    /// </summary>
    public void FunActionCmd_Common_ChangeZhenLieItemPosX(List<GLDraw.GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count <= 0)
        {
            return;
        }
        var a = target[0];
        if (a is GLDraw.GLDrawObj2DPlaneAreaZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneAreaZhenLieItem;
                if (item != null)
                {
                    item.SetDposX(v);
                }
            }
            InitKits(target);
            OnChangeData();
        }
        else if (a is GLDraw.GLDrawObj2DPlanePXZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlanePXZhenLieItem;
                if (item != null)
                {
                    item.SetDposX(v);
                }
            }
            InitPXs(target);
            OnChangeData();
        }
    }

    /// <summary>
    /// Y counterpart of ChangeZhenLieItemPosX, passing v to SetDposY on each matching item.
    /// </summary>
    public void FunActionCmd_Common_ChangeZhenLieItemPosY(List<GLDraw.GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count <= 0)
        {
            return;
        }
        var a = target[0];
        if (a is GLDraw.GLDrawObj2DPlaneAreaZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneAreaZhenLieItem;
                if (item != null)
                {
                    item.SetDposY(v);
                }
            }
            InitKits(target);
            OnChangeData();
        }
        else if (a is GLDraw.GLDrawObj2DPlanePXZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlanePXZhenLieItem;
                if (item != null)
                {
                    item.SetDposY(v);
                }
            }
            InitPXs(target);
            OnChangeData();
        }
    }

    /// <summary>
    /// Passes v to SetAngel on each matching item, then rebuilds kits or PXs depending on the first
    /// element's type.
    /// </summary>
    public void FunActionCmd_Common_ChangeZhenLieItemAngle(List<GLDraw.GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count <= 0)
        {
            return;
        }
        var a = target[0];
        if (a is GLDraw.GLDrawObj2DPlaneAreaZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneAreaZhenLieItem;
                if (item != null)
                {
                    item.SetAngel(v);
                }
            }
            InitKits(target);
            OnChangeData();
        }
        else if (a is GLDraw.GLDrawObj2DPlanePXZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlanePXZhenLieItem;
                if (item != null)
                {
                    item.SetAngel(v);
                }
            }
            InitPXs(target);
            OnChangeData();
        }
    }

    /// <summary>
    /// Passes v to SetZoom on each matching item, then refreshes in the same way as the other
    /// ZhenLie item setters.
    /// </summary>
    public void FunActionCmd_Common_ChangeZhenLieItemZoom(List<GLDraw.GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count <= 0)
        {
            return;
        }
        var a = target[0];
        if (a is GLDraw.GLDrawObj2DPlaneAreaZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneAreaZhenLieItem;
                if (item != null)
                {
                    item.SetZoom(v);
                }
            }
            InitKits(target);
            OnChangeData();
        }
        else if (a is GLDraw.GLDrawObj2DPlanePXZhenLieItem)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlanePXZhenLieItem;
                if (item != null)
                {
                    item.SetZoom(v);
                }
            }
            InitPXs(target);
            OnChangeData();
        }
    }

    /// <summary>
    /// Works only on a selection of exactly one object; an empty or multi-object selection returns
    /// at once. When b_ok is true the ZhenLie type t and its parameter string par are committed.
    /// When b_ok is false, only the preview geometry is computed and drawn.
    /// </summary>
    public void FunActionCmd_Common_ChangeZhenLie(List<GLDraw.GLDrawObj2D> target,
        Data.Common.ZhenLieType t, string par, bool b_ok)
    {
        if (target == null || target.Count != 1)
        {
            return;
        }
        var a = target[0];
        if (b_ok)
        {
            if (gl != null)
            {
                // The preview overlay is cleared before committing, so it does not stay on screen
                // next to the real result.
                gl.ClearArrayTemp();
            }
            #region 实装
            // The commit checks types in this order: area, then open PX line, then closed PX line.
            // If IChangeZhenLie returns false, nothing is rebuilt and no change is reported. An
            // area rebuilds kits; either PX line rebuilds PXs.
            if (a is GLDraw.GLDrawObj2DPlaneAre)
            {
                var p = a as GLDraw.GLDrawObj2DPlaneAre;
                if (p == null)
                {
                    return;
                }
                if (!p.IChangeZhenLie(t, par))
                {
                    return;
                }
                InitKits(a);
                OnChangeData();
            }
            else if (a is GLDraw.GLDrawObj2DPlaneOpenLinePX)
            {
                var p = a as GLDraw.GLDrawObj2DPlaneOpenLinePX;
                if (p == null)
                {
                    return;
                }
                if (!p.IChangeZhenLie(t, par))
                {
                    return;
                }
                InitPXs(a);
                OnChangeData();
            }
            else if (a is GLDraw.GLDrawObj2DPlaneCloseLinePX)
            {
                var p = a as GLDraw.GLDrawObj2DPlaneCloseLinePX;
                if (p == null)
                {
                    return;
                }
                if (!p.IChangeZhenLie(t, par))
                {
                    return;
                }
                InitPXs(a);
                OnChangeData();
            }

            #endregion
        }
        else
        {
            #region 预览

            // The preview branch tests the IGLDrawObjZhenLie interface rather than the three
            // concrete types used by the commit branch.
            if (a is GLDraw.IGLDrawObjZhenLie)
            {
                var p = a as GLDraw.IGLDrawObjZhenLie;
                if (p == null)
                {
                    return;
                }
                // The four lists start as null and are filled by reference by IGetZhenlieDraw.
                // They are then passed unchanged to SetArrayTemp, and the call is skipped when gl
                // is null.
                List<List<Vector2>> acs = null;
                List<List<int>> dirs = null;
                List<List<Vector2>> a_l_s = null;
                List<List<Vector2>> a_l_e = null;
                p.IGetZhenlieDraw(t, par, ref acs, ref dirs, ref a_l_s, ref a_l_e);
                gl?.SetArrayTemp(acs, dirs, a_l_s, a_l_e);
            }

            #endregion
        }
    }

    /// <summary>
    /// Removes any ZhenLie preview without applying it; it does nothing when gl is null.
    /// </summary>
    public void FunActionCmd_Common_ChangeZhenLieCancelOrClose()
    {
        if (gl != null)
        {
            gl.ClearArrayTemp();
        }
    }

    #endregion

    #region 画布间距

    /// <summary>
    /// 改变列画布偏移
    /// </summary>
    /// <param name="list"></param>
    /// <param name="zdy_lines"></param>
    /// <param name="v"></param>
    private static void FunChangeLieLineBetweenWidth(List<GLDraw.GLDrawObj2DPlaneLieLineBetween> list, List<GLDraw.GLDrawObj2DPlaneLineCut> zdy_lines, int v)
    {
        // Sets each selected column gap to width v by shifting every custom cut line endpoint at
        // or to the right of the gap's line2. Only the cut line data is edited here; the divider
        // objects' own x values are only read.
        if (list == null || list.Count <= 0)
        {
            return;
        }
        // A requested width of 0 is replaced by 1; a negative v is passed through as is.
        int dx = v;
        if (dx == 0) dx = 1;
        // OrderBy followed by Reverse processes gaps from the largest line1.x down. A line already
        // shifted by a gap on the right stays at or beyond each divider further left, so the
        // shifts add up.
        list = list.OrderBy((a) => { return a.line1.x; }).ToList();
        list.Reverse();
        for (int i = 0; i < list.Count; i++)
        {
            var p = list[i];
            if (p != null && p.line1 != null && p.line2 != null)
            {
                // Worked example: line1.x = 100, line2.x = 120 and v = 30 give dx0 = 20. Every
                // affected endpoint at x >= 120 then moves by +10. With v = 0 the width becomes 1,
                // and the endpoints move by -19.
                int dx0 = p.line2.x - p.line1.x;
                Move(p.line2, GetYingXiangLines(p.line2, zdy_lines), dx - dx0);
            }
        }
    }
    /// <summary>
    /// Public entry for the column spacing command. Only the first element's type is checked, and a
    /// gap selected more than once is added to the list only once. OnChangeData(true) runs even if
    /// no line actually moved.
    /// </summary>
    public void FunActionCmd_Plane_ChangeLieLineBetweenWidth(List<GLDraw.GLDrawObj2D> target, List<GLDraw.GLDrawObj2DPlaneLineCut> zdy_lines, int v)
    {
        if (target == null || target.Count <= 0)
        {
            return;
        }
        var a = target[0];
        if (a is GLDraw.GLDrawObj2DPlaneLieLineBetween)
        {
            List<GLDraw.GLDrawObj2DPlaneLieLineBetween> list = new List<GLDraw.GLDrawObj2DPlaneLieLineBetween>();
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneLieLineBetween;
                if (item != null && !list.Contains(item))
                {
                    list.Add(item);
                }
            }
            FunChangeLieLineBetweenWidth(list, zdy_lines, v);
            OnChangeData(true);
        }
    }

    /// <summary>
    /// 获取受影响的line
    /// </summary>
    /// <param name="p"></param>
    /// <param name="zdy_lines"></param>
    private static List<Data.House.Client.CPlaneCustomCutLine> GetYingXiangLines(GLDraw.GLDrawObj2DPlaneLieLine p,
    List<GLDraw.GLDrawObj2DPlaneLineCut> zdy_lines)
    {
        // Returns the data of each custom cut line with at least one endpoint whose x is at or
        // beyond the divider's x. Each data object appears at most once. A line lying wholly left
        // of the divider is left out.
        List<Data.House.Client.CPlaneCustomCutLine> last = new List<Data.House.Client.CPlaneCustomCutLine>();
        if (p == null)
        {
            return last;
        }
        if (zdy_lines == null)
        {
            return last;
        }
        for (int i = 0; i < zdy_lines.Count; i++)
        {
            var l = zdy_lines[i];
            if (l != null && l.data != null && l.data.line != null)
            {
                if (!last.Contains(l.data))
                {
                    // If start is null, or lies left of the divider, the end point alone can still
                    // qualify the line.
                    if (l.data.line.start != null && l.data.line.start.x >= p.x)
                    {
                        last.Add(l.data);
                    }
                    else if (l.data.line.end != null && l.data.line.end.x >= p.x)
                    {
                        last.Add(l.data);
                    }
                }
            }
        }
        return last;
    }

    /// <summary>
    /// Convenience overload: collects the affected cut lines for the divider and delegates to the
    /// list-based Move.
    /// </summary>
    private static void Move(GLDraw.GLDrawObj2DPlaneLieLine p, List<GLDraw.GLDrawObj2DPlaneLineCut> zdy_lines, int dx)
    {
        if (p == null)
        {
            return;
        }
        var last = GetYingXiangLines(p, zdy_lines);

        Move(p, last, dx);
    }

    /// <summary>
    /// Shifts along x each endpoint at or beyond the divider. A line wholly beyond the divider is
    /// translated; a line crossing it keeps its left end and is stretched or shrunk.
    /// </summary>
    private static void Move(GLDraw.GLDrawObj2DPlaneLieLine p, List<Data.House.Client.CPlaneCustomCutLine> last, int dx)
    {
        if (p == null)
        {
            return;
        }
        if (last == null)
        {
            return;
        }
        for (int i = 0; i < last.Count; i++)
        {
            var l = last[i];
            if (l != null && l.line != null)
            {
                var aa = l.line.start.x >= p.x;
                var bb = l.line.end.x >= p.x;
                // The old endpoints are copied before they are changed, so MoveAdaptNodeString
                // receives both old and new positions when rewriting par_string for the line's
                // type.
                var a = new Data.Common.DPoint2(l.line.start.x, l.line.start.y);
                var b = new Data.Common.DPoint2(l.line.end.x, l.line.end.y);
                if (aa)
                {
                    l.line.start.x += dx;
                }
                if (bb)
                {
                    l.line.end.x += dx;
                }
                l.line.par_string = LineBase.MoveAdaptNodeString((Data.Common.EnumLineType)l.line.type, l.line.par_string, a, b, l.line.start, l.line.end);
            }
        }
    }

    /// <summary>
    /// 改变行画布偏移
    /// </summary>
    /// <param name="list"></param>
    /// <param name="zdy_lines"></param>
    /// <param name="v"></param>
    private static void FunChangeHangLineBetweenHight(List<GLDraw.GLDrawObj2DPlaneHangLineBetween> list, List<GLDraw.GLDrawObj2DPlaneLineCut> zdy_lines, int v)
    {
        // Row counterpart of FunChangeLieLineBetweenWidth: it sets each selected row gap to height
        // v by shifting custom cut line endpoints along y.
        if (list == null || list.Count <= 0)
        {
            return;
        }
        int dy = v;
        // As with columns, a height of 0 is replaced by 1.
        if (dy == 0) dy = 1;
        // Gaps are processed from the largest line1.y down, so shifts made for the upper rows add
        // up on lines further down the order.
        list = list.OrderBy((a) => { return a.line1.y; }).ToList();
        list.Reverse();
        for (int i = 0; i < list.Count; i++)
        {
            var p = list[i];
            if (p != null && p.line1 != null && p.line2 != null)
            {
                // Worked example: line1.y = 50, line2.y = 80 and v = 40 give dy0 = 30. Every
                // affected endpoint with y >= 80 then moves by +10.
                int dy0 = p.line2.y - p.line1.y;
                Move(p.line2, GetYingXiangLines(p.line2, zdy_lines), dy - dy0);
            }
        }
    }

    /// <summary>
    /// Public entry for the row spacing command. A row gap selected more than once is processed
    /// only once, and the refresh runs unconditionally after the move.
    /// </summary>
    public void FunActionCmd_Plane_ChangeHangLineBetweenHeight(List<GLDraw.GLDrawObj2D> target, List<GLDraw.GLDrawObj2DPlaneLineCut> zdy_lines, int v)
    {
        if (target == null || target.Count <= 0)
        {
            return;
        }
        var a = target[0];
        if (a is GLDraw.GLDrawObj2DPlaneHangLineBetween)
        {
            List<GLDraw.GLDrawObj2DPlaneHangLineBetween> list = new List<GLDraw.GLDrawObj2DPlaneHangLineBetween>();
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneHangLineBetween;
                if (item != null && !list.Contains(item))
                {
                    list.Add(item);
                }
            }
            FunChangeHangLineBetweenHight(list, zdy_lines, v);
            OnChangeData(true);
        }
    }

    /// <summary>
    /// 获取受影响的line
    /// </summary>
    /// <param name="p"></param>
    /// <param name="zdy_lines"></param>
    private static List<Data.House.Client.CPlaneCustomCutLine> GetYingXiangLines(GLDraw.GLDrawObj2DPlaneHangLine p, List<GLDraw.GLDrawObj2DPlaneLineCut> zdy_lines)
    {
        // Picks the cut lines having at least one endpoint with y at or beyond the row divider's
        // y, with no duplicates.
        List<Data.House.Client.CPlaneCustomCutLine> last = new List<Data.House.Client.CPlaneCustomCutLine>();
        if (p == null)
        {
            return last;
        }
        if (zdy_lines == null)
        {
            return last;
        }
        for (int i = 0; i < zdy_lines.Count; i++)
        {
            var l = zdy_lines[i];
            if (l != null && l.data != null && l.data.line != null)
            {
                if (!last.Contains(l.data))
                {
                    if (l.data.line.start != null && l.data.line.start.y >= p.y)
                    {
                        last.Add(l.data);
                    }
                    else if (l.data.line.end != null && l.data.line.end.y >= p.y)
                    {
                        last.Add(l.data);
                    }
                }
            }
        }
        return last;
    }

    /// <summary>
    /// Convenience overload: finds the cut lines affected by a row divider, then delegates to the
    /// list-based Move.
    /// </summary>
    private static void Move(GLDraw.GLDrawObj2DPlaneHangLine p, List<GLDraw.GLDrawObj2DPlaneLineCut> zdy_lines, int dy)
    {
        if (p == null)
        {
            return;
        }
        var last = GetYingXiangLines(p, zdy_lines);

        Move(p, last, dy);
    }

    /// <summary>
    /// Each endpoint at or beyond the divider's y moves by dy independently, so a line crossing the
    /// divider is stretched rather than translated.
    /// </summary>
    private static void Move(GLDraw.GLDrawObj2DPlaneHangLine p, List<Data.House.Client.CPlaneCustomCutLine> last, int dy)
    {
        if (p == null)
        {
            return;
        }
        if (last == null)
        {
            return;
        }
        for (int i = 0; i < last.Count; i++)
        {
            var l = last[i];
            if (l != null && l.line != null)
            {
                var aa = l.line.start.y >= p.y;
                var bb = l.line.end.y >= p.y;
                // The pre-move endpoints are needed by MoveAdaptNodeString to rewrite par_string
                // to match the new endpoints.
                var a = new Data.Common.DPoint2(l.line.start.x, l.line.start.y);
                var b = new Data.Common.DPoint2(l.line.end.x, l.line.end.y);
                if (aa)
                {
                    l.line.start.y += dy;
                }
                if (bb)
                {
                    l.line.end.y += dy;
                }
                l.line.par_string = LineBase.MoveAdaptNodeString((Data.Common.EnumLineType)l.line.type, l.line.par_string, a, b, l.line.start, l.line.end);
            }
        }
    }
    #endregion

    #region 贴图旋转、平移

    /// <summary>
    /// Rotates the UV of the model hit by a ray at screen point v. If the model carries a
    /// NewMeshBase, the plane mesh is rotated directly. Otherwise, the nearest parent
    /// NewCustomPlaneMesh rotates the hit model.
    /// </summary>
    public void MngRotateMeshUV(Vector2 v)
    {
        ModelAttrModifier a = RayMesh(v);
        if (a == null)
        {
            return;
        }
        var b = a.GetComponent<NewMeshBase>();
        if (b != null)
        {
            var plane = b as NewCustomMesh;
            if (plane == null)
            {
                // A brick hit is redirected to the plane mesh it belongs to, so the whole plane
                // rotates. A brick without an owning plane ends the command.
                var p = (b as NewCustomPlaneBrickMesh);
                if (p == null)
                {
                    return;
                }
                plane = p.GetBelong<NewCustomPlaneMesh>();
                if (plane == null)
                {
                    return;
                }
            }
            plane.AddValueRotate();
            // Init must follow AddValueRotate so the new rotation is applied to the mesh before
            // the change is reported.
            plane.Init();
            OnChangeData();
        }
        else
        {
            var plane = a.GetComponentInParent<NewCustomPlaneMesh>();
            if (plane == null)
            {
                return;
            }
            // The rebuild and change report are deferred to the callback, and happen only when it
            // reports success.
            plane.ChangeMeshModelRotateUV45(a, (b) =>
            {
                if (b)
                {
                    plane.Init();
                    OnChangeData();
                }
            });
        }
    }

    /// <summary>
    /// Rotates UVs for a 2D selection; the first element's type decides the branch. Area and closed
    /// PX items rotate their own mng mesh. Every branch rebuilds kits, and only if at least one
    /// mesh rotated.
    /// </summary>
    public void MngRotateMeshUV(List<GLDraw.GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var a = target[0];
        if (a == null)
        {
            return;
        }
        if (a is GLDraw.GLDrawObj2DPlaneAre)
        {
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneAre;
                if (item != null && item.mng != null)
                {
                    item.mng.AddValueRotate();
                    b = true;
                }
            }
            if (b)
            {
                InitKits(target);
                OnChangeData();
            }
        }
        else if (a is GLDraw.GLDrawObj2DPlaneCloseLinePX)
        {
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneCloseLinePX;
                if (item != null && item.mng != null)
                {
                    item.mng.AddValueRotate();
                    b = true;
                }
            }
            if (b)
            {
                InitKits(target);
                OnChangeData();
            }
        }
        else if (a is GLDraw.GLDrawObj2DPlaneOpenLinePX)
        {
            // Several open PX items can return the same PX mesh. The list makes sure a shared mesh
            // is rotated only once per command, rather than once per selected item.
            List<NewPlaneCustomPXMesh> list = new List<NewPlaneCustomPXMesh>();
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneOpenLinePX;
                if (item != null && item.mng != null)
                {
                    var item0 = item.GetPXMesh();
                    if (item0 != null && !list.Contains(item0))
                    {
                        list.Add(item0);
                        item0.AddValueRotate();
                        b = true;
                    }
                }
            }
            if (b)
            {
                InitKits(target);
                OnChangeData();
            }
        }
    }

    /// <summary>
    /// 3D version: house meshes rotate one by one and refresh with OnChangeData(true). HQB objects
    /// are collected and rotated together by a static call whose callback decides the refresh.
    /// </summary>
    public void MngRotateMeshUV(List<GLDraw.GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var a = target[0];
        if (a == null)
        {
            return;
        }
        if (a is GLDraw.GLDrawObj3DHouseMesh)
        {
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj3DHouseMesh;
                if (item != null && item.mesh != null)
                {
                    item.mesh.AddValueRotate();
                    b = true;
                }
            }
            if (b)
            {
                OnChangeData(true);
            }
        }
        else if (a is GLDraw.GLDrawObj3DHouseHQB)
        {
            List<GLDraw.GLDrawObj3DHouseHQB> a_l = new List<GLDraw.GLDrawObj3DHouseHQB>();
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj3DHouseHQB;
                if (item != null)
                {
                    a_l.Add(item);
                }
            }
            GLDraw.GLDrawObj3DHouseHQB.ChangeMeshModelRotateUV45(a_l, (b) =>
            {
                if (b)
                {
                    OnChangeData(true);
                }
            });
        }
    }

    /// <summary>
    /// Toggles UV fill on the plane mesh hit at screen point v. A mesh reporting CheckIsZoom is
    /// unfilled; any other mesh is filled. A false result from either call aborts before Init and
    /// the change report.
    /// </summary>
    public void MngZoomMeshUV(Vector2 v)
    {
        ModelAttrModifier a = RayMesh(v);
        if (a == null)
        {
            return;
        }
        var b = a.GetComponent<NewMeshBase>();
        if (b != null)
        {
            var b0 = b as NewCustomPlaneMesh;
            if (b0 == null)
            {
                // As with rotation, a brick hit works on its owning plane mesh, and the command
                // stops if there is none.
                var b1 = (b as NewCustomPlaneBrickMesh);
                if (b1 == null)
                {
                    return;
                }
                b0 = b1.GetBelong<NewCustomPlaneMesh>();
                if (b0 == null)
                {
                    return;
                }
            }
            if (b0.CheckIsZoom())
            {
                if (!b0.ChangeUnFillUV())
                {
                    return;
                }
                b0.Init();
                OnChangeData();
            }
            else
            {
                if (!NewCustomPlaneMesh.ChangeFillUV<NewCustomPlaneMesh>(new List<NewCustomPlaneMesh>() { b0 }))
                {
                    return;
                }
                b0.Init();
                OnChangeData();
            }
        }
        else
        {
            var plane = a.GetComponentInParent<NewCustomPlaneMesh>();
            if (plane == null)
            {
                return;
            }
            // A hit without NewMeshBase is handed to the parent plane mesh, which zooms that model
            // and confirms through the callback.
            plane.ChangeMeshModelZoomUV(a, (b) =>
            {
                if (b)
                {
                    plane.Init();
                    OnChangeData();
                }
            });
        }
    }

    /// <summary>
    /// Toggles fill for the selected areas as a group. If any selected area's mesh reports
    /// CheckIsZoom, all of them are unfilled; otherwise all are filled. Example: with three areas
    /// of which one is zoomed, ChangeUnFillUV runs on all three.
    /// </summary>
    public void MngZoomMeshUV(List<GLDraw.GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var a = target[0];
        if (a == null)
        {
            return;
        }
        if (a is GLDraw.GLDrawObj2DPlaneAre)
        {
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneAre;
                if (item != null && item.mng != null)
                {
                    if (item.mng.CheckIsZoom())
                    {
                        b = true;
                        break;
                    }
                }
            }
            // The meshes are gathered in a second pass, so the fill direction is fixed before any
            // mesh is changed.
            List<NewCustomPlaneMesh> mesh_list = new List<NewCustomPlaneMesh>();
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj2DPlaneAre;
                if (item != null && item.mng != null)
                {
                    mesh_list.Add(item.mng);
                }
            }
            if (b)
            {
                if (NewCustomPlaneMesh.ChangeUnFillUV<NewCustomPlaneMesh>(mesh_list))
                {
                    OnChangeData(true);
                }
            }
            else
            {
                if (NewCustomPlaneMesh.ChangeFillUV<NewCustomPlaneMesh>(mesh_list))
                {
                    OnChangeData(true);
                }
            }
            mesh_list.Clear();
            mesh_list = null;
        }
    }

    /// <summary>
    /// Groups the selected house meshes by kit and decides fill or unfill per group. Two kits in
    /// one selection can therefore toggle in opposite directions. Meshes that are not
    /// NewCustomPlaneMesh, or that have no kit, are skipped.
    /// </summary>
    public void MngZoomMeshUV(List<GLDraw.GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var a = target[0];
        if (a == null)
        {
            return;
        }
        if (a is GLDraw.GLDrawObj3DHouseMesh)
        {
            Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>> dic = new Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>>();
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDraw.GLDrawObj3DHouseMesh;
                if (item != null && item.mesh != null)
                {
                    var c = item.mesh as NewCustomPlaneMesh;
                    if (c == null)
                    {
                        continue;
                    }
                    var kit = item.GetKit();
                    if (kit == null)
                    {
                        continue;
                    }
                    if (dic.ContainsKey(kit))
                    {
                        dic[kit].Add(c);
                    }
                    else
                    {
                        dic.Add(kit, new List<NewCustomPlaneMesh>() { c });
                    }
                }
            }
            bool b = false;
            foreach (var item in dic)
            {
                var list = item.Value;
                if (list == null || list.Count == 0)
                {
                    continue;
                }
                // In each kit group, one zoomed mesh is enough to unfill the whole group.
                bool b_is_zoom = false;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && list[i].CheckIsZoom())
                    {
                        b_is_zoom = true;
                        break;
                    }
                }
                if (b_is_zoom)
                {
                    // The call comes before `|| b` so it runs for every group even after b is
                    // true. With the operands swapped, short-circuiting would skip the later
                    // groups.
                    b = NewCustomPlaneMesh.ChangeUnFillUV<NewCustomPlaneMesh>(list) || b;
                }
                else
                {
                    b = NewCustomPlaneMesh.ChangeFillUV<NewCustomPlaneMesh>(list) || b;
                }
            }
            // A single refresh covers all groups, and it runs only if at least one group changed.
            if (b)
            {
                OnChangeData(true);
            }
            dic.Clear();
            dic = null;
        }
    }

    #endregion
}
