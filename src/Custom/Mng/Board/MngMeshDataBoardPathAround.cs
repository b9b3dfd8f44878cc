/*
 * Builds the side mesh of a board area. Each loop of the area's cut outlines and holes gets a wall
 * built by HelperPathMesh. When the area's dao_bian_mm is at least 0.3, triangulated bands are
 * added at the top and bottom whose outer and inner points sit at different heights. InitMng
 * gathers the board's forward direction and thickness and the area's polygons, and clears the mesh
 * for a hole area, empty outlines or an empty height range. It builds vertex, triangle and uv
 * lists inside the callback passed to FindMaterail and hands them to InitMesh. Material, texture
 * and uv-rotation calls redirect to the board's Side variants, and the vector conversions delegate
 * to the board.
 */
using Custom.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngMeshDataBoardPathAround : MngMeshDataBoardPath
    {
        protected override void RecursionCreateMng()
        {
            base.RecursionCreateMng();
        }

        public override void InitDataSelf()
        {
            base.InitDataSelf();
        }

        public override void InitMng()
        {
            base.InitMng();

            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                ClearMesh();
                return;
            }

            forward = mng_board.GetForward();

            // No board or a hole area clears the mesh, but a missing owning area returns without
            // clearing, keeping any mesh built before.
            MngBoardAreaSingle mng_belong_area = GetBelong<MngBoardAreaSingle>();
            if (mng_belong_area == null)
            {
                return;
            }

            if (mng_belong_area.CheckIsHole())
            {
                ClearMesh();
                return;
            }

            List<List<Vector2>> last_outvs_cut = mng_belong_area.FindLastOutsCut();
            List<List<Vector2>> last_holesvs_cut = mng_belong_area.FindLastHolesCut();

            if (last_outvs_cut == null || last_outvs_cut.Count == 0)
            {
                ClearMesh();
                return;
            }

            // The side spans plus and minus half the board thickness, minus the area's front and
            // back cut offsets; e.g. an 18 mm board with offsets of 2 forward and 0 back gives
            // y_mm_max 7 and y_mm_min -9.
            float thickness = mng_board.GetThicknessMM() / 2;

            float dao_bian_mm = mng_belong_area.FindCanMaxDaoBianMM();
            float y_mm_max = thickness - mng_belong_area.GetOffsetCutForwardMM();
            float y_mm_min = -thickness + mng_belong_area.GetOffsetCutBackMM();

            // Offsets that meet or cross leave no height; e.g. 10 forward and 8 back on an 18 mm
            // board give -1 for both, and the mesh is cleared.
            if (y_mm_min >= y_mm_max)
            {
                ClearMesh();
                return;
            }

            // Everything below runs in the FindMaterail callback, which captures the polygons and
            // heights computed above; the mesh is rebuilt only when that callback runs.
            FindMaterail(GetTextureID(), GetMaterialName(), this, () =>
            {
                rotate = GetRoatate();

                List<Vector3> vs = new List<Vector3>();
                List<int> tirs = new List<int>();
                List<Vector2> uvs = new List<Vector2>();

                List<List<Vector2>> outs_holes_map_cut = new List<List<Vector2>>();
                // Outline and hole loops get walls alike, so they go into one list. The list is
                // converted with DataPoint2ToLastPoint2MM and then passed to
                // TakeDataPolToLastPolReverse in place.
                outs_holes_map_cut.AddRange(last_outvs_cut);

                if (last_holesvs_cut != null)
                {
                    outs_holes_map_cut.AddRange(last_holesvs_cut);
                }

                outs_holes_map_cut = DataPoint2ToLastPoint2MM(outs_holes_map_cut);
                TakeDataPolToLastPolReverse(ref outs_holes_map_cut);

                // A single wall profile at x 0 runs from y_mm_min + dao_bian_mm to y_mm_max -
                // dao_bian_mm, leaving room for the bands; with heights -9 and 7 and a dao_bian_mm
                // of 1 it runs from -8 to 6.
                List<List<Vector2>> out_down = new List<List<Vector2>>()
                {
                    new List<Vector2>()
                    {
                        new Vector2(0,y_mm_min+dao_bian_mm),
                        new Vector2(0,y_mm_max-dao_bian_mm),
                    },
                };
                List<List<Vector2>> out_up = new List<List<Vector2>>();

                for (int out_index = 0; out_index < outs_holes_map_cut.Count; out_index++)
                {
                    List<Vector2> vs2 = outs_holes_map_cut[out_index];
                    if (vs2.Count < 2)
                    {
                        continue;
                    }

                    // A copy gets the first point appended, so each loop is closed without
                    // changing the source list.
                    List<Vector2> vs2_2 = new List<Vector2>();
                    vs2_2.AddRange(vs2);
                    vs2_2.Add(vs2[0]);

                    List<Vector3> vs3 = Vector2ToVector3(vs2_2, 0);

                    // Every loop is closed, so the neighbours of its seam are its wrap-around
                    // points: the second-to-last point, since the last one repeats the first, and
                    // the second point.
                    Vector3 last = vs3[vs3.Count - 2];
                    Vector3 next = vs3[1];

                    // Walls pass rotate + 90 as their uv rotation, while the bands in AddDaoSide
                    // use rotate.
                    global::Custom.Helper.HelperPathMesh.GetMeshData(vs3, out_down, out_up, this.forward, last, next, ref vs, ref tirs, ref uvs, length, width, rotate + 90);
                }
                if (dao_bian_mm >= 0.3f)
                {
                    List<List<Vector2>> dao_bian_outs_cut = mng_belong_area.FindLastOutsCut();
                    List<List<Vector2>> dao_bian_outs_offset = mng_belong_area.FindLastOutsOffset();

                    // Outline band: the cut and offset outlines are each merged by even-odd union
                    // and the cut is subtracted from the offset. GetOutAndHole splits the
                    // remaining area into the two cleared lists, the first used as outs and the
                    // second as holes.
                    dao_bian_outs_cut = HelperCli.UnionEvenOdd(dao_bian_outs_cut);
                    dao_bian_outs_offset = HelperCli.UnionEvenOdd(dao_bian_outs_offset);

                    List<List<Vector2>> out_offset_holes_cut = HelperCli.DifferenceEvenOdd(dao_bian_outs_offset, dao_bian_outs_cut);

                    // Cleared so they hold only what GetOutAndHole writes into them by ref.
                    dao_bian_outs_cut.Clear();
                    dao_bian_outs_offset.Clear();
                    HelperGeo.GetOutAndHole(out_offset_holes_cut, ref dao_bian_outs_cut, ref dao_bian_outs_offset);

                    // For the outline band, outs points sit at y_mm_max - dao_bian_mm on top and
                    // y_mm_min + dao_bian_mm below; holes points sit at y_mm_max and y_mm_min.
                    AddDaoSide(y_mm_max - dao_bian_mm, y_mm_max, y_mm_min + dao_bian_mm, y_mm_min, dao_bian_outs_cut, dao_bian_outs_offset, ref vs, ref tirs, ref uvs);

                    // Hole band: the same steps with the roles swapped, so the offset holes are
                    // subtracted from the cut holes.
                    dao_bian_outs_cut = mng_belong_area.FindLastHolesOffset();
                    dao_bian_outs_offset = mng_belong_area.FindLastHolesCut();

                    dao_bian_outs_cut = HelperCli.UnionEvenOdd(dao_bian_outs_cut);
                    dao_bian_outs_offset = HelperCli.UnionEvenOdd(dao_bian_outs_offset);

                    out_offset_holes_cut = HelperCli.DifferenceEvenOdd(dao_bian_outs_offset, dao_bian_outs_cut);

                    dao_bian_outs_cut.Clear();
                    dao_bian_outs_offset.Clear();
                    HelperGeo.GetOutAndHole(out_offset_holes_cut, ref dao_bian_outs_cut, ref dao_bian_outs_offset);

                    // The heights are swapped too: here outs points take y_mm_max and y_mm_min,
                    // and holes points take the inset heights.
                    AddDaoSide(y_mm_max, y_mm_max - dao_bian_mm, y_mm_min, y_mm_min + dao_bian_mm, dao_bian_outs_cut, dao_bian_outs_offset, ref vs, ref tirs, ref uvs);
                }

                InitMesh(vs, tirs, uvs);
            });

        }

        /// <summary>
        /// Triangulates outs with holes once and adds two copies: a top one at the up heights and a
        /// bottom one at the down heights with reversed winding. Both copies share one uv list.
        /// Nothing is added when triangulation yields fewer than three points or indices.
        /// </summary>
        void AddDaoSide(float up_y_mm_out, float up_y_mm_hole, float down_y_mm_out, float down_y_mm_hole, List<List<Vector2>> outs, List<List<Vector2>> holes, ref List<Vector3> vs, ref List<int> tirs, ref List<Vector2> uvs)
        {
            List<Vector2> vs_p2 = new List<Vector2>();
            List<int> tirs_p2 = new List<int>();

            // The parameters are reassigned to converted lists, so CheckAtHole below compares
            // triangulated points with converted hole points.
            outs = DataPoint2ToLastPoint2MM(outs);
            holes = DataPoint2ToLastPoint2MM(holes);
            HelperP2T.GetTrianglesNew(outs, holes, ref vs_p2, ref tirs_p2,false);

            if (vs_p2 == null)
            {
                return;
            }

            if (vs_p2.Count < 3 || tirs_p2.Count < 3)
            {
                return;
            }

            // The first triangle's normal in board space decides the winding: when it is more than
            // 90 degrees from up, the whole index list is reversed.
            Vector3 v1 = Vector2ToVector3(vs_p2[tirs_p2[0]], 0);
            Vector3 v2 = Vector2ToVector3(vs_p2[tirs_p2[1]], 0);
            Vector3 v3 = Vector2ToVector3(vs_p2[tirs_p2[2]], 0);

            Vector3 v4 = v3 - v1;
            Vector3 n1 = Vector3.Cross(v2 - v1, v4);

            n1.Normalize();

            if (Vector3.Angle(Vector3.up, n1) > 90)
            {
                // Reversing the flat list flips every triangle and keeps them grouped, e.g.
                // [0,1,2, 2,1,3] becomes [3,1,2, 2,1,0].
                tirs_p2.Reverse();
            }

            List<Vector2> uv = HelperP2T.GetUV(vs_p2, length, width, u_zoom, v_zoom, rotate, u_start, v_start);

            // HelperGeo.AddNumber gets last_count, the vertex count before this copy, so the
            // copy's indices can point past the vertices already in vs.
            int last_count = vs.Count;
            for (int i = 0; i < vs_p2.Count; i++)
            {
                Vector2 v = vs_p2[i];

                // A triangulated point gets the hole height only when it lies within 0.2 of a
                // point of some hole loop; all others get the outline height.
                if (CheckAtHole(v, holes))
                {
                    vs.Add(Vector2ToVector3(v, up_y_mm_hole));
                }
                else
                {
                    vs.Add(Vector2ToVector3(v, up_y_mm_out));
                }
            }

            tirs.AddRange(HelperGeo.AddNumber(tirs_p2, last_count));
            uvs.AddRange(uv);


            last_count = vs.Count;
            for (int i = 0; i < vs_p2.Count; i++)
            {
                Vector2 v = vs_p2[i];
                if (CheckAtHole(v,holes))
                {
                    vs.Add(Vector2ToVector3(v, down_y_mm_hole));
                }
                else
                {
                    vs.Add(Vector2ToVector3(v, down_y_mm_out));
                }
            }

            // Reversed again so the bottom copy faces the opposite way from the top copy.
            tirs_p2.Reverse();
            tirs.AddRange(HelperGeo.AddNumber(tirs_p2, last_count));

            uvs.AddRange(uv);
        }

        /// <summary>
        /// Checks the hole loops in order and stops at the first match; a null list counts as no
        /// holes.
        /// </summary>
        static bool CheckAtHole(Vector2 p, List<List<Vector2>> holes)
        {
            if (holes == null)
            {
                return false;
            }

            for (int i = 0; i < holes.Count; i++)
            {
                if (CheckAtHole(p,holes[i]))
                {
                    return true;
                }
            }

            return false;
        }

        static bool CheckAtHole(Vector2 p, List<Vector2> holes)
        {
            if (holes == null)
            {
                return false;
            }

            for (int j = 0; j < holes.Count; j++)
            {
                if (Vector2.Distance(holes[j], p) <= 0.2f)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Material changes here go to the board's side settings instead of being stored on this
        /// mesh.
        /// </summary>
        public override bool CtrlSetMat(long tid, string mat_name)
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return false;
            }

            return mng_board.CtrlSetMatSide(tid, mat_name);
        }

        public override bool CtrlSetTextureID(long tid)
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return false;
            }

            return mng_board.CtrlSetTextureIDSide(tid);
        }

        public override bool CtrlSetMaterialName(string mat_name)
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return false;
            }

            return mng_board.CtrlSetMaterialNameSide(mat_name);
        }

        public override bool CtrlSetUVRotate(int v)
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return false;
            }

            return mng_board.CtrlSetUVRotateSide(v);
        }

        public override void CtrlAddUVRotate90()
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return;
            }

            mng_board.CtrlAddUVRotate90Side();
        }

        /// <summary>
        /// Without a board the getters return -1, null and 0.
        /// </summary>
        public override long GetTextureID()
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return -1;
            }

            return mng_board.GetTextureIDSide();
        }

        public override string GetMaterialName()
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return null;
            }

            return mng_board.GetMaterialNameSide();
        }

        public override int GetRoatate()
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return 0;
            }

            return mng_board.GetRoatateSide();
        }

        /// <summary>
        /// The conversions all delegate to the board; without one they return a zero vector or
        /// null.
        /// </summary>
        public Vector2 Vector3ToVector2(Vector3 target)
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return Vector3.zero;
            }

            return mng_board.Vector3ToVector2(target);
        }

        public List<Vector2> Vector3ToVector2(List<Vector3> target)
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return null;
            }

            return mng_board.Vector3ToVector2(target);
        }

        public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target)
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return null;
            }
            return mng_board.Vector3ToVector2(target);
        }

        public Vector3 Vector2ToVector3(Vector2 target, float offset_pos_mm)
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return Vector3.zero;
            }

            return mng_board.Vector2ToVector3(target, offset_pos_mm);
        }


        public List<Vector3> Vector2ToVector3(List<Vector2> target, float offset_pos_mm)
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return null;
            }

            return mng_board.Vector2ToVector3(target, offset_pos_mm);
        }

        public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target, float offset_pos_mm)
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return null;
            }

            return mng_board.Vector2ToVector3(target, offset_pos_mm);
        }
    }
}
