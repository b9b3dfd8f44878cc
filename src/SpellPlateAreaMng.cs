/*
 * Builds and manages the 3D mesh, material, light and optional door behaviour of one area of a
 * spliced plate. SetData binds the area's info and its owning plate, and nearly every member reads
 * or writes that info. InitAll first resolves the material or custom light (InitNotMesh), then
 * builds geometry (InitMesh). InitRayTriangles clips the template outline against the hole rings,
 * applies corner chamfers and triangulates the result. It caches the outcome in last_outvs,
 * last_holesvs, plane_vs2 and plane_ts, which FindLastOutsHoles and InitMeshPlane then reuse. The
 * rest forwards getters and setters to the info, with batch versions, and drives the door
 * animation and door-lock model.
 */
using System.Collections.Generic;
using System.Linq;
using Data.SpellPlate;
using DG.Tweening;
using ModelClass;
using UnityEngine;

/// <summary>
/// 基准板材区域
/// </summary>
public class SpellPlateAreaMng : SpellPlateMeshBase
{
    /// <summary>
    /// 基础数据
    /// </summary>
    public SpellPlateAreaInfo infobase { get; protected set; }
    /// <summary>
    /// 所属公板
    /// </summary>
    public SpellPlateMng belong { get; protected set; }
    /// <summary>
    /// 当前区域平面投影在XY的数据
    /// </summary>
    public List<Vector2> plane_vs2 { get; protected set; }
    /// <summary>
    /// 当前区域平面投影在XY的索引
    /// </summary>
    public List<int> plane_ts { get; protected set; }
    /// <summary>
    /// 最终的外环
    /// </summary>
    public List<List<Vector2>> last_outvs { get; protected set; }
    /// <summary>
    /// Hole rings of the clipped, chamfered area from the last InitRayTriangles run; they pair with
    /// last_outvs and are reused by FindLastOutsHoles when no sibling holes apply.
    /// </summary>
    public List<List<Vector2>> last_holesvs { get; protected set; }
    /// <summary>
    /// 铺装方式
    /// </summary>
    public GratingProfileBase profile { get; protected set; }

    /// <summary>
    /// 标签中心
    /// </summary>
    public Vector2? lable_center { get; protected set; }

    /// <summary>
    /// Must run before any initialisation: nearly every member reads infobase, and TakeCham and
    /// FindBelongArea also dereference the owning plate stored here.
    /// </summary>
    public void SetData(SpellPlateAreaInfo info, SpellPlateMng belong)
    {
        this.infobase = info;
        this.belong = belong;
    }

    /// <summary>
    /// 不需要计算网格版本的初始化
    /// </summary>
    public void InitNotMesh()
    {
        // Passes no callback, so only the material or light is resolved and no mesh is built.
        InitNotMesh(null);
    }

    /// <summary>
    /// The mesh is built inside the material callback, so geometry is created only after the
    /// material or light lookup has reported back.
    /// </summary>
    protected override void InitAll(System.Action callback = null)
    {
        InitNotMesh(() =>
        {
            InitMesh(callback);
        });
    }

    protected void InitNotMesh(System.Action callback)
    {
        // Clears any highlight from an earlier pass before the area is set up again.
        DestroyHighlightEffect();

        //决定的材质和灯光
        var light = GetCustomLight();
        string mat_name = null;
        // With no custom light, the material comes from the product texture id and material name
        // stored in the info.
        if (light == null)
        {
            var fid = infobase.GetProductTextureID();
            mat_name = infobase.GetProductMaterialName();
            FindMaterail(tid: fid, mat_name: mat_name, target: this,
                () =>
                {
                    callback?.Invoke();
                }
            );
        }
        else
        {
            // In the render-model case the callback runs first, then the render light is set up,
            // and the method returns early. FindMaterailLight and InitMeshLight are therefore
            // skipped.
            if (CheckIsRenderModel())
            {
                callback?.Invoke();

                Not_UNITY_WEBGL_InitRenderCustomLight();
                return;
            }

            FindMaterailLight(target: this, () =>
            {
                // Length and width are set before the callback because InitMesh, which the
                // callback starts in InitAll, uses them as the UV tile size and the sweep size.
                this.length = 1000f;
                this.width = 1000f;
                callback?.Invoke();

                // The light mesh is set up after the callback, so in the InitAll path it follows
                // the geometry pass that the callback starts.
                var color = CommFun.CommColor.StringToColor(light.color);
                var intensity = light.intensity;
                InitMeshLight(color, intensity);
            });
        }
    }

    /// <summary>
    /// 需要计算网格版本的初始化
    /// </summary>
    /// <param name="callback"></param>
    protected void InitMesh(System.Action callback)
    {
        // Resets the local pose so the mesh vertices, which are built in the parent's frame, land
        // where the owning plate expects them.
        this.transform.localEulerAngles = Vector3.zero;
        this.transform.localPosition = Vector3.zero;

        // Without info there is nothing to build, but the callback still fires so the caller's
        // chain continues.
        if (infobase == null)
        {
            callback?.Invoke();
            return;
        }

        // The single template outline is wrapped in a list because the clipper helpers take sets
        // of rings.
        List<List<Vector2>> outs = new List<List<Vector2>> {
            infobase.template_outs
        };

        //预先计算
        InitRayTriangles(outs);

        //判断填充类型
        var type = GetFillType();
        // Unfilled areas return here with no mesh and no door lock.
        if (type == CSpellPlateAreaFillType.e_fill_not)
        {
            callback?.Invoke();
            return;
        }

        int thickness = infobase.GetPlateThickness();
        // Half thickness: the front face sits at +half and the back face at −half along forward,
        // minus the offsets. For example, a thickness of 18 gives 9.
        float thickness_ban = thickness * 0.5f;

        Vector3 forward = infobase.GetForward();

        // 网格顶点列表。
        // 使用float格式，方便Unity内部处理
        List<Vector3> vss = new List<Vector3>();

        // 网格索引列表。
        List<int> tss = new List<int>();

        // 网格UV列表
        List<Vector2> uvss = new List<Vector2>();

        //非空洞
        List<List<Vector2>> outvs = new List<List<Vector2>>(); List<List<Vector2>> holesvs = new List<List<Vector2>>();
        // For fill-all areas, or when there are no sibling holes, outvs and holesvs become the
        // cached lists themselves rather than fresh ones.
        FindLastOutsHoles(type, outs, ref outvs, ref holesvs);

        var wayType = GetFillWayType();
        // Fill-way type 0 builds a flat slab; any other type sweeps a profile cross-section across
        // the area.
        if (wayType == 0)
        {
            int ofw = infobase.GetPlateOffsetForward();
            int ofb = infobase.GetPlateOffsetBack();

            // Skips the mesh when the two offsets use up the whole thickness. For example,
            // thickness 18 with offsets 10 and 8 gives 18 ≤ 18, so nothing is built.
            if (thickness != 0 && thickness <= ofw + ofb)
            {
                callback?.Invoke();
                return;
            }
            // At zero thickness any positive offset also skips the mesh; zero thickness with zero
            // offsets builds both faces in the same plane.
            if (thickness == 0)
            {
                if (ofw > 0 || ofb > 0)
                {
                    callback?.Invoke();
                    return;
                }
            }

            InitMeshPlane(type, outvs, holesvs, forward, thickness_ban, ofw, ofb, ref vss, ref tss, ref uvss);
        }
        else
        {
            InitMeshCustom(outvs, holesvs, forward, thickness_ban, ref vss, ref tss, ref uvss);
        }

        // Hands the collected vertices, indices and UVs to the base class to form the mesh.
        InitMesh(vss, tss, uvss);

        // After the lock model is ready, the door is snapped with zero duration to its stored open
        // state, and only then does the caller's callback run.
        InitDoorLock(() =>
        {
            PlayOpenDoor((System.Action)null,null,0f);
            callback?.Invoke();
        });
    }
    /// <summary>
    /// 查找区域的平面上的data数据
    /// </summary>
    /// <param name="outs"></param>
    private void InitRayTriangles(List<List<Vector2>> outs)
    {
        // These early returns leave the cached properties as they were; on a first call they stay
        // null.
        if (infobase == null)
        {
            return;
        }
        if (infobase.belong == null)
        {
            return;
        }
        
        // Gathers this area's own child holes together with the owning plate's sub holes.
        List<List<Vector2>> temp_holes_sort = new List<List<Vector2>>();
        temp_holes_sort.AddRange(infobase.child_template_holes);
        temp_holes_sort.AddRange(infobase.belong.sub_template_holes);

        List<List<Vector2>> union_holes = new List<List<Vector2>>();
        for (int i = 0; i < temp_holes_sort.Count; i++)
        {
            List<Vector2> temp = new List<Vector2>();
            temp.AddRange(temp_holes_sort[i]);
            // Reverses every hole that CheckWiwse reports as true, so all holes share one winding
            // before the union.
            if (GeometryHelper.CheckWiwse(temp))
            {
                temp.Reverse();
            }
            union_holes.Add(temp);
        }

        //去重叠
        union_holes = ClipperHelper.Union(union_holes, 0.01f, ClipperLib.PolyFillType.pftNonZero);

        // The difference between the outer ring and the merged holes gives the solid region of the
        // area.
        List<List<Vector2>> diff_result = ClipperHelper.Difference(union_holes, outs, 0.01f, ClipperLib.PolyFillType.pftNonZero);

        //去掉倒圆角
        diff_result = TakeCham(diff_result);

        List<List<Vector2>> last_outvs = new List<List<Vector2>>();
        List<List<Vector2>> last_holesvs = new List<List<Vector2>>();
        // Splits the clipped result into outer rings and hole rings.
        GeometryHelper.GetOutAndHole(diff_result, ref last_outvs, ref last_holesvs);

        List<Vector2> plane_vs2 = new List<Vector2>(); List<int> plane_ts = new List<int>();
        // Triangulates the region in the XY plane; plane_ts holds triples of indices into
        // plane_vs2.
        PlaneTriangle.GetPlaneTriangles(last_outvs, last_holesvs, ref plane_vs2, ref plane_ts, 0.01f, false);

        // These cached values are reused by FindLastOutsHoles and InitMeshPlane when the fill type
        // is all or there are no sibling holes.
        this.plane_vs2 = plane_vs2;
        this.plane_ts = plane_ts;
        this.last_outvs = last_outvs;
        this.last_holesvs = last_holesvs;
        // The label centre is derived from the triangulation, so it stays null only if this method
        // returned early.
        lable_center = GeometryHelper.GetLableCenter(plane_vs2, plane_ts);
    }

    private void FindLastOutsHoles(CSpellPlateAreaFillType type, List<List<Vector2>> outs, ref List<List<Vector2>> outvs, ref List<List<Vector2>> holesvs)
    {
        // This shortcut condition matches the one in InitMeshPlane, so both use the cached
        // geometry or both recompute.
        if(type == CSpellPlateAreaFillType.e_fill_all||
            (infobase.borther_template_holes==null || infobase.borther_template_holes.Count==0))
        {
            outvs = this.last_outvs;
            holesvs = this.last_holesvs;
            return;
        }
 
        // Rebuilds the region as InitRayTriangles does, but without chamfers at this stage; they
        // are applied after the sibling step.
        List<List<Vector2>> temp_holes_sort = new List<List<Vector2>>();
        temp_holes_sort.AddRange(infobase.child_template_holes);
        temp_holes_sort.AddRange(infobase.belong.sub_template_holes);

        List<List<Vector2>> union_holes = new List<List<Vector2>>();
        for (int i = 0; i < temp_holes_sort.Count; i++)
        {
            List<Vector2> temp = new List<Vector2>();
            temp.AddRange(temp_holes_sort[i]);
            if (GeometryHelper.CheckWiwse(temp))
            {
                temp.Reverse();
            }
            union_holes.Add(temp);
        }

        //去重叠
        union_holes = ClipperHelper.Union(union_holes, 0.01f, ClipperLib.PolyFillType.pftNonZero);

        List<List<Vector2>> diff_result = ClipperHelper.Difference(union_holes, outs, 0.01f, ClipperLib.PolyFillType.pftNonZero);

        //再加上兄弟对象的内环
        temp_holes_sort.Clear();
        temp_holes_sort.AddRange(infobase.borther_template_holes);
        for (int i = 0; i < temp_holes_sort.Count; i++)
        {
            List<Vector2> temp = new List<Vector2>();
            temp.AddRange(temp_holes_sort[i]);
            if (GeometryHelper.CheckWiwse(temp))
            {
                temp.Reverse();
            }
            union_holes.Add(temp);
        }
        // union_holes now covers the own holes and the sibling holes, with overlaps combined.
        union_holes = ClipperHelper.Union(union_holes, 0.01f, ClipperLib.PolyFillType.pftNonZero);

        //确定需要填充的内环
        if (type == CSpellPlateAreaFillType.e_fill_remaining)
        {
            diff_result = ClipperHelper.Difference(union_holes, diff_result, 0.01f, ClipperLib.PolyFillType.pftNonZero);
            diff_result = TakeCham(diff_result);

            GeometryHelper.GetOutAndHole(diff_result, ref outvs, ref holesvs);
        }
        else if (type == CSpellPlateAreaFillType.e_fill_inter)
        {
            // The intersection fill keeps only the parts of the region that the merged holes
            // cover. Own holes are already removed from the region, so in effect this is where
            // sibling holes overlap it. For any other fill type the ref lists are left as they
            // came in.
            diff_result = ClipperHelper.Intersection(union_holes, diff_result, 0.01f, ClipperLib.PolyFillType.pftNonZero);
            diff_result = TakeCham(diff_result);

            GeometryHelper.GetOutAndHole(diff_result, ref outvs, ref holesvs);
        }
    }

    /// <summary>
    /// Chamfers each ring in place, skips null rings and returns the same outer list.
    /// </summary>
    private List<List<Vector2>> TakeCham(List<List<Vector2>> last)
    {
        if (last == null)
        {
            return last;
        }
        for (int i = 0; i < last.Count; i++)
        {
            if (last[i] == null)
            {
                continue;
            }
            last[i] = TakeCham(last[i]);
        }
        return last;
    }
    /// <summary>
    /// Makes the ring's winding one where CheckWiwse returns true by reversing the caller's list in
    /// place. A new ring is built at the end and turned back to the original winding.
    /// </summary>
    private List<Vector2> TakeCham(List<Vector2> last)
    {
        if (last == null)
        {
            return last;
        }

        bool old_w = GeometryHelper.CheckWiwse(last);
        if (!old_w)
        {
            last.Reverse();
        }

        List<LineOpen> old_lines = ToLines(last);
        List<LineOpen> new_cham_lines = new List<LineOpen>();

        for (int i = 0; i < old_lines.Count; i++)
        {
            // Takes the previous edge with wraparound: for i = 0 it is the last edge, which closes
            // the ring.
            LineOpen last_line = old_lines[(i - 1 + old_lines.Count) % old_lines.Count];
            LineOpen this_line = old_lines[i];

            // b is the corner shared by the previous edge (a→b) and the current edge (b→c).
            Vector2 a = last_line.start;
            Vector2 b = this_line.start;
            Vector2 c = this_line.end;

            // The chamfer setting is looked up on the owning plate by the corner point. Corners
            // with no setting, a "none" setting or no chamfer data keep their sharp shape.
            var info = belong.FindCutCham(b);

            if (info == null)
            {
                continue;
            }
            if (info.ICheckIsNone())
            {
                continue;
            }
            if (info.data == null)
            {
                continue;
            }
            if (info.data.ch == null)
            {
                continue;
            }

            Vector2 ba = (a - b).normalized;
            Vector2 bc = (c - b).normalized;
            // The angle from ba to bc decides the corner's side. Corners within 1 degree of 180
            // are straight and are left alone.
            float angle = GeometryHelper.AngleFromTo(ba, bc);

            if (Mathf.Abs(180 - angle) < 1f)
            {
                continue;
            }

            ChamferingBase chbase = null;
            // For angles below 180 the points go to the builder as a, b, c; otherwise as c, b, a.
            // For example, 90 uses a, b, c and 270 uses c, b, a.
            if (angle < 180)
            {
                chbase = ChamferingBase.Get((Data.Common.ChamferingType)info.data.ch.t, info.data.ch.str, a, b, c);
            }
            else
            {
                chbase = ChamferingBase.Get((Data.Common.ChamferingType)info.data.ch.t, info.data.ch.str, c, b, a);
            }

            if (chbase == null)
            {
                continue;
            }
            // The chamfer object is recorded on the setting before its path is checked, so it is
            // stored even if the path is later dropped.
            info.SetChamObj(chbase);

            List<Vector2> cham_ps = chbase.GetPaths();

            if (cham_ps == null)
            {
                continue;
            }

            if (cham_ps.Count < 2)
            {
                continue;
            }

            // ToLines closes the path, so its last line would join the tail back to the head.
            // Removing it leaves only the open chamfer segments: 3 points give 3 lines, and 2 are
            // kept.
            var cham_lines = ToLines(cham_ps);
            if (cham_lines.Count > 0)
            {
                cham_lines.RemoveAt(cham_lines.Count - 1);
            }
            

            Vector2 haead = cham_ps[0];
            Vector2 tail = cham_ps[cham_ps.Count - 1];

            // Trims the neighbouring edges to the chamfer's ends. Head and tail swap because the
            // points were passed in reverse for angles of 180 or more.
            if (angle < 180)
            {
                last_line.SetEnd(haead);
                this_line.SetStart(tail);
            }
            else
            {
                last_line.SetEnd(tail);
                this_line.SetStart(haead);
            }

            new_cham_lines.AddRange(cham_lines);
        }

        // The chamfer segments are appended after all the trimmed edges, not between them, so
        // ToPolygon alone decides the final ring order.
        old_lines.AddRange(new_cham_lines);

        last = GeometryHelper.ToPolygon(old_lines);
        // Restores the caller's original winding on the rebuilt ring.
        if (GeometryHelper.CheckWiwse(last) != old_w)
        {
            last.Reverse();
        }

        return last;
    }
    /// <summary>
    /// Builds a closed chain of straight lines: n points give n lines, the last running from
    /// vs[n−1] back to vs[0]. Null gives an empty list.
    /// </summary>
    private static List<LineOpen> ToLines(List<Vector2> vs)
    {
        List<LineOpen> result = new List<LineOpen>();
        if (vs == null)
        {
            return result;
        }
        for (int i = 0; i < vs.Count; i++)
        {
            Vector2 a = vs[i];
            Vector2 b = vs[(i + 1) % vs.Count];

            LineOpen tt = LineOpen.Get(Data.Common.EnumLineType.straight, a, b);
            result.Add(tt);
        }
        return result;
    }

    /// <summary>
    /// 计算常规网格
    /// </summary>
    /// <param name="outvs"></param>
    /// <param name="holesvs"></param>
    /// <param name="forward"></param>
    /// <param name="thickness_ban"></param>
    /// <param name="vss"></param>
    /// <param name="tss"></param>
    /// <param name="uvss"></param>
    private void InitMeshPlane(CSpellPlateAreaFillType type, List<List<Vector2>> outvs, List<List<Vector2>> holesvs,
        Vector3 forward, float thickness_ban,
        int offset_forward,int offset_back,
        ref List<Vector3> vss, ref List<int> tss, ref List<Vector2> uvss)
    {
        // The flat case builds its profile with zero start and end distances; only the custom path
        // passes measured distances.
        profile = GratingProfileBase.Get(GetFillWayType(), GetFillWayParString(),0,0);

        List<Vector2> vs2 = new List<Vector2>() { };
        List<int> ts = new List<int>() { };
        List<Vector2> planeuvs = new List<Vector2>();
        // Reuses the cached triangulation under the same condition that made FindLastOutsHoles
        // return the cached rings; otherwise it triangulates the recomputed rings.
        if (type == CSpellPlateAreaFillType.e_fill_all ||
            (infobase.borther_template_holes == null || infobase.borther_template_holes.Count == 0))
        {
            vs2 = plane_vs2;
            ts = plane_ts;
        }
        else
        {
            PlaneTriangle.GetPlaneTriangles(outvs, holesvs, ref vs2, ref ts, 0.01f, false);
        }

        if (vs2 != null)
        {
            // Points are mapped by the info's transform before UVs are computed, so UVs follow the
            // placed positions, the tile size and the zoom, rotation and start values.
            vs2 = infobase.DoTransform(vs2);
            planeuvs = PlaneTriangle.GetUV(vs2, length, width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV());
        }

        var planevss = Vector2ToVector3(vs2);

        // Orders each triangle's winding to face forward. The reversed copy then faces backward
        // for the rear face.
        P2tHelper.TakePlaneTrianglesSort(planevss, forward, ref ts);

        var plane_ts2 = new List<int>();
        plane_ts2.AddRange(ts);
        // Reversing the flat index list flips every triangle. For example, [0,1,2,3,4,5] becomes
        // [5,4,3,2,1,0], that is the triangles (5,4,3) and (2,1,0).
        plane_ts2.Reverse();

        //正面
        List<Vector3> p1 = new List<Vector3>();
        p1.AddRange(planevss);
        // The front face moves along forward by half thickness minus the front offset. For
        // example, half 9 and offset 2 give 7.
        GeometryHelper.Move(forward.normalized * (thickness_ban - offset_forward), ref p1);
        int start_p1 = vss.Count;
        vss.AddRange(p1);
        // Indices are shifted by the current vertex count so they point at the vertices just
        // appended.
        tss.AddRange(GeometryHelper.AddNumber(ts, start_p1));
        // The front and back faces share the same planar UVs.
        uvss.AddRange(planeuvs);

        //反面
        List<Vector3> p2 = new List<Vector3>();
        p2.AddRange(planevss);
        // The back face moves the other way by half thickness minus the back offset.
        GeometryHelper.Move(-forward.normalized * (thickness_ban - offset_back), ref p2);
        int start_p2 = vss.Count;
        vss.AddRange(p2);
        tss.AddRange(GeometryHelper.AddNumber(plane_ts2, start_p2));
        uvss.AddRange(planeuvs);

        //区域侧面
        List<List<Vector2>> all = new List<List<Vector2>>();
        all.AddRange(outvs);
        all.AddRange(holesvs);
        all = infobase.DoTransform(all);

        // The swept section is a vertical segment from the back face height to the front face
        // height. For example, half 9, back 0 and front 2 give (0,−9) to (0,7).
        var up_dir = new List<List<Vector2>>() { 
            new List<Vector2>() { new Vector2(0, -(thickness_ban-offset_back)), new Vector2(0, (thickness_ban-offset_forward)) }
        };
        List<List<Vector2>> all_inset = new List<List<Vector2>>();
        for (int i = 0; i < all.Count; i++)
        {
            var temp = all[i];
            if (temp.Count < 2)
            {
                continue;
            }
            // Repeating the first point closes the ring for the sweep; rings under 2 points are
            // skipped.
            var pp = new List<Vector2>();
            pp.AddRange(temp);
            pp.Add(temp[0]);
            var ppv = Vector2ToVector3(pp);

            // The sweep starts at the ring's first point. Because pp repeats it at the end, the
            // point before it is the second to last entry.
            Vector3 near = ppv[ppv.Count - 2]; Vector3 far = ppv[1];

            // all_inset stays empty here; the tile length and width set the UV scale of the walls.
            PathMeshHelper.GetMeshData(ppv, up_dir, all_inset, forward, near, far,
                ref vss, ref tss, ref uvss, length, width,90f);
        }
    }

    /// <summary>
    /// 自定义铺装
    /// </summary>
    /// <param name="outvs"></param>
    /// <param name="holesvs"></param>
    /// <param name="forward"></param>
    /// <param name="vss"></param>
    /// <param name="tss"></param>
    /// <param name="uvss"></param>
    private void InitMeshCustom(List<List<Vector2>> outvs, List<List<Vector2>> holesvs,
        Vector3 forward, float thickness_ban, ref List<Vector3> vss, ref List<int> tss, ref List<Vector2> uvss)
    {
        // The custom fill works in transformed coordinates, and every ring is treated alike.
        outvs = infobase.DoTransform(outvs);
        holesvs = infobase.DoTransform(holesvs);
        List<List<Vector2>> all = new List<List<Vector2>>();
        all.AddRange(outvs);
        all.AddRange(holesvs);

        // The fill origin is the UV start point. dir_dis is the direction across the strips,
        // rotated by the fill-way angle, so an angle of 0 gives Vector2.right.
        Vector2 start = new Vector2(GetStartU(), GetStartV());
        Vector2 dir_dis = GeometryHelper.Rotate(Vector2.right, GetFillWayRotate());

        // dir_line runs along the strips, perpendicular to dir_dis. start and start_other span the
        // zero line from which signed distances are measured.
        Vector2 dir_line = GeometryHelper.Rotate(dir_dis, 90);
        Vector2 start_other = start + dir_line * 1000f;

        float? mindis = 0; float? maxdis = 0;
        List<int> cuts = new List<int>();

        // Each vertex's signed distance is rounded to an integer. The smallest and largest become
        // the profile's span, and the distinct values become cut positions.
        GetTwoDis(all,start,start_other,dir_line, ref mindis,ref maxdis,ref cuts);

        // The distances stay null only when the rings contain no points.
        if(mindis==null || maxdis == null)
        {
            return;
        }
        int start_dis = Mathf.RoundToInt(mindis.Value);
        int end_dis = Mathf.RoundToInt(maxdis.Value);

        // At least two distinct cut positions are needed to form a strip.
        if(cuts.Count<2)
        {
            return;
        }

        // The profile is built across the measured span. Its closed cross-sections are clipped per
        // strip, and maxy is their top.
        profile = GratingProfileBase.Get(GetFillWayType(), GetFillWayParString(), start_dis, end_dis);
        var jiemians = profile.GetPathsClosePol();
        float maxy = GeometryHelper.GetMaxY(jiemians);

        // Sorted cuts form adjacent strips. For example, {0, 300, 1200} gives strips 0–300 and
        // 300–1200, with midpoints 150 and 750.
        cuts.Sort();
        for (int i = 0; i < cuts.Count-1; i++)
        {
            int from = cuts[i]; int to = cuts[i + 1];
            float move_mid = (from + to) * 0.5f;

            // Clips the cross-section to the strip's x range.
            List<List<Vector2>> pol_cut = GetInterPol(jiemians, maxy, from, to);
            if(pol_cut == null || pol_cut.Count == 0)
            {
                continue;
            }
            // Shifts the piece so the strip's midpoint is at x = 0 and lowers it by half
            // thickness. For example, a 0–300 strip moves by −150.
            pol_cut = Move(pol_cut,new Vector2(-move_mid, -thickness_ban));

            // Closed copies repeat the first point for the sweep shape; pieces with fewer than 3
            // points are left out of this list only.
            List<List<Vector2>> pol_cut_closed = new List<List<Vector2>>();
            for (int j = 0; j < pol_cut.Count; j++)
            {
                if (pol_cut[j] == null)
                {
                    continue;
                }
                if(pol_cut[j].Count < 3)
                {
                    continue;
                }
                List<Vector2> temp = new List<Vector2>();
                temp.AddRange(pol_cut[j]);
                Vector2 h = temp[0];
                temp.Add(h);
                pol_cut_closed.Add(temp);
            }

            // Cuts the area with a line at the strip midpoint and gets the inside chords, ordered
            // from one side.
            List<List<Vector2>> start_lines = GetInterLine(all, start, dir_dis, move_mid, dir_line);
            if (start_lines == null||start_lines.Count==0)
            {
                continue;
            }

            List<List<Vector2>> end_lines = null;
            // A second cut at the quarter point, (from + mid) / 2, gives 75 for a 0–300 strip. It
            // is used only if it yields as many chords as the midpoint cut, so chords pair up by
            // index.
            var end_lines1 = GetInterLine(all, start, dir_dis, (from+move_mid)*0.5f, dir_line);
            if(end_lines1!=null && end_lines1.Count==start_lines.Count)
            {
                end_lines = end_lines1;
            }

            if (end_lines == null || end_lines.Count == 0)
            {
                continue;
            }

            for (int j = 0; j < start_lines.Count; j++)
            {
                var p1 = start_lines[j];
                var p2 = end_lines[j];
                if(p1 == null ||p1.Count < 2
                    || p2 == null || p2.Count < 2)
                {
                    continue;
                }
                // a and b are the first and last points of the paired chords at the midpoint (1)
                // and the quarter point (2).
                Vector2 a1 = p1[0];
                Vector2 a2 = p2[0];
                Vector2 b1 = p1[p1.Count - 1];
                Vector2 b2 = p2[p2.Count - 1];


                // Rotates each end's offset between the two cuts by its angle to the chord, giving
                // the near and far guide points used to orient the sweep at the chord's ends.
                Vector2 lable_1 = b1 - a1;
                Vector2 lable_2 = a2 - a1;
                Vector2 lable_3 = b2 - b1;

                float angle12 = GeometryHelper.AngleFromTo(lable_1, lable_2);
                var lable4 = GeometryHelper.Rotate(lable_2, angle12);

                float angle23 = GeometryHelper.AngleFromTo(-lable_1, lable_3);
                var lable5 = GeometryHelper.Rotate(lable_3, angle23);


                Vector2 forwardmove_1 = a1 + lable4;
                Vector2 forwardmove_2 = b1 + lable5;

                var view1 = Vector2ToVector3(p1);
                var fm1 = Vector2ToVector3(forwardmove_1);
                var fm2 = Vector2ToVector3(forwardmove_2);

                // Sweeps the clipped cross-section along the midpoint chord. The UVs made here are
                // replaced below.
                PathMeshHelper.GetMeshData(view1, pol_cut_closed, pol_cut, forward, fm1, fm2,
                    ref vss, ref tss, ref uvss, 1, 1,0);
            }
        }
        
        // Every vertex's UV, including those from earlier strips, is recomputed by planar
        // projection, and the caller's UV list is replaced by a new one.
        var nowvs2 = Vector3ToVector2(vss);
        uvss = PlaneTriangle.GetUV(nowvs2, length, width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV());
    }
    /// <summary>
    /// Walks rings, then points, feeding each point's distance into the shared minimum, maximum and
    /// cut list.
    /// </summary>
    private static void GetTwoDis(List<List<Vector2>> outvs,
        Vector2 start,Vector2 start_other, Vector2 start_dir,
        ref float? tempmin, ref float? tempmax,
        ref List<int> cuts)
    {
        for (int i = 0; i < outvs.Count; i++)
        {
            GetTwoDis(outvs[i], start, start_other,start_dir, ref tempmin, ref tempmax,ref cuts);
        }
    }
    private static void GetTwoDis(List<Vector2> outvs, 
        Vector2 start, Vector2 start_other, Vector2 start_dir,
        ref float? tempmin,ref float? tempmax, ref List<int> cuts)
    {
        for(int i =0;i < outvs.Count; i++)
        {
            GetTwoDis(outvs[i], start, start_other,start_dir, ref tempmin, ref tempmax,ref cuts);
        }
    }
    private static void GetTwoDis(Vector2 v,
        Vector2 start,Vector2 start_other, Vector2 start_dir, 
        ref float? tempmin, ref float? tempmax,
        ref List<int> cuts)
    {
        // Rounding merges nearby distances; for example, 149.6 and 150.4 both become 150 and are
        // stored once.
        int dis = Mathf.RoundToInt(GetDis(v, start, start_other, start_dir));

        if (!cuts.Contains(dis))
        {
            cuts.Add(dis);
        }

        // Null means unset, so the first point sets both the minimum and the maximum.
        if (tempmin == null)
        {
            tempmin = dis;
        }
        else
        {
            if(dis < tempmin)
            {
                tempmin = dis;
            }
        }

        if (tempmax == null)
        {
            tempmax = dis;
        }
        else
        {
            if (dis > tempmax)
            {
                tempmax = dis;
            }
        }
    }
    /// <summary>
    /// Returns the distance from the zero line, with the sign set by which side of start_dir the
    /// point lies, so distances on the two sides can be ordered along one axis.
    /// </summary>
    private static float GetDis(Vector2 v, Vector2 start,Vector2 start_other, Vector2 start_dir)
    {
        float dis_v = GeometryHelper.GetDistance(start, start_other, v);

        if (GeometryHelper.AngleFromTo(start_dir,v-start) < 180)
        {
            //这里保证中线像坐标系的左侧走，这样总长才是正的
            dis_v*=-1f;
        }
        return dis_v;
    }

    private static List<List<Vector2>> GetInterLine(List<List<Vector2>> pol,
        Vector2 start, Vector2 dir_dis, float dis, Vector2 dir_line)
    {
        // Builds a long segment along dir_line through the point lying dis along dir_dis from
        // start, then intersects it with the rings to get the inside chords.
        Vector2 dpos = start + dir_dis.normalized * dis;

        Vector2 p1 = dpos - dir_line.normalized * 10000;
        Vector2 p2 = dpos + dir_line.normalized * 10000;

        var intre = PlaneHelper.Cli.IntersectionPath(new List<List<Vector2>>() { 
            new List<Vector2>(){ p1 ,p2}
        },pol);

        if(intre != null)
        {
            for (int i = 0; i < intre.Count; i++)
            {
                var line = intre[i];
                if (line == null || line.Count == 0)
                {
                    // Empty pieces are removed, and the index steps back so the next item is not
                    // skipped.
                    intre.RemoveAt(i);
                    i--;
                    continue;
                }
                // Orders each chord's points from p1 outward, and then orders the chords by their
                // first point. Two cuts therefore list matching chords at the same index.
                intre[i] = line.OrderBy(v => Vector2.Distance(v, p1)).ToList();
            }

            intre = intre.OrderBy(v => Vector2.Distance(v[0], p1)).ToList();
        }

        return intre;
    }
    /// <summary>
    /// Keyed by distance, so dis must hold distinct values: Dictionary.Add throws on a repeated
    /// key.
    /// </summary>
    private static Dictionary<int, List<List<Vector2>>> GetInterLine(List<List<Vector2>> pol,
        Vector2 start,Vector2 dir_dis, List<int> dis, Vector2 dir_line)
    {
        Dictionary<int,List<List<Vector2>>> result = new Dictionary<int, List<List<Vector2>>>();
        if (dis == null ||dis.Count == 0)
        {
            return result;
        }
        for(int i=0;i<dis.Count;i++)
        {
            var s1 = GetInterLine(pol, start, dir_dis, dis[i], dir_line);
            result.Add(dis[i], s1);
        }
        return result;
    }

    /// <summary>
    /// Builds a rectangle from x = s to x = e that spans 10 below zero to 10 above maxy. For
    /// example, s 0, e 300 and maxy 40 give corners (0,−10), (0,50), (300,50), (300,−10). It is
    /// intersected with the sections by the even-odd rule.
    /// </summary>
    private static List<List<Vector2>> GetInterPol(List<List<Vector2>> fk_jiemians, float maxy, 
        int s, int e)
    {
        int editor_lenght_add = 10;
        List<Vector2> cut_from = new List<Vector2>() {
            new Vector2(s, -editor_lenght_add), new Vector2(s,  maxy+editor_lenght_add),
            new Vector2(e,    maxy + editor_lenght_add), new Vector2(e, -editor_lenght_add)
        };
        var pol_cut = PlaneHelper.Cli.IntersectionEvenOdd(fk_jiemians, cut_from);
        return pol_cut;
    }

    /// <summary>
    /// Returns shifted copies and leaves the input unchanged; a null input gives an empty list.
    /// </summary>
    private static List<List<Vector2>> Move(List<List<Vector2>> target, Vector2 dpos)
    {
        List<List<Vector2>> result = new List<List<Vector2>>();
        if (target == null)
        {
            return result;
        }
        for (int i = 0; i < target.Count; i++)
        {
            var ttt = new List<Vector2>();
            for(int j = 0; j < target[i].Count; j++)
            {
                ttt.Add(target[i][j]+dpos);
            }
            result.Add(ttt);
        }
        return result;
    }
    


    /// <summary>
    /// 查找crop区域的父区域
    /// </summary>
    /// <returns></returns>
    public SpellPlateAreaMng FindBelongArea()
    {
        if (belong == null)
        {
            return null;
        }
        if (infobase == null)
        {
            return null;
        }
        if (infobase.belong_area == null)
        {
            return null;
        }
        if (belong.as_open_cut != null)
        {
            for (int i = 0; i < belong.as_open_cut.Count; i++)
            {
                SpellPlateAreaOpenMng a1 = belong.as_open_cut[i];
                if (a1 == null)
                {
                    continue;
                }
                if (a1.info == infobase.belong_area)
                {
                    return a1;
                }
            }
        }
        if (belong.as_close_cut != null)
        {
            for (int i = 0; i < belong.as_close_cut.Count; i++)
            {
                SpellPlateAreaCloseMng a1 = belong.as_close_cut[i];
                if (a1 == null)
                {
                    continue;
                }
                if (a1.info == infobase.belong_area)
                {
                    return a1;
                }
            }
        }
        if (belong.root != null)
        {
            if (belong.root.info == infobase.belong_area)
            {
                return belong.root;
            }
        }
        return null;
    }

    /// <summary>
    /// 查找门锁的xy偏移量
    /// </summary>
    /// <param name="anchor"></param>
    /// <param name="lastdpos"></param>
    /// <returns></returns>
    public bool FindDoorLockPos(ref Vector2 anchor, ref Vector2 lastdpos)
    {
        var door = SpellPlateAreaAttributeBase.Get(
            GetSpellPlateAreaAttributeType(), GetSpellPlateAreaAttributeString())
            as SpellPlateAreaAttributeDoor;
        if (door == null)
        {
            return false;
        }
        var dpos = GetSpellPlateAreaAttributeDoorLockDpos();
        var type = GetSpellPlateAreaAttributeDoorLockAnchorType();
        var minx = infobase.zoom_jgg_minx;
        var maxx = infobase.zoom_jgg_maxx;
        var miny = infobase.zoom_jgg_miny;
        var maxy = infobase.zoom_jgg_maxy;
        bool flipX = false; bool flipY = false;
        door.FindDoorLookPos(type, minx, maxx, miny, maxy, dpos, ref flipX, ref flipY, ref anchor, ref lastdpos);
        return true;
    }
    /// <summary>
    /// 查找门锁的锚点和方向
    /// </summary>
    /// <param name="anchor"></param>
    /// <param name="dir_x"></param>
    /// <param name="dir_y"></param>
    /// <returns></returns>
    public bool FindDoorLockPos(ref Vector2 anchor, ref Vector2 dir_x, ref Vector2 dir_y)
    {
        var door = SpellPlateAreaAttributeBase.Get(
            GetSpellPlateAreaAttributeType(), GetSpellPlateAreaAttributeString())
            as SpellPlateAreaAttributeDoor;
        if (door == null)
        {
            return false;
        }
        var type = GetSpellPlateAreaAttributeDoorLockAnchorType();
        var minx = infobase.zoom_jgg_minx;
        var maxx = infobase.zoom_jgg_maxx;
        var miny = infobase.zoom_jgg_miny;
        var maxy = infobase.zoom_jgg_maxy;
        bool flipX = false; bool flipY = false;
        door.FindDoorLookPos(type, minx, maxx, miny, maxy, ref flipX, ref flipY, ref anchor, ref dir_x, ref dir_y);
        return true;
    }
    /// <summary>
    /// 查找指定吸附点的门锁锚点
    /// </summary>
    /// <param name="t"></param>
    /// <param name="anchor"></param>
    /// <returns></returns>
    public bool FindDoorLockAnchor(Data.SpellPlate.DoorLockAnchor t, ref Vector2 anchor)
    {
        var door = SpellPlateAreaAttributeBase.Get(
            GetSpellPlateAreaAttributeType(), GetSpellPlateAreaAttributeString())
            as SpellPlateAreaAttributeDoor;
        if (door == null)
        {
            return false;
        }
        var dpos = GetSpellPlateAreaAttributeDoorLockDpos();
        var minx = infobase.zoom_jgg_minx;
        var maxx = infobase.zoom_jgg_maxx;
        var miny = infobase.zoom_jgg_miny;
        var maxy = infobase.zoom_jgg_maxy;
        bool flipX = false; bool flipY = false;
        Vector2 lastdpos = Vector2.zero;
        door.FindDoorLookPos(t, minx, maxx, miny, maxy, dpos, ref flipX, ref flipY, ref anchor, ref lastdpos);
        return true;
    }


    /// <summary>
    /// 获取厚度
    /// </summary>
    /// <returns></returns>
    public int GetPlateMeshThickness()
    {
        if (infobase == null)
        {
            return 0;
        }
        if (profile == null)
        {
            return infobase.GetPlateThickness();
        }
        var trans = profile as GratingProfileProduct;
        if (trans == null)
        {
            return infobase.GetPlateThickness();
        }
        return Mathf.RoundToInt(trans.GetMaxOffset() - trans.GetMinOffset());
    }
    /// <summary>
    /// 区域类型描述
    /// </summary>
    /// <returns></returns>
    public string GetAreaNameInfo()
    {
        // Unfilled is checked first, so an unfilled door area gets the hole label. Any other area
        // returns an empty string.
        if (GetFillType() == CSpellPlateAreaFillType.e_fill_not)
        {
            return "孔洞";
        }
        if (GetSpellPlateAreaAttributeType() == SpellPlateAreaAttributeType.e_door)
        {
            return "隐形门";
        }
        return "";
    }
    /// <summary>
    /// 获取厚度下限
    /// </summary>
    /// <returns></returns>
    public float GetMinOffset()
    {

        // Reads infobase without a null check. Without a product profile this is the back face
        // position from InitMeshPlane; for example, thickness 18 and back offset 2 give −7.
        float thickness_ban = infobase.GetPlateThickness() * 0.5f;

        var trans = profile as GratingProfileProduct;
        if (trans != null)
        {
            return trans.GetMinOffset() - thickness_ban;
        }
        return -thickness_ban + GetPlateOffsetBack();
    }
    /// <summary>
    /// 获取厚度上限
    /// </summary>
    /// <returns></returns>
    public float GetMaxOffset()
    {

        // Without a product profile this is the front face position: half thickness minus the
        // front offset, for example 9 − 2 = 7.
        float thickness_ban = infobase.GetPlateThickness() * 0.5f;

        var trans = profile as GratingProfileProduct;
        if (trans != null)
        {
            return trans.GetMaxOffset() - thickness_ban;
        }
        return thickness_ban - GetPlateOffsetForward();
    }
    /// <summary>
    /// 获取关联的产品ID
    /// </summary>
    /// <returns></returns>
    public long? GetProductTextureID()
    {
        // This accessor and those below return fixed defaults when infobase is missing: null, an
        // empty string, 0, or 1 for the zoom factors. 0 from GetFillWayType selects the flat slab
        // path.
        if (infobase == null)
        {
            return null;
        }
        return infobase.GetProductTextureID();
    }
    /// <summary>
    /// 获取关联的产品材质
    /// </summary>
    /// <returns></returns>
    public string GetProductMaterialName()
    {
        if (infobase == null)
        {
            return "";
        }
        return infobase.GetProductMaterialName();
    }
    /// <summary>
    /// 获取前方偏置距离
    /// </summary>
    /// <returns></returns>
    public int GetPlateOffsetForward()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetPlateOffsetForward();
    }
    /// <summary>
    /// 获取后方偏置距离
    /// </summary>
    /// <returns></returns>
    public int GetPlateOffsetBack()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetPlateOffsetBack();
    }
    /// <summary>
    /// 获取是否需要填充
    /// </summary>
    /// <returns></returns>
    public CSpellPlateAreaFillType GetFillType()
    {
        if (infobase == null)
        {
            // Missing info counts as unfilled, so InitMesh builds nothing and GetAreaNameInfo
            // reports a hole.
            return CSpellPlateAreaFillType.e_fill_not;
        }
        return infobase.GetFillType();
    }
    /// <summary>
    /// 获取铺装方式类型
    /// </summary>
    /// <returns></returns>
    public long GetFillWayType()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetFillWayType();
    }
    /// <summary>
    /// 获取铺装参数
    /// </summary>
    /// <returns></returns>
    public string GetFillWayParString()
    {
        if (infobase == null)
        {
            return "";
        }
        return infobase.GetFillWayParString();
    }
    /// <summary>
    /// 获取铺装方式的旋转角度
    /// </summary>
    /// <returns></returns>
    public int GetFillWayRotate()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetFillWayRotate();
    }
    /// <summary>
    /// 获取UV旋转角度
    /// </summary>
    /// <returns></returns>
    public override float GetRoatate()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetRoatate();
    }
    /// <summary>
    /// 获取UV偏移值
    /// </summary>
    /// <returns></returns>
    public float GetStartU()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetStartU();
    }
    /// <summary>
    /// 获取UV偏移值
    /// </summary>
    /// <returns></returns>
    public float GetStartV()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetStartV();
    }
    /// <summary>
    /// 获取UV缩放比例
    /// </summary>
    /// <returns></returns>
    public float GetZoomU()
    {
        if (infobase == null)
        {
            return 1;
        }
        return infobase.GetZoomU();
    }
    /// <summary>
    /// 获取UV缩放比例
    /// </summary>
    /// <returns></returns>
    public float GetZoomV()
    {
        if (infobase == null)
        {
            return 1;
        }
        return infobase.GetZoomV();
    }
    /// <summary>
    /// 获取自定义材质信息
    /// </summary>
    /// <returns></returns>
    public LightZALREREN GetCustomLight()
    {
        if (infobase == null)
        {
            return null;
        }
        return infobase.GetCustomLight();
    }
    /// <summary>
    /// 获取属性限制的类型
    /// </summary>
    /// <returns></returns>
    public SpellPlateAreaAttributeType GetSpellPlateAreaAttributeType()
    {
        if (infobase == null)
        {
            return SpellPlateAreaAttributeType.e_none;
        }
        return infobase.GetSpellPlateAreaAttributeType();
    }
    /// <summary>
    /// 获取属性限制的参数
    /// </summary>
    /// <returns></returns>
    public string GetSpellPlateAreaAttributeString()
    {
        if (infobase == null)
        {
            return "";
        }
        return infobase.GetSpellPlateAreaAttributeString();
    }
    /// <summary>
    /// 获取门锁模型
    /// </summary>
    /// <returns></returns>
    public ModelClass.ComponentModel GetSpellPlateAreaAttributeDoorLockModel()
    {
        if (infobase == null)
        {
            return null;
        }
        return infobase.GetSpellPlateAreaAttributeDoorLockModel();
    }
    /// <summary>
    /// 门锁的吸附点
    /// </summary>
    /// <returns></returns>
    public Data.SpellPlate.DoorLockAnchor GetSpellPlateAreaAttributeDoorLockAnchorType()
    {
        if (infobase == null)
        {
            // Missing info defaults to the centre anchor.
            return Data.SpellPlate.DoorLockAnchor.center;
        }
        return infobase.GetSpellPlateAreaAttributeDoorLockAnchorType();
    }
    /// <summary>
    /// 获取小唛头偏移数据
    /// </summary>
    /// <returns></returns>
    public Vector2 GetSpellPlateAreaAttributeDoorLockDpos()
    {
        if (infobase == null)
        {
            return new Vector2(0, 0);
        }
        return infobase.GetSpellPlateAreaAttributeDoorLockDpos();
    }
    /// <summary>
    /// 获取模板数据
    /// </summary>
    /// <returns></returns>
    public int GetTemplateX()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateX();
    }
    public int GetTemplateY()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateY();
    }
    public int GetTemplateMinX()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateMinX();
    }
    public int GetTemplateMaxX()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateMaxX();
    }
    public int GetTemplateMinY()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateMinY();
    }
    public int GetTemplateMaxY()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateMaxY();
    }

    public List<Vector2> GetTemplateOuts()
    {
        if (infobase == null)
        {
            return null;
        }
        // Returns the stored list itself, so changes made through it reach the info.
        return infobase.template_outs;
    }

    /// <summary>
    /// 获取线路解析数据
    /// </summary>
    /// <returns></returns>
    public List<SpellPlateLineInfo> GetLineInfos()
    {
        if (infobase == null)
        {
            return null;
        }
        return infobase.GetLineInfos();
    }
    /// <summary>
    /// 区域的面法线反向
    /// </summary>
    /// <returns></returns>
    public Vector3 GetForward()
    {
        if (infobase == null)
        {
            return Vector3.zero;
        }
        return infobase.GetForward();
    }

    public Vector3 GetBelongForward()
    {
        if (infobase == null)
        {
            return Vector3.zero;
        }
        return infobase.GetBelongForward();
    }
    /// <summary>
    /// 获取门方式
    /// </summary>
    /// <returns></returns>
    public SpellOpenDoorFunTypeTemp GetSpellOpenDoorFunType()
    {
        var door = SpellPlateAreaAttributeBase.Get(
            GetSpellPlateAreaAttributeType(), GetSpellPlateAreaAttributeString())
            as SpellPlateAreaAttributeDoor;
        if (door == null)
        {
            // Areas without a door attribute report v_left_info.
            return SpellOpenDoorFunTypeTemp.v_left_info;
        }
        return door.GetSpellOpenDoorFunType();
    }
    /// <summary>
    /// 获取门的打开状态
    /// </summary>
    /// <returns></returns>
    public bool GetSpellDoorOpenState()
    {
        var door = SpellPlateAreaAttributeBase.Get(
            GetSpellPlateAreaAttributeType(), GetSpellPlateAreaAttributeString())
            as SpellPlateAreaAttributeDoor;
        if (door == null)
        {
            return false;
        }
        return door.GetSpellDoorOpenState();
    }
    /// <summary>
    /// 检查是否是隐形门
    /// </summary>
    /// <returns></returns>
    public bool CheckIsDoorArea()
    {
        return GetSpellPlateAreaAttributeType() == SpellPlateAreaAttributeType.e_door;
    }

    /// <summary>
    /// 检查是不是自己
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool CheckIsMe(CSpellPlateArea target)
    {
        if (target == null)
        {
            return false;
        }
        if (infobase == null)
        {
            return false;
        }
        // Compares target with the info's database using ==.
        if (infobase.database == target)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检查是不是矩形的
    /// </summary>
    /// <returns></returns>
    public bool CheckIsRect()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckIsRect();
    }
    /// <summary>
    /// 不是一个有父子关系的区域
    /// </summary>
    /// <returns></returns>
    public bool CheckNotHaveChild()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckNotHaveChild();
    }
    /// <summary>
    /// 检查UV是正常的
    /// </summary>
    /// <returns></returns>
    public bool CheckDefaultUV()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckDefaultUV();
    }
    /// <summary>
    /// 检查UV是正常的
    /// </summary>
    /// <returns></returns>
    public static bool CheckDefaultUV<T>(List<T> target) where T : SpellPlateAreaMng
    {
        // Null entries are skipped. The result is true for an empty list and false at the first
        // area whose UV is not default.
        if (target == null)
        {
            return false;
        }

        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null)
            {
                continue;
            }
            if (!target[i].CheckDefaultUV())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 检查是否具有定制的材质数据
    /// </summary>
    /// <returns></returns>
    public bool CheckHaveCustomLight()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckHaveCustomLight();
    }
    /// <summary>
    /// 检查是否包含门锁模型
    /// </summary>
    /// <returns></returns>
    public bool CheckHaveLockModel()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckHaveLockModel();
    }
    /// <summary>
    /// 检查是否被缩放过
    /// </summary>
    /// <returns></returns>
    public bool CheckIsZoom()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckIsZoom();
    }



    /// <summary>
    /// The conversions delegate to infobase without a null check, so SetData must come first.
    /// </summary>
    public virtual Vector2 Vector3ToVector2(Vector3 target)
    {
        return infobase.Vector3ToVector2(target);
    }
    public List<Vector2> Vector3ToVector2(List<Vector3> target)
    {
        return infobase.Vector3ToVector2(target);
    }
    public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target)
    {
        return infobase.Vector3ToVector2(target);
    }


    public virtual Vector3 Vector2ToVector3(Vector2 target)
    {
        return infobase.Vector2ToVector3(target);
    }
    public List<Vector3> Vector2ToVector3(List<Vector2> target)
    {
        return infobase.Vector2ToVector3(target);
    }
    public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target)
    {
        return infobase.Vector2ToVector3(target);
    }

    /// <summary>
    /// 设置材质ID
    /// </summary>
    /// <param name="tid"></param>
    /// <returns></returns>
    public override bool SetTextureID(long tid)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetTextureID(tid);
    }
    /// <summary>
    /// 批量设置材质ID
    /// </summary>
    /// <param name="target"></param>
    /// <param name="tid"></param>
    /// <returns></returns>
    public static bool SetTextureID<T>(List<T> target, long tid) where T : SpellPlateAreaMng
    {
        // Calls every non-null entry without stopping early and returns true if any of them
        // changed.
        if (target == null)
        {
            return false;
        }
        bool is_ch = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null)
            {
                continue;
            }
            if (target[i].SetTextureID(tid))
            {
                is_ch = true;
            }
        }
        return is_ch;
    }
    /// <summary>
    /// 设置材质球
    /// </summary>
    /// <param name="mat_name"></param>
    /// <returns></returns>
    public override bool SetMaterialName(string mat_name)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetMaterialName(mat_name);
    }
    /// <summary>
    /// 批量设置材质球
    /// </summary>
    /// <param name="target"></param>
    /// <param name="mat_name"></param>
    /// <returns></returns>
    public static bool SetMaterialName<T>(List<T> target, string mat_name) where T : SpellPlateAreaMng
    {
        if (target == null)
        {
            return false;
        }
        bool is_ch = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null)
            {
                continue;
            }
            if (target[i].SetMaterialName(mat_name))
            {
                is_ch = true;
            }
        }
        return is_ch;
    }
    /// <summary>
    /// 区域数据菱形旋转45°
    /// </summary>
    /// <returns></returns>
    public override bool RotateUV45()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.RotateUV45();
    }
    /// <summary>
    /// 批量让UV旋转45°
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static bool RotateUV45<T>(List<T> target) where T : SpellPlateAreaMng
    {
        if (target == null)
        {
            return false;
        }
        bool is_ch = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null)
            {
                continue;
            }
            if (target[i].RotateUV45())
            {
                is_ch = true;
            }
        }
        return is_ch;
    }

    /// <summary>
    /// 让UV按照长宽的尺寸比例铺满当前区域的父类
    /// </summary>
    /// <returns></returns>
    public bool ChangeFillUV()
    {
        if (infobase == null)
        {
            return false;
        }
        // Fills using only this area's own bounds, with its length and width as the tile size.
        return infobase.ChangeFillUV(length, width);
    }
    /// <summary>
    /// 批量让UV按照长宽的尺寸比例铺满当前区域的父类
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static bool ChangeFillUV<T>(List<T> target) where T : SpellPlateAreaMng
    {
        if (target == null)
        {
            return false;
        }
        // First pass: the combined bounds of all areas. For example, x 0–600 and x 600–1200 give
        // 0–1200, so the second pass tiles one shared box across every area. Without valid entries
        // the bounds keep their extreme values, but no calls are made.
        float minx = float.MaxValue;
        float maxx = float.MinValue;
        float miny = float.MaxValue;
        float maxy = float.MinValue;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null)
            {
                continue;
            }
            SpellPlateAreaInfo temp = target[i].infobase;
            if (temp == null)
            {
                continue;
            }
            if (temp.zoom_jgg_minx < minx)
            {
                minx = temp.zoom_jgg_minx;
            }
            if (temp.zoom_jgg_maxx > maxx)
            {
                maxx = temp.zoom_jgg_maxx;
            }
            if (temp.zoom_jgg_miny < miny)
            {
                miny = temp.zoom_jgg_miny;
            }
            if (temp.zoom_jgg_maxy > maxy)
            {
                maxy = temp.zoom_jgg_maxy;
            }
        }
        bool is_ch = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null)
            {
                continue;
            }
            SpellPlateAreaInfo temp = target[i].infobase;
            if (temp == null)
            {
                continue;
            }
            if (temp.ChangeFillUV(minx, maxx, miny, maxy, target[i].length, target[i].width))
            {
                is_ch = true;
            }
        }
        return is_ch;
    }
    /// <summary>
    /// 设置UV为不铺满状态
    /// </summary>
    /// <returns></returns>
    public bool ChangeUnFillUV()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.ChangeUnFillUV();
    }
    /// <summary>
    /// 批量设置UV为不铺满状态
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static bool ChangeUnFillUV<T>(List<T> target) where T : SpellPlateAreaMng
    {
        if (target == null)
        {
            return false;
        }
        bool is_ch = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null)
            {
                continue;
            }
            SpellPlateAreaInfo temp = target[i].infobase;
            if (temp == null)
            {
                continue;
            }
            if (temp.ChangeUnFillUV())
            {
                is_ch = true;
            }
        }
        return is_ch;
    }

    /// <summary>
    /// 设置UV的旋转角度
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public override bool SetRoatate(float v)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetRoatate(v);
    }
    /// <summary>
    /// 设置UV偏移值
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public override bool SetStartU(float v)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetStartU(v);
    }
    /// <summary>
    /// 设置UV偏移值
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public override bool SetStartV(float v)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetStartV(v);
    }
    /// <summary>
    /// 设置UV的缩放比例
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public override bool SetZoomU(float v)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetZoomU(v);
    }
    /// <summary>
    /// 设置UV的缩放比例
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public override bool SetZoomV(float v)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetZoomV(v);
    }
    /// <summary>
    /// 设置光源的颜色
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public override bool SetCustomLightColor(Color c)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetCustomLightColor(c);
    }
    /// <summary>
    /// 设置光源的强度
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public override bool SetCustomLightIntensity(int i)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetCustomLightIntensity(i);
    }
    /// <summary>
    /// 设置光源的辐射范围
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public override bool SetCustomLightRange(int i)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetCustomLightRange(i);
    }
    /// <summary>
    /// 关灯
    /// </summary>
    /// <returns></returns>
    public override bool SetCloseLight()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetCloseLight();
    }
    /// <summary>
    /// 开灯
    /// </summary>
    /// <returns></returns>
    public override bool SetOpenLight()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetOpenLight();
    }
    /// <summary>
    /// 设置前方偏置距离
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public bool SetPlateOffsetForward(int v)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetPlateOffsetForward(v);
    }
    /// <summary>
    /// 设置后方偏置距离
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public bool SetPlateOffsetBack(int v)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetPlateOffsetBack(v);
    }

    /// <summary>
    /// 设置是否需要填充
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public bool SetFillType(CSpellPlateAreaFillType t)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetFillType(t);
    }
    /// <summary>
    /// 设置铺装方式类型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool SetFillWayType(long id)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetFillWayType(id);
    }
    /// <summary>
    /// 批量设置铺装方式类型
    /// </summary>
    /// <param name="target"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool SetFillWayType<T>(List<T> target, long id) where T : SpellPlateAreaMng
    {
        if (target == null)
        {
            return false;
        }
        bool is_ch = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null)
            {
                continue;
            }
            if (target[i] == null)
            {
                continue;
            }
            if (target[i].SetFillWayType(id))
            {
                is_ch = true;
            }
        }
        return is_ch;
    }
    /// <summary>
    /// 设置铺装方式参数
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public bool SetFillWayParString(string str)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetFillWayParString(str);
    }
    /// <summary>
    /// 设置铺装方式的旋转角度
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    public bool SetFillWayRotate(int r)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetFillWayRotate(r);
    }
    /// <summary>
    /// 设置铺装长边方向是否是公板的长边方向
    /// </summary>
    /// <returns></returns>
    public bool SetFillWayUsePingBan()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetFillWayUsePingBan();
    }
    /// <summary>
    /// 设置铺装方式数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="v"></param>
    /// <returns></returns>
    public bool SetSpellPlateAreaWayParameter(string key, int v)
    {
        // Needs a profile built by an earlier mesh pass. The updated parameters are stored back as
        // a string, and the mesh is not rebuilt here.
        if (profile == null)
        {
            return false;
        }
        if (!profile.SetParameter(key, v))
        {
            return false;
        }
        var last_par = profile.GetParameterString();
        return SetFillWayParString(last_par);
    }

    /// <summary>
    /// 设置属性限制的类型
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public bool SetSpellPlateAreaAttributeType(SpellPlateAreaAttributeType t)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetSpellPlateAreaAttributeType(t);
    }

    public bool SetSpellPlateAreaAttributeString(string par)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetSpellPlateAreaAttributeString(par);
    }
    /// <summary>
    /// 设置门锁模型
    /// </summary>
    /// <param name="coms"></param>
    /// <returns></returns>
    public bool SetSpellPlateAreaAttributeDoorLockModel(ModelClass.ComponentModel coms)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetSpellPlateAreaAttributeDoorLockModel(coms);
    }
    public bool SetSpellPlateAreaAttributeDoorLockAnchorType(Data.SpellPlate.DoorLockAnchor t)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetSpellPlateAreaAttributeDoorLockAnchorType(t);
    }

    public bool SetSpellPlateAreaAttributeDoorLockDpos(Vector2 dpos)
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.SetSpellPlateAreaAttributeDoorLockDpos(dpos);
    }
    /// <summary>
    /// 设置小唛头的位置
    /// </summary>
    /// <param name="lastdpos"></param>
    /// <returns></returns>
    public bool SetSpellPlateAreaAttributeDoorLockDposByLastPos(Vector2 lastdpos)
    {
        // Clamps the target point into the template's bounding box.
        if(lastdpos.x<GetTemplateMinX())
        {
            lastdpos.x = GetTemplateMinX();
        }
        if (lastdpos.x > GetTemplateMaxX())
        {
            lastdpos.x = GetTemplateMaxX();
        }
        if (lastdpos.y < GetTemplateMinY())
        {
            lastdpos.y = GetTemplateMinY();
        }
        if (lastdpos.y > GetTemplateMaxY())
        {
            lastdpos.y = GetTemplateMaxY();
        }

        Vector2 anchor = Vector2.zero;
        Vector2 dir_x = Vector2.left;
        Vector2 dir_y = Vector2.up;
        // Fails only when the area has no door attribute; otherwise the anchor and the lock's axes
        // are filled in.
        if (!FindDoorLockPos(ref anchor, ref dir_x, ref dir_y))
        {
            return false;
        }

        // The axes are rounded to integers, so only axis-aligned unit directions are handled.
        // Other directions keep the raw move component.
        int dir_x_x = Mathf.RoundToInt(dir_x.x);
        int dir_x_y = Mathf.RoundToInt(dir_x.y);
        int dir_y_x = Mathf.RoundToInt(dir_y.x);
        int dir_y_y = Mathf.RoundToInt(dir_y.y);

        // Expresses the move from the anchor in the lock's axes. For example, anchor (100,50),
        // target (130,80), dir_x (−1,0) and dir_y (0,1) give (−30,30).
        Vector2 move = lastdpos - anchor;
        float new_x = move.x; float new_y = move.y;
        if (dir_x_x == 1 && dir_x_y == 0)
        {
            new_x = move.x;
        }
        else if(dir_x_x ==-1 && dir_x_y == 0)
        {
            new_x = -move.x;
        }
        else if (dir_x_x == 0 && dir_x_y == 1)
        {
            new_x = move.y;
        }
        else if (dir_x_x == 0 && dir_x_y == -1)
        {
            new_x = -move.y;
        }

        if (dir_y_x == 1 && dir_y_y == 0)
        {
            new_y = move.x;
        }
        else if (dir_y_x == -1 && dir_y_y == 0)
        {
            new_y = -move.x;
        }
        else if (dir_y_x == 0 && dir_y_y == 1)
        {
            new_y = move.y;
        }
        else if (dir_y_x == 0 && dir_y_y == -1)
        {
            new_y = -move.y;
        }

        return SetSpellPlateAreaAttributeDoorLockDpos(new Vector2(new_x, new_y));
    }
    /// <summary>
    /// 设置属性限制的参数
    /// </summary>
    /// <param name="key"></param>
    /// <param name="v"></param>
    /// <returns></returns>
    public bool SetSpellPlateAreaAttributeParameter(string key, int v)
    {
        // Parses the attribute, changes one parameter and stores the re-serialized string. It
        // returns false if either step fails.
        SpellPlateAreaAttributeBase att = SpellPlateAreaAttributeBase.Get(GetSpellPlateAreaAttributeType(), GetSpellPlateAreaAttributeString());
        if (att == null)
        {
            return false;
        }
        if (!att.SetParameter(key, v))
        {
            return false;
        }
        var last_attpar = att.GetParameterString();
        return SetSpellPlateAreaAttributeString(last_attpar);
    }


    /// <summary>
    /// 设置门的打开方式
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public bool SetSpellOpenDoorFunType(SpellOpenDoorFunTypeTemp t)
    {
        // Same parse–change–store round trip, limited to door attributes.
        var door = SpellPlateAreaAttributeBase.Get(
            GetSpellPlateAreaAttributeType(), GetSpellPlateAreaAttributeString())
            as SpellPlateAreaAttributeDoor;
        if (door == null)
        {
            return false;
        }
        if (!door.SetSpellOpenDoorFunType(t))
        {
            return false;
        }
        var str = door.GetParameterString();
        return SetSpellPlateAreaAttributeString(str);
    }
    /// <summary>
    /// 设置门的打开状态
    /// </summary>
    /// <param name="b"></param>
    /// <returns></returns>
    public bool SetSpellDoorOpenState(bool b)
    {
        var door = SpellPlateAreaAttributeBase.Get(
            GetSpellPlateAreaAttributeType(), GetSpellPlateAreaAttributeString())
            as SpellPlateAreaAttributeDoor;
        if (door == null)
        {
            return false;
        }
        if (!door.SetSpellDoorOpenState(b))
        {
            return false;
        }
        var str = door.GetParameterString();
        return SetSpellPlateAreaAttributeString(str);
    }
    /// <summary>
    /// 设置门的打开状态反向
    /// </summary>
    public void ChangeSpellDoorOpenState()
    {
        // Flips the stored open state and writes it back. The store result is ignored and no
        // animation is played.
        var door = SpellPlateAreaAttributeBase.Get(
            GetSpellPlateAreaAttributeType(), GetSpellPlateAreaAttributeString())
            as SpellPlateAreaAttributeDoor;
        if (door == null)
        {
            return;
        }
        door.ChangeSpellDoorOpenState();
        var str = door.GetParameterString();
        SetSpellPlateAreaAttributeString(str);
    }

    public virtual void TongKuan(SpellPlateAreaMng m)
    {
        // Does nothing unless both this area and m have info; otherwise it forwards m's info to
        // infobase.TongKuan.
        if(m==null||m.infobase==null)
        {
            return;
        }
        if (infobase == null)
        {
            return;
        }
        infobase.TongKuan(m.infobase);
    }

    /// <summary>
    /// 移动区域
    /// </summary>
    /// <param name="dpos"></param>
    public void Move(Vector2 dpos)
    {
        if (infobase == null)
        {
            return;
        }
        // Moves only the stored info; the mesh is not rebuilt here.
        infobase.Move(dpos);
    }

    /// <summary>
    /// 光源的初始化
    /// </summary>
    protected override void Not_UNITY_WEBGL_InitRenderCustomLight()
    {
        // Takes colour and intensity from the stored custom light. Nothing happens when there is
        // no light or no info.
        var light = GetCustomLight();
        if (light != null)
        {
            if (infobase == null)
            {
                return;
            }
            var color = CommFun.CommColor.StringToColor(light.color);
            var intensity = light.intensity;
            Not_UNITY_WEBGL_InitRenderCustomLight(color, intensity);
        }
    }

    #region 动画
    /// <summary>
    /// 门的位置动画组件
    /// </summary>
    private DG.Tweening.Tweener playopendoor_tweener;
    /// <summary>
    /// Holds the running door tween so a new playback can end it first; the completion callback
    /// clears it.
    /// </summary>
    public void SetPlayOpenDoorTweener(DG.Tweening.Tweener playopendoor_tweener)
    {
        this.playopendoor_tweener = playopendoor_tweener;
    }
    /// <summary>
    /// 播放门的开关状态
    /// </summary>
    /// <param name="end_open">门的期望状态</param>
    /// <param name="OnComplete">动作结束事件</param>
    /// <param name="OnUpdate">每帧事件</param>
    /// <param name="time">动作时间</param>
    private void PlayOpenDoor(bool end_open,System.Action OnComplete, System.Action OnUpdate, float time = 1.0f)
    {
        // Without info or a door attribute the completion callback fires at once, so callers
        // waiting on it still proceed.
        if (infobase == null)
        {
            OnComplete?.Invoke();
            return;
        }

        var door = SpellPlateAreaAttributeBase.Get(
            GetSpellPlateAreaAttributeType(), GetSpellPlateAreaAttributeString())
            as SpellPlateAreaAttributeDoor;
        if (door == null)
        {
            OnComplete?.Invoke();
            return;
        }

        if (playopendoor_tweener != null)
        {
            // Kill(true) completes the previous tween before it is discarded, so the new animation
            // starts from that tween's end state.
            playopendoor_tweener.Kill(true);
        }

        // Bounds are scaled by 1/1000, the same scale used for the door lock's local position.
        var minx = infobase.zoom_jgg_minx / 1000;
        var maxx = infobase.zoom_jgg_maxx / 1000;
        var miny = infobase.zoom_jgg_miny / 1000;
        var maxy = infobase.zoom_jgg_maxy / 1000;
        var xlength = maxx - minx;
        var ylength = maxy - miny;

        // 清除你自己对世界坐标的干扰
        transform.localEulerAngles = Vector3.zero;
        transform.localPosition = Vector3.zero;

        var alongx = transform.right;
        var alongy = transform.up;

        // The four corners in world space are (min,min), (min,max), (max,max) and (max,min),
        // walking around the door's rectangle.
        var posxy = transform.position + alongx * minx + alongy * miny;
        var posx = posxy + alongy * ylength;
        var posxy2 = posx + alongx * xlength;
        var posy = posxy2 - alongy * ylength;

        door.PlayOpenDoor(this, posxy, posx, posxy2, posy,
            GetMinOffset() / 1000 , GetMaxOffset() / 1000 ,
            () =>
        {
            // Clears the stored tween before the caller's completion runs, so a follow-up playback
            // inside it finds none to kill.
            SetPlayOpenDoorTweener(null);
            OnComplete?.Invoke();
        }
            , OnUpdate, end_open, time);
    }

    private void PlayOpenDoorBackPlay(bool open_state, System.Action OnComplete, System.Action OnUpdate, float time = 1.0f)
    {
        // Plays toward open_state in half the time, then back to the opposite state in the other
        // half. For example, a time of 1 gives 0.5 + 0.5. OnUpdate runs in both halves.
        PlayOpenDoor(open_state, ()=> {
            PlayOpenDoor(!open_state, OnComplete, OnUpdate, time * 0.5f);
            },OnUpdate, time*0.5f);
    }

    /// <summary>
    /// 播放门的开关状态
    /// </summary>
    /// <param name="OnComplete">动作结束事件</param>
    /// <param name="OnUpdate">每帧事件</param>
    /// <param name="time">动作时间</param>
    public void PlayOpenDoor(System.Action OnComplete, System.Action OnUpdate, float time = 1.0f)
    {
        // Animates toward the stored open state without changing it.
        var open_state = GetSpellDoorOpenState();
        PlayOpenDoor(open_state, OnComplete, OnUpdate, time);
    }
    public void PlayOpenDoorBackPlay(System.Action OnComplete, System.Action OnUpdate,float time = 1.0f)
    {
        var open_state = GetSpellDoorOpenState();
        // Passing the inverse makes the door swing away from its stored state and then return to
        // it.
        PlayOpenDoorBackPlay(!open_state, OnComplete, OnUpdate, time);
    }
    /// <summary>
    /// 关上门
    /// </summary>
    public void CloseDoor()
    {
        // Zero duration snaps the door shut at once; the stored open state is not changed.
        PlayOpenDoor(false, null, null,0f);
    }
    /// <summary>
    /// 打开门
    /// </summary>
    public void OpenDoor()
    {
        PlayOpenDoor(true, null, null, 0f);
    }
    #endregion


    #region 门锁
    /// <summary>
    /// 门锁
    /// </summary>
    private ModelGroupCtl m_door_lock;
    /// <summary>
    /// 初始化门锁
    /// </summary>
    /// <param name="callback"></param>
    public void InitDoorLock(System.Action callback)
    {
        // Removes any previous lock model first, so re-running does not leave duplicates. Every
        // failure path still invokes the callback, so InitMesh's chain continues.
        DestroyDoorLockModel();

        var sppatt = GetSpellPlateAreaAttributeType();
        var sppattpar = GetSpellPlateAreaAttributeString();
        var att = SpellPlateAreaAttributeBase.Get(sppatt, sppattpar);
        var door = att as SpellPlateAreaAttributeDoor;
        if (door == null)
        {
            callback?.Invoke();
            return;
        }
        if (infobase == null)
        {
            callback?.Invoke();
            return;
        }
        var com = GetSpellPlateAreaAttributeDoorLockModel();
        if (com == null)
        {
            callback?.Invoke();
            return;
        }
        var mid = -1L;
        // The component id must parse as a long, or no model is created.
        if (!long.TryParse(com.componentID, out mid))
        {
            callback?.Invoke();
            return;
        }
        BelraDor.BasicComponent bk = SceneInterfaceFunHelper.GetBasicComponent(mid);
        if (bk == null)
        {
            callback?.Invoke();
            return;
        }

        // The model is created under this transform. On success its component data is
        // re-serialized and stored back on the info before the model is positioned. The callback
        // runs even when no object arrives.
        SceneInterfaceFunHelper.CreateModelDW(bk, (_obj) =>
        {
            if (_obj != null)
            {
                m_door_lock = _obj.GetComponent<ModelGroupCtl>();
                com = ModelConvertJson.ConvertComponent(m_door_lock, true);
                SetSpellPlateAreaAttributeDoorLockModel(com);
                InitDoorLockModelPos(door);

                Debug.Log("门锁创建完成！");
            }
            callback?.Invoke();

        }, transform);
    }
    /// <summary>
    /// Reads infobase without a null check once a lock model exists.
    /// </summary>
    public void InitDoorLockModelPos(SpellPlateAreaAttributeDoor door=null)
    {
        if (m_door_lock == null)
        {
            return;
        }
        if(door ==null)
        {
            door = SpellPlateAreaAttributeBase.Get(GetSpellPlateAreaAttributeType(), GetSpellPlateAreaAttributeString())
                as SpellPlateAreaAttributeDoor;
            if (door == null)
            {
                return;
            }
        }
        var minx = infobase.zoom_jgg_minx;
        var maxx = infobase.zoom_jgg_maxx;
        var miny = infobase.zoom_jgg_miny;
        var maxy = infobase.zoom_jgg_maxy;

        float minoffset = GetMinOffset();
        float maxoffset = GetMaxOffset();
        var dpos = GetSpellPlateAreaAttributeDoorLockDpos();
        var type = GetSpellPlateAreaAttributeDoorLockAnchorType();

        bool flipx = false;
        bool flipy = false;
        Vector2 start = Vector2.zero;
        Vector2 lastdpos = Vector2.zero;
        door.FindDoorLookPos(type,
            minx, maxx, miny, maxy,
            dpos, ref flipx, ref flipy, ref start, ref lastdpos);

        // The lock sits at the anchor plus the stored offset, moved along forward to the middle of
        // the thickness span. For example, offsets −7 and 7 give 0, and −2 and 30 give 14.
        Vector2 startdpos = start + lastdpos;
        Vector3 startdpos3 = Vector2ToVector3(startdpos);
        int thickness2 = Mathf.RoundToInt(maxoffset - minoffset);
        startdpos3 += GetForward() * (minoffset + maxoffset) * 0.5f;

        m_door_lock.transform.localPosition = startdpos3 / 1000;
        // A flip is applied as a negative scale on x or y.
        m_door_lock.transform.localScale = new Vector3(flipx ? -1 : 1, flipy ? -1 : 1, 1);

        // The rounded thickness span is passed to the model so it matches the slab or profile
        // depth.
        m_door_lock.SetThick(thickness2, true);
    }

    /// <summary>
    /// 销毁门锁
    /// </summary>
    private void DestroyDoorLockModel()
    {
        if (m_door_lock == null)
        {
            return;
        }
        // Destroys the whole game object and drops the reference so the next init starts with no
        // lock.
        GameObject.Destroy(m_door_lock.gameObject);
        m_door_lock = null;
    }
    #endregion
}
