/*
 * Builds and keeps the geometry for one planar area on a kit surface. InitMesh picks one of four
 * forms, in this priority order: an attached business model, a custom light, a tiled jigsaw of
 * bricks, or a plain textured face. Each form collects holes with FindHoles and subtracts them
 * from each NewAreaZLSinge polygon in LastOutsHoles. It then triangulates what remains, lifts it
 * into the kit's plane and pushes it along the kit's forward axis by offset. Material lookups and
 * model creation finish in callbacks, so the brick and model builders count completed calls before
 * they report done. Everything else passes edits for models, spell-plate layouts, UVs, lights and
 * chamfers to the area's data object or to overridable hooks.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Data.Common;
using Data.House.Client;
using Data.SpellPlate;
using BelraDor;
using ZalreRen;
using CommFun;
using static Mng.Plane;
using ModelClass;

/// <summary>
/// The base planar area. Its empty virtual hooks (offset, corner, edge-bar, chamfer and light-strip
/// edits) return false or do nothing here, so every edit path that only a subclass supports reports
/// failure or is ignored on a plain instance.
/// </summary>
public class NewCustomPlaneMesh : NewCustomMesh
{
    /// <summary>
    /// Null until DestroyModels first runs and creates it. InitModel adds one controller per singe
    /// under the first HQB entry. The Change* methods and GetModelDataAndModel read the first key
    /// that has a non-null list.
    /// </summary>
    protected Dictionary<CMeshModel, List<ModelGroupCtl>> models;//厨柜模型
    protected List<NewCustomPlaneBrickMesh> bricks;//铺砖信息，因为支持合并，所以数量会少于 bricks_no_merge
    /// <summary>
    /// Created with the instance, so the Clear at the start of InitMeshJigsawBricks never meets
    /// null. These per-brick meshes are hidden once merged, and shown only in the middle stage of
    /// the show animation.
    /// </summary>
    private List<NewCustomPlaneBrickMesh> bricks_no_merge = new List<NewCustomPlaneBrickMesh>();//铺砖信息，和铺砖的数量一样

    /// <summary>
    /// A flat copy of the face without bricks, placed behind the surface. InitMeshTempNoJigsaw
    /// creates it hidden, and the show-animation steps toggle it. DestroyBricks removes it together
    /// with the brick lists.
    /// </summary>
    private NewMeshBase mesh_plane_no_jigsaw;

    /// <summary>
    /// One placement of the area's pattern. curent_pol is the polygon to fill. curent_center places
    /// business models. curent_uv_start and dangle give the UV origin and the angle subtracted from
    /// the area rotation. edgebar_in and edgebar_out are inner and outer edge-bar rings.
    /// edgebar_lines holds edge-bar rings keyed by the cut line that produced them.
    /// </summary>
    public class NewAreaZLSinge
    {
        public List<UnityEngine.Vector2> curent_pol;
        public Vector2 curent_center = Vector2.zero;
        public Vector2 curent_uv_start = Vector2.zero;
        public float dangle;
        public List<List<Vector2>> edgebar_in;
        public List<List<Vector2>> edgebar_out;
        public Dictionary<NewCustomCutLineMng, List<List<Vector2>>> edgebar_lines;

        public NewAreaZLSinge(List<Vector2> curent_pol, Vector2 curent_center, Vector2 curent_uv_start, float dangle, List<List<Vector2>> edgebar_in, List<List<Vector2>> edgebar_out, Dictionary<NewCustomCutLineMng, List<List<Vector2>>> edgebar_lines)
        {
            this.curent_pol = curent_pol;
            this.curent_center = curent_center;
            this.curent_uv_start = curent_uv_start;
            this.dangle = dangle;
            this.edgebar_in = edgebar_in;
            this.edgebar_out = edgebar_out;
            this.edgebar_lines = edgebar_lines;
        }
    }

    /// <summary>
    /// Vertices of the face with holes cut out, set by InitNotZhenLieTriangle at the end of every
    /// InitMesh. For areas that are neither zhenlie nor jigsaw, this is the same list object as the
    /// current mesh's vector3s_mm.
    /// </summary>
    public List<Vector3> points_nojigsaw_nozhenlie { get; protected set; }

    public List<int> ts_nojigsaw_nozhenlie { get; protected set; }

    /// <summary>
    /// Label anchor computed from the 2D projection of points_nojigsaw_nozhenlie and its triangles.
    /// It keeps its previous value when InitNotZhenLieTriangle returns early because there is no
    /// kit or no region is left.
    /// </summary>
    public Vector2? lable_center { get; protected set; }


    /// <summary>
    /// The enclosing plane area found through the kit. FindNoJigsaw compares its offset with this
    /// area's own offset to decide whether a closed-line area fills its inner edge-bar ring.
    /// </summary>
    protected NewCustomPlaneMesh belong_area { get; set; }

    /// <summary>
    /// Distance the geometry is pushed along the kit's forward axis. It is an int, so the ≤1 offset
    /// comparisons in FindNoJigsaw work on whole units.
    /// </summary>
    protected int offset { get; set; }


    protected List<Vector2> template_outs2_no_chamfer { get; set; }//模板面数据，不包含导角的

    protected List<Vector3> template_outs3_no_chamfer { get; set; }//模板面数据，不包含导角的

    protected List<Vector2> template_outs2_chamfer { get; set; }//模板面数据，包含了导角的

    protected List<Vector3> template_outs3_chamfer { get; set; }//模板面数据，包含了导角的


    /// <summary>
    /// Bounding box of template_outs2_no_chamfer, filled by InitTemplateBounds. Model sizing, the
    /// Get*Point* helpers and ChangeFillUV all read it, so it must be current before those run.
    /// </summary>
    protected float template_minx { get; set; }

    protected float template_maxx { get; set; }

    protected float template_miny { get; set; }

    protected float template_maxy { get; set; }


    /// <summary>
    /// Placements that every builder loops over. FindNoJigsaw and InitCaseHaveJigsaw read
    /// singes.Count without a null check, so the list must exist before those paths run. No code
    /// here assigns it.
    /// </summary>
    protected List<NewAreaZLSinge> singes { get; set; }

    /// <summary>
    /// Separate zl bounds exposed only through the GetTemplate*ZL getters. No code in this class
    /// assigns them.
    /// </summary>
    protected float template_minx_zl { get; set; }

    protected float template_maxx_zl { get; set; }

    protected float template_miny_zl { get; set; }

    protected float template_maxy_zl { get; set; }

    /// <summary>
    /// Pattern generator created in InitCaseHaveJigsaw from the jigsaw type and parameters.
    /// GetJigsaw returns the last one built, or null if that branch never ran.
    /// </summary>
    protected JigsawBase jigsaw { get; set; }


    /// <summary>
    /// Rebuilds with no completion callback. The caller cannot learn when the asynchronous material
    /// or model loading ends.
    /// </summary>
    public override void Init()
    {
        InitMesh(null);
    }
    #region 获取一些数据值
    /// <summary>
    /// Reads the offset from CPlaneArea data. Areas without that data get zero, so their geometry
    /// sits directly on the kit plane.
    /// </summary>
    public void InitOffset()
    {
        var d = GetDataRef<Data.House.Client.CPlaneArea>();
        if (d == null)
        {
            offset = 0;
            return;
        }
        offset = d.GetOffset();

    }
    /// <summary>
    /// 子类实现
    /// 主要是带圆角相关
    /// </summary>
    public virtual void InitPolygon() { }
    /// <summary>
    /// 找到所属面域，这里初始化一次就行了
    /// </summary>
    public void InitBelongPlaneArea()
    {
        // Cleared first, so a missing kit leaves null rather than a stale area from an earlier
        // lookup.
        belong_area = null;
        var kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            return;
        }
        belong_area = kit.FindBelongPlaneArea(this);
    }
    protected void InitTemplateBounds()
    {
        // With no outline the previous bounds stay as they were, so a cleared outline does not
        // reset the box.
        if (template_outs2_no_chamfer == null)
        {
            return;
        }

        // Example: the outline (0,0),(1200,0),(1200,600),(0,600) gives minx 0, maxx 1200, miny 0
        // and maxy 600. GetTemplateX then returns 1200 and GetTemplateY returns 600. The chamfered
        // outline is not used, so rounded corners do not shrink the box.
        template_minx = template_outs2_no_chamfer.Min(v => v.x);
        template_maxx = template_outs2_no_chamfer.Max(v => v.x);
        template_miny = template_outs2_no_chamfer.Min(v => v.y);
        template_maxy = template_outs2_no_chamfer.Max(v => v.y);
    }

    #endregion

    #region 三维模型信息
    /// <summary>
    /// 初始化厨柜模型或造型这类模型，现在去掉了造型这类的判断了，直接判断数据里面有没有模型，
    /// 主要有原厨柜，n种开启方向厨柜，造型
    /// </summary>
    public void InitMesh(Action callback_complete)
    {
        // The checks are exclusive and ordered, so an area with both a business model and a custom
        // light builds only the model. After the chosen branch returns, InitNotZhenLieTriangle
        // runs at once, not inside the completion callbacks.
        if (CheckHaveBusinessModel())
        {
            InitCaseHaveBusinessModel(callback_complete);
        }
        else if (CheckHaveCustomLight())
        {
            InitCaseHaveCustomLight(callback_complete);
        }
        else if (CheckIsJigsaw())//这里是只有材质没有造型的情况
        {
            InitCaseHaveJigsaw(callback_complete);
        }
        else
        {
            InitCaseNoJigsaw(callback_complete);
        }
        //初始化非震裂
        InitNotZhenLieTriangle();
    }
    /// <summary>
    /// 这个是计算非震裂下的顶点数据，就是把震裂的地方抠空
    /// </summary>
    private void InitNotZhenLieTriangle()
    {
        // Without the owning kit there is no plane to project onto, so the hole-free data and
        // label centre keep their old values.
        var kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            return;
        }
        // Zhenlie and jigsaw faces differ from the plain outline, so a separate hole-subtracted
        // surface is computed. Every other area reuses its current mesh.
        if (CheckIsZhenlie() || CheckIsJigsaw())
        {
            FindHoles(out var dw, out var cuts_holes, out var cuts_holes_edgebar, out var closes_holes, out var subs_holes);

            var curent_offset = offset;
            var curent_zoom_u = GetZoomU();
            var curent_zoom_v = GetZoomV();
            var curent_roatate = GetRoatate();
            List<List<Vector2>> curent_last_outs = null;
            List<List<Vector2>> curent_last_holes = null;
            // Uses the whole chamfered outline instead of the singe polygons, with zero UV origin
            // and zero angle. The result describes the area's coverage, not its texture layout.
            this.LastOutsHoles(template_outs2_chamfer, dw, cuts_holes, cuts_holes_edgebar, closes_holes, subs_holes, out curent_last_outs, out curent_last_holes);
            if (curent_last_outs == null)//计算出来没有面域，返回分段就这么来了
            {
                return;
            }
            // GetOutAndHole always fills both lists, but the empty list keeps the triangulation
            // call valid if the holes arrive as null.
            if (curent_last_holes == null)
            {
                curent_last_holes = new List<List<Vector2>>();
            }
            Vector2 center = Vector2.zero;
            float curent_da = 0;
            List<Vector3> vss = new List<Vector3>();
            List<int> tss = new List<int>();
            List<Vector2> uvs = new List<Vector2>();
            // Output goes into local lists and not into the rendered mesh, so this surface only
            // feeds the label centre and the two public properties.
            this.InitMeshJigsawNone(kit, curent_offset, curent_zoom_u, curent_zoom_v, curent_roatate + curent_da, center.x, center.y, curent_last_outs, new List<List<List<Vector2>>> { curent_last_holes }
            , ref vss, ref tss, ref uvs);
            points_nojigsaw_nozhenlie = vss;
            ts_nojigsaw_nozhenlie = tss;
        }
        else
        {
            // Shares the list instances with the current mesh, so a later rebuild that replaces
            // vector3s_mm leaves these properties pointing at the old lists until InitMesh runs
            // again.
            points_nojigsaw_nozhenlie = vector3s_mm;
            ts_nojigsaw_nozhenlie = triangles;
        }
        // The label centre is found in 2D, using the kit's projection of the 3D points and the
        // same triangle indices.
        this.lable_center = GeometryHelper.GetLableCenter(kit.Vector3ToVector2(points_nojigsaw_nozhenlie), ts_nojigsaw_nozhenlie);
    }
    /// <summary>
    /// 找到孔洞信息
    /// </summary>
    /// <param name="dw">单位图形</param>
    /// <param name="cuts_holes">分割区</param>
    /// <param name="closes_holes">封闭区</param>
    /// <param name="subs_holes">子板块</param>
    /// <returns></returns>
    private void FindHoles(out List<List<Vector2>> dw, out List<List<Vector2>> cuts_holes, out List<List<Vector2>> cuts_holes_edgebar, out List<List<Vector2>> closes_holes, out List<List<Vector2>> subs_holes)
    {
        // On a missing kit every out list is null. Callers either check the kit before calling or
        // pass these lists straight to LastOutsHoles, which needs cuts_holes to be non-null.
        var kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            dw = null;
            cuts_holes = null;
            cuts_holes_edgebar = null;
            closes_holes = null;
            subs_holes = null;
            return;
        }
        // dw holds the kit's unit shapes, already merged by the kit. They are cut from every area
        // on it.
        dw = kit.GetHoles2Union();
        cuts_holes = new List<List<Vector2>>();
        cuts_holes_edgebar = new List<List<Vector2>>();
        // First pass: the edge-bar rings this area's own singes produced along cut lines.
        if (singes != null)
        {
            for (int i = 0; i < singes.Count; i++)
            {
                NewAreaZLSinge singe = singes[i];
                if (singe == null)
                {
                    continue;
                }
                if (singe.edgebar_lines == null)
                {
                    continue;
                }
                foreach (var item in singe.edgebar_lines)
                {
                    var key = item.Key;
                    var val = item.Value;
                    if (key == null || val == null)
                    {
                        continue;
                    }
                    // Only cut lines whose offset is within 1 of the plane count as holes. A line
                    // at 0.5 adds its rings, while one at 3 is skipped because it stands out of
                    // the surface instead of being cut from it.
                    if (Mathf.Abs(key.GetDOffset()) > 1)
                    {
                        continue;
                    }
                    cuts_holes_edgebar.AddRange(val);
                }
            }
        }
        // Direct cut-area children: each child's chamfered outline becomes a hole, and their own
        // singes add edge-bar rings under the same offset rule.
        List<NewCustomCutLinePlaneMesh> sub_cuts = kit.FindDirectCutAreaChild(this);
        for (int i = 0; i < sub_cuts.Count; i++)
        {
            NewCustomCutLinePlaneMesh com = sub_cuts[i];
            if (com == null)
            {
                continue;
            }
            var holes = com.GetTemplateOuts2();
            if (holes != null)
            {
                cuts_holes.Add(holes);
            }
            if (com.singes != null)//如果有层级的孔，也假如
            {
                for (int j = 0; j < com.singes.Count; j++)
                {
                    if (com.singes[j] == null)
                    {
                        continue;
                    }
                    if (com.singes[j].edgebar_lines == null)
                    {
                        continue;
                    }
                    foreach (var item in com.singes[j].edgebar_lines)
                    {
                        var key = item.Key;
                        var val = item.Value;
                        if (key == null || val == null)
                        {
                            continue;
                        }
                        if (Mathf.Abs(key.GetDOffset()) > 1)
                        {
                            continue;
                        }
                        cuts_holes_edgebar.AddRange(val);
                    }
                }
            }
        }
        // Rings from the parent and from the children can overlap or touch, so they are merged
        // before use. Without this, overlapping rings could subtract as separate regions.
        cuts_holes_edgebar = PlaneHelper.Cli.UnionEvenOdd(cuts_holes_edgebar);//里层有可能有链接，所以要在合并
        closes_holes = new List<List<Vector2>>();
        // Closed-line children: each placement adds its outer edge-bar ring when present and the
        // child's line manager offset is within 1. Otherwise it adds its plain polygon, so a
        // raised child removes only its footprint.
        List<NewCustomCloseLineAreaMesh> sub_closes = kit.FindDirectCloseAreaChild(this);
        for (int i = 0; i < sub_closes.Count; i++)
        {
            NewCustomCloseLineAreaMesh com = sub_closes[i];
            if (com == null)
            {
                continue;
            }
            var curent_line_mng = com.GetLineMng();
            if (curent_line_mng == null)
            {
                continue;
            }
            List<NewAreaZLSinge> curent_singes = curent_line_mng.GetSinges();
            if (curent_singes == null)
            {
                continue;
            }
            for (int j = 0; j < curent_singes.Count; j++)
            {
                if (curent_singes[j] == null)
                {
                    continue;
                }
                if (curent_singes[j].edgebar_out != null && Mathf.Abs(curent_line_mng.GetDOffset()) <= 1)
                {
                    closes_holes.AddRange(curent_singes[j].edgebar_out);
                }
                else if (curent_singes[j].curent_pol != null)
                {
                    closes_holes.Add(curent_singes[j].curent_pol);
                }
            }
        }
        closes_holes = PlaneHelper.Cli.UnionEvenOdd(closes_holes);
        // Holes from the kit's sub-kits, already merged by the kit.
        subs_holes = kit.GetSubKitUnionHoles();
    }
    /// <summary>
    /// 其他场景下计算多边形的保存数据
    /// 只是参数不一样，主要是外部输入了外部数据的使用
    /// </summary>
    /// <param name="target"></param>
    /// <param name="dw"></param>
    /// <param name="cuts_holes"></param>
    /// <param name="cuts_holes_edgebar"></param>
    /// <param name="closes_holes"></param>
    /// <param name="subs_holes"></param>
    /// <param name="curent_last_outs"></param>
    /// <param name="curent_last_holes"></param>
    private void LastOutsHoles(List<Vector2> target, List<List<Vector2>> dw, List<List<Vector2>> cuts_holes, List<List<Vector2>> cuts_holes_edgebar, List<List<Vector2>> closes_holes, List<List<Vector2>> subs_holes
        , out List<List<Vector2>> curent_last_outs, out List<List<Vector2>> curent_last_holes)
    {
        // A null outline yields null outs, which every caller treats as nothing to fill for that
        // placement.
        if (target == null)
        {
            curent_last_outs = null;
            curent_last_holes = null;
            return;
        }
        // Wraps the single ring so that both overloads share one subtraction path.
        this.LastOutsHoles(new List<List<Vector2>>() { target }, dw, cuts_holes, cuts_holes_edgebar, closes_holes, subs_holes, out curent_last_outs, out curent_last_holes);
    }
    private void LastOutsHoles(List<List<Vector2>> target, List<List<Vector2>> dw, List<List<Vector2>> cuts_holes, List<List<Vector2>> cuts_holes_edgebar, List<List<Vector2>> closes_holes, List<List<Vector2>> subs_holes
        , out List<List<Vector2>> curent_last_outs, out List<List<Vector2>> curent_last_holes)
    {
        if (target == null)
        {
            curent_last_outs = null;
            curent_last_holes = null;
            return;
        }
        //减去孔洞
        List<List<Vector2>> cuts_full = new List<List<Vector2>>();
        // Copied into a fresh list, so the later unions never change the caller's cuts_holes.
        cuts_full.AddRange(cuts_holes);//分割区是作为孔洞
        // The union runs innermost first: cuts with edge bars, then closed areas, then sub-kits,
        // then unit shapes. It gives one hole set, which DifferenceEvenOdd combines with the
        // target. Even-odd filling means that nested rings alternate between inside and outside.
        var curent_last = PlaneHelper.Cli.DifferenceEvenOdd(PlaneHelper.Cli.UnionEvenOdd(PlaneHelper.Cli.UnionEvenOdd(PlaneHelper.Cli.UnionEvenOdd(PlaneHelper.Cli.UnionEvenOdd(cuts_full, cuts_holes_edgebar), closes_holes), subs_holes), dw), target);
        var outs = new List<List<Vector2>>();
        var holes = new List<List<Vector2>>();
        // The difference can leave several separate pieces with holes. GetOutAndHole sorts its
        // rings into outer boundaries and holes for the triangulator.
        PlaneHelper.p2t.GetOutAndHole(curent_last, ref outs, ref holes);
        curent_last_outs = outs;
        curent_last_holes = holes;
    }
    /// <summary>
    /// 根据3D基线，来还原成3D坐标组
    /// 创建模型使用的，板块和分割区都是使用这个函数
    /// </summary>
    /// <param name="k">3D基线</param>
    /// <param name="offset">偏移值</param>
    /// <param name="zu">u缩放值</param>
    /// <param name="zv">v缩放值</param>
    /// <param name="ro">旋转度</param>
    /// <param name="su">u起点</param>
    /// <param name="sv">v起点</param>
    /// <param name="outs">多边形轮廓组</param>
    /// <param name="holes_group_need_union">需要合并的多边形组，在里面还需要合并值相同的组</param>
    protected void InitMeshJigsawNone(NewPlaneMeshKit k, float offset, float zu, float zv, float ro, float su, float sv,
        List<List<Vector2>> outs, List<List<List<Vector2>>> holes_group_need_union_, ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs)
    {
        // With no kit the ref lists come back unchanged, so callers that seeded them with empty
        // lists get empty geometry.
        if (k == null)
        {
            return;
        }
        // The ref lists are replaced, not appended to. Callers that gather several placements must
        // merge the results themselves, as FindNoJigsaw does.
        TriangleInfo t = PlaneHelper.p2t.GetTrianglesNew(outs, holes_group_need_union_);
        ts = t.triangles;
        vs = k.Vector2ToVector3(t.points);
        GeometryHelper.Move(k.GetForward() * offset, vs);
        // UVs are computed from the 2D points before lifting, using the area's length and width
        // and the given scale, rotation and start. Setting length and width earlier, as the
        // custom-light path does, changes the texture mapping.
        uvs = PlaneHelper.Plane.GetUV(t.points, length, width, zu, zv, ro, su, sv);
        // Triangle winding is reordered so that faces point along the kit's forward axis.
        PlaneHelper.Plane.TakePlaneTrianglesSort(vs, k.GetForward(), ref ts);
    }
    #endregion
    #region 初始化移除拼花
    /// <summary>
    /// Builds the plain face from all placements and makes it this object's own mesh. Every
    /// non-jigsaw branch uses it.
    /// </summary>
    protected void InitMeshJigsawNone()
    {
        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();
        List<Vector2> uvs = new List<Vector2>();
        this.FindNoJigsaw(ref vs, ref ts, ref uvs);
        this.InitMesh(vs, ts, uvs, true);
    }
    /// <summary>
    /// Gathers the holes once, then fills each placement and adds its geometry to the shared lists.
    /// </summary>
    private void FindNoJigsaw(ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs)
    {
        var kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            return;
        }
        FindHoles(out var dw, out var cuts_holes, out var cuts_holes_edgebar, out var closes_holes, out var subs_holes);
        var curent_offset = offset;
        var curent_zoom_u = this.GetZoomU();
        var curent_zoom_v = this.GetZoomV();
        var curent_roatate = this.GetRoatate();
        // singes is read without a null check, so it must be set before any branch that reaches
        // here.
        for (int i = 0; i < singes.Count; i++)
        {
            NewAreaZLSinge curent_singe = singes[i];
            if (curent_singe == null)
            {
                continue;
            }
            List<List<Vector2>> curent_last_outs = null;
            List<List<Vector2>> curent_last_holes = null;
            // A closed-line area fills its inner edge-bar ring only when it sits within 1 unit of
            // its parent's offset. For example, offsets 20 and 19 give 1 and use edgebar_in, while
            // 22 and 19 give 3 and fall back to curent_pol.
            if ((this is NewCustomCloseLineAreaMesh) && curent_singe.edgebar_in != null && belong_area != null && Mathf.Abs(offset - belong_area.GetOffset()) <= 1)
            {
                this.LastOutsHoles(curent_singe.edgebar_in, dw, cuts_holes, cuts_holes_edgebar, closes_holes, subs_holes, out curent_last_outs, out curent_last_holes);
            }
            else if (curent_singe.curent_pol != null)
            {
                this.LastOutsHoles(curent_singe.curent_pol, dw, cuts_holes, cuts_holes_edgebar, closes_holes, subs_holes, out curent_last_outs, out curent_last_holes);
            }
            if (curent_last_outs == null)
            {
                continue;
            }
            if (curent_last_holes == null)
            {
                curent_last_holes = new List<List<Vector2>>();
            }
            // Each placement keeps its own UV origin and angle, so patterns line up per placement
            // rather than across the whole area.
            Vector2 center = curent_singe.curent_uv_start;
            float curent_da = curent_singe.dangle;
            List<Vector3> vss = new List<Vector3>();
            List<int> tss = new List<int>();
            List<Vector2> uvss = new List<Vector2>();
            this.InitMeshJigsawNone(kit, curent_offset, curent_zoom_u, curent_zoom_v, curent_roatate + curent_da, center.x, center.y, curent_last_outs, new List<List<List<Vector2>>> { curent_last_holes }, ref vss, ref tss, ref uvss);
            // Indices from each placement start at zero, so they are shifted by the vertex count
            // already gathered. For example, a second placement added after 12 vertices has its
            // index 0 become 12.
            int old_count = vs.Count;
            vs.AddRange(vss);
            ts.AddRange(GeometryHelper.AddNumber(tss, old_count));
            uvs.AddRange(uvss);
        }
    }
    #endregion

    #region 初始化商业模型
    /// <summary>
    /// Asks the data for one product, then clears highlight and bricks before loading. A missing
    /// kit still calls the callback, so callers are not left waiting.
    /// </summary>
    protected void InitCaseHaveBusinessModel(Action callback_complete)
    {
        CheckCreateProducts(1);
        DestroyHighlightEffect();
        DestroyBricks();
        NewPlaneMeshKit kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            callback_complete?.Invoke();
            return;
        }
        // The flat face is built before the model, so the area has geometry even if model creation
        // later stops early.
        NewCustomMesh.FindMaterailDefault(this, () =>
        {
            InitMeshJigsawNone();
            InitModel(callback_complete);
        });
    }
    /// <summary>
    /// Every early exit invokes the callback, so the chain started by InitMesh or
    /// CheckModelOnChangeFillWay ends even without a usable model.
    /// </summary>
    private void InitModel(Action callback_complete)
    {
        // Clears earlier instances first and makes sure models exists before the creation
        // callbacks add to it.
        DestroyModels();
        NewPlaneMeshKit kit = GetBelong<NewPlaneMeshKit>();
        CSingeMesh data = GetDataRef<CSingeMesh>();
        if (template_outs2_chamfer == null || data == null || kit == null)
        {
            callback_complete?.Invoke();
            return;
        }
        CMeshBusiness busi = data.GetCMeshBusiness();
        if (busi == null)
        {
            callback_complete?.Invoke();
            return;
        }
        // Only the first HQB entry is used. Further entries are ignored.
        List<CMeshModel> hqbs = busi.GetHQB();
        if (hqbs == null || hqbs.Count == 0)
        {
            callback_complete?.Invoke();
            return;
        }
        CMeshModel model = hqbs[0];
        if (model == null || model.com == null)
        {
            callback_complete?.Invoke();
            return;
        }

        if (!CheckCanCreateModel(kit))
        {
            callback_complete?.Invoke();
            return;
        }
        // The component ID is stored as text and must parse as a long before the config lookup.
        // Non-numeric IDs end here.
        long v = -1;
        if (!long.TryParse(model.com.componentID, out v))
        {
            callback_complete?.Invoke();
            return;
        }

        BasicComponent cfg = SceneInterfaceFunHelper.GetBasicComponent(v);
        if (cfg == null)
        {
            callback_complete?.Invoke();
            return;
        }
        // Model size comes from the box of the unchamfered outline, so every placement gets the
        // same footprint.
        float _x = template_maxx - template_minx;
        float _y = template_maxy - template_miny;

        if (singes != null)
        {
            // all counts every placement, including null ones, and cur counts finished ones. The
            // callback fires when the two match, whether the last completion is a skip or a
            // created model.
            int all = singes.Count;
            int cur = 0;
            for (int i = 0; i < singes.Count; i++)
            {
                if (singes[i] == null)
                {
                    ++cur;
                    if (cur == all)
                    {
                        callback_complete?.Invoke();
                    }
                    continue;
                }
                // Copies the index so each asynchronous callback reads its own placement, not the
                // loop variable's final value.
                int cur_index = i;
                SceneInterfaceFunHelper.CreateModelDW(cfg, model.com, (_obj) =>
                {
                    ++cur;
                    if (_obj == null)
                    {
                        if (cur == all)
                        {
                            callback_complete?.Invoke();
                        }
                        return;
                    }

                    // Instances without a ModelGroupCtl are counted as finished but are not placed
                    // or stored.
                    ModelGroupCtl controller = _obj.GetComponent<ModelGroupCtl>();
                    if (controller != null)
                    {
                        if (models.ContainsKey(model))
                        {
                            models[model].Add(controller);
                        }
                        else
                        {
                            models.Add(model, new List<ModelGroupCtl> { controller });
                        }
                        #region 这里是每个布置的位置信息
                        //这里是每个开启方向几个布置位置的坐标朝向信息
                        Vector2 center = singes[cur_index].curent_center;
                        // Only CPlaneArea data adds its offset, so area-level models sit level
                        // with the raised surface. Other data types keep the model on the plane.
                        float zl_dy = 0;
                        if (data is CPlaneArea)
                        {
                            zl_dy =//造型的话，要偏移，和造型的打平
                            (data as CPlaneArea).GetOffset();
                        }
                        Vector3 _pos = kit.Vector2ToVector3(center) + kit.GetForward() * zl_dy;
                        #region 90°旋转位置矫正
                        // The base orientation looks against the kit's forward axis, with the
                        // kit's up as up, so the model's front faces out of the surface.
                        Vector3 curentEulerAngles = Quaternion.LookRotation(-kit.GetForward(), kit.GetUp()).eulerAngles;

                        #region 模型适应旋转角度
                        controller.transform.eulerAngles = (curentEulerAngles);
                        // Integer division in quarter turns. For example, 270 gives 3 and 135
                        // gives 1. A negative value such as -90 gives -1.
                        int quater = Mathf.RoundToInt(GetRoatate()) / 90;
                        // Spell-plate models stay at zero quarter turns, so they are neither
                        // rotated nor swapped in size.
                        if (CheckHaveBusinessModelIsSpellPlate())//编辑拼板特殊处理，勿动
                        {
                            quater = 0;
                        }
                        //模型自身旋转  +   面域四面位置旋转  -  几何中心线角度
                        controller.transform.eulerAngles = new Vector3(curentEulerAngles.x, curentEulerAngles.y, curentEulerAngles.z + quater * 90 - singes[cur_index].dangle);
                        // Positions are in layout units and are scaled by 1/1000 for the
                        // transform, as GetCenter_M also does.
                        controller.transform.position = _pos / 1000.0f;
                        #endregion
                        #endregion
                        // Odd quarter turns swap width and height. With a 1200×600 box and quater
                        // 1, SetSize gets (600, 1200, thick). In C#, -1 % 2 is -1, so a -90
                        // rotation also swaps.
                        if (quater % 2 == 0)
                        {
                            float __z = controller.zoomThick;
                            controller.SetSize(new Vector3(_x, _y, __z), true, true);
                        }
                        else
                        {
                            float __z = controller.zoomThick;
                            controller.SetSize(new Vector3(_y, _x, __z), true, true);
                        }
                        // Parenting to this object means DestroyImmediate in DestroyModels, and
                        // hiding this object, also apply to the model.
                        controller.transform.parent = transform;

                        #region 群聊定制要求的圆柱形
                        // Runs over every stored controller each time a model finishes, so earlier
                        // instances are bent again as later ones arrive.
                        InitMeshCurveMode();
                        #endregion
                        if (cur == all)
                        {
                            callback_complete?.Invoke();
                        }
                    }

                }, transform);
            }
        }
    }

    private void InitMeshCurveMode()
    {
        if (models == null)
        {
            return;
        }
        foreach (var item in models)
        {
            var _list = item.Value;
            if (_list == null)
            {
                continue;
            }
            for (int j = 0; j < _list.Count; j++)
            {
                var component = _list[j];
                if (component == null)
                {
                    continue;
                }
                // Each controller gets this object's ApplyCurvedMesh, so the models follow this
                // area's curved-surface setting.
                component.CurveModel(ApplyCurvedMesh);
            }
        }
    }
    /// <summary>
    /// Returns true in every case, including spell-plate models, so the check in InitModel never
    /// stops creation.
    /// </summary>
    private bool CheckCanCreateModel(NewPlaneMeshKit kit)
    {
        if (CheckHaveBusinessModelIsSpellPlate())
        {

        }

        return true;
    }

    #endregion

    #region 初始化自定义光模型
    /// <summary>
    /// 初始化自定义光模型的区域
    /// </summary>
    /// <param name="callback_complete"></param>
    protected void InitCaseHaveCustomLight(Action callback_complete)
    {
        // Lights are handled like business models: one product, no leftover model instances, no
        // bricks.
        CheckCreateProducts(1);
        DestroyModels();//灯光和商品模型一样，都是需要模型的，有相应的概念就会自动创建两者之一
        DestroyBricks();

        // In the render build the light mesh and emission are created synchronously, and the
        // callback fires before this method returns.
        if (CheckIsRenderModel())
        {
            DestroyHighlightEffect();
            InitMeshJigsawNone();
            Not_UNITY_WEBGL_InitRenderCustomLight();
            callback_complete?.Invoke();
        }
        else
        {
            // Otherwise the light material loads first. Length and width are then fixed at 1000,
            // so the UVs of the face built next span a 1000×1000 tile.
            NewCustomMesh.FindMaterailLight(this, () =>
            {
                this.length = 1000;
                this.width = 1000;
                InitMeshJigsawNone();
                InitMeshLight();
                callback_complete?.Invoke();
            });
        }
    }
    /// <summary>
    /// Reads colour and intensity from the data, with plane defaults when they are unset.
    /// </summary>
    protected void InitMeshLight()
    {
        CSingeMesh csm = GetDataRef<CSingeMesh>();
        if (csm == null)
        {
            return;
        }
        Color c = csm.GetCustomLightColor(ConstCfg.default_color_plane);
        int i = csm.GetCustomLightIntensity(ConstCfg.default_intensity_plane);
        this.InitMeshLight(c, i);
    }
    #endregion

    #region 初始化拼花模式

    /// <summary>
    /// Bricks are destroyed before the new jigsaw is created, so the product count asked for
    /// matches the new pattern.
    /// </summary>
    protected void InitCaseHaveJigsaw(Action callback_complete)
    {
        DestroyBricks();
        // GetJigsawType's value is cast to JigsawType, so it must be one of that enum's values.
        jigsaw = JigsawBase.Get((JigsawType)GetJigsawType(), GetJigsawPar());
        CheckCreateProducts(jigsaw.GetNeedProductNum());
        DestroyModels();
        DestroyHighlightEffect();
        CheckCreateGapProduct();
        // The gap material loads first. Geometry is built only once it has arrived.
        NewCustomMesh.FindMaterailGap(this, () =>
        {
            NewPlaneMeshKit kit = GetBelong<NewPlaneMeshKit>();
            if (kit == null)
            {
                return;
            }
            List<List<Vector2>> dw;
            List<List<Vector2>> cuts_holes;
            List<List<Vector2>> cuts_holes_edgebar;
            List<List<Vector2>> closes_holes;
            List<List<Vector2>> subs_holes;
            FindHoles(out dw, out cuts_holes, out cuts_holes_edgebar, out closes_holes, out subs_holes);
            List<JigsawBase.JigsawInfo> jss = new List<JigsawBase.JigsawInfo>();

            if (jigsaw != null)
            {
                // Placements without a polygon are skipped. Their area gets no bricks and no gap.
                for (int i = 0; i < singes.Count; i++)
                {
                    NewAreaZLSinge curent_singe = singes[i];
                    if (curent_singe == null)
                    {
                        continue;
                    }
                    if (curent_singe.curent_pol == null)
                    {
                        continue;
                    }
                    List<List<Vector2>> curent_last_outs = null;
                    List<List<Vector2>> curent_last_holes = null;
                    this.LastOutsHoles(curent_singe.curent_pol, dw, cuts_holes, cuts_holes_edgebar, closes_holes, subs_holes, out curent_last_outs, out curent_last_holes);
                    if (curent_last_outs == null)
                    {
                        continue;
                    }
                    if (curent_last_holes == null)
                    {
                        curent_last_holes = new List<List<Vector2>>();
                    }
                    Vector2 center = curent_singe.curent_uv_start;
                    float curent_da = curent_singe.dangle;
                    // The pattern is laid in the region left after subtracting holes. Its rotation
                    // is the area's rotation minus the placement's dangle, starting from that
                    // placement's UV origin.
                    JigsawBase.JigsawInfo jig = jigsaw.GetJigsawBricks(curent_last_outs, curent_last_holes, center, GetRoatate() - curent_da);
                    jss.Add(jig);
                }
            }
            // The gaps become this object's own mesh at once. The bricks load their materials
            // afterwards.
            InitMeshJigsawGap(jss);
            // With no pattern results the callback fires straight away, and the earlier brick
            // lists stay destroyed.
            if (jss.Count > 0)
            {
                InitMeshJigsawBricks(jss, (lists) =>
                {
                    this.InitMeshJigsawBricksUnio(lists);
                    callback_complete?.Invoke();
                });
            }
            else
            {
                callback_complete?.Invoke();
            }
        });
    }

    /// <summary>
    /// Both gap kinds go into one mesh: ready-made gap triangles first, then gap polygons that
    /// still need triangulating.
    /// </summary>
    protected void InitMeshJigsawGap(List<JigsawBase.JigsawInfo> jss)
    {
        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();
        List<Vector2> uvs = new List<Vector2>();
        this.InitTri(jss, vs, ts, uvs);
        this.InitPolTri(jss, vs, ts, uvs);
        this.InitMesh(vs, ts, uvs, true);
    }
    /// <summary>
    /// Gap points are taken as already triangulated. Each gap's indices simply count 0..n-1, so
    /// every three points make one triangle.
    /// </summary>
    private void InitTri(List<JigsawBase.JigsawInfo> jss, List<Vector3> last_vss, List<int> last_tss, List<Vector2> last_uvss)
    {
        NewPlaneMeshKit kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            return;
        }
        List<Vector2> vn = new List<Vector2>();
        List<int> tn = new List<int>();
        if (jss != null)
        {
            for (int i = 0; i < jss.Count; i++)
            {
                JigsawBase.JigsawInfo j = jss[i];
                if (j == null)
                {
                    continue;
                }
                if (j.gaps == null)
                {
                    continue;
                }
                for (int _i = 0; _i < j.gaps.Count; _i++)
                {
                    JigsawBase.BrickGap k = j.gaps[_i];
                    if (k == null)
                    {
                        continue;
                    }
                    if (k.points == null)
                    {
                        continue;
                    }
                    var lk = k.points;
                    var lt = new List<int>();
                    for (int l = 0; l < k.points.Count; l++)
                    {
                        lt.Add(lt.Count);
                    }
                    // Indices are shifted by the points gathered so far. For example, a 6-point
                    // gap added after 12 points uses indices 12 to 17.
                    int __c = vn.Count;
                    vn.AddRange(lk);
                    tn.AddRange(GeometryHelper.AddNumber(lt, __c));
                }
            }
        }
        var vs = kit.Vector2ToVector3(vn);
        // GetOffset returns the same offset that InitPolTri uses, so both gap kinds lie in the
        // same layer.
        GeometryHelper.Move(kit.GetForward() * GetOffset(), vs);
        // UVs use the area-wide start and rotation, not the per-placement values, so gap texture
        // runs across placements without a break.
        var uvs = PlaneHelper.Plane.GetUV(vn, length, width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV());
        PlaneHelper.Plane.TakePlaneTrianglesSort(vs, kit.GetForward(), ref tn);
        // Appends to the caller's lists after rebasing, so data already in them is kept.
        int __a = last_vss.Count;
        last_vss.AddRange(vs);
        last_tss.AddRange(GeometryHelper.AddNumber(tn, __a));
        last_uvss.AddRange(uvs);
    }
    /// <summary>
    /// Gap outlines with holes are triangulated one by one and appended with their own UVs and
    /// forward offset.
    /// </summary>
    private void InitPolTri(List<JigsawBase.JigsawInfo> jss, List<Vector3> last_vss, List<int> last_tss, List<Vector2> last_uvss)
    {
        NewPlaneMeshKit kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            return;
        }
        if (jss != null)
        {
            for (int i = 0; i < jss.Count; i++)
            {
                JigsawBase.JigsawInfo j = jss[i];
                if (j == null)
                {
                    continue;
                }
                if (j.gaps == null)
                {
                    continue;
                }
                for (int _i = 0; _i < j.gaps.Count; _i++)
                {
                    JigsawBase.BrickGap k = j.gaps[_i];
                    if (k == null)
                    {
                        continue;
                    }
                    if (k.use_outs_list_gap == null)
                    {
                        continue;
                    }
                    // Each gap's hole list is passed as a single group.
                    TriangleInfo lt = PlaneHelper.p2t.GetTrianglesNew(k.use_outs_list_gap, new List<List<List<Vector2>>> { k.use_holes_list_gap });
                    List<int> lti = lt.triangles;
                    List<Vector2> ltp = lt.points;
                    var lvs = kit.Vector2ToVector3(ltp);
                    var luvs = PlaneHelper.Plane.GetUV(ltp, length, width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV());
                    GeometryHelper.Move(kit.GetForward() * offset, lvs);
                    PlaneHelper.Plane.TakePlaneTrianglesSort(lvs, kit.GetForward(), ref lti);
                    int lc = last_vss.Count;
                    last_vss.AddRange(lvs);
                    last_tss.AddRange(GeometryHelper.AddNumber(lti, lc));
                    last_uvss.AddRange(luvs);
                }
            }
        }
    }

    /// <summary>
    /// 创建拼花中的每个砖块，这里是比较繁琐的一个过程，这里需要通过删选来获得砖块数据来创建砖克
    /// 删选：相同的材质和花纹可以合并
    /// </summary>
    /// <param name="v3s"></param>
    /// <param name="ts"></param>
    protected void InitMeshJigsawBricks(List<JigsawBase.JigsawInfo> jss, Action<List<List<NewCustomPlaneBrickMesh>>> callback)
    {
        // Only the unmerged list is cleared here. The merged bricks list is reset later in
        // InitMeshJigsawBricksUnio.
        bricks_no_merge.Clear();
        List<List<NewCustomPlaneBrickMesh>> horizontal_list = new List<List<NewCustomPlaneBrickMesh>>();
        if (jss != null)
        {
            for (int i = 0; i < jss.Count; i++)
            {
                JigsawBase.JigsawInfo j = jss[i];
                if (j == null)
                {
                    continue;
                }
                if (j.bricks == null)
                {
                    continue;
                }
                for (int _i = 0; _i < j.bricks.Count; _i++)
                {
                    JigsawBase.Brick b = j.bricks[_i];
                    if (b == null)
                    {
                        continue;
                    }
                    NewCustomPlaneBrickMesh new_brick = null;
                    // A mesh object is created for every jigsaw brick. It keeps the single source
                    // brick as its data.
                    NewMngBase.InitCreateMng(this, ref new_brick);
                    new_brick.SetData(b.product_index, b.huawen_index, new List<JigsawBase.Brick> { b }, this, false);
                    bricks_no_merge.Add(new_brick);
                    bool empty = false;
                    // Bricks are grouped by the pair (product_index, huawen_index). A new brick
                    // joins the first list whose head matches, or starts a new list.
                    for (int k = 0; k < horizontal_list.Count; k++)
                    {
                        List<NewCustomPlaneBrickMesh> cur_list = horizontal_list[k];
                        if (cur_list == null)
                        {
                            continue;
                        }
                        if (cur_list.Count == 0)
                        {
                            continue;
                        }
                        if (cur_list[0] == null)
                        {
                            continue;
                        }
                        if (cur_list[0].product_index == b.product_index && cur_list[0].huawen_index == b.huawen_index)
                        {
                            cur_list.Add(new_brick);
                            empty = true;
                            break;
                        }
                    }
                    if (!empty)
                    {
                        horizontal_list.Add(new List<NewCustomPlaneBrickMesh> { new_brick });
                    }
                }
            }
        }
        #region 这里就前后选关系了
        // index counts finished material loads across asynchronous callbacks.
        int index = 0;
        //这里有相似的，相似的花纹要找到同一种材质
        Dictionary<byte, Dictionary<byte, List<NewCustomPlaneBrickMesh>>> dic_bs = new Dictionary<byte, Dictionary<byte, List<NewCustomPlaneBrickMesh>>>();

        // Groups are nested product → pattern. Since the earlier grouping already made each pair
        // unique, the duplicate skip only guards repeated pairs.
        for (int i = 0; i < horizontal_list.Count; i++)
        {
            var hortical_bricks = horizontal_list[i];
            if (hortical_bricks == null)
            {
                continue;
            }
            if (hortical_bricks.Count == 0)
            {
                continue;
            }
            if (hortical_bricks[0] == null)
            {
                continue;
            }
            byte product_index = hortical_bricks[0].product_index;
            byte huawen_index = hortical_bricks[0].huawen_index;
            if (dic_bs.ContainsKey(product_index))
            {
                var d = dic_bs[product_index];
                if (d.ContainsKey(huawen_index))
                {
                    continue;
                }
                else
                {
                    d.Add(huawen_index, hortical_bricks);
                }
            }
            else
            {
                var dic = new Dictionary<byte, List<NewCustomPlaneBrickMesh>>();
                dic.Add(huawen_index, hortical_bricks);
                dic_bs.Add(product_index, dic);
            }
        }
        #endregion
        // With no groups the callback fires here. The loop below then runs zero times, so it fires
        // only once.
        if (dic_bs.Count == 0)
        {
            callback?.Invoke(horizontal_list);
        }
        foreach (var item in dic_bs)
        {
            var product_index = item.Key;
            var v_dic = item.Value;
            // One material request per product, carrying all its pattern groups. Example: groups
            // (1,0), (1,2) and (3,0) produce requests for products 1 and 3, and the callback fires
            // after the second completes.
            NewCustomMesh.FindMaterailBrick(this, product_index, v_dic, () =>
            {
                ++index;
                foreach (var sub_item in v_dic)
                {
                    if (sub_item.Value == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < sub_item.Value.Count; j++)
                    {
                        if (sub_item.Value[j] == null)
                        {
                            continue;
                        }
                        // Each brick builds its mesh only after its product's material is ready.
                        sub_item.Value[j].Init();
                    }
                }
                if (index == dic_bs.Count)
                {
                    callback?.Invoke(horizontal_list);
                }
            });
        }
    }
    /// <summary>
    /// 合并砖块，这里要对相交的区域去重，取多个那个
    /// </summary>
    /// <param name="lists"></param>
    protected void InitMeshJigsawBricksUnio(List<List<NewCustomPlaneBrickMesh>> lists)
    {
        // Emptied first, so repeated rebuilds do not pile up merged bricks. Any old merged objects
        // must already have been removed by DestroyBricks.
        bricks.Clear();//数据置空
        if (lists == null)
        {
            return;
        }
        for (int i = 0; i < lists.Count; i++)
        {
            List<NewCustomPlaneBrickMesh> list = lists[i];
            if (list == null)
            {
                continue;
            }
            if (list.Count == 0)
            {
                continue;
            }
            if (list[0] == null)
            {
                continue;
            }
            // One merged brick per group. It starts from the head brick's indices and data, and
            // shares its material by reference.
            NewCustomPlaneBrickMesh new_brick = null;
            NewMngBase.InitCreateMng(this, ref new_brick);
            new_brick.SetData(list[0].product_index, list[0].huawen_index, list[0].data, this, true);
            if (new_brick.meshr != null && list[0].meshr != null)
            {
                new_brick.meshr.sharedMaterial = list[0].meshr.sharedMaterial;
            }
            List<Vector3> vs = new List<Vector3>(); List<int> ts = new List<int>(); List<Vector2> uvs = new List<Vector2>();
            List<JigsawBase.Brick> data_bricks = new List<JigsawBase.Brick>();
            for (int j = 0; j < list.Count; j++)
            {
                NewCustomPlaneBrickMesh current_org_brick = list[j];
                if (current_org_brick == null)
                {
                    continue;
                }
                if (current_org_brick.data != null && current_org_brick.data.Count > 0)
                {
                    for (int _data_i = 0; _data_i < current_org_brick.data.Count; _data_i++)
                    {
                        // A source brick already taken from another member is skipped, so each
                        // source brick appears once in the merged data.
                        if (data_bricks.Contains(current_org_brick.data[_data_i]))
                        {
                            continue;
                        }
                        data_bricks.Add(current_org_brick.data[_data_i]);
                    }
                }
                // The geometry of all members is joined, with indices rebased on the running
                // vertex count, into a single mesh per group.
                int count = vs.Count;
                vs.AddRange(current_org_brick.vector3s_mm);
                ts.AddRange(GeometryHelper.AddNumber(current_org_brick.triangles, count));
                uvs.AddRange(current_org_brick.uvs);
            }
            // The second SetData replaces the initial data and geometry with the gathered set.
            new_brick.SetData(data_bricks, this, vs, ts, uvs);
            bricks.Add(new_brick);
        }
        // The per-brick objects stay alive but hidden. Only the show animation reveals them.
        NewMngBase.ShowHideGameObject(bricks_no_merge, false);
        // The hidden backing face is rebuilt each time the bricks are merged again.
        InitMeshTempNoJigsaw();
    }
    #endregion

    #region 初始化没有造型材质
    /// <summary>
    /// The plain branch asks for one product, clears models, highlight and bricks, then builds the
    /// flat face after the default material loads.
    /// </summary>
    protected void InitCaseNoJigsaw(Action callback_complete)
    {
        CheckCreateProducts(1);
        DestroyModels();
        DestroyHighlightEffect();
        DestroyBricks();

        NewCustomMesh.FindMaterailDefault(this, () =>
        {
            InitMeshJigsawNone();
            callback_complete?.Invoke();
        });
    }
    #endregion

    #region 其他彩蛋
    protected void DestroyModels()
    {
        if (models != null)
        {
            foreach (var item in models)
            {
                if (item.Value == null)
                {
                    continue;
                }
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (item.Value[i] == null)
                    {
                        continue;
                    }
                    // Objects are destroyed immediately rather than at frame end, so a rebuild in
                    // the same frame does not overlap with old instances.
                    UnityEngine.Object.DestroyImmediate(item.Value[i].gameObject);
                }
            }
            // The dictionary is kept and emptied, so code holding it from GetModelsDic sees the
            // change.
            models.Clear();
        }
        else
        {
            models = new Dictionary<CMeshModel, List<ModelGroupCtl>>();
        }
    }
    /// <summary>
    /// Removes merged bricks, unmerged bricks and the backing face together, so no brick state
    /// survives a change of branch.
    /// </summary>
    protected void DestroyBricks()
    {
        NewMngBase.DestroyGameObject(ref bricks, true);
        NewMngBase.DestroyGameObject(ref bricks_no_merge, true);
        NewMngBase.DestroyGameObject(ref mesh_plane_no_jigsaw);
    }
    #endregion
    #endregion
    #region 获取数值
    /// <summary>
    /// 获取不带导角的逻辑坐标
    /// </summary>
    /// <returns></returns>
    public List<Vector2> GetTemplateOuts2NoChamfer()
    {
        return template_outs2_no_chamfer;
    }
    /// <summary>
    /// 获取带导角的逻辑坐标
    /// </summary>
    /// <returns></returns>
    public List<Vector2> GetTemplateOuts2()
    {
        return template_outs2_chamfer;
    }
    /// <summary>
    /// 获取带导角的逻辑坐标
    /// </summary>
    /// <returns></returns>
    public List<Vector3> GetTemplateOuts3()
    {
        return template_outs3_chamfer;
    }

    /// <summary>
    /// 获取偏移高度
    /// </summary>
    public int GetOffset()
    {
        return offset;
    }
    /// <summary>
    /// 获取属于自己的面域
    /// </summary>
    /// <returns></returns>
    public NewCustomPlaneMesh GetBelongArea()
    {
        return belong_area;
    }
    /// <summary>
    /// Width and height of the unchamfered box, matching the size InitModel gives to models.
    /// </summary>
    public float GetTemplateX()
    {
        return template_maxx - template_minx;
    }
    public float GetTemplateY()
    {
        return template_maxy - template_miny;
    }
    public float GetTemplateMinXZL()
    {
        return template_minx_zl;
    }
    public float GetTemplateMaxXZL()
    {
        return template_maxx_zl;
    }
    public float GetTemplateMinYZL()
    {
        return template_miny_zl;
    }
    public float GetTemplateMaxYZL()
    {
        return template_maxy_zl;
    }
    public float GetTemplateMinX()
    {
        return template_minx;
    }
    public float GetTemplateMaxX()
    {
        return template_maxx;
    }
    public float GetTemplateMinY()
    {
        return template_miny;
    }
    public float GetTemplateMaxY()
    {
        return template_maxy;
    }
    public Dictionary<CMeshModel, List<ModelGroupCtl>> GetModelsDic()
    {
        return models;
    }
    public List<NewCustomPlaneBrickMesh> GetBricks()
    {
        return bricks;
    }
    public List<NewCustomPlaneBrickMesh> GetBricksNoMerge()
    {
        return bricks_no_merge;
    }
    /// <summary>
    /// The ref outputs are left as they were on any early exit. com may be set to the HQB entry
    /// even when no model instance is found.
    /// </summary>
    public void GetModelDataAndModel(ref CMeshModel com, ref ModelGroupCtl model)
    {
        var csm = GetDataRef<CSingeMesh>();
        if (csm == null)
        {
            return;
        }
        var meshbi = csm.GetCMeshBusiness();
        if (meshbi == null)
        {
            return;
        }
        var hqbs = meshbi.GetHQB();
        if (hqbs == null || hqbs.Count == 0)
        {
            return;
        }
        com = hqbs[0];
        if (com == null || com.com == null)
        {
            return;
        }
        if (models == null || models.Count == 0)
        {
            return;
        }
        if (models.ContainsKey(com) == false)
        {
            return;
        }
        List<ModelGroupCtl> x = models[com];
        if (x == null || x.Count == 0)
        {
            return;
        }
        // Returns the first instance made for that entry.
        model = x[0];
    }
    public Vector3 GetForward()
    {
        var k = GetBelong<NewPlaneMeshKit>();
        if (k == null)
        {
            return Vector3.zero;
        }
        return k.GetForward();
    }
    public Vector3 GetRight()
    {
        var k = GetBelong<NewPlaneMeshKit>();
        if (k == null)
        {
            return Vector3.zero;
        }
        return k.GetRight();
    }
    public Vector3 GetUp()
    {
        var k = GetBelong<NewPlaneMeshKit>();
        if (k == null)
        {
            return Vector3.zero;
        }
        return k.GetUp();
    }

    /// <summary>
    /// 包围框，最小的顶点坐标
    /// </summary>
    /// <returns></returns>
    public Vector3 GetMinPointMM()
    {
        // Corners of the template box, lifted to 3D and pushed by offset. Unlike GetCenter_M, they
        // stay in layout units.
        var k = GetBelong<NewPlaneMeshKit>();
        if (k == null)
        {
            return Vector3.zero;
        }
        var v = new Vector2(template_minx, template_miny);
        return k.Vector2ToVector3(v) + k.GetForward() * GetOffset();
    }
    /// <summary>
    /// 包围框，最大的顶点坐标
    /// </summary>
    /// <returns></returns>
    public Vector3 GetMaxPointMM()
    {
        var k = GetBelong<NewPlaneMeshKit>();
        if (k == null)
        {
            return Vector3.zero;
        }
        var v = new Vector2(template_maxx, template_maxy);
        return k.Vector2ToVector3(v) + k.GetForward() * GetOffset();
    }

    /// <summary>
    /// 计算中心点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCenter_M()
    {
        var k = GetBelong<NewPlaneMeshKit>();
        if (k == null)
        {
            return Vector3.zero;
        }
        // Midpoint of the box. The box above gives (600,300), which becomes the lifted point
        // scaled by 1/1000. No offset is added.
        var v = new Vector2(template_minx + template_maxx, template_miny + template_maxy) * 0.5f;
        return k.Vector2ToVector3(v) / 1000.0f;
    }

    public List<NewAreaZLSinge> GetSinges()
    {
        return singes;
    }

    public JigsawBase GetJigsaw()
    {
        return jigsaw;
    }
    #endregion
    #region 判断函数
    /// <summary>
    /// True only for closed-line area data that carries zl data.
    /// </summary>
    public bool CheckIsZhenlie()
    {
        CPlaneCustomCloseLineArea data = GetDataRef<CPlaneCustomCloseLineArea>();
        if (data != null && data.zl != null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True when at least one model entry exists, even if its list is empty.
    /// </summary>
    public bool CheckCreateHaveModel()
    {
        if (models == null || models.Count == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断开门能力
    /// </summary>
    /// <returns></returns>
    public bool CheckCanPlayOpenDoor()
    {
        // Only spell-plate models can open doors. The answer comes from the SpellPlateMng found
        // under the first model instance.
        if (CheckHaveBusinessModelIsSpellPlate() == false)
        {
            return false;
        }
        CMeshModel com = null;
        ModelGroupCtl model = null;
        GetModelDataAndModel(ref com, ref model);
        if (model == null)
        {
            return false;
        }
        SpellPlateMng spellMng = model.GetComponentInChildren<SpellPlateMng>();
        if (spellMng == null)
        {
            return false;
        }
        return spellMng.CheckCanPlayOpenDoor();
    }
    /// <summary>
    /// Returns false without a kit, so a detached area is never treated as free of closed children.
    /// </summary>
    public bool CheckNotHaveChildClose()
    {
        var k = GetBelong<NewPlaneMeshKit>();
        if (k == null)
        {
            return false;
        }
        var children = k.FindDirectCloseAreaChild(this);
        if (children != null && children.Count > 0)
        {
            return false;
        }
        return true;
    }
    public bool CheckNotHaveChildCut()
    {
        var k = GetBelong<NewPlaneMeshKit>();
        if (k == null)
        {
            return false;
        }
        var children = k.FindDirectCutAreaChild(this);
        if (children != null && children.Count > 0)
        {
            return false;
        }
        return true;
    }
    #endregion
    #region 逻辑表现层
    /// <summary>
    /// 拼板开门
    /// </summary>
    public void PlayOpenDoor(Action OnComplete, Action OnUpdate, float time = 1)
    {
        // Every case that cannot animate still calls OnComplete, so callers can chain on it
        // safely.
        if (CheckHaveBusinessModelIsSpellPlate() == false)
        {
            OnComplete?.Invoke();
            return;
        }
        CMeshModel com = null;
        ModelGroupCtl model = null;
        GetModelDataAndModel(ref com, ref model);
        if (model == null)
        {
            OnComplete?.Invoke();
            return;
        }
        SpellPlateMng spellMng = model.GetComponentInChildren<SpellPlateMng>();
        if (spellMng == null)
        {
            OnComplete?.Invoke();
            return;
        }
        spellMng.PlayOpenDoor(OnComplete, OnUpdate, time);
    }
    /// <summary>
    /// 拼板开门反向播放，这里要求拼板开门的时候根据开门角度再次播放
    /// </summary>
    public void PlayOpenDoorBackPlay(Action OnComplete, Action OnUpdate, float time = 1)
    {
        // Same lookup as PlayOpenDoor, but runs the door animation in reverse.
        if (CheckHaveBusinessModelIsSpellPlate() == false)
        {
            OnComplete?.Invoke();
            return;
        }
        CMeshModel com = null;
        ModelGroupCtl model = null;
        GetModelDataAndModel(ref com, ref model);
        if (model == null)
        {
            OnComplete?.Invoke();
            return;
        }
        SpellPlateMng spellMng = model.GetComponentInChildren<SpellPlateMng>();
        if (spellMng == null)
        {
            OnComplete?.Invoke();
            return;
        }
        spellMng.PlayOpenDoorBackPlay(OnComplete, OnUpdate, time);
    }
    #endregion
    #region 逻辑计算层
    /// <summary>
    /// Gathers holes by source for reference display. A missing kit or an outline with fewer than
    /// three points returns an empty map.
    /// </summary>
    public Dictionary<object, List<List<Vector2>>> FindReferenceHoles()
    {
        Dictionary<object, List<List<Vector2>>> outres = new Dictionary<object, List<List<Vector2>>>();
        var kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            return outres;
        }
        if (template_outs2_chamfer == null || template_outs2_chamfer.Count < 3)
        {
            return outres;
        }
        FindHoles(out var dw, out var cuts_holes, out var cuts_holes_edgebar, out var closes_holes, out var subs_holes);
        List<List<Vector2>> curent_region = new List<List<Vector2>>
        {
            template_outs2_chamfer
        };

        // The kit's entries go in first. The fixed labels added below must not collide with its
        // keys, because Dictionary.Add throws on a duplicate key.
        var dic = kit.GetDWHole2Dic();
        if (dic != null)
        {
            foreach (var item in dic)
            {
                outres.Add(item.Key, item.Value);
            }
        }
        // The area's own outline is listed only when it is not a plain four-corner rectangle.
        if (template_outs2_chamfer.Count != 4 || !Check.CheckIsRect(template_outs2_chamfer, 4))
        {
            outres.Add("", curent_region);
        }
        // The cut and closed hole lists are the merged sets from FindHoles. The sub-kit holes come
        // from the kit.
        outres.Add("造型区域", cuts_holes);
        outres.Add("图形", closes_holes);
        outres.Add("造型模块", subs_holes);
        return outres;
    }
    /// <summary>
    /// 子类重写
    /// </summary>
    /// <returns></returns>
    public virtual List<NewCustomMesh> FindLineMeshs()
    {
        // Null here means the base area has no line meshes.
        return null;
    }
    #endregion

    #region 配件模式下的修改
    /// <summary>
    /// 子类重写
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public virtual bool SetOffset(int v)
    {
        // The base class refuses offset changes. Subclasses that support them override this.
        return false;
    }
    /// <summary>
    /// 子类重写
    /// </summary>
    public virtual void DeleteYinJiao()
    {

    }
    /// <summary>
    /// 子类重写
    /// </summary>
    public virtual void DeleteYangJiao()
    {

    }
    /// <summary>
    /// 子类重写
    /// </summary>
    public virtual void AddYinJiao()
    {

    }
    /// <summary>
    /// 子类重写
    /// </summary>
    public virtual void AddYangJiao()
    {

    }
    /// <summary>
    /// 子类重写
    /// </summary>
    /// <param name="v"></param>
    public virtual void ChangeYinJiaoWidth(int v)
    {

    }
    /// <summary>
    /// 子类重写
    /// </summary>
    /// <param name="v"></param>
    public virtual void ChangeYangJiaoWidth(int v)
    {

    }
    /// <summary>
    /// 子类重写
    /// </summary>
    /// <param name="v"></param>
    public virtual void ChangeYinJiaoHeight(int v)
    {

    }
    /// <summary>
    /// 子类重写
    /// </summary>
    /// <param name="v"></param>
    public virtual void ChangeYangJiaoHeight(int v)
    {

    }
    /// <summary>
    /// 子类重写
    /// </summary>
    /// <param name="t"></param>
    public virtual void ChangeEdgeBarType(EdgeBarProfileType t)
    {

    }
    /// <summary>
    /// 子类重写
    /// </summary>
    /// <param name="v"></param>
    public virtual void ChangeEdgeBarWidth(int v)
    {

    }
    /// <summary>
    /// 子类重写
    /// </summary>
    /// <param name="v"></param>
    public virtual void ChangeEdgeBarHight(int v)
    {

    }
    #endregion
    #region 换材质-换属性-换模型-换造型 都委托给这个函数维护
    /// <summary>
    /// 换材质,模型支持多个，目前就支持单个
    /// </summary>
    /// <param name="compontentConfig">材质的初始数据</param>
    /// <param name="fier">换属性数据</param>
    /// <param name="action">回调</param>
    public void ChangeMeshModelTexture(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {
        // The first entry with a non-null list is used. models must already exist, which any
        // earlier InitModel or DestroyModels call ensures.
        List<ModelGroupCtl> models_list = null;
        CMeshModel model_data = null;
        foreach (var item in models)
        {
            if (item.Value != null)
            {
                model_data = item.Key;
                models_list = item.Value;
                break;
            }
        }
        if (models_list == null || models_list.Count == 0 || model_data == null)
        {
            action?.Invoke(false);
            return;
        }
        // After a successful change the first instance is serialised back into the model data, so
        // the saved component matches what is shown.
        HouseUtils.UModel.ChangeTexture(models_list, fier, compontentConfig, (b) =>
        {
            if (b)
            {
                model_data.com = ModelConvertJson.ConvertComponent(models_list[0], false);
            }
            action?.Invoke(b);
        });
    }
    /// <summary>
    /// 换材质,模型支持多个，目前就支持单个
    /// </summary>
    /// <param name="compontentConfig">材质的初始数据</param>
    /// <param name="fier">换属性数据</param>
    /// <param name="action">回调</param>
    public void ChangeMeshModelMaterial(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {
        // Same flow as ChangeMeshModelTexture, but changes the material.
        List<ModelGroupCtl> models_list = null;
        CMeshModel model_data = null;
        foreach (var item in models)
        {
            if (item.Value != null)
            {
                model_data = item.Key;
                models_list = item.Value;
                break;
            }
        }
        if (models_list == null || models_list.Count == 0 || model_data == null)
        {
            action?.Invoke(false);
            return;
        }
        HouseUtils.UModel.ChangeMaterial(models_list, fier, compontentConfig, (b) =>
        {
            if (b)
            {
                model_data.com = ModelConvertJson.ConvertComponent(models_list[0], false);
            }
            action?.Invoke(b);
        });
    }
    /// <summary>
    /// 换属性-材质-旋转UV45
    /// </summary>
    /// <param name="fier"></param>
    /// <param name="action"></param>
    public void ChangeMeshModelRotateUV45(ModelAttrModifier fier, Action<bool> action)
    {
        // Same flow, but rotates the UVs. The result is serialised back only when it succeeds.
        List<ModelGroupCtl> models_list = null;
        CMeshModel model_data = null;
        foreach (var item in models)
        {
            if (item.Value != null)
            {
                model_data = item.Key;
                models_list = item.Value;
                break;
            }
        }
        if (models_list == null || models_list.Count == 0 || model_data == null)
        {
            action?.Invoke(false);
            return;
        }
        HouseUtils.UModel.ChangeUVRotate(models_list, fier, (b) =>
        {
            if (b)
            {
                model_data.com = ModelConvertJson.ConvertComponent(models_list[0], false);
            }
            action?.Invoke(b);
        });
    }
    /// <summary>
    /// 换属性-材质-缩放UV
    /// </summary>
    /// <param name="fier"></param>
    /// <param name="action"></param>
    public void ChangeMeshModelZoomUV(ModelAttrModifier fier, Action<bool> action)
    {
        // Same flow, but changes the UV scale.
        List<ModelGroupCtl> models_list = null;
        CMeshModel model_data = null;
        foreach (var item in models)
        {
            if (item.Value != null)
            {
                model_data = item.Key;
                models_list = item.Value;
                break;
            }
        }
        if (models_list == null || models_list.Count == 0 || model_data == null)
        {
            action?.Invoke(false);
            return;
        }
        HouseUtils.UModel.ChangeUVZoom(models_list, fier, (b) =>
        {
            if (b)
            {
                model_data.com = ModelConvertJson.ConvertComponent(models_list[0], false);
            }
            action?.Invoke(b);
        });
    }
    /// <summary>
    /// 切换铺装方式
    /// </summary>
    /// <param name="compontentConfig">材质数据，这里面有拼板的布局类型，拼板的颜色,暂时没有拼板的板材</param>
    /// <param name="fier">板材特殊数据，槽宽和槽厚，这里要配置对应的关系</param>
    /// <param name="action">回调</param>
    public void ChangeMeshModelSpellPlateFillWay(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {
        // The model is checked or rebuilt before the layout changes, because a new spell-plate
        // model may be loaded asynchronously.
        this.CheckModelOnChangeFillWay((b_setok, b_init_model) =>
        {
            if (b_setok == false)
            {
                action?.Invoke(false);
                return;
            }
            //在模型来源检查的结果中说明需要初始化模型，说明是动态加载模型，不需要采用传进来进行设置了
            if (b_init_model)
            {
                // A freshly built model invalidates the passed modifier, so the method falls back
                // to the whole-plate manager below.
                fier = null;
            }
            // models is read again inside the callback, because InitModel may have replaced the
            // instances.
            List<ModelGroupCtl> models_list = null;
            CMeshModel model_data = null;
            foreach (var item in models)
            {
                if (item.Value != null)
                {
                    model_data = item.Key;
                    models_list = item.Value;
                    break;
                }
            }
            if (compontentConfig == null || models_list == null || models_list.Count == 0 || model_data == null || models_list[0] == null)
            {
                action?.Invoke(false);
                return;
            }
            // The first editable modifier carries the spell-plate record. Without one the layout
            // cannot be changed.
            var fier_meles = models_list[0].GetCanPlateEditor();
            ModelAttrModifier fier_male = null;
            if (fier_meles != null && fier_meles.Count != 0)
            {
                fier_male = fier_meles[0];
            }
            if (fier_male == null)
            {
                action?.Invoke(false);
                return;
            }
            var old_sp = fier_male.GetCSpellPlate();
            if (old_sp == null)
            {
                // With no record yet, one is built from the modifier's texture, material name and
                // rounded sizes, so later layout changes have something to update.
                old_sp = CSpellPlate.Create(fier_male.TextrueID, fier_male.MaterName, Mathf.RoundToInt(fier_male.zoomWidth), Mathf.RoundToInt(fier_male.zoomHigh), Mathf.RoundToInt(fier_male.zoomThick));
                fier_male.SetCSpellPlate(old_sp, true);
            }
            bool b = false;
            // A modifier on a plate region changes only that region. Its owner's data is then
            // stored back on the modifier.
            SpellPlateAreaMng sp_area_mng = fier?.gameObject.GetComponent<SpellPlateAreaMng>();//需要拼板的局部坐标，这样情况传进来的是拼板区域，根据区域拼板对应改变布局模式
            if (sp_area_mng != null)
            {
                b = sp_area_mng.SetFillWayType(compontentConfig.id);
                if (b)
                {
                    fier_male.SetCSpellPlate(sp_area_mng.belong.info.data, true);
                }
            }
            else
            {
                // Otherwise the layout of the whole plate manager under the first model is
                // changed.
                var SpellPlate_mng = (models_list[0].gameObject.GetComponentInChildren<SpellPlateMng>());
                if (SpellPlate_mng != null)
                {
                    b = SpellPlate_mng.SetFillWayType(compontentConfig.id);
                }
                if (b)
                {
                    fier_male.SetCSpellPlate(SpellPlate_mng.info.data, true);
                }
            }
            if (b)
            {
                // The component is serialised again only when the layout actually changed.
                model_data.com = ModelConvertJson.ConvertComponent(models_list[0], false);
            }
            action?.Invoke(b);
        });
    }
    /// <summary>
    /// 检查在换3D属性的检查是否需要重新设置模型，
    /// 新模型加载需要模板，因为模板可能发生变化，所以会变化模型
    /// </summary>
    /// <param name="callback"></param>
    private void CheckModelOnChangeFillWay(Action<bool, bool> callback)
    {
        // base_config is looked up by a fixed component ID. It is the template for every model
        // rebuilt here.
        var base_config = ConfigDataManger.Instance.GetLocalComponentDicForID(282868);
        ModelGroupCtl model = null;
        CMeshModel meshmodel = null;//面域数据中的配置
        this.GetModelDataAndModel(ref meshmodel, ref model);
        // No stored model yet: an instance is built from the template alone, serialised,
        // destroyed, and a copy is stored on the data before InitModel places the real ones.
        if (meshmodel == null || meshmodel.com == null)
        {
            SceneInterfaceFunHelper.CreateModelDW(base_config, (_obj) =>
            {
                if (_obj == null)
                {
                    callback?.Invoke(false, false);
                    return;
                }
                ModelGroupCtl controller = _obj.GetComponent<ModelGroupCtl>();
                var com_model = ModelConvertJson.ConvertComponent(controller, false);
                // The temporary instance only supplies its serialised component. The placed models
                // come from InitModel.
                UnityEngine.Object.Destroy(controller.gameObject);
                GetDataRef<CSingeMesh>()?.SetMeshModel(Tool.Copy.CopyData(com_model));
                this.InitModel(() =>
                {
                    callback?.Invoke(true, true);
                });
            }, transform);
        }
        else
        {
            // An existing spell-plate model is reused as is: true for success, false for no
            // re-initialisation.
            if (meshmodel.CheckHaveBusinessModelIsSpellPlate())
            {
                callback?.Invoke(true, false);
                return;
            }
            // Any other stored model is rebuilt from the template combined with its stored
            // component, then stored and placed like the first case.
            SceneInterfaceFunHelper.CreateModelDW(base_config, meshmodel.com, (_obj) =>
            {
                if (_obj == null)
                {
                    callback?.Invoke(false, false);
                    return;
                }
                ModelGroupCtl controller = _obj.GetComponent<ModelGroupCtl>();
                var com_model = ModelConvertJson.ConvertComponent(controller, false);
                UnityEngine.Object.Destroy(controller.gameObject);
                GetDataRef<CSingeMesh>()?.SetMeshModel(Tool.Copy.CopyData(com_model));
                this.InitModel(() =>
                {
                    callback?.Invoke(true, true);
                });
            }, transform);
        }
    }
    /// <summary>
    /// The data's result is returned, but the models are rebuilt either way.
    /// </summary>
    public bool SetMeshModel(ComponentModel com)
    {
        CSingeMesh data = GetDataRef<CSingeMesh>();
        if (data == null)
        {
            return false;
        }
        bool b = data.SetMeshModel(com);
        InitModel(null);
        return b;
    }

    /// <summary>
    /// Shows or hides every model instance. The area's own mesh is left alone.
    /// </summary>
    public void SetHQBShow(bool b)
    {
        if (models == null)
        {
            return;
        }
        foreach (var item in models)
        {
            if (item.Value != null)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (item.Value[i] == null)
                    {
                        continue;
                    }
                    item.Value[i].gameObject.SetActive(b);
                }
            }
        }
    }
    /// <summary>
    /// 替换拼板方案
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="fier"></param>
    /// <param name="action"></param>
    public void ChangeMeshModelSpellPlateFangAn(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {
        // Uses the same model check as ChangeMeshModelSpellPlateFillWay, so a missing model is
        // built before the plan is applied.
        this.CheckModelOnChangeFillWay((b_setok, b_init_model) =>
        {
            if (b_setok == false)
            {
                action?.Invoke(false);
                return;
            }
            if (b_init_model)
            {
                fier = null;
            }
            List<ModelGroupCtl> models_list = null;
            CMeshModel model_data = null;
            foreach (var item in models)
            {
                if (item.Value != null)
                {
                    model_data = item.Key;
                    models_list = item.Value;
                    break;
                }
            }
            if (compontentConfig == null || models_list == null || models_list.Count == 0 || model_data == null || models_list[0] == null)
            {
                action?.Invoke(false);
                return;
            }
            // The new plan is read from the component's saved JSON file. A missing or empty file
            // ends with false.
            var newcsp = ZalreRen.JsonHelper.ConvertClass<CSpellPlateSave>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig, true))));
            if (newcsp == null || newcsp.data == null)
            {
                action?.Invoke(false);
                return;
            }
            var fier_meles = models_list[0].GetCanPlateEditor();
            if (fier_meles == null)
            {
                action?.Invoke(false);
                return;
            }
            ModelAttrModifier fier_male = null;
            if (fier_meles.Count != 0)
            {
                fier_male = fier_meles[0];
            }
            if (fier_male == null)
            {
                action?.Invoke(false);
                return;
            }
            var old_sp = newcsp.data;
            if (old_sp == null)
            {
                old_sp = CSpellPlate.Create(fier_male.TextrueID, fier_male.MaterName, Mathf.RoundToInt(fier_male.zoomWidth), Mathf.RoundToInt(fier_male.zoomHigh), Mathf.RoundToInt(fier_male.zoomThick));
            }
            else
            {
                // The loaded plan is resized to the modifier's width and height, so the current
                // plate size is kept.
                old_sp.DoTransform(0f, fier_male.zoomWidth, 0f, fier_male.zoomHigh);
            }//这个是相对板材，要保留槽宽槽高槽厚，拼板方案，拼板分割尺寸，拼板花纹，颜色，端面颜色
            // Both plans are compared as JSON text. An identical plan reports false and changes
            // nothing.
            string to_check_str = ZalreRen.JsonHelper.ConvertJson(fier_male.GetCSpellPlate());
            string to_check_str_new = ZalreRen.JsonHelper.ConvertJson(old_sp);
            if (to_check_str == to_check_str_new)
            {
                action?.Invoke(false);
                return;
            }
            // The new plan is applied, and the component is serialised again so the data keeps it.
            fier_male.SetCSpellPlate(old_sp, true);
            model_data.com = ModelConvertJson.ConvertComponent(models_list[0], false);
            action?.Invoke(true);
        });
    }
    /// <summary>
    /// 模型镜像和旋转-调用的neworgan的模型旋转
    /// </summary>
    public void MirrorXMeshModel()
    {
        // The mirror and rotate calls go only to the data object. The displayed model changes only
        // after a rebuild.
        CSingeMesh data = GetDataRef<CSingeMesh>();
        if (data == null)
        {
            return;
        }
        data.MirrorXMeshModel();
    }
    /// <summary>
    /// 模型镜像和旋转-调用的neworgan的模型旋转
    /// </summary>
    public void MirrorYMeshModel()
    {
        CSingeMesh data = GetDataRef<CSingeMesh>();
        if (data == null)
        {
            return;
        }
        data.MirrorYMeshModel();
    }
    /// <summary>
    /// 模型镜像和旋转-调用的neworgan的模型旋转
    /// </summary>
    public void RotateMeshModel()
    {
        CSingeMesh data = GetDataRef<CSingeMesh>();
        if (data == null)
        {
            return;
        }
        data.RotateMeshModel();
    }
    /// <summary>
    /// 调用样板的函数
    /// </summary>
    /// <param name="center">镜像中心</param>
    public void MirrorXUV(int center)
    {
        // Like the model mirrors, UV edits act on the data alone and need a rebuild to show.
        CSingeMesh data = GetDataRef<CSingeMesh>();
        if (data == null)
        {
            return;
        }
        data.MirrorXUV(center);
    }
    /// <summary>
    /// 调用样板的函数
    /// </summary>
    /// <param name="center"></param>
    public void MirrorYUV(int center)
    {
        CSingeMesh data = GetDataRef<CSingeMesh>();
        if (data == null)
        {
            return;
        }
        data.MirrorYUV(center);
    }
    /// <summary>
    /// 调用样板的函数
    /// </summary>
    /// <param name="c"></param>
    public void RotateUV(Vector2 c, int angle)
    {
        CSingeMesh data = GetDataRef<CSingeMesh>();
        if (data == null)
        {
            return;
        }
        data.RotateUV(c, angle);
    }
    /// <summary>
    /// 根据板材大小获得UI所需要的UI
    /// </summary>
    /// <returns></returns>
    public bool ChangeFillUV()
    {
        var minxm = template_minx;
        var maxxm = template_maxx;
        var minym = template_miny;
        var maxym = template_maxy;
        // Fills the UVs to this area's own box and size.
        return this.ChangeFillUV(minxm, maxxm, minym, maxym, this.length, this.width);
    }
    public static bool ChangeFillUV<T>(List<T> target) where T : NewCustomPlaneMesh
    {
        if (target == null)
        {
            return false;
        }
        // Starts from extreme values so the first non-null area sets the box. Example: areas with
        // x from 0 to 500 and from 400 to 1200 share 0 to 1200.
        float minxm = float.MaxValue;
        float maxxm = float.MinValue;
        float minym = float.MaxValue;
        float maxym = float.MinValue;
        for (int i = 0; i < target.Count; i++)
        {
            var v = target[i];
            if (v == null)
            {
                continue;
            }
            if (v.template_minx < minxm)
            {
                minxm = v.template_minx;
            }
            if (v.template_maxx > maxxm)
            {
                maxxm = v.template_maxx;
            }
            if (v.template_miny < minym)
            {
                minym = v.template_miny;
            }
            if (v.template_maxy > maxym)
            {
                maxym = v.template_maxy;
            }
        }
        bool b = false;
        for (int i = 0; i < target.Count; i++)
        {
            var v = target[i];
            if (v == null)
            {
                continue;
            }
            // Each area fills the shared box with its own length and width. The result is true if
            // any area changed.
            if (v.ChangeFillUV(minxm, maxxm, minym, maxym, target[i].length, target[i].width))
            {
                b = true;
            }
        }
        return b;
    }
    /// <summary>
    /// Undoes the fill on each area. Null entries are skipped, and the result is true if any
    /// changed.
    /// </summary>
    public static bool ChangeUnFillUV<T>(List<T> target) where T : NewCustomPlaneMesh
    {
        if (target == null)
        {
            return false;
        }
        bool b = false;
        for (int i = 0; i < target.Count; i++)
        {
            var v = target[i];
            if (v == null)
            {
                continue;
            }
            if (v.ChangeUnFillUV())
            {
                b = true;
            }
        }
        return b;
    }
    #region 自定义灯带 
    /// <summary>
    /// 板材自定义灯带
    /// </summary>
    /// <returns></returns>
    public bool SetCustomLightPlane(string _color, int _intensity, int _range)
    {
        // The plate light setters work only with CPlaneArea data. Other data returns false.
        CPlaneArea data = GetDataRef<CPlaneArea>();
        if (data == null)
        {
            return false;
        }
        return data.SetCustomLight(_color, _intensity, _range);
    }
    /// <summary>
    /// 板材自定义灯带
    /// </summary>
    /// <returns></returns>
    public bool SetCustomLightPlane()
    {
        // This overload always reports success once the data exists.
        CPlaneArea data = GetDataRef<CPlaneArea>();
        if (data == null)
        {
            return false;
        }
        data.SetCustomLight();
        return true;
    }

    /// <summary>
    /// 板材自定义灯带
    /// </summary>
    /// <returns></returns>
    public bool SetCustomLightPlaneColor(Color c)
    {
        CPlaneArea data = GetDataRef<CPlaneArea>();
        if (data == null)
        {
            return false;
        }
        return data.SetCustomLightColor(c);
    }
    /// <summary>
    /// 板材自定义灯带
    /// </summary>
    /// <returns></returns>
    public bool SetCustomLightPlaneIntensity(int i)
    {
        CPlaneArea data = GetDataRef<CPlaneArea>();
        if (data == null)
        {
            return false;
        }
        return data.SetCustomLightIntensity(i);
    }
    /// <summary>
    /// 板材自定义灯带-确认
    /// </summary>
    /// <returns></returns>
    public bool SetCustomLightPlaneRange(int i)
    {
        CPlaneArea data = GetDataRef<CPlaneArea>();
        if (data == null)
        {
            return false;
        }
        return data.SetCustomLightRange(i);
    }
    /// <summary>
    /// Falls back to the given default when there is no plane-area data.
    /// </summary>
    public Color GetCustomLightPlaneColor(Color default_v)
    {
        CPlaneArea data = GetDataRef<CPlaneArea>();
        if (data == null)
        {
            return default_v;
        }
        return data.GetCustomLightColor(default_v);
    }
    public int GetCustomLightPlaneIntensity(int default_v)
    {
        CPlaneArea data = GetDataRef<CPlaneArea>();
        if (data == null)
        {
            return default_v;
        }
        return data.GetCustomLightIntensity(default_v);
    }
    public int GetCustomLightPlaneRange(int default_v)
    {
        CPlaneArea data = GetDataRef<CPlaneArea>();
        if (data == null)
        {
            return default_v;
        }
        return data.GetCustomLightRange(default_v);
    }
    /// <summary>
    /// 板材自定义灯带
    /// </summary>
    /// <returns></returns>
    public LightZALREREN GetCustomLightPlane()
    {
        CPlaneArea data = GetDataRef<CPlaneArea>();
        if (data == null)
        {
            return null;
        }
        return data.GetCustomLight();
    }
    /// <summary>
    /// 灯带自定义灯带
    /// </summary>
    /// <returns></returns>
    public virtual bool SetCustomLightLDD(string _color, int _intensity, int _range)
    {
        // Light-strip and edge-bar light hooks do nothing in the base class. Setters report false,
        // and getters return their defaults or null.
        return false;
    }
    /// <summary>
    /// 灯带自定义灯带 子类重写
    /// </summary>
    /// <returns></returns>
    public virtual bool SetCustomLightLDD()
    {
        return false;
    }

    /// <summary>
    /// 灯带自定义灯带 子类重写
    /// </summary>
    /// <returns></returns>
    public virtual bool SetCustomLightLDDColor(Color c)
    {
        return false;
    }

    /// <summary>
    /// 灯带自定义灯带 子类重写
    /// </summary>
    /// <returns></returns>
    public virtual bool SetCustomLightLDDIntensity(int v)
    {
        return false;
    }

    /// <summary>
    /// 灯带自定义灯带 子类重写
    /// </summary>
    /// <returns></returns>
    public virtual bool SetCustomLightLDDRange(int v)
    {
        return false;
    }
    public virtual Color GetCustomLightLDDColor(Color default_v)
    {
        return default_v;
    }
    public virtual int GetCustomLightLDDIntensity(int default_v)
    {
        return default_v;
    }
    public virtual int GetCustomLightLDDRange(int default_v)
    {
        return default_v;
    }
    /// <summary>
    /// 灯带自定义灯带 子类重写
    /// </summary>
    /// <returns></returns>
    public virtual LightZALREREN GetCustomLightLDD()
    {
        return null;
    }

    /// <summary>
    /// 灯带自定义灯带
    /// </summary>
    /// <returns></returns>
    public virtual bool SetCustomLightEdgeBar(string _color, int _intensity, int _range)
    {
        return false;
    }
    /// <summary>
    /// 灯带自定义灯带 子类重写
    /// </summary>
    /// <returns></returns>
    public virtual bool SetCustomLightEdgeBar()
    {
        return false;
    }

    /// <summary>
    /// 灯带自定义灯带 子类重写
    /// </summary>
    /// <returns></returns>
    public virtual bool SetCustomLightEdgeBarColor(Color c)
    {
        return false;
    }

    /// <summary>
    /// 灯带自定义灯带 子类重写
    /// </summary>
    /// <returns></returns>
    public virtual bool SetCustomLightEdgeBarIntensity(int v)
    {
        return false;
    }

    /// <summary>
    /// 灯带自定义灯带 子类重写
    /// </summary>
    /// <returns></returns>
    public virtual bool SetCustomLightEdgeBarRange(int v)
    {
        return false;
    }
    public virtual Color GetCustomLightEdgeBarColor(Color default_v)
    {
        return default_v;
    }
    public virtual int GetCustomLightEdgeBarIntensity(int default_v)
    {
        return default_v;
    }
    public virtual int GetCustomLightEdgeBarRange(int default_v)
    {
        return default_v;
    }
    /// <summary>
    /// 灯带自定义灯带 子类重写
    /// </summary>
    /// <returns></returns>
    public virtual LightZALREREN GetCustomLightEdgeBar()
    {
        return null;
    }
    #endregion

    /// <summary>
    /// Used by the render build of the custom-light branch. It sets up the light only when the data
    /// has one, using the plane defaults.
    /// </summary>
    protected override void Not_UNITY_WEBGL_InitRenderCustomLight()
    {
        CSingeMesh data = GetDataRef<CSingeMesh>();
        if (data == null)
        {
            return;
        }
        if (data.CheckHaveCustomLight())
        {
            Color c = data.GetCustomLightColor(ConstCfg.default_color_plane);
            int i = data.GetCustomLightIntensity(ConstCfg.default_intensity_plane);
            this.Not_UNITY_WEBGL_InitRenderCustomLight(c, i);
        }
    }

    /// <summary>
    /// 获得这个板材的面积，包括铺砖的面积，按产品累计
    /// </summary>
    /// <returns></returns>
    public void GetProductSurfaceArea(ref Dictionary<long, float> dic)
    {
        // Adds this area's surface to the totals under the first product's ID.
        CSingeMesh data = GetDataRef<CSingeMesh>();
        if (data == null)
        {
            return;
        }
        CMeshBusiness busi = data.GetCMeshBusiness();
        if (busi == null)
        {
            return;
        }
        // Areas without a first product add nothing, so their surface is not counted.
        List<DProduct> ps = busi.GetCreateProducts();
        if (ps == null || ps.Count == 0 || ps[0] == null)
        {
            return;
        }
        // The face area plus every merged brick. Unmerged bricks are not added, so each tile
        // counts once.
        float area = GetArea();
        if (bricks != null)
        {
            for (int i = 0; i < bricks.Count; i++)
            {
                if (bricks[i] == null)
                {
                    continue;
                }
                area += bricks[i].GetArea();
            }
        }

        // Totals below 0.001 are dropped, so empty areas leave no keys.
        if (area < 0.001f)
        {
            return;
        }
        if (dic == null)
        {
            dic = new Dictionary<long, float>();
        }
        // Example: a face of 2.5 with bricks of 0.4 and 0.6 adds 3.5 to the entry for that
        // product, creating the entry if it is missing.
        long key = ps[0].p_id;
        if (dic.ContainsKey(key))
        {
            dic[key] += area;
        }
        else
        {
            dic.Add(key, area);
        }
    }
    /// <summary>
    /// Builds the hidden backing face that shows during the brick animation.
    /// </summary>
    protected void InitMeshTempNoJigsaw()
    {
        NewPlaneMeshKit kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
        {
            return;
        }
        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();
        List<Vector2> uvs = new List<Vector2>();
        this.FindNoJigsaw(ref vs, ref ts, ref uvs);
        NewMngBase.InitCreateMng(this, ref mesh_plane_no_jigsaw);
        // Moved 4 units against forward so it sits behind the bricks and the gap mesh.
        GeometryHelper.Move(kit.GetForward() * -4, ref vs);
        mesh_plane_no_jigsaw.InitMesh(vs, ts, uvs, true);
        // The default material is applied, not the gap or brick material.
        mesh_plane_no_jigsaw.ApplyMaterialDefualt();
        NewMngBase.ShowHideGameObject(mesh_plane_no_jigsaw, false);
    }
    /// <summary>
    /// First stage: merged and unmerged bricks are hidden, the backing face is shown, and this
    /// object's gap mesh is turned off.
    /// </summary>
    public void DoObjShowAnimationBefore()
    {
        //这里是铺砖合并信息隐藏
        NewMngBase.ShowHideGameObject(bricks, false);
        //这里是铺砖不合并信息隐藏
        NewMngBase.ShowHideGameObject(bricks_no_merge, false);
        //这里是铺砖不合并信息信息显示
        NewMngBase.ShowHideGameObject(mesh_plane_no_jigsaw, true);
        //当前面隐藏
        meshr.enabled = false;
        //模型显示信息为用户保留
    }
    /// <summary>
    /// Middle stage: individual bricks appear over the backing face while merged bricks and the gap
    /// mesh stay hidden.
    /// </summary>
    public void DoObjShowAnimationIng()
    {
        NewMngBase.ShowHideGameObject(bricks, false);
        NewMngBase.ShowHideGameObject(bricks_no_merge, true);
        NewMngBase.ShowHideGameObject(mesh_plane_no_jigsaw, true);
        meshr.enabled = false;
    }
    /// <summary>
    /// Final stage: merged bricks and the gap mesh return, and the individual bricks and backing
    /// face are hidden.
    /// </summary>
    public void DoObjShowAnimationAfter()
    {
        //这里是铺砖合并信息显示
        NewMngBase.ShowHideGameObject(bricks, true);
        //这里是铺砖不合并信息隐藏
        NewMngBase.ShowHideGameObject(bricks_no_merge, false);
        //这里是铺砖不合并信息信息显示
        NewMngBase.ShowHideGameObject(mesh_plane_no_jigsaw, false);
        //当前面正常显示
        meshr.enabled = true;
        //模型显示信息为用户保留
    }

    /// <summary>
    /// 方便优化算法
    /// 面域不需要，线域主要的
    /// 方便交互吞吐外部逻辑（一个需要主动触发不用重建的情况）
    /// </summary>
    /// <param name="old_p"></param>
    /// <param name="new_p"></param>
    public virtual void UpdatePointCham(Vector2 old_p, Vector2 new_p)
    {

    }
    /// <summary>
    /// 移动点同时倒角新方面
    /// 面域不需要，线域主要的
    /// 方便交互吞吐外部逻辑（一个需要主动触发不用重建的情况）
    /// </summary>
    /// <param name="oldx"></param>
    /// <param name="oldy"></param>
    /// <param name="newx"></param>
    /// <param name="newy"></param>
    public virtual void UpdatePointCham(int oldx, int oldy, int newx, int newy)
    {

    }
    /// <summary>
    /// 获得倒角方式
    /// 获得倒角类型-面域不需要，线域主要的
    /// </summary>
    /// <returns></returns>
    public virtual ChamferingType GetChamType()
    {
        // The base area reports no chamfer. The chamfer checks and edits below all return false
        // until a subclass overrides them.
        return ChamferingType.none;
    }
    /// <summary>
    /// 获得倒角回字符-面域不需要，线域主要的
    /// </summary>
    /// <returns></returns>
    public virtual string GetChamParameterString()
    {
        return default(string);
    }

    public virtual bool CheckIsNone()
    {
        return false;
    }

    public virtual bool CheckIsArc()
    {
        return false;
    }

    public virtual bool CheckIsUnArc()
    {
        return false;
    }

    public virtual bool CheckIsCut()
    {
        return false;
    }

    public virtual bool CheckIsOrthogonal()
    {
        return false;
    }

    public virtual bool CheckHaveCham()
    {
        return false;
    }

    public virtual bool CheckCanCham()
    {
        return false;
    }

    public virtual bool ChangeChamferingType(ChamferingType t)
    {
        return false;
    }

    public virtual bool ChangeChamferingArcR(int i)
    {
        return false;
    }

    public virtual bool ChangeChamferingArcNum(int i)
    {
        return false;
    }

    public virtual bool ChangeChamferingUnArcR(int i)
    {
        return false;
    }

    public virtual bool ChangeChamferingUnArcNum(int i)
    {
        return false;
    }

    public virtual bool ChangeChamferingCutPL(int i)
    {
        return false;
    }

    public virtual bool ChangeChamferingCutNL(int i)
    {
        return false;
    }

    public virtual bool ChangeChamferingOrthogonalPL(int i)
    {
        return false;
    }

    public virtual bool ChangeChamferingOrthogonalNL(int i)
    {
        return false;
    }
    #endregion

    /// <summary>
    /// 替换橱柜的模型: cabinet takes the place of the area's model; the old instances go and the
    /// area data keeps the cabinet's component so that it is saved.
    /// </summary>
    public void ChangeMachineModel(BasicComponent compontentConfig, ModelGroupCtl cabinet)
    {
        if (compontentConfig == null || cabinet == null || models == null)
        {
            return;
        }
        // Uses the first model key, matching the single-model assumption in the other Change
        // methods.
        CMeshModel model_data = models.Keys.FirstOrDefault();
        if (model_data == null)
        {
            return;
        }
        List<ModelGroupCtl> old = models[model_data];
        if (old != null)
        {
            for (int i = 0; i < old.Count; i++)
            {
                // The new cabinet may already be one of the listed instances, so it is skipped to
                // avoid destroying the object being installed.
                if (old[i] != null && old[i] != cabinet)
                {
                    UnityEngine.Object.DestroyImmediate(old[i].gameObject);
                }
            }
        }
        // Replaces the list rather than editing it, so the entry holds only the cabinet
        // afterwards.
        models[model_data] = new List<ModelGroupCtl> { cabinet };
        // Serialising the cabinet into the model data lets later saves and rebuilds recreate it.
        model_data.com = ModelConvertJson.ConvertComponent(cabinet, false);
    }
}
