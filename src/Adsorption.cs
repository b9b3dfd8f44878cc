/*
 * Snaps a dragged object to nearby alignment positions in screen space and reports where it
 * snapped in world units. The caller records the drag start with SetMouseDownInfo. It rebuilds the
 * candidate targets with ClearAdsorptionPointsAndLine followed by AddPoint and AddLine, then calls
 * DoAdsorption on each move. DoAdsorption projects the object's points, the candidate points and
 * the line vertices through CameraBase and collects every distinct screen x and y they use. It
 * then shifts the object so one of its points lines up with a candidate on one or both axes, and
 * leaves the result in xf_mm, xf_dpos_mm and the two b_adsorption flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class Adsorption
{
    /// <summary>
    /// Candidate snap points and line segments in world units. Both stay null until
    /// ClearAdsorptionPointsAndLine creates them, so AddPoint and AddLine calls made before that
    /// are silently dropped.
    /// </summary>
    private List<Vector2> xf_points_mm { get; set; } = null;    //吸附点
    private List<List<Vector2>> xf_ls_mm { get; set; } = null;  //吸附线

    //当前吸附坐标
    public Vector2 xf_mm { get; protected set; } = Vector2.zero;
    //当前吸附位置 增量
    public Vector2 xf_dpos_mm { get; protected set; } = Vector2.zero;

    //鼠标位置
    public Vector2 mouse_mm { get; protected set; } = Vector2.zero;

    //初始鼠标点击 坐标 
    public Vector2 mouse_down_pos_mm { get; private set; } = Vector2.zero;
    public Vector2 mouse_prve_pos_mm { get; private set; } = Vector2.zero;

    /// <summary>
    /// Which axes the last DoAdsorption call snapped on. Both are true when one point matched on x
    /// and y together, and both are false when nothing snapped or after
    /// ClearAdsorptionPointsAndLine.
    /// </summary>
    public bool b_adsorption_x { get; private set; } = false;
    public bool b_adsorption_y { get; private set; } = false;

    //物体 起始坐标  起始状态
    //不 转换到直角坐标系 处理直接操作 源数据
    private List<Vector2> xf_target_old_dpos_mm { get; set; } = null;


    /// <summary>
    /// Must be called with a non-null offset list before DoAdsorption, which reads its Count
    /// without a null check. The offsets are the object's points relative to the mouse, and the
    /// list is kept by reference, so later edits by the caller show up in the next DoAdsorption.
    /// </summary>
    public void SetMouseDownInfo(Vector2 down_pos_mm, List<Vector2> xf_target_old_dpos_mm)
    {
        this.mouse_down_pos_mm = down_pos_mm;
        this.mouse_prve_pos_mm = down_pos_mm;
        this.xf_target_old_dpos_mm = xf_target_old_dpos_mm;
    }

    public void SetMouseDragInfo(Vector2 down_pos_mm)
    {
        this.mouse_prve_pos_mm = down_pos_mm;
    }

    /// <summary>
    /// Also resets the axis flags. Call this before adding a fresh set of targets so candidates
    /// from an earlier drag are not reused.
    /// </summary>
    public void ClearAdsorptionPointsAndLine()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        if (null == xf_points_mm) xf_points_mm = new List<Vector2>();
        if (null == xf_ls_mm) xf_ls_mm = new List<List<Vector2>>();
        this.xf_points_mm.Clear();
        this.xf_ls_mm.Clear();
    }

    public void AddLine(Vector2 p1, Vector2 p2)
    {
        AddLine(xf_ls_mm, p1, p2);
    }

    public void AddLine(List<Vector2> add)
    {
        AddLine(xf_ls_mm, add);
    }

    public void AddLine(List<List<Vector2>> add)
    {
        AddLine(xf_ls_mm, add);
    }

    public void AddPoint(Vector2 add)
    {
        AddPoint(xf_points_mm, add);
    }

    public void AddPoint(List<Vector2> add)
    {
        AddPoint(xf_points_mm, add);
    }

    public void AddPoint(List<List<Vector2>> add)
    {
        AddPoint(xf_points_mm, add);
    }

    /// <summary>
    /// Merges the x and y of every point into two lists of distinct screen coordinates. The
    /// exact-equality check only removes identical floats, so values that differ by a fraction of a
    /// pixel stay as separate candidates.
    /// </summary>
    private static void AddXY(List<Vector2> list, List<float> xs_sp, List<float> ys_sp)
    {
        if (null == list) return;
        for(int i = 0; i < list.Count; i++)
        {
            Vector3 v_mm = list[i];
            float x_mm = v_mm.x;
            float y_mm = v_mm.y;
            if (!xs_sp.Contains(x_mm))
            {
                xs_sp.Add(x_mm);
            }
            if (!ys_sp.Contains(y_mm))
            {
                ys_sp.Add(y_mm);
            }
        }
    }

    private static void AddXY(List<List<Vector2>> list, List<float> xs_sp, List<float> ys_sp)
    {
        if (null == list) return;
        for (int i = 0; i < list.Count; i++)
        {
            AddXY(list[i], xs_sp, ys_sp);
        }
    }

    /// <summary>
    /// Projects each offset shifted by add_mm, so the same offset list placed at different anchors
    /// (current mouse, drag start) yields different screen points. Returns null rather than an
    /// empty list when either input is null, and the nested overload skips such null results.
    /// </summary>
    private static List<Vector2> WorldToScreen(CameraBase camerabase, List<Vector2> list_mm, Vector2 add_mm)
    {
        if (null == list_mm || null == camerabase) return null;
        List<Vector2> result = new List<Vector2>();
        for (int i = 0; i < list_mm.Count; i++)
        {
            Vector2 add_sp = 
                camerabase.WorldToScreenPoint_Orthographic(add_mm + list_mm[i]);
            result.Add(add_sp);
        }
        return result;
    }

    private static List<List<Vector2>> WorldToScreen(CameraBase camerabase, List<List<Vector2>> list_mm, Vector2 add_mm)
    {
        if (null == list_mm || null == camerabase) return null;
        List<List<Vector2>> result = new List<List<Vector2>>();
        for (int i = 0; i < list_mm.Count; i++)
        {
            List<Vector2> l = WorldToScreen(camerabase, list_mm[i], add_mm);
            if (null != l)
            {
                result.Add(l);
            }
        }
        return result;
    }

    private static List<Vector2> WorldToScreen(CameraBase camerabase, List<Vector2> list_mm)
    {
        if (null == list_mm || null == camerabase) return null;
        List<Vector2> result = new List<Vector2>();
        for (int i = 0; i < list_mm.Count; i++)
        {
            Vector2 add_sp =
                camerabase.WorldToScreenPoint_Orthographic(list_mm[i]);
            result.Add(add_sp);
        }
        return result;
    }

    private static List<List<Vector2>> WorldToScreen(CameraBase camerabase, List<List<Vector2>> list_mm)
    {
        if (null == list_mm || null == camerabase) return null;
        List<List<Vector2>> result = new List<List<Vector2>>();
        for (int i = 0; i < list_mm.Count; i++)
        {
            List<Vector2> l = WorldToScreen(camerabase, list_mm[i]);
            if (null != l)
            {
                result.Add(l);
            }
        }
        return result;
    }


    /// <summary>
    /// 执行吸附
    /// </summary>
    /// <param name="camerabase"></param>
    /// <param name="mouse_pos_mm"></param>
    /// <param name="b_adsorption_self_old"></param>
    /// <param name="xf_sp">吸附范围 屏幕 px</param>
    public void DoAdsorption(CameraBase camerabase, Vector2 mouse_pos_mm, bool b_adsorption_self_old, int xf_sp = 50)
    {
        // Works entirely in screen pixels so that xf_sp is a pixel radius at any zoom, and
        // converts back to world units only at the end.
        List<Vector2> xf_points_mm = this.xf_points_mm;
        List<List<Vector2>> xf_ls_mm = this.xf_ls_mm;
        List<Vector2> xf_target_old_dpos_mm = this.xf_target_old_dpos_mm;
        this.b_adsorption_x = false;
        this.b_adsorption_y = false;
        Vector2 mouse_sp = camerabase.WorldToScreenPoint_Orthographic(mouse_pos_mm);
        // The object's points at the current mouse position are what gets snapped. The same points
        // at the drag-start position join the candidates, so the object can line back up with
        // where it started.
        List<Vector2> target_prev_list_sp = WorldToScreen(camerabase, xf_target_old_dpos_mm, mouse_pos_mm);
        List<Vector2> target_list_sp = WorldToScreen(camerabase, xf_target_old_dpos_mm, mouse_down_pos_mm);
        List<Vector2> xf_points_sp =               WorldToScreen(camerabase, xf_points_mm);

        // Candidates are whole axes: every distinct x and y taken from the start points, the snap
        // points and the line vertices. Only segment endpoints count, not positions along a
        // segment.
        List<float> xs_sp = new List<float>();
        List<float> ys_sp = new List<float>();
        AddXY(target_list_sp, xs_sp, ys_sp);
        AddXY(xf_points_sp, xs_sp, ys_sp);
        List<List<Vector2>> xf_ls_sp = WorldToScreen(camerabase, xf_ls_mm);
        AddXY(xf_ls_sp, xs_sp, ys_sp);

        Vector2? add_self = null;
        Vector2? offset_self = null;

        Vector2? add = null;
        Vector2? offset = null;

        // min_dist tracks the best two-axis match and min_dist2 the best match on at least one
        // axis, across all of the object's points. Both start huge so that the first match found
        // always replaces them.
        float min_dist = int.MaxValue;
        float min_dist2 = int.MaxValue;
        bool b_x2 = false;
        bool b_y2 = false;
        for (int i = 0; i < target_prev_list_sp.Count; i++)
        {
            Vector2 v = target_prev_list_sp[i];
            float x = v.x;
            float y = v.y;

            float min_x = float.MaxValue;
            float min_y = float.MaxValue;
            float? xx = null;
            float? yy = null;

            // Finds the nearest candidate within xf_sp pixels on each axis independently, and the
            // strict less-than keeps the earlier candidate on a tie. Example: with xf_sp 50, v =
            // (100, 200), xs = {130, 400} and ys = {260}, x differs by 30 and snaps to 130 while y
            // differs by 60 and stays. That gives a = (130, 200), distance 30 and add = (30, 0).
            for (int j = 0; j < xs_sp.Count; j++)
            {
                float d = Mathf.Abs(x - xs_sp[j]);
                if (d <= xf_sp && d < min_x)
                {
                    min_x = d;
                    xx = xs_sp[j];
                }
            }
            for (int j = 0; j < ys_sp.Count; j++)
            {
                float d = Mathf.Abs(y - ys_sp[j]);
                if (d <= xf_sp && d < min_y)
                {
                    min_y = d;
                    yy = ys_sp[j];
                }
            }

            float xxx = x;
            float yyy = y;
            if (xx != null)
            {
                xxx = xx.Value;
            }
            if (yy != null)
            {
                yyy = yy.Value;
            }

            // Two-axis matches are ranked separately because they take priority below even when a
            // one-axis match is closer.
            if (xx != null && yy != null)
            {
                Vector2 a = new Vector2(xxx, yyy);
                float d = Vector2.Distance(new Vector2(xxx, yyy), v);
                if (d < min_dist)
                {
                    min_dist = d;
                    add_self = (a - v);
                    offset_self = a;
                }
            }

            if (xx != null || yy != null)
            {
                Vector2 a = new Vector2(xxx, yyy);
                float d = Vector2.Distance(new Vector2(xxx, yyy), v);
                if (d < min_dist2)
                {
                    min_dist2 = d;
                    add = (a - v);
                    offset = a;
                    if (xx != null)
                    {
                        b_x2 = false;
                        b_y2 = true;
                    }
                    else
                    {
                        b_x2 = true;
                        b_y2 = false;
                    }
                }
            }
        }

        Vector2? add_now = null;
        Vector2? offset_now = null;
        // A two-axis match wins whenever one exists and sets both flags. Otherwise the nearest
        // one-axis match, if there is one, supplies the shift and the flags.
        if(add_self != null && offset_self != null)
        {
            add_now = add_self;
            offset_now = offset_self;
            b_adsorption_x = true;
            b_adsorption_y = true;
        }
        else
        {
            add_now = add;
            offset_now = offset;
            b_adsorption_x = b_x2;
            b_adsorption_y = b_y2;
        }

        this.mouse_mm = mouse_pos_mm;
        // xf_mm is the snapped screen point converted back to world units. xf_dpos_mm is the world
        // shift, found as the difference between the snapped point and the unsnapped point
        // offset_now - add_now, both rounded by ScreenToWorldPoint_Orthographic. With no match the
        // mouse position is reported and the shift is zero.
        if (null != add_now && null != offset_now)
        {
            this.xf_mm = camerabase.
                ScreenToWorldPoint_Orthographic(offset_now.Value, 0);
            this.xf_dpos_mm = this.xf_mm - camerabase.
                ScreenToWorldPoint_Orthographic(offset_now.Value - add_now.Value, 0);
        }
        else
        {
            this.xf_mm = this.mouse_mm;
            this.xf_dpos_mm = Vector2.zero;
        }
    }

    private static void AddLine(List<List<Vector2>> ls, Vector2 p1, Vector2 p2)
    {
        if (null == ls) return;
        ls.Add(new List<Vector2>() { p1, p2 });
    }

    /// <summary>
    /// Treats the list as a closed polygon, joining each point to the next and the last back to the
    /// first. A, B, C gives AB, BC and CA, and a single point gives one zero-length segment.
    /// </summary>
    private static void AddLine(List<List<Vector2>> ls, List<Vector2> add)
    {
        if (null == add || null == ls) return;
        for (int i = 0; i < add.Count; i++)
        {
            ls.Add(new List<Vector2>() { add[i], add[(i + 1) % add.Count] });
        }
    }

    private static void AddLine(List<List<Vector2>> ls, List<List<Vector2>> add)
    {
        if (null == add || null == ls) return;
        for (int i = 0; i < add.Count; i++)
        {
            AddLine(ls, add[i]);
        }
    }

    private static void AddPoint(List<Vector2> ps, Vector2 add)
    {
        if (null == ps) return;
        ps.Add(add);
    }

    private static void AddPoint(List<Vector2> ps, List<Vector2> add)
    {
        if (null == add || null == ps) return;
        ps.AddRange(add);
    }

    /// <summary>
    /// Flattens all inner lists into the point list; a null inner list is skipped by the overload
    /// above.
    /// </summary>
    private static void AddPoint(List<Vector2> ps, List<List<Vector2>> add)
    {
        if (null == add || null == ps) return;
        for (int i = 0; i < add.Count; i++)
        {
            AddPoint(ps, add[i]);
        }
    }
}
