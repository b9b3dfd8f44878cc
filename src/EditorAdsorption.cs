/*
 * Snaps a moved or drawn position, given in millimetres on an editor plane, to nearby reference
 * geometry. Candidate points, polyline segments and alignment points are projected to screen space
 * through EditorControl2D, so every distance test and the min_xf_sp threshold are in screen units,
 * and the chosen screen position is converted back to mm. The public Check methods call the static
 * helpers in a fixed priority order and publish the result in xf_mm, xf_dpos_mm and the two axis
 * flags. min_xf_sp is passed by ref, so a match lowers the threshold that later candidates in the
 * same call must beat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class EditorAdsorption {
    public Vector2      xf_mm               { get; protected set; }    //目标应到的位置
    public Vector2      xf_dpos_mm          { get; protected set; }    //目标应到的位置与实际位置的差距
    public bool         b_adsorption_x      { get; private set; }      //能够吸附到X轴（平行于x轴）位置
    public bool         b_adsorption_y      { get; private set; }      //能够吸附到Y轴（平行于y轴）位置

    /// <summary>
    /// Resets the flags and the offset only; xf_mm keeps its last value, so after Clear it may
    /// still hold the previous snap target.
    /// </summary>
    public void Clear() {
        b_adsorption_x  = false;
        b_adsorption_y  = false;
        xf_dpos_mm      = Vector2.zero;
    }

    /// <summary>
    /// For every target point this tries the plain points and then vh_point. Because min_xf_sp is
    /// shared by ref across all targets and both lists, the closest pair overall wins rather than
    /// the last one checked. Segments are tried only when no point matched, and since CheckLines
    /// never lowers min_xf_sp, a later target that hits a segment overwrites an earlier one.
    /// Nothing is reset when no candidate is in range, so earlier property values remain.
    /// </summary>
    public void CheckMoveCloseLineArea(EditorControl2D con2, List<Vector2> target_mm, List<Vector2> xf_points_mm, List<List<Vector2>> xf_ls_mm, List<Vector2> vh_point, float min_xf_sp) {
        Vector2 _xf_dpos = Vector2.zero, _xf_mm = Vector2.zero;
        bool is_xf = false;
        for (int i = 0; i < target_mm.Count; i++) {
            if (CheckPoints(con2, target_mm[i], xf_points_mm, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
                b_adsorption_x  = true;
                b_adsorption_y  = true;
                xf_dpos_mm      = _xf_dpos;
                xf_mm           = _xf_mm;
                is_xf = true;
            }
            if (CheckPoints(con2, target_mm[i], vh_point, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
                b_adsorption_x  = true;
                b_adsorption_y  = true;
                xf_dpos_mm      = _xf_dpos;
                xf_mm           = _xf_mm;
                is_xf = true;
            }
        }

        if (!is_xf) {
            for (int i = 0; i < target_mm.Count; i++) {
                if (CheckLines(con2, target_mm[i], xf_ls_mm, vh_point, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
                    b_adsorption_x  = true;
                    b_adsorption_y  = true;
                    xf_dpos_mm      = _xf_dpos;
                    xf_mm           = _xf_mm;
                }
            }
        }
    }

    /// <summary>
    /// Single-point variant that snaps only to xf_points_mm; the properties stay untouched when
    /// nothing lies within min_xf_sp.
    /// </summary>
    public void CheckMoveArcLineNode(EditorControl2D con2, Vector2 target_mm, List<Vector2> xf_points_mm, float min_xf_sp) {
        Vector2 _xf_dpos = Vector2.zero, _xf_mm = Vector2.zero;
        if (CheckPoints(con2, target_mm, xf_points_mm, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
            b_adsorption_x  = true;
            b_adsorption_y  = true;
            xf_dpos_mm      = _xf_dpos;
            xf_mm           = _xf_mm;
        }
    }

    /// <summary>
    /// Priority is plain points, then vh_point, then segments, returning on the first success;
    /// unlike the other Check methods, every path here writes all four properties.
    /// </summary>
    public void CheckDraw(EditorControl2D con2, Vector2 target_mm, List<Vector2> xf_points_mm, List<List<Vector2>> xf_ls_mm, List<Vector2> vh_point, float min_xf_sp) {
        Vector2 _xf_dpos = Vector2.zero, _xf_mm = target_mm;
        if (CheckPoints(con2, target_mm, xf_points_mm, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
            b_adsorption_x  = true;
            b_adsorption_y  = true;
            xf_dpos_mm      = _xf_dpos;
            xf_mm           = _xf_mm;
            return;
        }

        if (CheckPoints(con2, target_mm, vh_point, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
            b_adsorption_x  = true;
            b_adsorption_y  = true;
            xf_dpos_mm      = _xf_dpos;
            xf_mm           = _xf_mm;
            return;
        }

        if (CheckLines(con2, target_mm, xf_ls_mm, vh_point, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
            b_adsorption_x  = true;
            b_adsorption_y  = true;
            xf_dpos_mm      = _xf_dpos;
            xf_mm           = _xf_mm;
            return;
        }

        // When nothing snaps fully, each axis is aligned separately. Matching a candidate's x puts
        // the result on a vertical line, hence b_adsorption_y; matching y sets b_adsorption_x.
        // Since min_xf_sp is shared, a successful x match lowers the limit for y: with a threshold
        // of 10 and an x gap of 3, a y alignment is accepted only if its gap is under 3.
        b_adsorption_x  = false;           
        b_adsorption_y  = false;           
        float o_x       = target_mm.x;
        float o_y       = target_mm.y;
        if (CheckPointsX(con2, target_mm, xf_points_mm, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
            b_adsorption_y  = true;
            o_x             = _xf_mm.x;
        } else if (CheckPointsX(con2, target_mm, vh_point, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
            b_adsorption_y  = true;
            o_x             = _xf_mm.x;
        }

        if (CheckPointsY(con2, target_mm, xf_points_mm, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
            b_adsorption_x  = true;
            o_y             = _xf_mm.y;
        } else if (CheckPointsY(con2, target_mm, vh_point, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
            b_adsorption_x  = true;
            o_y             = _xf_mm.y;
        }

        // With no alignment o_x and o_y are still the target's own coordinates, so xf_mm equals
        // target_mm and xf_dpos_mm is zero.
        xf_mm           = new Vector2(o_x, o_y);
        xf_dpos_mm      = xf_mm - target_mm;
    }

    /// <summary>
    /// Matches only the y coordinate, putting the result on a horizontal line through a candidate;
    /// this is reported as b_adsorption_x with b_adsorption_y cleared.
    /// </summary>
    public void CheckCutH(EditorControl2D con2, Vector2 target_mm, List<Vector2> points, float min_xf_sp) {
        Vector2 _xf_dpos = Vector2.zero, _xf_mm = Vector2.zero;
        if (CheckPointsY(con2, target_mm, points, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
            b_adsorption_x  = true;
            b_adsorption_y  = false;
            xf_dpos_mm      = _xf_dpos;
            xf_mm           = _xf_mm;
        }
    }

    /// <summary>
    /// Mirror of CheckCutH that matches only the x coordinate.
    /// </summary>
    public void CheckCutV(EditorControl2D con2, Vector2 target_mm, List<Vector2> points, float min_xf_sp) {
        Vector2 _xf_dpos = Vector2.zero, _xf_mm = Vector2.zero;
        if (CheckPointsX(con2, target_mm, points, ref min_xf_sp, ref _xf_dpos, ref _xf_mm)) {
            b_adsorption_x  = false;
            b_adsorption_y  = true;
            xf_dpos_mm      = _xf_dpos;
            xf_mm           = _xf_mm;
        }
    }

    /// <summary>
    /// Returns true when some point lies strictly closer than min_xf_sp in screen distance, and
    /// lowers min_xf_sp to that distance; ties keep the earlier point. xf_mm and xf_dpos are
    /// written even on failure, then holding the target's own round trip through screen space with
    /// an offset of about zero, so the return value decides whether they mean anything. A null
    /// controller or list returns false without touching the refs.
    /// </summary>
    static bool CheckPoints(EditorControl2D con2, Vector2 target_mm, List<Vector2> points, ref float min_xf_sp, ref Vector2 xf_dpos, ref Vector2 xf_mm) {
        if (con2 == null) {
            return false;
        }
        if (points == null) {
            return false;
        }

        Vector2 tsp     = con2.PlanePoint2MMToScreenPoint2(target_mm);
        float   o_x     = tsp.x;
        float   o_y     = tsp.y;
        bool    is_xf   = false;
        for (int i = 0; i < points.Count; i++) {
            Vector2 sp  = con2.PlanePoint2MMToScreenPoint2(points[i]);
            float _sp   = Vector2.Distance(tsp, sp);
            if (_sp < min_xf_sp) {
                o_x         = sp.x;
                o_y         = sp.y;
                min_xf_sp   = _sp;
                is_xf       = true;
            }
        }

        Vector2 _dp = new Vector2(o_x, o_y);
        xf_mm       = con2.ScreenPoint2ToPlanePoint2MM(_dp);
        xf_dpos     = xf_mm - target_mm;
        return is_xf;
    }

    /// <summary>
    /// Same search as CheckPoints but compares only screen x gaps and keeps the target's screen y,
    /// so the result slides horizontally onto the candidate's vertical line.
    /// </summary>
    static bool CheckPointsX(EditorControl2D con2, Vector2 target_mm, List<Vector2> points, ref float min_xf_sp, ref Vector2 xf_dpos, ref Vector2 xf_mm) {
        if (con2 == null) {
            return false;
        }
        if (points == null) {
            return false;
        }

        Vector2 tsp     = con2.PlanePoint2MMToScreenPoint2(target_mm);
        float   o_x     = tsp.x;
        float   o_y     = tsp.y;
        bool    is_xf   = false;
        for (int i = 0; i < points.Count; i++) {
            Vector2 sp  = con2.PlanePoint2MMToScreenPoint2(points[i]);
            float _sp   = Mathf.Abs(sp.x - tsp.x);
            if (_sp < min_xf_sp) {
                min_xf_sp   = _sp;
                o_x         = sp.x;
                is_xf       = true;
            }
        }

        Vector2 _dp = new Vector2(o_x, o_y);
        xf_mm       = con2.ScreenPoint2ToPlanePoint2MM(_dp);
        xf_dpos     = xf_mm - target_mm;
        return is_xf;
    }

    /// <summary>
    /// Y counterpart: compares only screen y gaps and keeps the target's screen x.
    /// </summary>
    static bool CheckPointsY(EditorControl2D con2, Vector2 target_mm, List<Vector2> points, ref float min_xf_sp, ref Vector2 xf_dpos, ref Vector2 xf_mm) {
        if (con2 == null) {
            return false;
        }
        if (points == null) {
            return false;
        }

        Vector2 tsp     = con2.PlanePoint2MMToScreenPoint2(target_mm);
        float   o_x     = tsp.x;
        float   o_y     = tsp.y;
        bool    is_xf   = false;
        for (int i = 0; i < points.Count; i++) {
            Vector2 sp  = con2.PlanePoint2MMToScreenPoint2(points[i]);
            float _sp   = Mathf.Abs(sp.y - tsp.y);
            if (_sp < min_xf_sp) {
                min_xf_sp   = _sp;
                o_y         = sp.y;
                is_xf       = true;
            }
        }

        Vector2 _dp = new Vector2(o_x, o_y);
        xf_mm       = con2.ScreenPoint2ToPlanePoint2MM(_dp);
        xf_dpos     = xf_mm - target_mm;
        return is_xf;
    }

    /// <summary>
    /// A segment qualifies when GeometryHelper.GetDistance from the target is below min_xf_sp and
    /// the perpendicular from the target meets the segment within a tolerance of 1; the closest
    /// such foot becomes the candidate. min_xf_sp itself is never lowered here.
    /// </summary>
    static bool CheckLines(EditorControl2D con2, Vector2 target_mm, List<List<Vector2>> xf_ls_mm, List<Vector2> vh_point, ref float min_xf_sp, ref Vector2 xf_dpos, ref Vector2 xf_mm) {
        if (con2 == null) {
            return false;
        }
        if (xf_ls_mm == null) {
            return false;
        }

        Vector2 tsp     = con2.PlanePoint2MMToScreenPoint2(target_mm);
        float   o_x     = tsp.x;
        float   o_y     = tsp.y;

        bool    is_xf   = false;
        bool    _is_xf  = false;
        float   _min1    = min_xf_sp;
        float   _min2    = min_xf_sp;
        Vector2 inp     = default(Vector2);
        Vector2 _inp    = Vector2.zero;
        // Null entries and lists with fewer than two points are skipped; n points give n-1
        // segments from consecutive pairs, with no closing segment.
        for (int i = 0; i < xf_ls_mm.Count; i++) {
            if (xf_ls_mm[i] != null && xf_ls_mm[i].Count >= 2) {
                for (int j = 0; j < (xf_ls_mm[i].Count - 1); j++) {
                    Vector2 k0      = xf_ls_mm[i][j];
                    Vector2 k1      = xf_ls_mm[i][j + 1];
                    Vector2 sp0     = con2.PlanePoint2MMToScreenPoint2(k0);
                    Vector2 sp1     = con2.PlanePoint2MMToScreenPoint2(k1);
                    float d_sp      = GeometryHelper.GetDistance(sp0, sp1, tsp);
                    if (d_sp < min_xf_sp) {
                        Vector2 e_p     = sp1 - sp0;
                        e_p.Normalize();
                        Vector2 v_p     = GeometryHelper.Rotate(e_p, 90);
                        v_p.Normalize();
                        // The perpendicular is given by the target and a second point 1000 screen
                        // units away along the segment direction rotated by 90 degrees.
                        Vector2 v0      = tsp;
                        Vector2 v1      = v0 + v_p * 1000;
                        if (GeometryHelper.CheckStraightIntersect(sp0, sp1, v0, v1, ref inp, 0.01f) && GeometryHelper.CheckAtSegment(sp0, sp1, inp, 1f)) {
                            // Feet are taken only until an alignment crossing has been found
                            // (_is_xf), so any crossing below outranks every foot.
                            if (!_is_xf && d_sp < _min1) {
                                o_x         = inp.x;
                                o_y         = inp.y;
                                _min1        = d_sp;
                                is_xf       = true;
                            }

                            // Horizontal and vertical lines through each vh_point are intersected
                            // with the qualifying segment; the crossing nearest the target, within
                            // the original threshold, replaces the foot. Crossings are sought only
                            // on segments whose foot was valid, and the return value follows
                            // is_xf, which any accepted foot sets.
                            for (int n = 0; n < vh_point.Count; n++) {
                                Vector2 vm = con2.PlanePoint2MMToScreenPoint2(vh_point[n]);
                                Vector2 a_v1 = vm + new Vector2(1000, 0);
                                Vector2 a_v2 = vm + new Vector2(0, 1000);
                                if (GeometryHelper.CheckStraightIntersect(sp0, sp1, vm, a_v1, ref _inp, 0.01f) && GeometryHelper.CheckAtSegment(sp0, sp1, _inp, 1f)) {
                                    d_sp = Vector2.Distance(_inp, tsp);
                                    if (d_sp < _min2) {
                                        o_x         = _inp.x;
                                        o_y         = _inp.y;
                                        _min2        = d_sp;
                                        _is_xf      = true;
                                    }
                                }
                                if (GeometryHelper.CheckStraightIntersect(sp0, sp1, vm, a_v2, ref _inp, 0.01f) && GeometryHelper.CheckAtSegment(sp0, sp1, _inp, 1f)) {
                                    d_sp = Vector2.Distance(_inp, tsp);
                                    if (d_sp < _min2) {
                                        o_x         = _inp.x;
                                        o_y         = _inp.y;
                                        _min2        = d_sp;
                                        _is_xf      = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        Vector2 _dp = new Vector2(o_x, o_y);
        xf_mm       = con2.ScreenPoint2ToPlanePoint2MM(_dp);
        xf_dpos     = xf_mm - target_mm;
        return is_xf;
    }

    /// <summary>
    /// Builds a candidate list in mm rather than screen units: xf_points_mm, a grid of every
    /// combination of distinct rounded x and y values lying within min_xf_sp of the target on that
    /// axis, and crossings of nearby segments with horizontal and vertical lines through nearby vh
    /// points. Example: target (103, 50), points (100, 20) and (300, 49.6), threshold 5: x 100
    /// qualifies (gap 3), y 49.6 rounds to 50 (gap 0), so (100, 50) is added.
    /// </summary>
    static List<Vector2> GetAllPointXF(List<Vector2> xf_points_mm, List<List<Vector2>> xf_ls_mm, List<Vector2> vh_point, Vector2 target_mm, float min_xf_sp) {
        List<Vector2> xf_ps = new List<Vector2>();
        if (xf_points_mm != null) {
            xf_ps.AddRange(xf_points_mm);
        }
        if (vh_point != null) {
            xf_ps.AddRange(vh_point);
        }
        List<int> xx_ps = new List<int>();
        List<int> yy_ps = new List<int>();
        for (int i = 0; i < xf_ps.Count; i++) {
            int o_x = (int)Mathf.RoundToInt(xf_ps[i].x);
            int o_y = (int)Mathf.RoundToInt(xf_ps[i].y);
            if (!xx_ps.Contains(o_x) && Mathf.Abs(target_mm.x - o_x) < min_xf_sp) {
                xx_ps.Add(o_x);
            }
            if (!yy_ps.Contains(o_y) && Mathf.Abs(target_mm.y - o_y) < min_xf_sp) {
                yy_ps.Add(o_y);
            }
        }
        // The merged list served only to gather coordinates; it is rebuilt from xf_points_mm alone
        // before the grid is added.
        xf_ps.Clear();
        xf_ps.AddRange(xf_points_mm);
        for (int i = 0; i < xx_ps.Count; i++) {
            for (int j = 0; j < yy_ps.Count; j++) {
                xf_ps.Add(new Vector2(xx_ps[i], yy_ps[j]));
            }
        }

        if (vh_point != null && xf_ls_mm != null) {
            Vector2 inp = default(Vector2);
            List<Vector2> ps     = new List<Vector2>();
            for (int i = 0; i < xf_ls_mm.Count; i++) {
                if (xf_ls_mm[i] != null && xf_ls_mm[i].Count >= 2) {
                    for (int j = 0; j < (xf_ls_mm[i].Count - 1); j++) {
                        Vector2 k0      = xf_ls_mm[i][j];
                        Vector2 k1      = xf_ls_mm[i][j + 1];
                        // A segment is skipped only when both endpoints are farther than min_xf_sp
                        // from the target on x and also on y; one close coordinate keeps it.
                        if (Mathf.Abs(target_mm.x - k0.x) > min_xf_sp && Mathf.Abs(target_mm.x - k1.x) > min_xf_sp
                            && Mathf.Abs(target_mm.y - k0.y) > min_xf_sp && Mathf.Abs(target_mm.y - k1.y) > min_xf_sp) {
                            continue;
                        }
                        for (int n = 0; n < vh_point.Count; n++) {
                            Vector2 p = vh_point[n];
                            // A vh point is skipped only when it is far from the target on both
                            // axes.
                            if (Mathf.Abs(target_mm.x - p.x) > min_xf_sp && Mathf.Abs(target_mm.y - p.y) > min_xf_sp) {
                                continue;
                            }

                            Vector2 d1 = p + new Vector2(1000, 0);
                            Vector2 d2 = p + new Vector2(0, 1000);
                            if (GeometryHelper.CheckStraightIntersect(k0, k1, vh_point[n], d1, ref inp, 0.01f) && GeometryHelper.CheckAtSegment(k0, k1, inp, 1f)) {
                                ps.Add(inp);
                            }
                            if (GeometryHelper.CheckStraightIntersect(k0, k1, vh_point[n], d2, ref inp, 0.01f) && GeometryHelper.CheckAtSegment(k0, k1, inp, 1f)) {
                                ps.Add(inp);
                            }
                        }
                    }
                }
            }
            xf_ps.AddRange(ps);
        }
        return xf_ps;
    }
}
