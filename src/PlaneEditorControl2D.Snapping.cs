/*
 * Gathers snap targets for the 2D plane editor and hands them to the shared adsorption object.
 * Each CheckAdsorption method builds fresh candidate lists in millimetres, then calls the
 * adsorption check that matches the active tool, passing the mouse position and a snap distance.
 * The lists are points, plus polylines for most tools. The static AddAdsorption and
 * AddAdsorptionBoundRect overloads fill those lists from a template, cut lines, closed areas or PX
 * meshes. Each comes in point-only, path-only and combined forms, and the list forms pass every
 * element to the single-item form. Sources come from temporary draw lines, the kit under the mouse
 * found by GetAtKit, and for some tools the reference holes. Move tools either leave out the
 * dragged point or shift candidates so the selection's corners and centre can snap.
 */
using GLDraw;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class PlaneEditorControl2D : EditorControl2D
{
    /// <summary>
    /// 获取图纸边界矩形
    /// </summary>
    protected static void AddAdsorptionBoundRect(NewCustomPlaneMesh target, ref List<List<Vector2>> xf_ls_mm)
    {
        // A null target adds nothing. Otherwise the template's min/max X and Y values go to the
        // four-value overload, and only the path list is filled.
        if (target == null)
            return;
        AddAdsorptionBoundRect(target.GetTemplateMinXZL(), target.GetTemplateMaxXZL(), target.GetTemplateMinYZL(), target.GetTemplateMaxYZL(),
            ref xf_ls_mm);
    }
    /// <summary>
    /// Combined form: one read of the template bounds feeds both the point list and the path list.
    /// </summary>
    protected static void AddAdsorptionBoundRect(NewCustomPlaneMesh target, ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
            return;
        AddAdsorptionBoundRect(target.GetTemplateMinXZL(), target.GetTemplateMaxXZL(), target.GetTemplateMinYZL(), target.GetTemplateMaxYZL(),
            ref xf_points_mm, ref xf_ls_mm);
    }

    /// <summary>
    /// Appends bound-rect candidates for each closed area in list order. A null list adds nothing.
    /// Elements go to the single-area overload without a null check here.
    /// </summary>
    protected static void AddAdsorptionBoundRect(List<NewCustomCloseLineAreaMesh> target, ref List<Vector2> xf_points_mm)
    {
        if (target == null)
            return;
        for (int i = 0; i < target.Count; i++)
            AddAdsorptionBoundRect(target[i], ref xf_points_mm);
    }
    /// <summary>
    /// Path-only list form; same iteration as the point-only form above.
    /// </summary>
    protected static void AddAdsorptionBoundRect(List<NewCustomCloseLineAreaMesh> target, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
            return;
        for (int i = 0; i < target.Count; i++)
            AddAdsorptionBoundRect(target[i], ref xf_ls_mm);
    }
    /// <summary>
    /// Combined list form, so each area contributes points and paths in one pass.
    /// </summary>
    protected static void AddAdsorptionBoundRect(List<NewCustomCloseLineAreaMesh> target, ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
            return;
        for (int i = 0; i < target.Count; i++)
            AddAdsorptionBoundRect(target[i], ref xf_points_mm, ref xf_ls_mm);
    }


    /// <summary>
    /// Adds three snap points per cut line: both ends and the midpoint. For example, start (0,0)
    /// and end (10,4) add (0,0), (10,4) and (5,2). A null manager or a null open line adds nothing.
    /// </summary>
    protected static void AddAdsorption(NewCustomCutLineMng target, ref List<Vector2> xf_points_mm)
    {
        if (target == null)
            return;
        var l = target.GetTemplateLineOpen();
        if (l == null)
            return;
        var start = l.start;
        var end = l.end;
        xf_points_mm.Add(start);
        xf_points_mm.Add(end);
        xf_points_mm.Add((start + end) * 0.5f);
    }
    /// <summary>
    /// Adds the open line's GetPaths result as a single entry of the path list, so the whole cut
    /// stays one candidate polyline.
    /// </summary>
    protected static void AddAdsorption(NewCustomCutLineMng target, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
            return;
        var l = target.GetTemplateLineOpen();
        if (l == null)
            return;
        xf_ls_mm.Add(l.GetPaths());
    }
    /// <summary>
    /// Combined form: the three points go in first, then the path, matching the two single forms.
    /// </summary>
    protected static void AddAdsorption(NewCustomCutLineMng target, ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
            return;
        var l = target.GetTemplateLineOpen();
        if (l == null)
            return;
        var start = l.start;
        var end = l.end;
        xf_points_mm.Add(start);
        xf_points_mm.Add(end);
        xf_points_mm.Add((start + end) * 0.5f);
        xf_ls_mm.Add(l.GetPaths());
    }

    /// <summary>
    /// Appends every cut line's three points in list order; a null list adds nothing.
    /// </summary>
    protected static void AddAdsorption(List<NewCustomCutLineMng> target, ref List<Vector2> xf_points_mm)
    {
        if (target == null)
            return;
        for (int i = 0; i < target.Count; i++)
            AddAdsorption(target[i], ref xf_points_mm);
    }
    /// <summary>
    /// Path-only list form; one path entry per non-null cut line.
    /// </summary>
    protected static void AddAdsorption(List<NewCustomCutLineMng> target, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
            return;
        for (int i = 0; i < target.Count; i++)
            AddAdsorption(target[i], ref xf_ls_mm);
    }
    /// <summary>
    /// Combined list form; the points and paths from each cut line are appended together before
    /// moving to the next one.
    /// </summary>
    protected static void AddAdsorption(List<NewCustomCutLineMng> target, ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
            return;
        for (int i = 0; i < target.Count; i++)
            AddAdsorption(target[i], ref xf_points_mm, ref xf_ls_mm);
    }

    /// <summary>
    /// PX meshes use the GetCurent bounds instead of the template bounds used for plane meshes.
    /// </summary>
    protected static void AddAdsorptionBoundRect(NewPlaneCustomPXMesh target, ref List<Vector2> xf_points_mm)
    {
        if (target == null)
            return;
        AddAdsorptionBoundRect(target.GetCurentMinXZL(), target.GetCurentMaxXZL(), target.GetCurentMinYZL(), target.GetCurentMaxYZL(),
            ref xf_points_mm);
    }
    /// <summary>
    /// Path-only form of the PX bound rectangle.
    /// </summary>
    protected static void AddAdsorptionBoundRect(NewPlaneCustomPXMesh target, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
            return;
        AddAdsorptionBoundRect(target.GetCurentMinXZL(), target.GetCurentMaxXZL(), target.GetCurentMinYZL(), target.GetCurentMaxYZL(),
            ref xf_ls_mm);
    }
    /// <summary>
    /// Combined form; one read of the four bounds feeds both lists.
    /// </summary>
    protected static void AddAdsorptionBoundRect(NewPlaneCustomPXMesh target, ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
            return;
        AddAdsorptionBoundRect(target.GetCurentMinXZL(), target.GetCurentMaxXZL(), target.GetCurentMinYZL(), target.GetCurentMaxYZL(),
            ref xf_points_mm, ref xf_ls_mm);
    }

    /// <summary>
    /// Appends each PX mesh's bound-rect points in list order; a null list adds nothing.
    /// </summary>
    protected static void AddAdsorptionBoundRect(List<NewPlaneCustomPXMesh> target, ref List<Vector2> xf_points_mm)
    {
        if (target == null)
            return;
        for (int i = 0; i < target.Count; i++)
            AddAdsorptionBoundRect(target[i], ref xf_points_mm);
    }
    /// <summary>
    /// Path-only list form for PX meshes.
    /// </summary>
    protected static void AddAdsorptionBoundRect(List<NewPlaneCustomPXMesh> target, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
            return;
        for (int i = 0; i < target.Count; i++)
            AddAdsorptionBoundRect(target[i], ref xf_ls_mm);
    }
    /// <summary>
    /// Combined list form for PX meshes; used by the PX polygon and close-area move checks.
    /// </summary>
    protected static void AddAdsorptionBoundRect(List<NewPlaneCustomPXMesh> target, ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
            return;
        for (int i = 0; i < target.Count; i++)
            AddAdsorptionBoundRect(target[i], ref xf_points_mm, ref xf_ls_mm);
    }
    /// <summary>
    /// Cut-line drawing snaps to temporary draw lines, the kit's root bounds, template outlines,
    /// existing cut lines, and reference holes. The holes are added even when no kit is under the
    /// mouse.
    /// </summary>
    private void CheckAdsorptionDrawCutLines(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
            return;

        List<Vector2> xf_points_mm = new List<Vector2>();
        List<List<Vector2>> xf_ls_mm = new List<List<Vector2>>();
        AddAdsorptionTempDrawLinesSegment(ref xf_points_mm);
        AddAdsorptionTempDrawLinesLine(ref xf_ls_mm);

        // Kit sources are only used when GetAtKit finds a kit at the mouse; otherwise only
        // temporary lines and reference holes remain.
        var meshkit = GetAtKit(mouse_pos_mm);
        if (meshkit != null)
        {
            AddAdsorptionBoundRect(meshkit.GetZdyRoot(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorption(meshkit.GetTemplateOuts2(), true, ref xf_points_mm, ref xf_ls_mm);
            AddAdsorption(meshkit.GetCutLines(), ref xf_points_mm, ref xf_ls_mm);
        }
        AddAdsorption(controlmng.reference_holes, ref xf_points_mm, ref xf_ls_mm);

        // When the line in progress holds exactly two points, its first point goes in the exclude
        // list. With any other count, nothing is excluded.
        List<Vector2> exclude_xf_points_mm = new List<Vector2>();
        if (cur_temp_draw_list_mm != null && cur_temp_draw_list_mm.Count == 2)
            exclude_xf_points_mm.Add(cur_temp_draw_list_mm[0]);
        adsorption.CheckDraw(this, mouse_pos_mm, xf_points_mm, xf_ls_mm, exclude_xf_points_mm, adsorption_sp_dis);
    }

    /// <summary>
    /// The horizontal cut check uses points only. No path list is built, and reference holes are
    /// not offered.
    /// </summary>
    private void CheckAdsorptionDrawCutH(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
            return;

        List<Vector2> xf_points_mm = new List<Vector2>();
        AddAdsorptionTempDrawLinesSegment(ref xf_points_mm);

        var meshkit = GetAtKit(mouse_pos_mm);
        if (meshkit != null)
        {
            AddAdsorptionBoundRect(meshkit.GetZdyRoot(), ref xf_points_mm);
            AddAdsorption(meshkit.GetTemplateOuts2(), true, ref xf_points_mm);
            AddAdsorption(meshkit.GetCutLines(), ref xf_points_mm);
        }

        adsorption.CheckCutH(this, mouse_pos_mm, xf_points_mm, adsorption_sp_dis);
    }
    /// <summary>
    /// Vertical counterpart of the horizontal cut check, with the same point-only sources.
    /// </summary>
    private void CheckAdsorptionDrawCutV(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
            return;

        List<Vector2> xf_points_mm = new List<Vector2>();
        AddAdsorptionTempDrawLinesSegment(ref xf_points_mm);

        var meshkit = GetAtKit(mouse_pos_mm);
        if (meshkit != null)
        {
            AddAdsorptionBoundRect(meshkit.GetZdyRoot(), ref xf_points_mm);
            AddAdsorption(meshkit.GetTemplateOuts2(), true, ref xf_points_mm);
            AddAdsorption(meshkit.GetCutLines(), ref xf_points_mm);
        }

        adsorption.CheckCutV(this, mouse_pos_mm, xf_points_mm, adsorption_sp_dis);
    }

    /// <summary>
    /// Same as the horizontal cut check, but also offers the bounds of the kit's closed areas from
    /// GetZdyClose.
    /// </summary>
    private void CheckAdsorptionJGGH(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
            return;

        List<Vector2> xf_points_mm = new List<Vector2>();
        AddAdsorptionTempDrawLinesSegment(ref xf_points_mm);

        var meshkit = GetAtKit(mouse_pos_mm);
        if (meshkit != null)
        {
            AddAdsorptionBoundRect(meshkit.GetZdyRoot(), ref xf_points_mm);
            AddAdsorption(meshkit.GetTemplateOuts2(), true, ref xf_points_mm);
            AddAdsorption(meshkit.GetCutLines(), ref xf_points_mm);
            AddAdsorptionBoundRect(meshkit.GetZdyClose(), ref xf_points_mm);
        }

        adsorption.CheckCutH(this, mouse_pos_mm, xf_points_mm, adsorption_sp_dis);
    }
    /// <summary>
    /// Vertical counterpart; it also adds closed-area bounds before calling CheckCutV.
    /// </summary>
    private void CheckAdsorptionJGGV(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
            return;

        List<Vector2> xf_points_mm = new List<Vector2>();
        AddAdsorptionTempDrawLinesSegment(ref xf_points_mm);

        var meshkit = GetAtKit(mouse_pos_mm);
        if (meshkit != null)
        {
            AddAdsorptionBoundRect(meshkit.GetZdyRoot(), ref xf_points_mm);
            AddAdsorption(meshkit.GetTemplateOuts2(), true, ref xf_points_mm);
            AddAdsorption(meshkit.GetCutLines(), ref xf_points_mm);
            AddAdsorptionBoundRect(meshkit.GetZdyClose(), ref xf_points_mm);
        }

        adsorption.CheckCutV(this, mouse_pos_mm, xf_points_mm, adsorption_sp_dis);
    }

    /// <summary>
    /// Polygon drawing adds closed-area bounds to the cut-line sources but leaves out reference
    /// holes.
    /// </summary>
    private void CheckAdsorptionDrawPloygonWhole(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
            return;

        List<Vector2> xf_points_mm = new List<Vector2>();
        List<List<Vector2>> xf_ls_mm = new List<List<Vector2>>();
        AddAdsorptionTempDrawLinesSegment(ref xf_points_mm);
        AddAdsorptionTempDrawLinesLine(ref xf_ls_mm);

        var meshkit = GetAtKit(mouse_pos_mm);
        if (meshkit != null)
        {
            AddAdsorptionBoundRect(meshkit.GetZdyRoot(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorption(meshkit.GetTemplateOuts2(), true, ref xf_points_mm, ref xf_ls_mm);
            AddAdsorption(meshkit.GetCutLines(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorptionBoundRect(meshkit.GetZdyClose(), ref xf_points_mm, ref xf_ls_mm);
        }

        // The first point of a two-point draw list is passed as an exclude point, as in the
        // cut-line check.
        List<Vector2> exclude_xf_points_mm = new List<Vector2>();
        if (cur_temp_draw_list_mm != null && cur_temp_draw_list_mm.Count == 2)
            exclude_xf_points_mm.Add(cur_temp_draw_list_mm[0]);
        adsorption.CheckDraw(this, mouse_pos_mm, xf_points_mm, xf_ls_mm, exclude_xf_points_mm, adsorption_sp_dis);
    }
    /// <summary>
    /// PX line drawing uses the polygon sources plus the reference holes.
    /// </summary>
    private void CheckAdsorptionDrawPXLines(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
            return;

        List<Vector2> xf_points_mm = new List<Vector2>();
        List<List<Vector2>> xf_ls_mm = new List<List<Vector2>>();
        AddAdsorptionTempDrawLinesSegment(ref xf_points_mm);
        AddAdsorptionTempDrawLinesLine(ref xf_ls_mm);

        var meshkit = GetAtKit(mouse_pos_mm);
        if (meshkit != null)
        {
            AddAdsorptionBoundRect(meshkit.GetZdyRoot(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorption(meshkit.GetTemplateOuts2(), true, ref xf_points_mm, ref xf_ls_mm);
            AddAdsorption(meshkit.GetCutLines(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorptionBoundRect(meshkit.GetZdyClose(), ref xf_points_mm, ref xf_ls_mm);
        }

        AddAdsorption(controlmng.reference_holes, ref xf_points_mm, ref xf_ls_mm);


        List<Vector2> exclude_xf_points_mm = new List<Vector2>();
        if (cur_temp_draw_list_mm != null && cur_temp_draw_list_mm.Count == 2)
            exclude_xf_points_mm.Add(cur_temp_draw_list_mm[0]);
        adsorption.CheckDraw(this, mouse_pos_mm, xf_points_mm, xf_ls_mm, exclude_xf_points_mm, adsorption_sp_dis);
    }

    /// <summary>
    /// Uses the fullest source set here: the PX line sources plus the bound rectangles of the kit's
    /// PX meshes.
    /// </summary>
    private void CheckAdsorptionDrawPXPloygonWhole(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
            return;

        List<Vector2> xf_points_mm = new List<Vector2>();
        List<List<Vector2>> xf_ls_mm = new List<List<Vector2>>();
        AddAdsorptionTempDrawLinesSegment(ref xf_points_mm);
        AddAdsorptionTempDrawLinesLine(ref xf_ls_mm);

        var meshkit = GetAtKit(mouse_pos_mm);
        if (meshkit != null)
        {
            AddAdsorptionBoundRect(meshkit.GetZdyRoot(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorption(meshkit.GetTemplateOuts2(), true, ref xf_points_mm, ref xf_ls_mm);
            AddAdsorption(meshkit.GetCutLines(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorptionBoundRect(meshkit.GetZdyClose(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorptionBoundRect(meshkit.GetPXs(), ref xf_points_mm, ref xf_ls_mm);
        }

        AddAdsorption(controlmng.reference_holes, ref xf_points_mm, ref xf_ls_mm);


        List<Vector2> exclude_xf_points_mm = new List<Vector2>();
        if (cur_temp_draw_list_mm != null && cur_temp_draw_list_mm.Count == 2)
            exclude_xf_points_mm.Add(cur_temp_draw_list_mm[0]);
        adsorption.CheckDraw(this, mouse_pos_mm, xf_points_mm, xf_ls_mm, exclude_xf_points_mm, adsorption_sp_dis);
    }

    /// <summary>
    /// Builds 360 candidate points on the circle whose diameter is the selected cut line. This only
    /// happens when ctrl_target is a GLDrawObj2DPlaneLineCut; otherwise the list stays empty but is
    /// still passed on.
    /// </summary>
    private void CheckAdsorptionMoveArcLineNode(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (ctrl_target == null)
            return;
        List<Vector2> xf_points_mm = new List<Vector2>();
        if (ctrl_target is GLDrawObj2DPlaneLineCut)
        {
            var open = ctrl_target as GLDrawObj2DPlaneLineCut;
            if (open == null)
                return;
            var l = open.GetLineOpen();
            if (l == null)
                return;

            // Ends are read swapped, so the rotated vector points from l.start toward l.end.
            // Rotation 0 then lands exactly on l.end.
            var start = l.end;
            var end = l.start;

            // Worked case: l.start (0,0) and l.end (10,0) give midpoint (5,0), diameter 10 and
            // vector (10,0). Rotation 0 yields (10,0), and the other rotations trace a radius-5
            // circle around (5,0).
            var leftmiddle = (start + end) * 0.5f;
            var two = Vector2.Distance(start, end);
            var towtwo_unit = (start - end);
            // Each i from 0 to 359 is passed as the rotation angle. If both ends coincide, the
            // vector is zero, its normalized form is zero, and all 360 points collapse onto the
            // midpoint.
            for (int i = 0; i < 360; i++)
            {
                var temp_vec = GeometryHelper.Rotate(towtwo_unit, i);
                var temp_pos = leftmiddle + temp_vec.normalized * two * 0.5f;
                xf_points_mm.Add(temp_pos);
            }
        }

        // CheckMoveArcLineNode is called even with an empty list.
        adsorption.CheckMoveArcLineNode(this, mouse_pos_mm, xf_points_mm, adsorption_sp_dis);
    }

    /// <summary>
    /// Moving a cut point only looks at the first selected item, and only when it is a
    /// GLDrawObj2DPlanePointCut.
    /// </summary>
    private void CheckAdsorptionMoveCutPoint(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (curent_choose == null || curent_choose.Count == 0)
            return;
        var first = curent_choose[0] as GLDrawObj2DPlanePointCut;
        if (first == null)
            return;

        // A null ids list aborts the check, because ids are needed to skip the cut lines attached
        // to the moving point.
        var oriids = first.ids;
        if (oriids == null)
            return;
        List<Vector2> xf_points_mm = new List<Vector2>();
        List<List<Vector2>> xf_ls_mm = new List<List<Vector2>>();

        var meshkit = GetAtKit(mouse_pos_mm);
        if (meshkit != null)
        {
            // The root bounds are offered; template outlines, closed areas and reference holes are
            // not.
            AddAdsorptionBoundRect(meshkit.GetZdyRoot(), ref xf_points_mm, ref xf_ls_mm);
            var cuts = meshkit.GetCutLines();
            for (int i = 0; i < cuts.Count; i++)
            {
                var t = cuts[i];
                if (t == null)
                    continue;
                // Cut lines whose ID is in the point's ids are skipped, so the point cannot snap
                // to lines it is moving.
                if (oriids.Contains(t.GetCutLineID()))
                    continue;
                AddAdsorption(t, ref xf_points_mm, ref xf_ls_mm);
            }
        }

        List<Vector2> exclude_xf_points_mm = new List<Vector2>();
        // The point's current position is excluded so it does not snap to itself.
        exclude_xf_points_mm.Add(first.point);
        adsorption.CheckDraw(this, mouse_pos_mm, xf_points_mm, xf_ls_mm, exclude_xf_points_mm, adsorption_sp_dis);
    }

    /// <summary>
    /// Moving a PX point uses the first selected GLDrawObj2DPlanePointPX. Unlike cut points, no
    /// line is skipped by ID; only the point's own position is excluded.
    /// </summary>
    private void CheckAdsorptionMovePXPoint(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (curent_choose == null || curent_choose.Count == 0)
            return;
        var first = curent_choose[0] as GLDrawObj2DPlanePointPX;
        if (first == null)
            return;

        List<Vector2> xf_points_mm = new List<Vector2>();
        List<List<Vector2>> xf_ls_mm = new List<List<Vector2>>();

        var meshkit = GetAtKit(mouse_pos_mm);
        if (meshkit != null)
        {
            AddAdsorptionBoundRect(meshkit.GetZdyRoot(), ref xf_points_mm, ref xf_ls_mm);
            // Every non-null cut line of the kit contributes three points and its path.
            var cuts = meshkit.GetCutLines();
            for (int i = 0; i < cuts.Count; i++)
            {
                var t = cuts[i];
                if (t == null)
                    continue;
                AddAdsorption(t, ref xf_points_mm, ref xf_ls_mm);
            }
            var pxs = meshkit.GetPXs();
            for (int i = 0; i < pxs.Count; i++)
            {
                var t = pxs[i];
                if (t == null)
                    continue;
                // Only PX meshes whose line manager is a NewPlaneCustomPXOpenLineMng are used;
                // others are skipped.
                var lm = t.GetLineMng() as NewPlaneCustomPXOpenLineMng;
                if (lm == null)
                    continue;
                // Walks three levels: PX line manager, then its lines, then their sub-lines. Null
                // lists or entries at any level are skipped.
                var lms = lm.GetLines();
                if (lms != null)
                {
                    for (int j = 0; j < lms.Count; j++)
                    {
                        var tlm = lms[j];
                        if (tlm == null)
                            continue;
                        var lm1s = tlm.GetLines();
                        if (lm1s != null)
                        {
                            for (int z = 0; z < lm1s.Count; z++)
                            {
                                var tz1 = lm1s[z];
                                if (tz1 == null)
                                    continue;
                                // Each sub-line's open line adds start, end and midpoint plus its
                                // path, just as AddAdsorption does for cut lines.
                                var lineopen = tz1.line;
                                if (lineopen == null)
                                    continue;
                                var start = lineopen.start;
                                var end = lineopen.end;

                                xf_points_mm.Add(start);
                                xf_points_mm.Add(end);
                                xf_points_mm.Add((start + end) * 0.5f);
                                xf_ls_mm.Add(lineopen.GetPaths());
                            }
                        }
                    }
                }
            }
        }

        List<Vector2> exclude_xf_points_mm = new List<Vector2>();
        exclude_xf_points_mm.Add(first.point);
        adsorption.CheckDraw(this, mouse_pos_mm, xf_points_mm, xf_ls_mm, exclude_xf_points_mm, adsorption_sp_dis);
    }
    /// <summary>
    /// Snaps a dragged group of closed areas through five points of their combined bounding box:
    /// the four corners and the centre. This is done by shifting every candidate rather than moving
    /// the reference points.
    /// </summary>
    private void CheckAdsorptionMoveCloseArea(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
            return;
        var dd = curent_choose;

        if (dd == null || dd.Count == 0)
            return;

        // Only selected GLDrawObj2DPlaneAre items whose mng is a NewCustomCloseLineAreaMesh are
        // kept. If none qualify, no check is run.
        List<NewCustomCloseLineAreaMesh> ss = new List<NewCustomCloseLineAreaMesh>();
        for (int i = 0; i < dd.Count; i++)
        {
            var t = dd[i] as GLDrawObj2DPlaneAre;
            if (t == null)
                continue;
            var mng = t.mng as NewCustomCloseLineAreaMesh;
            if (mng == null)
                continue;
            ss.Add(mng);
        }
        if (ss.Count == 0)
            return;

        //温馨提示 xz,yz为左上角 xr yr为右下角
        var first = ss[0];
        // The first area seeds the box; the loop then widens it with each later area. Areas are
        // (0,0)-(10,10) and (20,5)-(30,40) give the box (0,0)-(30,40).
        var minxz = first.GetTemplateMinXZL();
        var maxxr = first.GetTemplateMaxXZL();
        var minyz = first.GetTemplateMinYZL();
        var maxyr = first.GetTemplateMaxYZL();
        for (int i = 1; i < ss.Count; i++)
        {
            var t = ss[i];
            if (t == null)
                continue;
            if (t.GetTemplateMinXZL() < minxz)
                minxz = t.GetTemplateMinXZL();
            if (t.GetTemplateMaxXZL() > maxxr)
                maxxr = t.GetTemplateMaxXZL();
            if (t.GetTemplateMinYZL() < minyz)
                minyz = t.GetTemplateMinYZL();
            if (t.GetTemplateMaxYZL() > maxyr)
                maxyr = t.GetTemplateMaxYZL();
        }
        // Four corners of the combined box, named by which min or max value each corner takes.
        var min_x_min_y = new Vector2(minxz, minyz);
        var min_x_max_y = new Vector2(minxz, maxyr);
        var max_x_min_y = new Vector2(maxxr, minyz);
        var max_x_max_y = new Vector2(maxxr, maxyr);

        // Box centre; for the box (0,0)-(30,40) this is (15,20).
        var middle = (min_x_min_y + max_x_max_y) * 0.5f;

        List<Vector2> xf_points_mm = new List<Vector2>();
        List<List<Vector2>> xf_ls_mm = new List<List<Vector2>>();

        var meshkit = GetAtKit(mouse_pos_mm);
        if (meshkit != null)
        {
            // The candidates are root bounds, cut lines, closed-area bounds and PX bounds,
            // gathered before any shift.
            AddAdsorptionBoundRect(meshkit.GetZdyRoot(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorption(meshkit.GetCutLines(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorptionBoundRect(meshkit.GetZdyClose(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorptionBoundRect(meshkit.GetPXs(), ref xf_points_mm, ref xf_ls_mm);
        }

        // The shifted copies of every candidate go into these lists. They are the only lists
        // passed to CheckDraw.
        List<Vector2> last_xf_points_mm = new List<Vector2>();
        List<List<Vector2>> last_xf_ls_mm = new List<List<Vector2>>();

        // The exclude list stays empty for this check.
        List<Vector2> exclude_xf_points_mm = new List<Vector2>();


        // Appends a copy of every candidate point and path moved by d. Null paths are skipped, and
        // the original lists stay unchanged, so each call starts from the same data.
        System.Action<Vector2> add = (d) =>
        {

            for (int i = 0; i < xf_points_mm.Count; i++)
                last_xf_points_mm.Add(xf_points_mm[i] + d);
            for (int i = 0; i < xf_ls_mm.Count; i++)
            {
                var t = xf_ls_mm[i];
                if (t != null)
                {
                    var temp = new List<Vector2>();
                    for (int j = 0; j < t.Count; j++)
                        temp.Add(t[j] + d);
                    last_xf_ls_mm.Add(temp);
                }
            }
        };

        // With d = downpos - corner, a snap at candidate + d means mouse - downpos equals
        // candidate - corner. That drag would put the corner on the candidate. Example: corner
        // (0,0), downpos (50,50), candidate (100,0): the shifted target is (150,50), and a drag of
        // (100,0) puts the corner on (100,0).
        add(downpos - min_x_min_y);
        add(downpos - min_x_max_y);
        add(downpos - max_x_min_y);
        add(downpos - max_x_max_y);
        add(downpos - middle);

        // The lists hold five shifted copies of each candidate, one per reference point, all
        // checked together.
        adsorption.CheckDraw(this, mouse_pos_mm, last_xf_points_mm, last_xf_ls_mm, exclude_xf_points_mm, adsorption_sp_dis);
    }

}
