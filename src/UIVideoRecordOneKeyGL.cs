/*
 * Draws selection overlays in the scene while a one-key recording owner is in its choose-target
 * state. Awake picks a world material and a screen material by rendering pipeline. After each
 * render, the pass switches to the world material and draws the owner's current selection. Rooms
 * are drawn as filled outlines, and every room is shown with the chosen ones highlighted. Model
 * groups are drawn as wireframe boxes, and plane kits as extruded outlines bent along the kit's
 * curved path. Init must supply the owner, or nothing is drawn.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 画线
/// </summary>
public class UIVideoRecordOneKeyGL : EditorGLPerspective
{
    private Material mat_world;
    private Material mat_screen;
    private UIVideoRecordOneKey belong;

    public void Init(UIVideoRecordOneKey belong)
    {
        this.belong = belong;
    }

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // BRP and URP reuse the inherited mat for world drawing and build a text-shader material
        // for the screen. HDRP swaps these roles and builds a UI/Default material for the world.
        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                mat_world = mat;
                mat_screen = new Material(Shader.Find("GUI/Text Shader"));
                break;
            case ZalrerenRenderingPipeline.URP:
                mat_world = mat;
                mat_screen = new Material(Shader.Find("GUI/Text Shader"));
                break;
            case ZalrerenRenderingPipeline.HDRP:
                mat_world = new Material(Shader.Find("UI/Default"));
                mat_screen = mat;
                break;
        }
    }

    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
        if (belong == null) return;
        if (belong.state != UIVideoRecordOneKey.OneKeyState.e_choose_target) return;
        Draw(() => 
        {
            // Replaces the inherited mat with the world material for every pass after this one.
            mat = mat_world;
            DrawChoose();
        });
    }

    private void DrawChoose()
    {
        if (belong == null) return;
        // Only one selection list is drawn per frame, chosen by the owner's target_type. Any other
        // type draws nothing.
        switch (belong.target_type)
        {
            case UIVideoRecordOneKey.TargetType.e_houserooms:
                DrawChoose(belong.choose_houserooms);
                break;
            case UIVideoRecordOneKey.TargetType.e_model_dzg:
                DrawChoose(belong.choose_model_dzg);
                break;
            case UIVideoRecordOneKey.TargetType.e_model_other:
                DrawChoose(belong.choose_model_other);
                break;
            case UIVideoRecordOneKey.TargetType.e_planekit:
                DrawChoose(belong.choose_planekit);
                break;
        }
    }

    private void DrawChoose(List<NewRoomMng> target)
    {
        if (belong.all_rooms == null || belong.all_rooms.Count == 0) return;

        // Called before room geometry is fetched in each pass, once per frame, not once per room.
        belong.CheckRoomDraw();
        Color cb = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_black200);
        Color fb = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_black100);
        Color cg = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_128_64_255);
        Color fg = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_128_64_200);

        // Every room is drawn, not only the chosen ones. Chosen rooms get the orange fill and
        // outline, and the rest get the black ones, at line width 4.
        for (int i = 0; i < belong.all_rooms.Count; i++)
        {
            NewRoomMng r = belong.all_rooms[i];
            if (r == null) continue;
            List<Vector3> v_fill = null;List<int> tri = null;List<Vector3> v_line = null;
            belong.GetRoomsDraw(r, ref v_fill, ref tri, ref v_line);
            // A room is skipped if any of its fill vertices, triangles or outline points are
            // missing.
            if (v_fill == null || tri == null || v_line == null) continue;
            bool b_target = target != null && target.Contains(r);
            AddFillWorld(v_fill, tri, Vector3.zero, b_target ? fg : fb);
            AddFillWorldLinePolygon(v_line, Vector3.zero, b_target ? cg : cb, 4);
        }
    }

    private void DrawArea<T>(NewPlaneMeshKit k, List<T> target, Color c) where T : NewCustomPlaneMesh
    {
        if (k == null || target == null) return;
        for (int i = 0; i < target.Count; i++)
        {
            DrawArea(k, target[i], c);
        }
    }
    private void DrawArea<T>(NewPlaneMeshKit k, T target, Color c) where T : NewCustomPlaneMesh
    {
        if (k == null || target == null) return;
        // The mesh's vertices go to the kit's 2D space and back to 3D before they are filled with
        // the mesh's own triangles.
        List<Vector2> v2 = k.Vector3ToVector2(target.vector3s_mm);
        List<Vector3> v3 = k.Vector2ToVector3(v2);
        List<int> tri = target.triangles;
        AddFillWorld(v3, tri, Vector3.zero, c);
    }

    private void DrawChoose(List<Model.ModelGroup> target)
    {
        if (target == null) return;
        Color cg = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255);

        for (int i = 0; i < target.Count; i++)
        {
            Model.ModelGroup g = target[i];
            if (g == null) continue;
            // Twelve edges make the bounds box: four around the p1–p4 face, four around the
            // p1_–p4_ face, and four joining matching corners.
            AddFillWorldLine(g.bounds.p1_mm, g.bounds.p2_mm, Vector3.zero, cg, 4);
            AddFillWorldLine(g.bounds.p2_mm, g.bounds.p3_mm, Vector3.zero, cg, 4);
            AddFillWorldLine(g.bounds.p3_mm, g.bounds.p4_mm, Vector3.zero, cg, 4);
            AddFillWorldLine(g.bounds.p4_mm, g.bounds.p1_mm, Vector3.zero, cg, 4);
            AddFillWorldLine(g.bounds.p1_mm_, g.bounds.p2_mm_, Vector3.zero, cg, 4);
            AddFillWorldLine(g.bounds.p2_mm_, g.bounds.p3_mm_, Vector3.zero, cg, 4);
            AddFillWorldLine(g.bounds.p3_mm_, g.bounds.p4_mm_, Vector3.zero, cg, 4);
            AddFillWorldLine(g.bounds.p4_mm_, g.bounds.p1_mm_, Vector3.zero, cg, 4);
            AddFillWorldLine(g.bounds.p1_mm, g.bounds.p1_mm_, Vector3.zero, cg, 4);
            AddFillWorldLine(g.bounds.p2_mm, g.bounds.p2_mm_, Vector3.zero, cg, 4);
            AddFillWorldLine(g.bounds.p3_mm, g.bounds.p3_mm_, Vector3.zero, cg, 4);
            AddFillWorldLine(g.bounds.p4_mm, g.bounds.p4_mm_, Vector3.zero, cg, 4);
        }
    }

    private void DrawChoose(List<NewPlaneMeshKit> target)
    {
        if (target == null || target.Count == 0) return;
        Color cg = GLDraw.GLDrawObjColors.GetColorByType(GLDraw.GLDrawObjColorType.e_color_255_222_0_255);

        for (int i = 0; i < target.Count; i++)
        {
            NewPlaneMeshKit k = target[i];
            if (k == null) continue;

            // The kit's template outline is drawn at its minimum and its maximum offset along its
            // forward direction, giving the two ends of the extrusion.
            Vector3 offset_start = k.GetForward() * (float)k.GetMinOffset();
            Vector3 offset_end = k.GetForward() * (float)k.GetMaxOffset();
            DarwKit(k, k.GetTemplateOuts3(), offset_start, offset_end, 4, cg);
        }
    }

    private void DarwKit(NewPlaneMeshKit kit, List<Vector3> ls, Vector3 d1, Vector3 d2, int w_draw_sp, Color c)
    {
        if (ls == null) return;
        List<Vector3> ls_start = new List<Vector3>();
        for (int i = 0; i < ls.Count; i++)
        {
            ls_start.Add(ls[i] + d1);
        }
        List<Vector3> ls_end = new List<Vector3>();
        for (int i = 0; i < ls.Count; i++)
        {
            ls_end.Add(ls[i] + d2);
        }
        List<List<Vector3>> l_pair = new List<List<Vector3>>();
        // Pairs are built from the unbent points, so each joining segment is bent separately below
        // rather than copied from the bent outlines.
        if (ls_start.Count == ls_end.Count)
        {
            for (int i = 0; i < ls_start.Count; i++)
            {
                l_pair.Add(
                    new List<Vector3>()
                    {
                            ls_start[i],ls_end[i]
                    });
            }
        }

        // ApplyCurvedPath is applied to coordinates scaled down by 1000, and the result is scaled
        // back up by 1000 for drawing.
        ls_start = GeometryHelper.Zoom(ls_start, 0.001f);
        kit.ApplyCurvedPath(ref ls_start);
        ls_start = GeometryHelper.Zoom(ls_start, 1000);

        ls_end = GeometryHelper.Zoom(ls_end, 0.001f);
        kit.ApplyCurvedPath(ref ls_end);
        ls_end = GeometryHelper.Zoom(ls_end, 1000);

        // The two end outlines are drawn as closed polygons. The joining segments below are drawn
        // as open paths.
        AddFillWorldLinePolygon(ls_start, Vector3.zero, c, w_draw_sp);
        AddFillWorldLinePolygon(ls_end, Vector3.zero, c, w_draw_sp);

        for (int i = 0; i < l_pair.Count; i++)
        {
            List<Vector3> spq = l_pair[i];
            spq = GeometryHelper.Zoom(spq, 0.001f);
            kit.ApplyCurvedPath(ref spq);
            spq = GeometryHelper.Zoom(spq, 1000);
            AddFillWorldLinePath(spq, Vector3.zero, c, w_draw_sp);
        }
    }
}
