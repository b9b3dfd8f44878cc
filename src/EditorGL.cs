/*
 * Collects one frame's drawing requests and renders them with Unity's immediate-mode GL API
 * through a single material. World positions are given in millimetres and screen positions in
 * pixels. Draw clears every record list and dictionary, then fills them through the Add* methods,
 * using either a supplied callback or the overridable DoAdd, and then emits the geometry. World
 * triangles and quads come first, then world lines and dotted lines whose width is fixed in screen
 * pixels, and finally screen-space fills and outlines under an orthographic projection. Records
 * are loosely typed object lists whose optional trailing entries are read by position, so writers
 * and readers must agree on each layout. Lines are widened by converting them to screen space,
 * offsetting them sideways, and converting them back through the target's
 * WorldPoint3MMToScreenPoint3 and ScreenPoint3ToWorldPoint3MM.
 */
using GLDraw;
using System;
using System.Collections.Generic;
using UnityEngine;


public class EditorGL : EditorCamera {
    /// <summary>
    /// Manager reference. It is set only through Init and read back only through GetGLMng.
    /// </summary>
    private EditorGLMng glmng {
        get;
        set;
    }

    /// <summary>
    /// OnAwakeDo replaces any inspector-assigned value with a new material built from
    /// GetMaterialShaderName. Both DrawObj and DrawObjScreen bind it with SetPass(0) before each GL
    /// batch.
    /// </summary>
    [SerializeField]
    protected Material mat;

    /// <summary>
    /// Each entry is [List&lt;Vector3&gt; vertices with the offset already added, Color, optional
    /// bool]. The vertex count is expected to be a multiple of 3, and the reader skips entries
    /// where it is not.
    /// </summary>
    protected List<List<object>> pol_fill_objs_world_triangles;
    /// <summary>
    /// Same layout as the triangle records, but the vertex count must be a multiple of 4. Each
    /// group of four becomes one GL quad.
    /// </summary>
    protected List<List<object>> pol_fill_objs_world_quads;
    /// <summary>
    /// Each entry is [start, end, Color, optional int width in pixels, optional bool]. The width is
    /// always written whenever the bool is present, so the bool stays at index 4.
    /// </summary>
    protected List<List<object>> line_fill_objs_worldpos_widthscreen;
    /// <summary>
    /// Each entry is [start, end, Color, width, gap, dash length, bool]. Trailing entries are left
    /// out while they hold defaults, and readers substitute the defaults for missing or
    /// non-positive values.
    /// </summary>
    protected List<List<object>> line_dotted_fill_objs_worldpos_widthscreen;

    /// <summary>
    /// Line width in screen pixels. Readers also fall back to it when a stored width is zero or
    /// negative.
    /// </summary>
    protected const int line_default_w_sp = 4;
    /// <summary>
    /// Gap between dashes in screen pixels. It is used when a dotted record has no gap entry or a
    /// non-positive one.
    /// </summary>
    protected const int line_dotted_default_magin_sp = 20;
    /// <summary>
    /// Length of each dash in screen pixels. It is used when a dotted record has no dash entry or a
    /// non-positive one.
    /// </summary>
    protected const int line_dotted_default_singe_sp = 20;
    private const float line_move_dis_m = 0.003f;

    protected override void OnAwakeDo() {
        base.OnAwakeDo();

        mat = new Material(Shader.Find(GetMaterialShaderName()));
    }

    protected override void OnDestroyDo() {
        base.OnDestroyDo();
    }

    protected override void OnUpdateDo() {
        base.OnUpdateDo();
    }

    /// <summary>
    /// Until this is called, GetGLMng returns null.
    /// </summary>
    public virtual void Init(EditorGLMng mng) {
        glmng = mng;
    }

    /// <summary>
    /// BRP, URP and any unlisted pipeline value all give "UI/Default". Only HDRP switches to
    /// "GUI/Text Shader". Subclasses may override this to pick another shader by name.
    /// </summary>
    protected virtual string GetMaterialShaderName() {
        string n = "UI/Default";
        switch (App.Instance.renderingPipeline) {
            case ZalrerenRenderingPipeline.BRP:
                n = "UI/Default";
                break;
            case ZalrerenRenderingPipeline.URP:
                n = "UI/Default";
                break;
            case ZalrerenRenderingPipeline.HDRP:
                n = "GUI/Text Shader";
                break;
        }

        return n;
    }

    /// <summary>
    /// Uses an as-cast, so it returns null when no manager is set or when the stored manager is not
    /// a T.
    /// </summary>
    public T GetGLMng<T>() where T : EditorGLMng {
        return (glmng as T);
    }

    /// <summary>
    /// Creates the seven containers on first use and empties them on later calls. Every Add*
    /// method, including AddScreenObj, dereferences these fields. Additions must therefore happen
    /// after the first clear, which is why both Draw overloads call this before adding.
    /// </summary>
    private void DoClearDic() {
        if (pol_fill_objs_world_triangles == null) {
            pol_fill_objs_world_triangles = new List<List<object>>();
        } else {
            pol_fill_objs_world_triangles.Clear();
        }

        if (pol_fill_objs_world_quads == null) {
            pol_fill_objs_world_quads = new List<List<object>>();
        } else {
            pol_fill_objs_world_quads.Clear();
        }

        if (line_fill_objs_worldpos_widthscreen == null) {
            line_fill_objs_worldpos_widthscreen = new List<List<object>>();
        } else {
            line_fill_objs_worldpos_widthscreen.Clear();
        }

        if (line_dotted_fill_objs_worldpos_widthscreen == null) {
            line_dotted_fill_objs_worldpos_widthscreen = new List<List<object>>();
        } else {
            line_dotted_fill_objs_worldpos_widthscreen.Clear();
        }

        if (dic_screen_draw_fill == null) {
            dic_screen_draw_fill = new Dictionary<GLDrawObjSub2DScreenFill, List<object>>();
        } else {
            dic_screen_draw_fill.Clear();
        }

        if (dic_screen_draw_linepath == null) {
            dic_screen_draw_linepath = new Dictionary<GLDrawObjSub2DScreenPathLine, List<object>>();
        } else {
            dic_screen_draw_linepath.Clear();
        }

        if (dic_screen_draw_linepol == null) {
            dic_screen_draw_linepol = new Dictionary<GLDrawObjSub2DScreenPolygonLine, List<object>>();
        } else {
            dic_screen_draw_linepol.Clear();
        }
    }

    /// <summary>
    /// Hook used by Draw(): subclasses override it to queue geometry through the Add* methods each
    /// time Draw runs.
    /// </summary>
    protected virtual void DoAdd() {

    }

    /// <summary>
    /// The flag is appended only when true, so a record has 2 or 3 entries, and the reader treats a
    /// missing third entry as false.
    /// </summary>
    private void AddTrianglesWorld(List<Vector3> list_mm, Color c, bool change_a = false) {
        List<object> os = new List<object>() { list_mm, c };
        if (change_a) {
            os.Add(change_a);
        }
        pol_fill_objs_world_triangles.Add(os);
    }

    private void AddQuadsWorld(List<Vector3> list_mm, Color c, bool change_a = false) {
        List<object> os = new List<object>() { list_mm, c };
        if (change_a) {
            os.Add(change_a);
        }
        pol_fill_objs_world_quads.Add(os);
    }

    /// <summary>
    /// The four shifted corners are stored in the order given. DrawWorldFillQuads passes them to
    /// GL.QUADS unchanged, so they should run around the quad's outline.
    /// </summary>
    public void AddFillWorld(Vector3 p1_mm, Vector3 p2_mm, Vector3 p3_mm, Vector3 p4_mm, Vector3 dpos_mm, Color c, bool change_a = false) {
        AddQuadsWorld(new List<Vector3>() { p1_mm + dpos_mm, p2_mm + dpos_mm, p3_mm + dpos_mm, p4_mm + dpos_mm }, c, change_a);
    }

    /// <summary>
    /// Expands an indexed mesh into a flat triangle list. For example, 4 points with trs
    /// {0,1,2,0,2,3} give 6 vertices, each shifted by dpos_mm. If trs.Count is not a multiple of 3,
    /// the list indexer throws on the last partial triple.
    /// </summary>
    public void AddFillWorld(List<Vector3> list_mm, List<int> trs, Vector3 dpos_mm, Color c, bool change_a = false) {
        List<Vector3> temp_list_mm = new List<Vector3>();
        for (int i = 0; i < trs.Count; i += 3) {
            Vector3 tp0_mm = list_mm[trs[i + 0]];
            Vector3 tp1_mm = list_mm[trs[i + 1]];
            Vector3 tp2_mm = list_mm[trs[i + 2]];
            temp_list_mm.Add(tp0_mm + dpos_mm);
            temp_list_mm.Add(tp1_mm + dpos_mm);
            temp_list_mm.Add(tp2_mm + dpos_mm);
        }

        AddTrianglesWorld(temp_list_mm, c, change_a);
    }

    /// <summary>
    /// Takes an already flat triangle list and copies it shifted by dpos_mm. Like the indexed
    /// overload, a count that is not a multiple of 3 makes the indexer throw.
    /// </summary>
    public void AddFillWorld(List<Vector3> list_mm, Vector3 dpos_mm, Color c, bool change_a = false) {
        List<Vector3> temp_list_mm = new List<Vector3>();
        for (int i = 0; i < list_mm.Count; i += 3) {
            Vector3 tp0_mm = list_mm[i + 0];
            Vector3 tp1_mm = list_mm[i + 1];
            Vector3 tp2_mm = list_mm[i + 2];
            temp_list_mm.Add(tp0_mm + dpos_mm);
            temp_list_mm.Add(tp1_mm + dpos_mm);
            temp_list_mm.Add(tp2_mm + dpos_mm);
        }

        AddTrianglesWorld(temp_list_mm, c, change_a);
    }

    /// <summary>
    /// Layout trace: the default width with no flag stores 3 entries; width 6 stores [p1, p2, c,
    /// 6]. The default width with change_a stores [p1, p2, c, 4, true], because the reader expects
    /// the flag at index 4.
    /// </summary>
    public void AddFillWorldLine(Vector3 p1_mm, Vector3 p2_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, bool change_a = false) {
        List<object> os = new List<object>() { p1_mm + dpos_mm, p2_mm + dpos_mm, c };
        if (line_w_sp != line_default_w_sp) {
            os.Add(line_w_sp);
        }
        if (change_a) {
            if (line_w_sp == line_default_w_sp) {
                os.Add(line_w_sp);
            }
            os.Add(change_a);
        }
        line_fill_objs_worldpos_widthscreen.Add(os);
    }

    /// <summary>
    /// Treats the points as a closed ring, so n points give n segments, the last running from
    /// pol_mm[n-1] back to pol_mm[0]. Null input or fewer than 3 points adds nothing.
    /// </summary>
    public void AddFillWorldLinePolygon(List<Vector3> pol_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, bool change_a = false) {
        if (pol_mm == null || pol_mm.Count < 3) {
            return;
        }
        for (int i = 0; i < pol_mm.Count; i++) {
            Vector3 p1 = pol_mm[i];
            Vector3 p2 = pol_mm[(i + 1) % pol_mm.Count];
            AddFillWorldLine(p1, p2, dpos_mm, c, line_w_sp, change_a);
        }
    }

    /// <summary>
    /// Outlines each ring separately. A null or too-short inner ring is skipped by the single-ring
    /// overload.
    /// </summary>
    public void AddFillWorldLinePolygon(List<List<Vector3>> pol_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, bool change_a = false) {
        if (pol_mm == null) {
            return;
        }
        for (int i = 0; i < pol_mm.Count; i++) {
            AddFillWorldLinePolygon(pol_mm[i], dpos_mm, c, line_w_sp, change_a);
        }
    }

    /// <summary>
    /// Treats the points as an open path, so n points give n-1 segments. Null input or a single
    /// point adds nothing.
    /// </summary>
    public void AddFillWorldLinePath(List<Vector3> path_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, bool change_a = false) {
        if (path_mm == null || path_mm.Count < 2) {
            return;
        }
        for (int i = 0; i < path_mm.Count - 1; i++) {
            Vector3 p1 = path_mm[i];
            Vector3 p2 = path_mm[i + 1];
            AddFillWorldLine(p1, p2, dpos_mm, c, line_w_sp, change_a);
        }
    }

    /// <summary>
    /// Adds each inner path separately. A null or too-short inner path is skipped by the
    /// single-path overload.
    /// </summary>
    public void AddFillWorldLinePath(List<List<Vector3>> path_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, bool change_a = false) {
        if (path_mm == null) {
            return;
        }
        for (int i = 0; i < path_mm.Count; i++) {
            AddFillWorldLinePath(path_mm[i], dpos_mm, c, line_w_sp, change_a);
        }
    }

    /// <summary>
    /// Writes only as many optional entries as needed to reach the last non-default value, since
    /// readers locate them by position. For example, gap 10 with the other defaults stores [p1, p2,
    /// c, 4, 10], and the reader then uses the default dash length. With change_a set, all seven
    /// entries are written.
    /// </summary>
    public void AddFillWorldDottedLine(Vector3 p1_mm, Vector3 p2_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, int magin_sp = line_dotted_default_magin_sp, int singe_sp = line_dotted_default_singe_sp, bool change_a = false) {
        List<object> os = new List<object>() { p1_mm + dpos_mm, p2_mm + dpos_mm, c };
        if (change_a) {
            os.Add(line_w_sp);
            os.Add(magin_sp);
            os.Add(singe_sp);
            os.Add(change_a);
        } else {
            if (singe_sp != line_dotted_default_singe_sp) {
                os.Add(line_w_sp);
                os.Add(magin_sp);
                os.Add(singe_sp);
            } else if (magin_sp != line_dotted_default_magin_sp) {
                os.Add(line_w_sp);
                os.Add(magin_sp);
            } else if (line_w_sp != line_default_w_sp) {
                os.Add(line_w_sp);
            }
        }
        line_dotted_fill_objs_worldpos_widthscreen.Add(os);
    }

    /// <summary>
    /// Closed ring version of the dotted line: n points give n segments, including the closing one.
    /// Each segment starts its own dash pattern.
    /// </summary>
    public void AddFillWorldDottedLinePolygon(List<Vector3> pol_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, int magin_sp = line_dotted_default_magin_sp, int singe_sp = line_dotted_default_singe_sp, bool change_a = false) {
        if (pol_mm == null || pol_mm.Count < 3) {
            return;
        }
        for (int i = 0; i < pol_mm.Count; i++) {
            Vector3 p1 = pol_mm[i];
            Vector3 p2 = pol_mm[(i + 1) % pol_mm.Count];
            AddFillWorldDottedLine(p1, p2, dpos_mm, c, line_w_sp, magin_sp, singe_sp, change_a);
        }
    }

    /// <summary>
    /// Applies the closed-ring dotted outline to every inner ring.
    /// </summary>
    public void AddFillWorldDottedLinePolygon(List<List<Vector3>> pol_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, int magin_sp = line_dotted_default_magin_sp, int singe_sp = line_dotted_default_singe_sp, bool change_a = false) {
        if (pol_mm == null) {
            return;
        }
        for (int i = 0; i < pol_mm.Count; i++) {
            AddFillWorldDottedLinePolygon(pol_mm[i], dpos_mm, c, line_w_sp, magin_sp, singe_sp, change_a);
        }
    }

    /// <summary>
    /// Open path version: n points give n-1 dotted segments, each restarting the dash pattern at
    /// its own start point.
    /// </summary>
    public void AddFillWorldDottedLinePath(List<Vector3> path_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, int magin_sp = line_dotted_default_magin_sp, int singe_sp = line_dotted_default_singe_sp, bool change_a = false) {
        if (path_mm == null || path_mm.Count < 2) {
            return;
        }
        for (int i = 0; i < path_mm.Count - 1; i++) {
            Vector3 p1 = path_mm[i];
            Vector3 p2 = path_mm[i + 1];
            AddFillWorldDottedLine(p1, p2, dpos_mm, c, line_w_sp, magin_sp, singe_sp, change_a);
        }
    }

    /// <summary>
    /// Applies the open dotted path to every inner path.
    /// </summary>
    public void AddFillWorldDottedLinePath(List<List<Vector3>> path_mm, Vector3 dpos_mm, Color c, int line_w_sp = 2, int magin_sp = line_dotted_default_magin_sp, int singe_sp = line_dotted_default_singe_sp, bool change_a = false) {
        if (path_mm == null) {
            return;
        }
        for (int i = 0; i < path_mm.Count; i++) {
            AddFillWorldDottedLinePath(path_mm[i], dpos_mm, c, line_w_sp, magin_sp, singe_sp, change_a);
        }
    }

    /// <summary>
    /// The callback takes the place of DoAdd. With a null callback, only the freshly cleared and
    /// therefore empty containers are drawn.
    /// </summary>
    public void Draw(Action action_doadd) {
        DoClearDic();

        if (action_doadd != null) {
            action_doadd();
        }

        DrawObj();
    }

    public void Draw() {
        DoClearDic();

        DoAdd();

        DrawObj();
    }

    /// <summary>
    /// World fills and world lines go in separate push/pop blocks, each rebinding the material
    /// before GL.Begin. The screen overlay is drawn last.
    /// </summary>
    private void DrawObj() {

        GL.PushMatrix();

        mat.SetPass(0);

        GL.Begin(GL.TRIANGLES);
        GL.Color(Color.red);
        // Each record sets its own color before its vertices, so this red only applies if a record
        // emits vertices without a color.
        DrawWorldFillTriangles(pol_fill_objs_world_triangles, this);
        GL.End();

        GL.Begin(GL.QUADS);
        DrawWorldFillQuads(pol_fill_objs_world_quads, this);
        GL.End();

        GL.PopMatrix();

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.QUADS);

        DrawWorldFillQuadsLine(line_fill_objs_worldpos_widthscreen, this);

        DrawWorldFillQuadsLineDotted(line_dotted_fill_objs_worldpos_widthscreen, this);

        GL.End();
        GL.PopMatrix();

        DrawObjScreen();
    }

    /// <summary>
    /// Skips records that are shorter than 2 entries, have no color, or have a vertex count that is
    /// not a multiple of 3. The other records are emitted with their coordinates divided by 1000,
    /// so 1500 becomes 1.5.
    /// </summary>
    private static void DrawWorldFillTriangles(List<List<object>> fill_objs_world_triangles, EditorGL target) {
        if (target == null) {
            return;
        }
        if (fill_objs_world_triangles == null || fill_objs_world_triangles.Count == 0) {
            return;
        }

        for (int i = 0; i < fill_objs_world_triangles.Count; i++) {
            List<object> os = fill_objs_world_triangles[i];
            if (os == null || os.Count < 2) {
                continue;
            }

            List<Vector3> list_mm = (List<Vector3>)os[0];
            Color? c = (Color?)os[1];
            bool change_a = false;
            if (os.Count > 2) {
                change_a = (bool)os[2];
            }

            if (!c.HasValue) {
                continue;
            }
            if (list_mm == null || list_mm.Count % 3 != 0) {
                continue;
            }

            // The record's color and flag are passed together to GLDrawObjColors.GetColor, and the
            // result colors every vertex of this record.
            GL.Color(GLDrawObjColors.GetColor(c.Value, change_a));
            for (int di = 0; di < list_mm.Count; di += 3) {
                Vector3 tp0_mm = list_mm[di + 0];
                Vector3 tp1_mm = list_mm[di + 1];
                Vector3 tp2_mm = list_mm[di + 2];
                GL.Vertex(tp0_mm / 1000);
                GL.Vertex(tp1_mm / 1000);
                GL.Vertex(tp2_mm / 1000);
            }
        }
    }

    /// <summary>
    /// Same filtering as the triangle pass, but in groups of four for GL.QUADS. For example, an
    /// 8-vertex record yields two quads.
    /// </summary>
    private static void DrawWorldFillQuads(List<List<object>> fill_objs_world_quads, EditorGL target) {
        if (target == null) {
            return;
        }
        if (fill_objs_world_quads == null || fill_objs_world_quads.Count == 0) {
            return;
        }

        for (int i = 0; i < fill_objs_world_quads.Count; i++) {
            List<object> os = fill_objs_world_quads[i];
            if (os == null || os.Count < 2) {
                continue;
            }

            List<Vector3> list_mm = (List<Vector3>)os[0];
            Color? c = (Color?)os[1];
            bool change_a = false;
            if (os.Count > 2) {
                change_a = (bool)os[2];
            }

            if (!c.HasValue) {
                continue;
            }
            if (list_mm == null || list_mm.Count % 4 != 0) {
                continue;
            }

            GL.Color(GLDrawObjColors.GetColor(c.Value, change_a));
            for (int di = 0; di < list_mm.Count; di += 4) {
                Vector3 tp0_mm = list_mm[di + 0];
                Vector3 tp1_mm = list_mm[di + 1];
                Vector3 tp2_mm = list_mm[di + 2];
                Vector3 tp3_mm = list_mm[di + 3];
                GL.Vertex(tp0_mm / 1000);
                GL.Vertex(tp1_mm / 1000);
                GL.Vertex(tp2_mm / 1000);
                GL.Vertex(tp3_mm / 1000);
            }
        }
    }

    /// <summary>
    /// Turns each world segment into a quad whose width is w screen pixels. Both endpoints are
    /// converted to screen space, pushed sideways by w/2 in opposite directions, and converted
    /// back, so the on-screen thickness stays constant regardless of distance.
    /// </summary>
    private void DrawWorldFillQuadsLine(List<List<object>> line_objs_worldpos_widthscreen, EditorGL target) {
        if (line_objs_worldpos_widthscreen == null || line_objs_worldpos_widthscreen.Count == 0) {
            return;
        }
        if (target == null) {
            return;
        }

        for (int i = 0; i < line_objs_worldpos_widthscreen.Count; i++) {
            List<object> os = line_objs_worldpos_widthscreen[i];
            if (os == null || os.Count < 3) {
                continue;
            }

            Vector3? wp1 = (Vector3?)os[0];
            Vector3? wp2 = (Vector3?)os[1];
            Color? c = (Color?)os[2];

            int w = line_default_w_sp;
            if (os.Count > 3) {
                w = (int)os[3];
                if (w <= 0) {
                    w = line_default_w_sp;
                }
            }

            bool change_a = false;
            if (os.Count > 4) {
                change_a = (bool)os[4];
            }

            if (!c.HasValue) {
                continue;
            }
            if (!wp1.HasValue || !wp2.HasValue) {
                continue;
            }
            GL.Color(GLDrawObjColors.GetColor(c.Value, change_a));

            // The screen z from this conversion is kept in sp1_w and sp2_w, so the offset corners
            // convert back at each endpoint's original depth.
            Vector3 sp1_w = target.WorldPoint3MMToScreenPoint3(wp1.Value);
            Vector3 sp2_w = target.WorldPoint3MMToScreenPoint3(wp2.Value);
            Vector2 sp1 = new Vector2(sp1_w.x, sp1_w.y);
            // Screen direction from start to end, normalized and then turned by
            // GeometryHelper.Rotate with 90. It is used as the sideways offset.
            Vector2 sp2 = GeometryHelper.Rotate((new Vector2(sp2_w.x, sp2_w.y) - sp1).normalized, 90);
            // Half the width. For example, w = 4 gives d = 2, so the corners sit 2 pixels on each
            // side of the centre line.
            float d = w * 0.5f;
            Vector3 dirs = new Vector3(sp2.x, sp2.y, 0);
            // Corners go start-minus, start-plus, end-plus, end-minus, which walks around the quad
            // for GL.QUADS.
            Vector3 sp1p1 = sp1_w - dirs * d;
            Vector3 sp1p2 = sp1_w + dirs * d;
            Vector3 sp2p1 = sp2_w + dirs * d;
            Vector3 sp2p2 = sp2_w - dirs * d;
            Vector3 wp1p1 = target.ScreenPoint3ToWorldPoint3MM(sp1p1);
            Vector3 wp1p2 = target.ScreenPoint3ToWorldPoint3MM(sp1p2);
            Vector3 wp1p3 = target.ScreenPoint3ToWorldPoint3MM(sp2p1);
            Vector3 wp1p4 = target.ScreenPoint3ToWorldPoint3MM(sp2p2);
            // The conversion returns millimetre-scale values. Dividing by 1000 matches the scale
            // used by the fill passes.
            wp1p1 /= 1000;
            wp1p2 /= 1000;
            wp1p3 /= 1000;
            wp1p4 /= 1000;
            GL.Vertex(wp1p1);
            GL.Vertex(wp1p2);
            GL.Vertex(wp1p3);
            GL.Vertex(wp1p4);
        }
    }

    /// <summary>
    /// Reads line records in the same layout as DrawWorldFillQuadsLine. Instead of quads, it hands
    /// the screen endpoints to DrawLine, which emits vertex pairs normalized to 0..1 screen
    /// coordinates.
    /// </summary>
    private static void DrawScreenLine(List<List<object>> line_objs_worldpos_widthscreen, EditorGL target) {
        if (line_objs_worldpos_widthscreen == null || line_objs_worldpos_widthscreen.Count == 0) {
            return;
        }
        if (target == null) {
            return;
        }

        for (int i = 0; i < line_objs_worldpos_widthscreen.Count; i++) {
            List<object> os = line_objs_worldpos_widthscreen[i];
            if (os == null || os.Count < 3) {
                continue;
            }

            Vector3? wp1 = (Vector3?)os[0];
            Vector3? wp2 = (Vector3?)os[1];
            Color? c = (Color?)os[2];

            int w = line_default_w_sp;
            if (os.Count > 3) {
                w = (int)os[3];
                if (w <= 0) {
                    w = line_default_w_sp;
                }
            }

            bool change_a = false;
            if (os.Count > 4) {
                change_a = (bool)os[4];
            }

            if (!c.HasValue) {
                continue;
            }
            if (!wp1.HasValue || !wp2.HasValue) {
                continue;
            }
            GL.Color(GLDrawObjColors.GetColor(c.Value, change_a));

            Vector3 sp1_w = target.WorldPoint3MMToScreenPoint3(wp1.Value);
            Vector3 sp2_w = target.WorldPoint3MMToScreenPoint3(wp2.Value);
            Vector2 sp1 = new Vector2(sp1_w.x, sp1_w.y);
            Vector2 sp2 = new Vector2(sp2_w.x, sp2_w.y);
            DrawLine(sp1, sp2, w);
        }
    }

    /// <summary>
    /// Emits one centre pair and then w-1 parallel pairs, offset alternately to each side by whole
    /// pixels. For example, w = 4 gives offsets 0, +1, -1, +2. A width of 0 draws nothing, and a
    /// negative width draws only the centre pair.
    /// </summary>
    private static void DrawLine(Vector2 sp1, Vector2 sp2, int w) {
        if (w == 0) {
            return;
        }
        float x1 = sp1.x;
        float y1 = sp1.y;
        float x2 = sp2.x;
        float y2 = sp2.y;
        // Pixel coordinates are divided by the screen size to land in 0..1. This matches a
        // GL.LoadOrtho projection.
        float vx1 = x1 / Screen.width;
        float vy1 = y1 / Screen.height;
        float vx2 = x2 / Screen.width;
        float vy2 = y2 / Screen.height;
        GL.Vertex3(vx1, vy1, 0);
        GL.Vertex3(vx2, vy2, 0);

        w -= 1;
        if (w > 0) {
            Vector2 dir = (sp2 - sp1);
            dir = GeometryHelper.Rotate(dir.normalized, 90);
            Vector2 dir2 = dir.normalized;
            int o = 0;
            int o2 = 0;
            bool b = false;
            for (int i = 0; i < w; i++) {
                Vector2 offset = Vector2.zero;
                if (b) {
                    o--;
                    offset = dir2 * o;
                } else {
                    o2++;
                    offset = dir2 * o2;
                }
                vx1 = (x1 + offset.x) / Screen.width;
                vy1 = (y1 + offset.y) / Screen.height;
                float x2_2 = (x2 + offset.x);
                float y2_2 = (y2 + offset.y);
                float vx1_2 = x2_2 / Screen.width;
                float vy1_2 = y2_2 / Screen.height;
                GL.Vertex3(vx1, vy1, 0);
                GL.Vertex3(vx1_2, vy1_2, 0);
                b = !b;
            }
        }
    }

    /// <summary>
    /// Clips each segment to the screen rectangle first. It then cuts the visible part into dashes
    /// of singe pixels separated by magin pixels, and draws each dash as a width-w quad converted
    /// back to world space.
    /// </summary>
    private void DrawWorldFillQuadsLineDotted(List<List<object>> line_dotted_fill_objs_worldpos_widthscreen, EditorGL target) {
        if (line_dotted_fill_objs_worldpos_widthscreen == null || line_dotted_fill_objs_worldpos_widthscreen.Count == 0) {
            return;
        }
        if (target == null) {
            return;
        }
        // The screen rectangle's corners, listed in order around its edge so that consecutive
        // pairs form its four sides.
        Vector2 screen_tl = new Vector2(0, 0);
        Vector2 screen_bl = new Vector2(0, Screen.height);
        Vector2 screen_br = new Vector2(Screen.width, Screen.height);
        Vector2 screen_tr = new Vector2(Screen.width, 0);

        for (int i = 0; i < line_dotted_fill_objs_worldpos_widthscreen.Count; i++) {
            List<object> os = line_dotted_fill_objs_worldpos_widthscreen[i];
            if (os == null || os.Count < 3) {
                continue;
            }

            Vector3? wp1 = (Vector3?)os[0];
            Vector3? wp2 = (Vector3?)os[1];
            Color? c = (Color?)os[2];

            int w = line_default_w_sp;
            if (os.Count > 3) {
                w = (int)os[3];
                if (w <= 0) {
                    w = line_default_w_sp;
                }
            }

            int magin = line_dotted_default_magin_sp;
            if (os.Count > 4) {
                magin = (int)os[4];
                if (magin <= 0) {
                    magin = line_dotted_default_magin_sp;
                }
            }

            int singe = line_dotted_default_singe_sp;
            if (os.Count > 5) {
                singe = (int)os[5];
                if (singe <= 0) {
                    singe = line_dotted_default_singe_sp;
                }
            }

            bool change_a = false;
            if (os.Count > 6) {
                change_a = (bool)os[6];
            }

            if (!c.HasValue) {
                continue;
            }
            if (!wp1.HasValue || !wp2.HasValue) {
                continue;
            }
            GL.Color(GLDrawObjColors.GetColor(c.Value, change_a));

            Vector3 sp1_w = target.WorldPoint3MMToScreenPoint3(wp1.Value);
            Vector3 sp2_w = target.WorldPoint3MMToScreenPoint3(wp2.Value);
            Vector2 sp1 = new Vector2(sp1_w.x, sp1_w.y);
            Vector2 sp2 = new Vector2(sp2_w.x, sp2_w.y);

            // If no visible piece of at least one pixel remains, the segment is skipped. Otherwise
            // sp1 and sp2 now hold the clipped piece, whose direction may be reversed.
            if (CutLine(ref sp1, ref sp2, screen_tl, screen_bl, screen_br, screen_tr, target)) {
                // The clipped endpoints are 2D, so the dash corners are converted back with a
                // screen z of 0.
                sp1_w = new Vector3(sp1.x, sp1.y, 0);
                Vector2 v = (sp2 - sp1).normalized;
                Vector2 dir = GeometryHelper.Rotate(v, 90);
                float d = w * 0.5f;
                // Rounded pixel length of the clipped segment, used as the loop bound for the
                // dashes.
                int dis = Mathf.RoundToInt(Vector3.Distance(sp1, sp2));
                Vector3 dirs_v = new Vector3(v.x, v.y, 0);
                Vector3 dirs_r = new Vector3(dir.x, dir.y, 0);

                // Trace with the defaults (dash 20, gap 20) and dis 100: dashes cover 0–20, 40–60
                // and 80–100, and then ii becomes 120 and the loop stops. The do-while always
                // draws at least one dash, trimmed to dis.
                int ii = 0;
                do {
                    int ii_s = ii;
                    int ii_e = ii_s + singe;
                    if (ii_e > dis) {
                        ii_e = dis;
                    }

                    Vector3 sp1p1 = sp1_w + dirs_v * ii_s - dirs_r * d;
                    Vector3 sp1p2 = sp1_w + dirs_v * ii_s + dirs_r * d;
                    Vector3 sp2p1 = sp1_w + dirs_v * ii_e + dirs_r * d;
                    Vector3 sp2p2 = sp1_w + dirs_v * ii_e - dirs_r * d;
                    Vector3 wp1p1 = target.ScreenPoint3ToWorldPoint3MM(sp1p1);
                    Vector3 wp1p2 = target.ScreenPoint3ToWorldPoint3MM(sp1p2);
                    Vector3 wp1p3 = target.ScreenPoint3ToWorldPoint3MM(sp2p1);
                    Vector3 wp1p4 = target.ScreenPoint3ToWorldPoint3MM(sp2p2);
                    wp1p1 /= 1000;
                    wp1p2 /= 1000;
                    wp1p3 /= 1000;
                    wp1p4 /= 1000;
                    GL.Vertex(wp1p1);
                    GL.Vertex(wp1p2);
                    GL.Vertex(wp1p3);
                    GL.Vertex(wp1p4);

                    // The next dash starts one gap after the end of this one.
                    ii = ii_e + magin;
                } while (ii < dis);
            }
        }
    }

    /// <summary>
    /// Screen-space counterpart of the dotted pass. It clips and dashes in the same way, but draws
    /// each dash through DrawLine in normalized screen coordinates instead of emitting world quads.
    /// </summary>
    private static void DrawScreenLineDotted(List<List<object>> line_dotted_fill_objs_worldpos_widthscreen, EditorGL target) {
        if (line_dotted_fill_objs_worldpos_widthscreen == null || line_dotted_fill_objs_worldpos_widthscreen.Count == 0) {
            return;
        }
        if (target == null) {
            return;
        }
        Vector2 screen_tl = new Vector2(0, 0);
        Vector2 screen_bl = new Vector2(0, Screen.height);
        Vector2 screen_br = new Vector2(Screen.width, Screen.height);
        Vector2 screen_tr = new Vector2(Screen.width, 0);

        for (int i = 0; i < line_dotted_fill_objs_worldpos_widthscreen.Count; i++) {
            List<object> os = line_dotted_fill_objs_worldpos_widthscreen[i];
            if (os == null || os.Count < 3) {
                continue;
            }

            Vector3? wp1 = (Vector3?)os[0];
            Vector3? wp2 = (Vector3?)os[1];
            Color? c = (Color?)os[2];

            int w = line_default_w_sp;
            if (os.Count > 3) {
                w = (int)os[3];
                if (w <= 0) {
                    w = line_default_w_sp;
                }
            }

            int magin = line_dotted_default_magin_sp;
            if (os.Count > 4) {
                magin = (int)os[4];
                if (magin <= 0) {
                    magin = line_dotted_default_magin_sp;
                }
            }

            int singe = line_dotted_default_singe_sp;
            if (os.Count > 5) {
                singe = (int)os[5];
                if (singe <= 0) {
                    singe = line_dotted_default_singe_sp;
                }
            }

            bool change_a = false;
            if (os.Count > 6) {
                change_a = (bool)os[6];
            }

            if (!c.HasValue) {
                continue;
            }
            if (!wp1.HasValue || !wp2.HasValue) {
                continue;
            }
            GL.Color(GLDrawObjColors.GetColor(c.Value, change_a));

            Vector3 sp1_w = target.WorldPoint3MMToScreenPoint3(wp1.Value);
            Vector3 sp2_w = target.WorldPoint3MMToScreenPoint3(wp2.Value);
            Vector2 sp1 = new Vector2(sp1_w.x, sp1_w.y);
            Vector2 sp2 = new Vector2(sp2_w.x, sp2_w.y);

            if (CutLine(ref sp1, ref sp2, screen_tl, screen_bl, screen_br, screen_tr, target)) {
                Vector2 v = (sp2 - sp1).normalized;
                int dis = Mathf.RoundToInt(Vector3.Distance(sp1, sp2));

                int ii = 0;
                do {
                    int ii_s = ii;
                    int ii_e = ii_s + singe;
                    if (ii_e > dis) {
                        ii_e = dis;
                    }

                    Vector2 wp1p1 = sp1 + v * ii_s;
                    Vector2 wp2p1 = sp1 + v * ii_e;
                    // Passes the dash end first. DrawLine draws the same pixels either way, apart
                    // from the side on which the offset lines start.
                    DrawLine(wp2p1, wp1p1, w);

                    ii = ii_e + magin;
                } while (ii < dis);
            }
        }
    }

    /// <summary>
    /// Work list that holds the pieces of a segment while it is being clipped. It is kept on the
    /// instance so the static CutLine can reuse it through target.
    /// </summary>
    private List<List<Vector2>> temp_draw_screen_line = new List<List<Vector2>>();
    /// <summary>
    /// Splits the segment at its crossings with each of the four rectangle edges. It then returns
    /// the first piece whose midpoint lies strictly inside the screen and whose length is at least
    /// 1 pixel, writing that piece back into sp1 and sp2. It returns false if there is no such
    /// piece or target is null.
    /// </summary>
    private static bool CutLine(ref Vector2 sp1, ref Vector2 sp2,
        Vector2 screen_p1, Vector2 screen_p2, Vector2 screen_p3, Vector2 screen_p4,
        EditorGL target) {

        if (target == null) {
            return false;
        }

        target.temp_draw_screen_line.Clear();
        target.temp_draw_screen_line.Add(new List<Vector2>() { sp1, sp2 });
        // The edges are checked in this order. Each call splits at most one piece, at its first
        // intersection with that edge.
        CutLine(screen_p1, screen_p2, target.temp_draw_screen_line);
        CutLine(screen_p2, screen_p3, target.temp_draw_screen_line);
        CutLine(screen_p3, screen_p4, target.temp_draw_screen_line);
        CutLine(screen_p4, screen_p1, target.temp_draw_screen_line);

        for (int i = 0; i < target.temp_draw_screen_line.Count; i++) {
            if (target.temp_draw_screen_line[i] != null && target.temp_draw_screen_line[i].Count == 2) {
                Vector2 tsp1 = target.temp_draw_screen_line[i][0];
                Vector2 tsp2 = target.temp_draw_screen_line[i][1];
                Vector2 ti_sp_m = (tsp1 + tsp2) * 0.5f;
                if (ti_sp_m.x > 0 && ti_sp_m.x < Screen.width && ti_sp_m.y > 0 && ti_sp_m.y < Screen.height) {
                    float tdis = Vector2.Distance(tsp1, tsp2);
                    if (tdis >= 1) {
                        target.temp_draw_screen_line.Clear();
                        sp1 = tsp1;
                        sp2 = tsp2;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    private static void CutLine(Vector2 screen_p1, Vector2 screen_p2, List<List<Vector2>> lines) {
        Vector2 inter = Vector2.zero;
        for (int i = 0; i < lines.Count; i++) {
            if (lines[i] != null && lines[i].Count == 2) {
                Vector2 sp1 = lines[i][0];
                Vector2 sp2 = lines[i][1];
                if (GeometryHelper.CheckSegmentIntersect(sp1, sp2, screen_p1, screen_p2, ref inter, 0.01f)) {
                    // The original is replaced by two pieces that both end at the intersection.
                    // The second piece starts at the old end point, so a piece taken from it runs
                    // backward compared with the input.
                    lines.Add(new List<Vector2>() { sp1, inter });
                    lines.Add(new List<Vector2>() { sp2, inter });
                    lines.RemoveAt(i);
                    // Returns right after one split, because the list has just been changed during
                    // the loop.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Queues a screen fill keyed by the object itself. A second add for the same key is ignored,
    /// so the first os wins for this frame. os must be exactly [Vector3 pixel offset, Color], or
    /// DrawObjScreen skips the entry.
    /// </summary>
    public void AddScreenObj(GLDrawObjSub2DScreenFill obj, List<object> os) {
        if (obj == null) {
            return;
        }

        if (dic_screen_draw_fill.ContainsKey(obj)) {
            return;
        }
        dic_screen_draw_fill.Add(obj, os);
    }

    /// <summary>
    /// Queues an open screen path under the same rules: the first add per key wins, and os must be
    /// [Vector3 offset, Color].
    /// </summary>
    public void AddScreenObj(GLDrawObjSub2DScreenPathLine obj, List<object> os) {
        if (obj == null) {
            return;
        }

        if (dic_screen_draw_linepath.ContainsKey(obj)) {
            return;
        }
        dic_screen_draw_linepath.Add(obj, os);
    }

    /// <summary>
    /// Queues a closed screen outline under the same rules: the first add per key wins, and os must
    /// be [Vector3 offset, Color].
    /// </summary>
    public void AddScreenObj(GLDrawObjSub2DScreenPolygonLine obj, List<object> os) {
        if (obj == null) {
            return;
        }

        if (dic_screen_draw_linepol.ContainsKey(obj)) {
            return;
        }
        dic_screen_draw_linepol.Add(obj, os);
    }
    /// <summary>
    /// The three screen dictionaries are created and emptied by DoClearDic on each Draw and are
    /// read only by DrawObjScreen.
    /// </summary>
    private Dictionary<GLDrawObjSub2DScreenFill, List<object>> dic_screen_draw_fill;
    private Dictionary<GLDrawObjSub2DScreenPathLine, List<object>> dic_screen_draw_linepath;
    private Dictionary<GLDrawObjSub2DScreenPolygonLine, List<object>> dic_screen_draw_linepol;

    /// <summary>
    /// Draws the queued screen objects in pixel space: fills as triangles, then open paths and
    /// closed outlines in one GL.LINES batch. Each entry's offset is added to its local points
    /// before normalizing.
    /// </summary>
    private void DrawObjScreen() {
        GL.PushMatrix();

        // With the orthographic projection, vertices span 0..1. On a 1920x1080 screen, the pixel
        // (960, 540) becomes (0.5, 0.5).
        GL.LoadOrtho();

        mat.SetPass(0);

        GL.Begin(GL.TRIANGLES);
        foreach (KeyValuePair<GLDrawObjSub2DScreenFill, List<object>> vk in dic_screen_draw_fill) {
            GLDrawObjSub2DScreenFill vobj = vk.Key;
            List<object> os = vk.Value;
            if (vobj != null && vobj.local_vs_sp != null && vobj.ts != null && os != null && os.Count == 2) {
                Vector3 offset = (Vector3)os[0];
                GL.Color((Color)os[1]);
                // ts holds index triples into local_vs_sp, so each group of three indices forms
                // one triangle.
                for (int i = 0; i < vobj.ts.Count; i += 3) {
                    var sp1 = vobj.local_vs_sp[vobj.ts[i + 0]];
                    var sp2 = vobj.local_vs_sp[vobj.ts[i + 1]];
                    var sp3 = vobj.local_vs_sp[vobj.ts[i + 2]];

                    float v_sp1_x = sp1.x + offset.x;
                    float v_sp1_y = sp1.y + offset.y;
                    float v_sp2_x = sp2.x + offset.x;
                    float v_sp2_y = sp2.y + offset.y;
                    float v_sp3_x = sp3.x + offset.x;
                    float v_sp3_y = sp3.y + offset.y;

                    float v_sp1_x_v = v_sp1_x / Screen.width;
                    float v_sp1_y_v = v_sp1_y / Screen.height;
                    float v_sp2_x_v = v_sp2_x / Screen.width;
                    float v_sp2_y_v = v_sp2_y / Screen.height;
                    float v_sp3_x_v = v_sp3_x / Screen.width;
                    float v_sp3_y_v = v_sp3_y / Screen.height;

                    GL.Vertex3(v_sp1_x_v, v_sp1_y_v, 0);
                    GL.Vertex3(v_sp2_x_v, v_sp2_y_v, 0);
                    GL.Vertex3(v_sp3_x_v, v_sp3_y_v, 0);
                }
            }
        }
        GL.End();

        GL.Begin(GL.LINES);
        foreach (KeyValuePair<GLDrawObjSub2DScreenPathLine, List<object>> vk in dic_screen_draw_linepath) {
            GLDrawObjSub2DScreenPathLine vobj = vk.Key;
            List<object> os = vk.Value;
            if (vobj != null && vobj.local_path_lines_sp != null && os != null && os.Count == 2) {
                Vector3 offset = (Vector3)os[0];
                GL.Color((Color)os[1]);
                // Open path: consecutive points are joined and the last point does not connect
                // back to the first.
                for (int i = 0; i < vobj.local_path_lines_sp.Count - 1; i++) {
                    var sp1 = vobj.local_path_lines_sp[i];
                    var sp2 = vobj.local_path_lines_sp[i + 1];

                    float v_sp1_x = sp1.x + offset.x;
                    float v_sp1_y = sp1.y + offset.y;
                    float v_sp2_x = sp2.x + offset.x;
                    float v_sp2_y = sp2.y + offset.y;

                    float v_sp1_x_v = v_sp1_x / Screen.width;
                    float v_sp1_y_v = v_sp1_y / Screen.height;
                    float v_sp2_x_v = v_sp2_x / Screen.width;
                    float v_sp2_y_v = v_sp2_y / Screen.height;

                    GL.Vertex3(v_sp1_x_v, v_sp1_y_v, 0);
                    GL.Vertex3(v_sp2_x_v, v_sp2_y_v, 0);
                }
            }
        }
        foreach (KeyValuePair<GLDrawObjSub2DScreenPolygonLine, List<object>> vk in dic_screen_draw_linepol) {
            GLDrawObjSub2DScreenPolygonLine vobj = vk.Key;
            List<object> os = vk.Value;
            if (vobj != null && vobj.local_pol_lines_sp != null && os != null && os.Count == 2) {
                Vector3 offset = (Vector3)os[0];
                GL.Color((Color)os[1]);
                // Closed outline: the modulo joins the last point back to the first, so n points
                // give n segments.
                for (int i = 0; i < vobj.local_pol_lines_sp.Count; i++) {
                    var sp1 = vobj.local_pol_lines_sp[i];
                    var sp2 = vobj.local_pol_lines_sp[(i + 1) % vobj.local_pol_lines_sp.Count];

                    float v_sp1_x = sp1.x + offset.x;
                    float v_sp1_y = sp1.y + offset.y;
                    float v_sp2_x = sp2.x + offset.x;
                    float v_sp2_y = sp2.y + offset.y;

                    float v_sp1_x_v = v_sp1_x / Screen.width;
                    float v_sp1_y_v = v_sp1_y / Screen.height;
                    float v_sp2_x_v = v_sp2_x / Screen.width;
                    float v_sp2_y_v = v_sp2_y / Screen.height;

                    GL.Vertex3(v_sp1_x_v, v_sp1_y_v, 0);
                    GL.Vertex3(v_sp2_x_v, v_sp2_y_v, 0);
                }
            }
        }
        GL.End();

        GL.PopMatrix();
    }
}
