/*
 * Manages one board area. It creates child managers for the area's cli entries, front and back
 * planes, surrounding path mesh and outline mesh, and passes the create, data-init and InitMng
 * stages down to them. It also works out the area's final outer and hole rings and triangulates
 * them. InitMngTriangles reads the pol_cli lists of this area and of the child areas reported by
 * the parent MngBoard, and InitDataLastPolChamferCli fills those lists, so they should be built
 * before InitMng runs. When the board leaves room for a chamfer of at least 0.3, each final ring
 * is cached twice, once beveled by Cut and once offset by HelperCli, and the triangulation uses
 * the offset rings. The Ctrl methods edit the area's DataBoardAreaSingle and ask the parent
 * MngBoard to delete or add whole areas where needed.
 */
using System.Collections.Generic;
using Custom.Data.Board;
using UnityEngine;
using Custom.Helper;
namespace Custom.Mng.Board
{
    public class MngBoardAreaSingle : MngDataBase
    {
        protected override void RecursionCreateMng()
        {
            base.RecursionCreateMng();
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            // Without area data no child manager is created, so every child field stays null for
            // the later stages.
            if (data == null) return;
            // One cli manager is built per data.cli entry, and the data list is passed by ref
            // together with the manager list.
            MngBase.InitCreateDeleteDataMngByData<MngBoardAreaSingeCli, DataBoardAreaSingeCli>(this, ref cli, ref data.cli);
            MngBase.InitCreateMng<MngBoardAreaForwardPlane>(this, ref forward_plane);
            MngBase.InitCreateMng<MngBoardAreaBackPlane>(this, ref back_plane);
            MngBase.InitCreateMng<MngMeshDataBoardPathAround>(this, ref around);
            MngBase.InitCreateMng<MngBoardOutLineMesh>(this, ref outline);

            // Recursion starts only after all children exist, so a child's own creation pass
            // already sees its siblings assigned.
            MngBase.RecursionCreateMng(forward_plane);
            MngBase.RecursionCreateMng(back_plane);
            MngBase.RecursionCreateMng(around);
            MngBase.RecursionCreateMng(cli);
        }

        //recursion
        public override void InitDataSelf()
        {
            base.InitDataSelf();
            // Each stage visits the children in the same order: cli first, then the front plane,
            // back plane and around mesh.
            MngBase.InitDataSelf(cli);
            MngBase.InitDataSelf(forward_plane);
            MngBase.InitDataSelf(back_plane);
            MngBase.InitDataSelf(around);

        }

        public override void InitDataLast()
        {
            base.InitDataLast();
            MngBase.InitDataLast(cli);
            MngBase.InitDataLast(forward_plane);
            MngBase.InitDataLast(back_plane);
            MngBase.InitDataLast(around);
        }

        private MngBoardAreaForwardPlane forward_plane = null;
        private MngBoardAreaBackPlane back_plane = null;
        private MngMeshDataBoardPathAround around = null;
        /// <summary>
        /// Per-cli managers; InitDataLastPolChamferCli lets each one reshape the chamfer polygon in
        /// turn.
        /// </summary>
        private List<MngBoardAreaSingeCli> cli = null;
        private MngBoardOutLineMesh outline = null;
        /// <summary>
        /// Area this one belongs to, set from outside through SetBelongArea.
        /// </summary>
        protected MngBoardAreaSingle belong_are = null;
        protected List<Vector2> pol_no_chamfer_mm = null;
        protected List<Vector2> pol_chamfer_mm = null;
        /// <summary>
        /// Outer and hole rings after every cli has been applied to pol_chamfer_mm; other areas
        /// read these through the getters.
        /// </summary>
        protected List<List<Vector2>> pol_cli_outs_mm = null;
        protected List<List<Vector2>> pol_cli_holes_mm = null;
        /// <summary>
        /// Final rings after child areas and own holes are removed; these feed the cut and offset
        /// caches and the triangulation.
        /// </summary>
        protected List<List<Vector2>> last_outvs_mm = null;
        protected List<List<Vector2>> last_holesvs_mm = null;
        /// <summary>
        /// List&lt;Vector2&gt; does not override equality, so these caches are keyed by ring
        /// instance, not by coordinates, and a ring is computed once per instance.
        /// </summary>
        protected Dictionary<List<Vector2>, List<Vector2>> dic_cut = null;
        protected Dictionary<List<Vector2>, List<List<Vector2>>> dic_offset = null;



        protected void InitDataLastPolChamferCli()
        {
            // The lists are cleared rather than replaced, so any reference already returned by the
            // getters sees the new content.
            if (pol_cli_outs_mm == null)
            {
                pol_cli_outs_mm = new List<List<Vector2>>();
            }
            else
            {
                pol_cli_outs_mm.Clear();
            }
            if (pol_cli_holes_mm == null)
            {
                pol_cli_holes_mm = new List<List<Vector2>>();
            }
            else
            {
                pol_cli_holes_mm.Clear();
            }
            // Without cli managers the result is one outer ring, a copy of the chamfer polygon,
            // and no holes.
            if (this.cli == null || this.cli.Count == 0)
            {
                List<Vector2> cli_vs = new List<Vector2>();
                cli_vs.AddRange(this.pol_chamfer_mm);
                pol_cli_outs_mm.Add(cli_vs);
                return;
            }

            List<List<Vector2>> cli_vs_all = new List<List<Vector2>>();
            // The chamfer polygon is the first ring; each cli may add or change rings through the
            // shared ref list before outs and holes are separated.
            cli_vs_all.Add(pol_chamfer_mm);
            for (int i = 0; i < this.cli.Count; i++) {
                MngBoardAreaSingeCli single_cli = this.cli[i];
                if (single_cli == null)
                {
                    continue;
                }
                single_cli.InitCliPol(ref cli_vs_all);
            }
            // Splits the mixed ring list into outer rings and hole rings, filling the two reused
            // lists.
            HelperGeo.GetOutAndHole(cli_vs_all, ref pol_cli_outs_mm, ref pol_cli_holes_mm);
        }
        public override void InitMng()
        {
            base.InitMng();
            // Triangles are computed before the children's InitMng, so points_mm and triangles are
            // filled by the time those calls run.
            InitMngTriangles();
            MngBase.InitMng(forward_plane);
            MngBase.InitMng(back_plane);
            MngBase.InitMng(around);
            MngBase.InitMng(outline);
        }

        //mng
        private List<Vector2> points_mm = null;
        private List<int> triangles = null;

        private void InitMngTriangles()
        {

            List<List<Vector2>> brother_cli_vs = null;
            // Child areas come from the parent MngBoard; without a board, or with no children,
            // brother_cli_vs stays null when it is passed to the union.
            MngBoard pmb = FindMngByParents<MngBoard>();
            if (pmb != null)
            {
                List<MngBoardAreaSingle> child_areas = pmb.FindChildAreas(this);
                if (child_areas != null && child_areas.Count > 0)
                {
                    brother_cli_vs = new List<List<Vector2>>();
                    for (int i = 0; i < child_areas.Count; i++)
                    {
                        MngBoardAreaSingle mbas = child_areas[i];
                        if (mbas == null)
                        {
                            continue;
                        }
                        List<List<Vector2>> pols = mbas.GetPolygonChamferLastCliOutsMM();
                        if (pols != null)
                        {
                            brother_cli_vs.AddRange(pols);
                        }
                    }
                }
            }
            // Even-odd union merges overlapping child outlines into one region before it is taken
            // away from this area.
            brother_cli_vs = HelperCli.UnionEvenOdd(brother_cli_vs);

            List<List<Vector2>> all_hole_vs = this.pol_cli_holes_mm;
            // Own holes join the child region, and the even-odd difference between that region and
            // this area's cli outer rings gives the material that is left.
            List<List<Vector2>> outs = HelperCli.DifferenceEvenOdd(HelperCli.UnionEvenOdd(brother_cli_vs, all_hole_vs), this.pol_cli_outs_mm);

            // Reused lists again, so holders of GetLastOutsMM and GetLastHolesMM stay current.
            if (last_outvs_mm == null)
            {
                last_outvs_mm = new List<List<Vector2>>();
            }
            else
            {
                last_outvs_mm.Clear();
            }
            if (last_holesvs_mm == null)
            {
                last_holesvs_mm = new List<List<Vector2>>();
            }
            else
            {
                last_holesvs_mm.Clear();
            }
            HelperGeo.GetOutAndHole(outs, ref last_outvs_mm, ref last_holesvs_mm);

            // FindCanMaxDaoBianMM returns either 0 or a value of at least 0.3, so this test
            // amounts to "a chamfer fits".
            float can_max_dao_bian_mm = FindCanMaxDaoBianMM();
            if (can_max_dao_bian_mm >= 0.3f)
            {
                if(dic_cut == null)
                {
                    dic_cut = new Dictionary<List<Vector2>, List<Vector2>>();
                }
                if (last_outvs_mm != null) {
                    for (int i = 0; i < last_outvs_mm.Count; i++)
                    {
                        List<Vector2> vs = last_outvs_mm[i];
                        if (vs == null)
                        {
                            continue;
                        }
                        // Rings already cached under the same instance are skipped, so ContainsKey
                        // prevents a duplicate-key exception from Add.
                        if (dic_cut.ContainsKey(vs))
                        {
                            continue;
                        }
                        // Cut returns null for rings under three points; that null is stored, and
                        // FindLastOutsCut and FindLastHolesCut drop such rings.
                        dic_cut.Add(vs, Cut(vs, can_max_dao_bian_mm));
                    }
                }
                if (last_holesvs_mm != null) {
                    for (int i = 0; i < last_holesvs_mm.Count; i++)
                    {
                        List<Vector2> vs = last_holesvs_mm[i];
                        if (vs == null)
                        {
                            continue;
                        }
                        if (dic_cut.ContainsKey(vs))
                        {
                            continue;
                        }
                        dic_cut.Add(vs, Cut(vs, can_max_dao_bian_mm));
                    }
                }
                if(dic_offset == null)
                {
                    dic_offset = new Dictionary<List<Vector2>, List<List<Vector2>>>();
                }
                if (last_outvs_mm != null) {
                    for (int i = 0; i < this.last_outvs_mm.Count; i++)
                    {
                        List<Vector2> vs = this.last_outvs_mm[i];
                        if (vs == null)
                        {
                            continue;
                        }
                        if (dic_offset.ContainsKey(vs))
                        {
                            continue;
                        }
                        // Outer rings are offset by the negative chamfer and holes by the positive
                        // one, e.g. with a chamfer of 2 the outs use -2 and the holes use +2, so
                        // the two kinds move in opposite directions.
                        List<List<Vector2>> off = HelperCli.Offset(new List<List<Vector2>>() { vs }, -can_max_dao_bian_mm);
                        dic_offset.Add(vs, off);
                    }
                }
                if (last_holesvs_mm != null) {
                    for (int i = 0; i < this.last_holesvs_mm.Count; i++)
                    {
                        List<Vector2> vs = this.last_holesvs_mm[i];
                        if (vs == null)
                        {
                            continue;
                        }
                        if (dic_offset.ContainsKey(vs))
                        {
                            continue;
                        }
                        List<List<Vector2>> off = HelperCli.Offset(new List<List<Vector2>>() { vs }, can_max_dao_bian_mm);
                        dic_offset.Add(vs, off);
                    }
                }

                // Triangle buffers are reset only on this branch; the other branch hands the
                // existing lists straight to the triangulator.
                if (points_mm == null)
                {
                    points_mm = new List<Vector2>();
                }
                else
                {
                    points_mm.Clear();
                }
                if (triangles == null)
                {
                    triangles = new List<int>();
                }
                else
                {
                    triangles.Clear();
                }
                // The offset pieces of all rings are gathered, each group is merged by even-odd
                // union, and the holes are removed to rebuild a consistent outline.
                List<List<Vector2>> offouts = FindLastOutsOffset();
                List<List<Vector2>> offholes = FindLastHolesOffset();
                offouts = HelperCli.UnionEvenOdd(offouts);
                offholes = HelperCli.UnionEvenOdd(offholes);
                List<List<Vector2>> chocut_vs = HelperCli.DifferenceEvenOdd(offholes, offouts);
                // These lists are emptied only so they can serve as output targets for the split
                // that follows.
                offouts.Clear();
                offholes.Clear();
                HelperGeo.GetOutAndHole(chocut_vs, ref offouts, ref offholes);
                // Triangulates the chamfered shape; points_mm receives the vertices and triangles
                // holds indices into points_mm.
                HelperP2T.GetTrianglesNew(offouts, offholes, ref points_mm, ref triangles, false);
            }
            else
            {
                // No chamfer fits, so the unoffset final rings are triangulated directly.
                HelperP2T.GetTrianglesNew(last_outvs_mm, last_holesvs_mm, ref points_mm, ref triangles, false);
            }
        }


        /// <summary>
        /// Bevels sharp corners: each vertex is replaced by two points placed offset along its two
        /// edges, which gives between pol.Count and 2 * pol.Count points.
        /// </summary>
        private static List<Vector2> Cut(List<Vector2> pol, float offset)
        {
            if(pol == null || pol.Count < 3)
            {
                return null;
            }
            List<Vector2> ret = new List<Vector2>();
            for (int i = 0; i < pol.Count; i++)
            {
                // Neighbour indices wrap around, e.g. with 4 points vertex 0 uses 3 as previous
                // and 1 as next.
                Vector2 pre = pol[((i - 1) + pol.Count) % pol.Count];
                Vector2 cur = pol[i];
                Vector2 nex = pol[(i + 1) % pol.Count];

                Vector2 pre_dir = (pre - cur).normalized;
                Vector2 nex_dir = (nex - cur).normalized;

                // Corners of 130 degrees or more are nearly straight and are kept as they are.
                if (Vector2.Angle(pre_dir, nex_dir) >= 130f)
                {
                    ret.Add(cur);
                    continue;
                }

                // A bevel needs offset room on both edges, so if either edge is shorter than twice
                // the offset the vertex is kept whole.
                float d = offset * 2.0f;
                if (Vector2.Distance(pre, cur) < d || Vector2.Distance(cur, nex) < d)
                {
                    ret.Add(cur);
                    continue;
                }

                // Example: corner (0,0) between (0,10) and (10,0) with offset 2 has an angle of 90
                // degrees and edges of 10, which is at least 4, so it becomes (0,2) then (2,0).
                ret.Add(cur + pre_dir * offset);
                ret.Add(cur + nex_dir * offset);

            }
            return ret;
        }

        /// <summary>
        /// Returns null without a parent MngBoard; otherwise the board decides which areas count as
        /// children of this one.
        /// </summary>
        public List<MngBoardAreaSingle> FindChildAreas()
        {
            MngBoard pmb = FindMngByParents<MngBoard>();
            if (pmb == null)
            {
                return null;
            }
            return pmb.FindChildAreas(this);
        }
        /// <summary>
        /// Largest chamfer the board thickness allows after the front and back cuts, or 0 when none
        /// fits.
        /// </summary>
        public float FindCanMaxDaoBianMM()
        {
            if (CheckIsHole())
            {
                // Hole areas never get a chamfer.
                return 0f;
            }
            MngBoard pmb = FindMngByParents<MngBoard>();
            if(pmb == null)
            {
                return 0f;
            }
            float thick_mm = pmb.GetThicknessMM();
            float forwrad_mm = GetOffsetCutForwardMM();
            float back_mm = GetOffsetCutBackMM();
            // Example: thickness 1, front cut 0.3 and back cut 0.2 give va 0.5, so the chamfer is
            // at most 0.25, which is below 0.3, and 0 is returned.
            float va = thick_mm - forwrad_mm - back_mm;
            if(va <= 0)
            {
                return 0f;
            }
            // Half of the remaining thickness, capped by the configured default chamfer.
            float chamfer = Mathf.Min(va / 2f, Custom.Const.Cfg.Borad.DEFAULT_CHAMFER_OFFSET_MM);
            if(chamfer < 0.3f)
            {
                return 0f;
            }
            return chamfer;
        }
        public List<Vector2> GetPolygonNoChamferMM()
        {
            return this.pol_no_chamfer_mm;
        }
        public List<Vector2> GetPolygonChamferMM()
        {
            return this.pol_chamfer_mm;
        }

        /// <summary>
        /// These getters return the live lists, which later init passes clear and refill in place.
        /// </summary>
        public List<List<Vector2>> GetPolygonChamferLastCliOutsMM()
        {
            return this.pol_cli_outs_mm;
        }

        public List<List<Vector2>> GetPolygonChamferLastCliHolesMM()
        {
            return this.pol_cli_holes_mm;
        }
        public MngBoardAreaSingle GetBelongArea()
        {
            return this.belong_are;
        }
        /// <summary>
        /// Falls back to e_fill when the area has no data.
        /// </summary>
        public CustomBoradAreaFillType GetOffsetFillType()
        {
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            if (data == null)
            {
                return CustomBoradAreaFillType.e_fill;
            }
            return data.GetOffsetFillType();
        }
        public List<DataBoardSingleParDescribe> GetBoardOffsetFillPars()
        {
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            if (data == null)
            {
                return null;
            }
            return data.GetOffsetFillPars();
        }
        /// <summary>
        /// The front cut is stored as a description and is evaluated against the board's parameter
        /// dictionary; it is 0 when the data or the board is missing.
        /// </summary>
        public float GetOffsetCutForwardMM()
        {
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            if (data == null)
            {
                return 0f;
            }
            DataBoardValueFloatDescribeGroup des = data.GetOffsetCutForwardDes();
            MngBoard pmb = FindMngByParents<MngBoard>();
            if (pmb == null)
            {
                return 0f;
            }
            Dictionary<string, float> dir_pars = pmb.GetDicPars();
            return HelperBoardAnchorNode.GetDescribeValue(des, dir_pars);
        }
        public float GetOffsetCutBackMM()
        {
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            if (data == null)
            {
                return 0f;
            }
            DataBoardValueFloatDescribeGroup des = data.GetOffsetCutBackDes();
            MngBoard pmb = FindMngByParents<MngBoard>();
            if (pmb == null)
            {
                return 0f;
            }
            Dictionary<string, float> dir_pars = pmb.GetDicPars();
            return HelperBoardAnchorNode.GetDescribeValue(des, dir_pars);
        }
        /// <summary>
        /// Filled only by InitMngTriangles; the values in triangles index into this list.
        /// </summary>
        public List<Vector2> GetTrianglesPointsMM()
        {
            return points_mm;
        }
        public List<int> GetTrianglesIndexs()
        {
            return triangles;
        }
        public List<List<Vector2>> GetLastOutsMM()
        {
            return this.last_outvs_mm;
        }
        public List<List<Vector2>> GetLastHolesMM()
        {
            return this.last_holesvs_mm;
        }
        /// <summary>
        /// Only rings that have a cached offset contribute, so when no chamfer fit, the result is
        /// empty.
        /// </summary>
        public List<List<Vector2>> FindLastOutsOffset()
        {
            List<List<Vector2>> outs = new List<List<Vector2>>();
            if(last_outvs_mm == null)
            {
                return outs;
            }
            for (int i = 0; i < last_outvs_mm.Count; i++)
            {
                List<Vector2> vs = last_outvs_mm[i];
                if (vs == null)
                {
                    continue;
                }
                // The lookup uses the same ring instances that InitMngTriangles stored, which is
                // what lets it find them.
                if (dic_offset == null || !dic_offset.ContainsKey(vs))
                {
                    continue;
                }
                List<List<Vector2>> off = dic_offset[vs];
                if (off == null)
                {
                    continue;
                }
                outs.AddRange(off);
            }
            return outs;
        }
        public List<List<Vector2>> FindLastHolesOffset()
        {
            List<List<Vector2>> holes = new List<List<Vector2>>();
            if (last_holesvs_mm == null)
            {
                return holes;
            }
            for (int i = 0; i < last_holesvs_mm.Count; i++)
            {
                List<Vector2> vs = last_holesvs_mm[i];
                if (vs == null)
                {
                    continue;
                }
                if (dic_offset == null || !dic_offset.ContainsKey(vs))
                {
                    continue;
                }
                List<List<Vector2>> off = dic_offset[vs];
                if (off == null)
                {
                    continue;
                }
                holes.AddRange(off);
            }
            return holes;
        }
        /// <summary>
        /// Unlike the offset lookup, a ring with no cached cut is returned unchanged, while a ring
        /// whose cut is null is dropped.
        /// </summary>
        public List<List<Vector2>> FindLastOutsCut()
        {
            List<List<Vector2>> outs = new List<List<Vector2>>();
            if (last_outvs_mm == null)
            {
                return outs;
            }
            for (int i = 0; i < last_outvs_mm.Count; i++)
            {
                List<Vector2> vs = last_outvs_mm[i];
                if (vs == null)
                {
                    continue;
                }
                if (dic_cut == null || !dic_cut.ContainsKey(vs))
                {
                    outs.Add(vs);
                    continue;
                }
                List<Vector2> cut = dic_cut[vs];
                if (cut == null)
                {
                    continue;
                }
                outs.Add(cut);
            }
            return outs;
        }
        public List<List<Vector2>> FindLastHolesCut()
        {
            List<List<Vector2>> holes = new List<List<Vector2>>();
            if (last_holesvs_mm == null)
            {
                return holes;
            }
            for (int i = 0; i < last_holesvs_mm.Count; i++)
            {
                List<Vector2> vs = last_holesvs_mm[i];
                if (vs == null)
                {
                    continue;
                }
                if (dic_cut == null || !dic_cut.ContainsKey(vs))
                {
                    holes.Add(vs);
                    continue;
                }
                List<Vector2> cut = dic_cut[vs];
                if (cut == null)
                {
                    continue;
                }
                holes.Add(cut);
            }
            return holes;
        }
        public void SetBelongArea(MngBoardAreaSingle belong_are)
        {
            this.belong_are = belong_are;
        }
        /// <summary>
        /// True only if every non-null cli outer ring of this area lies inside some outer ring of
        /// check_parent and inside none of its hole rings.
        /// </summary>
        public bool CheckAtIn(MngBoardAreaSingle check_parent)
        {
            if (check_parent == null)
            {
                return false;
            }
            List<List<Vector2>> check_p_out_vs_mm_s = check_parent.GetPolygonChamferLastCliOutsMM();
            List<List<Vector2>> check_p_hole_vs_mm_s = check_parent.GetPolygonChamferLastCliHolesMM();
            // An area without outer rings, on either side, is never inside.
            if (check_p_out_vs_mm_s == null || check_p_out_vs_mm_s.Count == 0)
            {
                return false;
            }

            List<List<Vector2>> check_cur_out_vs_mm_s = GetPolygonChamferLastCliOutsMM();
            List<List<Vector2>> check_cur_hole_vs_mm_s = GetPolygonChamferLastCliHolesMM();
            if (check_cur_out_vs_mm_s == null || check_cur_out_vs_mm_s.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < check_cur_out_vs_mm_s.Count; ++i)
            {
                List<Vector2> check_cur_out_vs_mm = check_cur_out_vs_mm_s[i];
                if (check_cur_out_vs_mm == null)
                {
                    continue;
                }
                bool is_in = false;
                for (int j = 0; j < check_p_out_vs_mm_s.Count; ++j)
                {
                    List<Vector2> check_p_out_vs_mm = check_p_out_vs_mm_s[j];
                    if (check_p_out_vs_mm == null)
                    {
                        continue;
                    }
                    if (HelperGeo.CheckPolygonInPolygon(check_p_out_vs_mm, check_cur_out_vs_mm))
                    {
                        is_in = true;
                        break;
                    }
                }
                if (!is_in)
                {
                    return false;
                }
            }

            // Second pass: landing inside a parent hole means the ring sits outside the parent's
            // material.
            for (int i = 0; i < check_cur_out_vs_mm_s.Count; ++i)
            {
                List<Vector2> check_cur_out_vs_mm = check_cur_out_vs_mm_s[i];
                if (check_cur_out_vs_mm == null)
                {
                    continue;
                }
                bool is_in = false;
                for (int j = 0; j < check_p_hole_vs_mm_s.Count; ++j)
                {
                    List<Vector2> check_p_hole_vs_mm = check_p_hole_vs_mm_s[j];
                    if (check_p_hole_vs_mm == null)
                    {
                        continue;
                    }
                    if (HelperGeo.CheckPolygonInPolygon(check_p_hole_vs_mm, check_cur_out_vs_mm))
                    {
                        is_in = true;
                        break;
                    }
                }
                if (is_in)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Both checks return false when the area has no data.
        /// </summary>
        public bool CheckIsHole()
        {
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            if (data == null) return false;
            return data.CheckIsHole();
        }
        public bool CheckHaveAreaCli()
        {
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            if (data == null) return false;
            return data.CheckHaveAreaCli();
        }

        /// <summary>
        /// The base area refuses move, copy and delete; subclasses opt in by overriding these.
        /// </summary>
        public virtual bool CheckCanMove()
        {
            return false;
        }
        public virtual bool CheckCanCopy()
        {
            return false;
        }
        public virtual bool CheckCanDelete()
        {
            return false;
        }
        /// <summary>
        /// Deletion goes through the board, which removes this area's data; it fails if
        /// CheckCanDelete is false or the board or data is missing.
        /// </summary>
        public bool CtrlDelete()
        {
            if (!CheckCanDelete())
            {
                return false;
            }
            MngBoard pmb = FindMngByParents<MngBoard>();
            if (pmb == null)
            {
                return false;
            }
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            if (data == null)
            {
                return false;
            }
            return pmb.CtrlDelete(data);
        }
        public bool CtrlSetOffsetCutType(CustomBoradAreaFillType t)
        {
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlSetOffsetCutType(t);
        }
        public bool CtrlSetOffsetCutPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlSetOffsetCutPars(k, v);
        }
        public bool CtrlSetOffsetCutForward(DataBoardValueFloatDescribeGroup o_f)
        {
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            if (data == null) 
            {
                return false;
            }
            return data.CtrlSetOffsetCutForward(o_f);
        }
        public bool CtrlSetOffsetCutBack(DataBoardValueFloatDescribeGroup o_b)
        {
            DataBoardAreaSingle data = GetDataRef<DataBoardAreaSingle>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlSetOffsetCutBack(o_b);
        }

        /// <summary>
        /// target 是this 的父
        /// </summary>
        public bool CtrlAddCli(CustomBoradAreaPolCliType t, MngBoardAreaSingle target)
        {
            // The root area can never be absorbed as a cli.
            if (target == null)
            {
                return false;
            }
            if(target is MngBoardAreaSingleRoot)
            {
                return false;
            }

            DataBoardAreaSingle par_data = target.GetDataRef<DataBoardAreaSingle>();
            if (par_data == null)
            {
                return false;
            }
            DataBoardAreaSingle cur_data = GetDataRef<DataBoardAreaSingle>();
            if(cur_data == null) {
                return false;
            } 
            // The data must accept the target before anything is removed from the board.
            if(!cur_data.CtrlAddCli(t, par_data))
            {
                return false;
            }
            MngBoard pmb = FindMngByParents<MngBoard>();
            if(pmb == null)
            {
                return false;
            }
            // Once absorbed into this area's cli, the target's data is deleted from the board as a
            // standalone area.
            pmb.CtrlDelete(par_data);

            return true;

        }
        /// <summary>
        /// Reverse of CtrlAddCli: the data hands back the area it released, which is added to the
        /// board again and returned, or null on any failure.
        /// </summary>
        public DataBoardAreaSingle CtrlRemoveCli()
        {    
            MngBoard pmb = FindMngByParents<MngBoard>();
            if(pmb == null)
            {
                return null;
            }
            DataBoardAreaSingle cur_data = GetDataRef<DataBoardAreaSingle>();
            if(cur_data == null)
            {
                return null;
            }
            DataBoardAreaSingle rm_par_data = cur_data.CtrlRemoveCli();
            if(rm_par_data == null)
            {
                return null;
            }
            
            pmb.CtrlAddAreaSingle(rm_par_data);
            return rm_par_data;

        }
        /// <summary>
        /// Base areas do not move and produce no copy; subclasses that allow it override these.
        /// </summary>
        public virtual void CtrlMoveMM(float data_dpos_x_mm, float data_dpos_y_mm)
        {

        }
        public virtual DataBoardAreaSingle Copy(float data_dpos_x_mm, float data_dpos_y_mm)
        {
            return null;
        }
    }
    
}
